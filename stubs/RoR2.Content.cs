// Stand-in for the game's start (RoR2): loads the stand-in game's content as the game does before
// any plug-in runs. Each survivor's model has a ModelSkinController with two stock skins, and as
// many renderers and renderer templates as the outfits in src/ index.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace RoR2 {
	public static class GameContent {
		/// <summary>
		/// The colour of every stock material.
		/// </summary>
		public static readonly Color stockColor = new Color(0.5f, 0.5f, 0.5f);

		internal static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

		private static readonly (string name, int renderers, int templates)[] survivors = {
			("CommandoBody", 7, 2),
			("HuntressBody", 12, 12),
			("Bandit2Body", 8, 8),
			("ToolbotBody", 6, 2),
			("EngiBody", 5, 3),
			("MageBody", 8, 4),
			("MercBody", 9, 2),
			("TreebotBody", 3, 3),
			("LoaderBody", 3, 3),
			("CrocoBody", 3, 3),
			("CaptainBody", 7, 7),
			("RailgunnerBody", 5, 5),
			("VoidSurvivorBody", 3, 3),
			("SeekerBody", 2, 2),
			("FalseSonBody", 7, 3),
			("ChefBody", 3, 3),
			("DroneTechBody", 9, 4),
			("DrifterBody", 3, 3),
			("Enforcer2Body", 10, 4),
			("AcolyteBody", 26, 3)
		};

		/// <summary>
		/// Loads every body, survivor, stock skin and display string anew, with no local user
		/// signed in and no hook set. The bodies named in without are left out, as in a game that
		/// lacks them.
		/// </summary>
		public static void Load(params string[] without) {
			assets.Clear();
			Language.strings.Clear();
			Language.strings["STOCK_SKIN_DEFAULT"] = "Default";
			Language.strings["STOCK_SKIN_ALT"] = "Alternate";
			LocalUserManager.localUsers.Clear();
			On.RoR2.UI.CharacterSelectController.Clear();

			// The Engineer's turrets come first, so their body indices are 0 and 1.
			BodyIndex[] turrets = { (BodyIndex)0, (BodyIndex)1 };
			List<GameObject> bodies = new List<GameObject> { MakeBody("EngiTurretBody", 1, 1, new BodyIndex[0]), MakeBody("EngiWalkerTurretBody", 1, 1, new BodyIndex[0]) };
			List<SurvivorDef> survivorDefs = new List<SurvivorDef>();
			foreach ((string name, int renderers, int templates) in survivors.Where(survivor => !without.Contains(survivor.name))) {
				GameObject body = MakeBody(name, renderers, templates, name == "EngiBody" ? turrets : new BodyIndex[0]);
				bodies.Add(body);
				survivorDefs.Add(new SurvivorDef { bodyPrefab = body });
			}
			BodyCatalog.bodyPrefabs = bodies.ToArray();
			SurvivorCatalog.survivorDefs = survivorDefs.ToArray();
			SkinCatalog.skinsByBody = bodies.Select(body => body.GetComponentInChildren<ModelSkinController>().skins).ToArray();
		}

		private static GameObject MakeBody(string name, int renderers, int templates, BodyIndex[] minionBodies) {
			GameObject body = new GameObject(name);
			GameObject model = new GameObject("mdl" + name, body);
			for (int i = 0; i < renderers; i++) {
				new GameObject(name + "Part" + i, model).AddComponent<Renderer>();
			}
			model.AddComponent<ModelSkinController>().skins = new SkinDef[] {
				MakeStockSkin(name + "Default", "STOCK_SKIN_DEFAULT", model, templates, minionBodies),
				MakeStockSkin(name + "Alt", "STOCK_SKIN_ALT", model, templates, minionBodies)
			};
			return body;
		}

		private static SkinDef MakeStockSkin(string name, string nameToken, GameObject model, int templates, BodyIndex[] minionBodies) {
			SkinDef.RendererInfoTemplate[] rendererInfoTemplates = new SkinDef.RendererInfoTemplate[templates];
			for (int i = 0; i < templates; i++) {
				string address = name + "/mat" + i + ".mat";
				assets[address] = new Material { name = name + "Mat" + i, color = stockColor, mainTexture = new Texture2D(64, 64) };
				rendererInfoTemplates[i].materialReference = new AssetReferenceT<Material>(address);
			}
			return new SkinDef {
				name = name,
				nameToken = nameToken,
				rootObject = model,
				runtimeSkin = new SkinDef.RuntimeSkin {
					rendererInfoTemplates = rendererInfoTemplates,
					minionSkinTemplates = minionBodies.Select(index => new SkinDef.MinionSkinTemplate { minionBodyIndex = index }).ToArray()
				}
			};
		}
	}
}
