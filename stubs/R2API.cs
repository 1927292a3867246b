// Stand-in for R2API, the modding library, which no registry serves: a small working replacement
// with only the members that src/ calls. It registers display strings with the game's Language,
// paints skin icons, builds skins and adds them to a body's ModelSkinController.
using System;
using System.Linq;
using RoR2;
using UnityEngine;

namespace R2API {
	public static class LanguageAPI {
		public static void Add(string key, string value) {
			Language.strings[key] = value;
		}
	}

	public struct SkinDefInfo {
		public Sprite Icon;
		public string Name;
		public string NameToken;
		public GameObject RootObject;
		public SkinDef[] BaseSkins;
		public SkinDef.GameObjectActivation[] GameObjectActivations;
		public CharacterModel.RendererInfo[] RendererInfos;
		public SkinDef.MeshReplacement[] MeshReplacements;
		public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
		public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
	}

	public static class Skins {
		private const int IconSize = 128;

		/// <summary>
		/// A square icon whose two diagonals split it into four triangles, one for each colour.
		/// </summary>
		public static Sprite CreateSkinIcon(Color top, Color right, Color bottom, Color left) {
			Texture2D texture = new Texture2D(IconSize, IconSize);
			for (int x = 0; x < IconSize; x++) {
				for (int y = 0; y < IconSize; y++) {
					bool aboveRising = y > x;
					bool aboveFalling = y > IconSize - 1 - x;
					texture.SetPixel(x, y, aboveRising ? (aboveFalling ? top : left) : (aboveFalling ? right : bottom));
				}
			}
			return Sprite.Create(texture);
		}

		public static SkinDef CreateNewSkinDef(SkinDefInfo skin) {
			return new SkinDef {
				name = skin.Name,
				icon = skin.Icon,
				nameToken = skin.NameToken,
				rootObject = skin.RootObject,
				baseSkins = skin.BaseSkins,
				gameObjectActivations = skin.GameObjectActivations,
				rendererInfos = skin.RendererInfos,
				meshReplacements = skin.MeshReplacements,
				projectileGhostReplacements = skin.ProjectileGhostReplacements,
				minionSkinReplacements = skin.MinionSkinReplacements
			};
		}

		/// <summary>
		/// Appends the skin to the skins of the body's ModelSkinController.
		/// </summary>
		public static void AddSkinToCharacter(GameObject bodyPrefab, SkinDef skin) {
			ModelSkinController controller = bodyPrefab.GetComponentInChildren<ModelSkinController>();
			controller.skins = controller.skins.Append(skin).ToArray();
		}
	}
}

namespace R2API.Utils {
	public enum CompatibilityLevel {
		EveryoneMustHaveMod
	}

	public enum VersionStrictness {
		EveryoneNeedSameModVersion
	}

	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class)]
	public class NetworkCompatibility : Attribute {
		public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness) {
		}
	}
}
