/*
 * Adds extra recolored skins to survivor bodies while the game runs, once the first local user
 * meets each skin's progress requirement. Awake registers the display-name tokens and hooks the
 * character select screen's Awake. Each time that screen wakes, the hook runs the original and
 * then calls every skin builder whose slot in the shared HaveGrantedSkins array is still false.
 * Each builder shown here checks a requirement (a completed eclipse level or an infinite tower
 * wave record) and marks its slot. It then copies and tints materials taken from an existing skin
 * through ExtractMaterial, builds a SkinDef, attaches it to the body prefab, and points the skin
 * catalog entry for that body at the updated skin list.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Stats;
using RoR2.ContentManagement;
using UnityEngine;
using UnityEngine.Rendering;
using System;

namespace BriviTix {
	[BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
	[BepInPlugin(PluginGUID, PluginName, PluginVersion)]
	[NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
	public partial class BriviTix : BaseUnityPlugin {
		/// <summary>
		/// Const strings are concatenated at compile time, so this is "Veldavio.BriviTix". Changing
		/// the author or name constant changes the identifier BepInEx registers the plugin under.
		/// </summary>
		public const string PluginGUID = PluginAuthor + "." + PluginName;
		public const string PluginAuthor = "Veldavio";
		public const string PluginName = "BriviTix";
		/// <summary>
		/// Because of the EveryoneNeedSameModVersion setting above, players in one session must all
		/// report this same version string.
		/// </summary>
		public const string PluginVersion = "1.3.0";
		//for testing purposes
		public const bool shouldUnlockEverything = false;
		/// <summary>
		/// One flag per skin, indexed in the same order as the calls in the character select hook
		/// (0 is Commando Red, 79 is Acolyte Gilded). A builder sets its own index only after its
		/// requirement passes, so a skin is attached to its body at most once per game session.
		/// Skins whose requirement fails stay false and are retried the next time character select
		/// opens. The array is static, so it is shared across plugin instances and is not reset
		/// when the screen closes.
		/// </summary>
		private static bool[] HaveGrantedSkins;



		/// <summary>
		/// Allocates the flag array before installing the hook, because the hook indexes it on
		/// every character select wake. It also registers the language tokens that every
		/// SkinDefInfo.NameToken below refers to.
		/// </summary>
		public void Awake() {
			Log.Init(Logger);
			//setup skin unlock array
			HaveGrantedSkins = new bool[80];
			// Sets every one of the 80 slots to false, so that every skin starts out ungranted.
			for (int i = 0; i < HaveGrantedSkins.Length; i++) {
				HaveGrantedSkins[i] = false;
			}

			// Hooking character select, rather than adding skins at load, means the unlock checks
			// run when a local user profile with stats and eclipse progress is available. Progress
			// earned during a run shows up the next time this screen wakes.
			On.RoR2.UI.CharacterSelectController.Awake += (orig, self) => {
				// The original Awake runs first, so the screen is fully set up before any skin is
				// appended to a body prefab.
				orig.Invoke(self);
				// Each index must match the slot that the called builder sets. A mismatch would
				// either re-add a skin on every visit or block a different skin for good.
				if (!HaveGrantedSkins[0]) AddCommandoRed();
				if (!HaveGrantedSkins[1]) AddCommandoBlue();
				if (!HaveGrantedSkins[2]) AddCommandoMantis();
				if (!HaveGrantedSkins[3]) AddCommandoSpider();
				if (!HaveGrantedSkins[4]) AddHuntressPurple();
				if (!HaveGrantedSkins[5]) AddHuntressPink();
				if (!HaveGrantedSkins[6]) AddHuntressRustic();
				if (!HaveGrantedSkins[7]) AddHuntressStalker();
				if (!HaveGrantedSkins[8]) AddBanditPurple();
				if (!HaveGrantedSkins[9]) AddBanditWhite();
				if (!HaveGrantedSkins[10]) AddBanditDevil();
				if (!HaveGrantedSkins[11]) AddBanditGolden();
				if (!HaveGrantedSkins[12]) AddMulTRed();
				if (!HaveGrantedSkins[13]) AddMulTGold();
				if (!HaveGrantedSkins[14]) AddMulTNeon();
				if (!HaveGrantedSkins[15]) AddMulTTechno();
				if (!HaveGrantedSkins[16]) AddEngineerOrange();
				if (!HaveGrantedSkins[17]) AddEngineerGreen();
				if (!HaveGrantedSkins[18]) AddEngineerSteampunk();
				if (!HaveGrantedSkins[19]) AddEngineerMedic();
				if (!HaveGrantedSkins[20]) AddArtificerRed();
				if (!HaveGrantedSkins[21]) AddArtificerGreen();
				if (!HaveGrantedSkins[22]) AddArtificerFrozen();
				if (!HaveGrantedSkins[23]) AddArtificerRegal();
				if (!HaveGrantedSkins[24]) AddMercenaryGreen();
				if (!HaveGrantedSkins[25]) AddMercenaryGold();
				if (!HaveGrantedSkins[26]) AddMercenaryGenei();
				if (!HaveGrantedSkins[27]) AddMercenaryShinigami();
				if (!HaveGrantedSkins[28]) AddRexGreen();
				if (!HaveGrantedSkins[29]) AddRexOrange();
				if (!HaveGrantedSkins[30]) AddRexRosebud();
				if (!HaveGrantedSkins[31]) AddRexTropical();
				if (!HaveGrantedSkins[32]) AddLoaderBrown();
				if (!HaveGrantedSkins[33]) AddLoaderPink();
				if (!HaveGrantedSkins[34]) AddLoaderFireball();
				if (!HaveGrantedSkins[35]) AddLoaderVoltage();
				if (!HaveGrantedSkins[36]) AddAcridYellow();
				if (!HaveGrantedSkins[37]) AddAcridBlue();
				if (!HaveGrantedSkins[38]) AddAcridToxic();
				if (!HaveGrantedSkins[39]) AddAcridShadow();
				if (!HaveGrantedSkins[40]) AddCaptainGreen();
				if (!HaveGrantedSkins[41]) AddCaptainGray();
				if (!HaveGrantedSkins[42]) AddCaptainEmperor();
				if (!HaveGrantedSkins[43]) AddCaptainPirate();
				if (!HaveGrantedSkins[44]) AddRailgunnerRed();
				if (!HaveGrantedSkins[45]) AddRailgunnerGreen();
				if (!HaveGrantedSkins[46]) AddRailgunnerDeadeye();
				if (!HaveGrantedSkins[47]) AddRailgunnerCovertOps();
				if (!HaveGrantedSkins[48]) AddVoidFiendWhite();
				if (!HaveGrantedSkins[49]) AddVoidFiendOrange();
				if (!HaveGrantedSkins[50]) AddVoidFiendRedPlane();
				if (!HaveGrantedSkins[51]) AddVoidFiendAlien();
				if (!HaveGrantedSkins[52]) AddSeekerRed();
				if (!HaveGrantedSkins[53]) AddSeekerGold();
				if (!HaveGrantedSkins[54]) AddSeekerStorm();
				if (!HaveGrantedSkins[55]) AddSeekerVoid();
				if (!HaveGrantedSkins[56]) AddFalseSonRed();
				if (!HaveGrantedSkins[57]) AddFalseSonGreen();
				if (!HaveGrantedSkins[58]) AddFalseSonProdigal();
				if (!HaveGrantedSkins[59]) AddFalseSonInheritor();
				if (!HaveGrantedSkins[60]) AddChefSlate();
				if (!HaveGrantedSkins[61]) AddChefGold();
				if (!HaveGrantedSkins[62]) AddChefSteampunk();
				if (!HaveGrantedSkins[63]) AddChefFlambe();
				if (!HaveGrantedSkins[64]) AddOperatorRed();
				if (!HaveGrantedSkins[65]) AddOperatorGold();
				if (!HaveGrantedSkins[66]) AddOperatorPunk();
				if (!HaveGrantedSkins[67]) AddOperatorTechie();
				if (!HaveGrantedSkins[68]) AddDrifterGreen();
				if (!HaveGrantedSkins[69]) AddDrifterBrown();
				if (!HaveGrantedSkins[70]) AddDrifterScavenger();
				if (!HaveGrantedSkins[71]) AddDrifterDevout();
				if (!HaveGrantedSkins[72]) AddEnforcerPurple();
				if (!HaveGrantedSkins[73]) AddEnforcerGreen();
				if (!HaveGrantedSkins[74]) AddEnforcerLaw();
				if (!HaveGrantedSkins[75]) AddEnforcerOrder();
				if (!HaveGrantedSkins[76]) AddAcolyteOrange();
				if (!HaveGrantedSkins[77]) AddAcolyteBlack();
				if (!HaveGrantedSkins[78]) AddAcolyteSavage();
				if (!HaveGrantedSkins[79]) AddAcolyteGilded();
			};

			// Tokens are registered under distinct keys even where the shown text repeats, such as
			// "Red" for several survivors. This lets each SkinDef resolve its own token.
			LanguageAPI.Add("TEROSKIN_COMMANDO_RED", "Red");
			LanguageAPI.Add("TEROSKIN_COMMANDO_BLUE", "Blue");
			LanguageAPI.Add("TEROSKIN_COMMANDO_MANTIS", "Mantis");
			LanguageAPI.Add("TEROSKIN_COMMANDO_SPIDER", "Spider");
			LanguageAPI.Add("TEROSKIN_HUNTRESS_PURPLE", "Purple");
			LanguageAPI.Add("TEROSKIN_HUNTRESS_PINK", "Pink");
			LanguageAPI.Add("TEROSKIN_HUNTRESS_RUSTIC", "Rustic");
			LanguageAPI.Add("TEROSKIN_HUNTRESS_STALKER", "Stalker");
			LanguageAPI.Add("TEROSKIN_BANDIT_PURPLE", "Purple");
			LanguageAPI.Add("TEROSKIN_BANDIT_WHITE", "White");
			LanguageAPI.Add("TEROSKIN_BANDIT_DEVIL", "Devil");
			LanguageAPI.Add("TEROSKIN_BANDIT_GOLDEN", "Golden");
			LanguageAPI.Add("TEROSKIN_MULT_RED", "Red");
			LanguageAPI.Add("TEROSKIN_MULT_GOLD", "Gold");
			LanguageAPI.Add("TEROSKIN_MULT_NEON", "Neon");
			LanguageAPI.Add("TEROSKIN_MULT_TECHNO", "Techno");
			LanguageAPI.Add("TEROSKIN_ENGINEER_ORANGE", "Orange");
			LanguageAPI.Add("TEROSKIN_ENGINEER_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_ENGINEER_STEAMPUNK", "Steampunk");
			LanguageAPI.Add("TEROSKIN_ENGINEER_MEDIC", "Medic");
			LanguageAPI.Add("TEROSKIN_ARTIFICER_RED", "Red");
			LanguageAPI.Add("TEROSKIN_ARTIFICER_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_ARTIFICER_FROZEN", "Frozen");
			LanguageAPI.Add("TEROSKIN_ARTIFICER_REGAL", "Regal");
			LanguageAPI.Add("TEROSKIN_MERCENARY_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_MERCENARY_GOLD", "Gold");
			LanguageAPI.Add("TEROSKIN_MERCENARY_GENEI", "Gen'ei");
			LanguageAPI.Add("TEROSKIN_MERCENARY_SHINIGAMI", "Shinigami");
			LanguageAPI.Add("TEROSKIN_REX_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_REX_ORANGE", "Orange");
			LanguageAPI.Add("TEROSKIN_REX_ROSEBUD", "Rosebud");
			LanguageAPI.Add("TEROSKIN_REX_TROPICAL", "Tropical");
			LanguageAPI.Add("TEROSKIN_LOADER_BROWN", "Brown");
			LanguageAPI.Add("TEROSKIN_LOADER_PINK", "Pink");
			LanguageAPI.Add("TEROSKIN_LOADER_FIREBALL", "Fireball");
			LanguageAPI.Add("TEROSKIN_LOADER_VOLTAGE", "Voltage");
			LanguageAPI.Add("TEROSKIN_ACRID_YELLOW", "Yellow");
			LanguageAPI.Add("TEROSKIN_ACRID_BLUE", "Blue");
			LanguageAPI.Add("TEROSKIN_ACRID_TOXIC", "Toxic");
			LanguageAPI.Add("TEROSKIN_ACRID_SHADOW", "Shadow");
			LanguageAPI.Add("TEROSKIN_CAPTAIN_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_CAPTAIN_GRAY", "Gray");
			LanguageAPI.Add("TEROSKIN_CAPTAIN_EMPEROR", "Emperor");
			LanguageAPI.Add("TEROSKIN_CAPTAIN_PIRATE", "Pirate");
			LanguageAPI.Add("TEROSKIN_RAILGUNNER_RED", "Red");
			LanguageAPI.Add("TEROSKIN_RAILGUNNER_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_RAILGUNNER_DEADEYE", "Deadeye");
			LanguageAPI.Add("TEROSKIN_RAILGUNNER_COVERTOPS", "Covert Ops");
			LanguageAPI.Add("TEROSKIN_VOIDFIEND_WHITE", "White");
			LanguageAPI.Add("TEROSKIN_VOIDFIEND_ORANGE", "Orange");
			LanguageAPI.Add("TEROSKIN_VOIDFIEND_REDPLANE", "Red Plane");
			LanguageAPI.Add("TEROSKIN_VOIDFIEND_ALIEN", "Alien");
			LanguageAPI.Add("TEROSKIN_SEEKER_RED", "Red");
			LanguageAPI.Add("TEROSKIN_SEEKER_GOLD", "Gold");
			LanguageAPI.Add("TEROSKIN_SEEKER_STORM", "Storm");
			LanguageAPI.Add("TEROSKIN_SEEKER_VOID", "Void");
			LanguageAPI.Add("TEROSKIN_FALSESON_RED", "Red");
			LanguageAPI.Add("TEROSKIN_FALSESON_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_FALSESON_PRODIGAL", "Prodigal");
			LanguageAPI.Add("TEROSKIN_FALSESON_INHERITOR", "Inheritor");
			LanguageAPI.Add("TEROSKIN_CHEF_SLATE", "Slate");
			LanguageAPI.Add("TEROSKIN_CHEF_GOLD", "Gold");
			LanguageAPI.Add("TEROSKIN_CHEF_STEAMPUNK", "Steampunk");
			LanguageAPI.Add("TEROSKIN_CHEF_FLAMBE", "Flambe");
			LanguageAPI.Add("TEROSKIN_OPERATOR_RED", "Red");
			LanguageAPI.Add("TEROSKIN_OPERATOR_GOLD", "Gold");
			LanguageAPI.Add("TEROSKIN_OPERATOR_PUNK", "Punk");
			LanguageAPI.Add("TEROSKIN_OPERATOR_TECHIE", "Techie");
			LanguageAPI.Add("TEROSKIN_DRIFTER_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_DRIFTER_BROWN", "Brown");
			LanguageAPI.Add("TEROSKIN_DRIFTER_SCAVENGER", "Scavenger");
			LanguageAPI.Add("TEROSKIN_DRIFTER_DEVOUT", "Devout");
			LanguageAPI.Add("TEROSKIN_ENFORCER_PURPLE", "Purple");
			LanguageAPI.Add("TEROSKIN_ENFORCER_GREEN", "Green");
			LanguageAPI.Add("TEROSKIN_ENFORCER_LAW", "Law");
			LanguageAPI.Add("TEROSKIN_ENFORCER_ORDER", "Order");
			LanguageAPI.Add("TEROSKIN_ACOLYTE_ORANGE", "Orange");
			LanguageAPI.Add("TEROSKIN_ACOLYTE_BLACK", "Black");
			LanguageAPI.Add("TEROSKIN_ACOLYTE_SAVAGE", "Savage");
			LanguageAPI.Add("TEROSKIN_ACOLYTE_GILDED", "Gilded");
		}

		/// <summary>
		/// Loads the material that the template addresses, blocking until the asset is ready, and
		/// returns an instantiated copy. Tinting or retexturing the copy therefore leaves the
		/// game's shared material and the existing skins unchanged.
		/// </summary>
		public static Material ExtractMaterial(SkinDef.RendererInfoTemplate template) {
			// WaitForCompletion turns the async load into a synchronous one, so the character
			// select hook stalls until every material it needs has loaded.
			return UnityEngine.Object.Instantiate(AssetAsyncReferenceManager<Material>.LoadAsset(template.materialReference.address).WaitForCompletion());
		}

		/// <summary>
		/// Grants a dark-red Commando variant once the first local user has completed eclipse level
		/// 3 or higher with Commando.
		/// </summary>
		private void AddCommandoRed() {
			GameObject commandoBody = BodyCatalog.FindBodyPrefab("CommandoBody");
			LocalUser user = LocalUserManager.GetFirstLocalUser();
			SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(commandoBody);
			// The completed eclipse level is read for this survivor only. For example, a value of
			// 4 passes the check here (4 ≥ 3) but fails the checks in AddCommandoMantis (needs 5)
			// and AddCommandoSpider (needs 7).
			Int32 eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivor);
			// With shouldUnlockEverything false, a level below 3 returns before the flag is set,
			// so this check repeats on every later character select wake until it passes.
			if (!shouldUnlockEverything && eclipseLevel < 3) return;
			// The flag is set before the skin is built. If anything below throws, this skin is not
			// tried again during the session.
			HaveGrantedSkins[0] = true;
			// Passing true includes inactive renderers. The fixed indices used below depend on the
			// order of this hierarchy, so the body prefab must have at least seven renderers.
			Renderer[] renderers = commandoBody.GetComponentsInChildren<Renderer>(true);
			ModelSkinController skinController = commandoBody.GetComponentInChildren<ModelSkinController>();
			GameObject model = skinController.gameObject;
			//get materials
			Material[] mat = new Material[2];
			// The materials come from the default skin's renderer templates 0 and 1, and the new
			// skin is based on that default skin.
			mat[0] = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
			// Low red with almost no green or blue gives a dark red tint on the material used for
			// renderer 6.
			mat[0].color = new Color(0.6f, 0.01f, 0.02f);
			// Replaces the copied material's texture with a new 10×10 Texture2D, so renderer 6
			// shows that texture tinted by the color instead of the original pattern.
			mat[0].mainTexture = new Texture2D(10, 10);
			// The second material keeps its copied texture and is only tinted pure red. Renderers
			// 0 and 3 share this one instance.
			mat[1] = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
			mat[1].color = Color.red;
			//base things off default materials
			SkinDefInfo info = new SkinDefInfo {
				Icon = Skins.CreateSkinIcon(Color.red, Color.yellow, Color.red, Color.red),
				Name = "VeldavioSkinCommandoRed",
				NameToken = "TEROSKIN_COMMANDO_RED",
				RootObject = model,
				BaseSkins = new SkinDef[] { skinController.skins[0] },
				GameObjectActivations = new SkinDef.GameObjectActivation[] { },
				RendererInfos = new CharacterModel.RendererInfo[] {
					new CharacterModel.RendererInfo {
						// The renderer slots map as 0 and 3 to mat[1] and 6 to mat[0]. Renderers
						// not listed keep what the base skin gives them.
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[0],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[3],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[0],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[6],
					}
				},
				MeshReplacements = new SkinDef.MeshReplacement[] { },
				ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
				MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
			};
			// The SkinDef is created from the info, and its params are then built from the
			// finished SkinDef. This assignment must come after CreateNewSkinDef because
			// FromSkinDef reads from it.
			SkinDef red = Skins.CreateNewSkinDef(info);
			red.skinDefParams = SkinDefParams.FromSkinDef(red);
			// After R2API appends the skin to the body's controller, the catalog slot for this
			// body index is pointed at the controller's skins array. This keeps the skin list the
			// catalog looks up per body in line with the controller.
			Skins.AddSkinToCharacter(commandoBody, red);
			//update skin catelog
			SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(commandoBody)] = skinController.skins;
		}

		/// <summary>
		/// Grants a dark-blue Commando variant when the Commando infinite tower record for either
		/// difficulty reported by the stat sheet is above wave 50.
		/// </summary>
		private void AddCommandoBlue() {
			GameObject commandoBody = BodyCatalog.FindBodyPrefab("CommandoBody");
			LocalUser user = LocalUserManager.GetFirstLocalUser();
			//get statsheet
			StatSheet stats = user.userProfile.statSheet;
			// Both records start at 0, so if either stat read throws, that record counts as
			// unreached and the requirement fails.
			ulong normalRec = 0;
			ulong hardRec = 0;
			//try to get the highest records
			try {
				// Any exception from the stat lookups is swallowed by the empty catch. If the
				// first read throws, the second is skipped and hardRec stays 0.
				normalRec = stats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "CommandoBody");
				hardRec = stats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "CommandoBody");
			} catch (Exception) {

			}
			// The skin is granted only if at least one record exceeds 50. Records of 50 and 50
			// return, while 51 on normal with 0 on hard passes.
			if (!shouldUnlockEverything && normalRec <= 50 && hardRec <= 50) return;
            // Set only after the wave check passes, so a failed check leaves the slot false for
            // the next character select wake.
            HaveGrantedSkins[1] = true;
			Renderer[] renderers = commandoBody.GetComponentsInChildren<Renderer>(true);
			ModelSkinController skinController = commandoBody.GetComponentInChildren<ModelSkinController>();
			GameObject model = skinController.gameObject;
			//get materials
			Material[] mat = new Material[2];
			// Only the default skin's first material is copied and changed here. The skin
			// overrides renderer 6 alone, and every other renderer keeps the default skin's look.
			mat[0] = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
			mat[0].color = new Color(0.05f, 0.25f, 0.35f);
			// The new 10×10 texture takes the place of the copied pattern, so the dark teal color
			// sets the look of renderer 6.
			mat[0].mainTexture = new Texture2D(10, 10);
			//base things off default materials
			SkinDefInfo info = new SkinDefInfo {
				Icon = Skins.CreateSkinIcon(Color.blue, new Color(0.5f, 1, 0.8f), Color.blue, Color.blue),
				Name = "VeldavioSkinCommandoBlue",
				NameToken = "TEROSKIN_COMMANDO_BLUE",
				RootObject = model,
				BaseSkins = new SkinDef[] { skinController.skins[0] },
				GameObjectActivations = new SkinDef.GameObjectActivation[] { },
				RendererInfos = new CharacterModel.RendererInfo[] {
					new CharacterModel.RendererInfo {
						// Renderer 6 is the only override, mapped to the tinted body material.
						defaultMaterial = mat[0],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[6],
					}
				},
				MeshReplacements = new SkinDef.MeshReplacement[] { },
				ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
				MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
			};
			SkinDef blue = Skins.CreateNewSkinDef(info);
			blue.skinDefParams = SkinDefParams.FromSkinDef(blue);
			Skins.AddSkinToCharacter(commandoBody, blue);
			//update skin catalog
			SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(commandoBody)] = skinController.skins;
		}

		/// <summary>
		/// Grants a green Commando variant at completed eclipse level 5 or higher, built on the
		/// controller's second skin (index 1) rather than the default.
		/// </summary>
		private void AddCommandoMantis() {
			GameObject commandoBody = BodyCatalog.FindBodyPrefab("CommandoBody");
			LocalUser user = LocalUserManager.GetFirstLocalUser();
			SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(commandoBody);
			Int32 eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivor);
			// Level 5 or 6 passes here but still fails the Spider check in AddCommandoSpider,
			// which needs 7.
			if (!shouldUnlockEverything && eclipseLevel < 5) return;
            HaveGrantedSkins[2] = true;
			Renderer[] renderers = commandoBody.GetComponentsInChildren<Renderer>(true);
			ModelSkinController skinController = commandoBody.GetComponentInChildren<ModelSkinController>();
			GameObject model = skinController.gameObject;
			//get materials
			Material[] mat = new Material[2];
			// Materials are copied from skin 1's templates, and skin 1 is also the base skin
			// below. Both keep their original textures and only take a new tint.
			mat[0] = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
			mat[0].color = Color.green;
			mat[1] = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
            // The pale green accent matches the second icon color, and renderers 0 and 3 share
            // this instance.
            mat[1].color = new Color(0.7f, 1, 0.7f);
			//base things off default materials
			SkinDefInfo info = new SkinDefInfo {
				Icon = Skins.CreateSkinIcon(Color.green, new Color(0.7f, 1, 0.7f), new Color(0.2f, 0.4f, 0.2f), Color.green),
				Name = "VeldavioSkinCommandoMantis",
				NameToken = "TEROSKIN_COMMANDO_MANTIS",
				RootObject = model,
				BaseSkins = new SkinDef[] { skinController.skins[1] },
				GameObjectActivations = new SkinDef.GameObjectActivation[] { },
				RendererInfos = new CharacterModel.RendererInfo[] {
					new CharacterModel.RendererInfo {
						// The mapping is the same as in AddCommandoRed: renderers 0 and 3 take the
						// accent material, and renderer 6 takes the body material.
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[0],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[3],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[0],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[6],
					}
				},
				MeshReplacements = new SkinDef.MeshReplacement[] { },
				ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
				MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
			};
			SkinDef mantis = Skins.CreateNewSkinDef(info);
			mantis.skinDefParams = SkinDefParams.FromSkinDef(mantis);
			Skins.AddSkinToCharacter(commandoBody, mantis);
			//update skin catelog
			SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(commandoBody)] = skinController.skins;
		}

		/// <summary>
		/// Grants a gray and off-white Commando variant at completed eclipse level 7 or higher,
		/// based on skin 1 like Mantis.
		/// </summary>
		private void AddCommandoSpider() {
			GameObject commandoBody = BodyCatalog.FindBodyPrefab("CommandoBody");
			LocalUser user = LocalUserManager.GetFirstLocalUser();
			SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(commandoBody);
			Int32 eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivor);
			// This skin needs the highest eclipse level of the Commando skins in this class, 7.
			if (!shouldUnlockEverything && eclipseLevel < 7) return;
            HaveGrantedSkins[3] = true;
			Renderer[] renderers = commandoBody.GetComponentsInChildren<Renderer>(true);
			ModelSkinController skinController = commandoBody.GetComponentInChildren<ModelSkinController>();
			GameObject model = skinController.gameObject;
			//get materials
			Material[] mat = new Material[2];
			mat[0] = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
			mat[0].color = new Color(0.3f, 0.3f, 0.22f);
			// Both materials have their textures replaced by new 10×10 textures, unlike Mantis.
			// The look of all three overridden renderers therefore comes from the tints.
			mat[0].mainTexture = new Texture2D(10, 10);
			mat[1] = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
			mat[1].color = new Color(0.8f, 0.8f, 0.8f);
			// The light gray tint on the accent material is used by renderers 0 and 3.
			mat[1].mainTexture = new Texture2D(10, 10);
			//base things off default materials
			SkinDefInfo info = new SkinDefInfo {
				Icon = Skins.CreateSkinIcon(new Color(0.25f, 0.25f, 0.25f), new Color(0.6f, 0.6f, 0.1f), new Color(0.9f, 0.9f, 0.9f), new Color(0.25f, 0.25f, 0.25f)),
				Name = "VeldavioSkinCommandoSpider",
				NameToken = "TEROSKIN_COMMANDO_SPIDER",
				RootObject = model,
				BaseSkins = new SkinDef[] { skinController.skins[1] },
				GameObjectActivations = new SkinDef.GameObjectActivation[] { },
				RendererInfos = new CharacterModel.RendererInfo[] {
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[0],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[3],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[0],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[6],
					}
				},
				MeshReplacements = new SkinDef.MeshReplacement[] { },
				ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
				MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
			};
			SkinDef spider = Skins.CreateNewSkinDef(info);
			spider.skinDefParams = SkinDefParams.FromSkinDef(spider);
			Skins.AddSkinToCharacter(commandoBody, spider);
			//update skin catelog
			SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(commandoBody)] = skinController.skins;
		}

		/// <summary>
		/// Grants a purple Huntress variant at completed eclipse level 3 or higher, using renderer
		/// slots 1, 10 and 11 of the Huntress body.
		/// </summary>
		private void AddHuntressPurple() {
			GameObject huntressBody = BodyCatalog.FindBodyPrefab("HuntressBody");
			LocalUser user = LocalUserManager.GetFirstLocalUser();
			SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(huntressBody);
			Int32 eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivor);
			// As with Commando Red, level 3 is enough, and the check is made against the Huntress
			// survivor's eclipse record.
			if (!shouldUnlockEverything && eclipseLevel < 3) return;
            HaveGrantedSkins[4] = true;
			Renderer[] renderers = huntressBody.GetComponentsInChildren<Renderer>(true);
			ModelSkinController skinController = huntressBody.GetComponentInChildren<ModelSkinController>();
			GameObject model = skinController.gameObject;
			//get materials
			Material[] mat = new Material[3];
			// mat[0] and mat[1] both come from skin 1's template 1. Because ExtractMaterial
			// instantiates a separate copy on each call, the two tints (light and dark purple)
			// stay independent.
			mat[0] = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
			mat[0].color = new Color(0.7f, 0.2f, 0.6f);
			mat[1] = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
			mat[1].color = new Color(0.4f, 0.1f, 0.3f);
			// The red material is copied from the default skin (skin 0) template 1, while the two
			// purple ones come from skin 1. Skin 0 is still the base skin below.
			mat[2] = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
			mat[2].color = Color.red;
			//base things off default materials
			SkinDefInfo info = new SkinDefInfo {
				Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.2f, 0.6f), new Color(0.5f, 1f, 1f), new Color(0.5f, 0.5f, 0.5f), new Color(0.4f, 0.1f, 0.3f)),
				Name = "VeldavioSkinHuntressPurple",
				NameToken = "TEROSKIN_HUNTRESS_PURPLE",
				RootObject = model,
				BaseSkins = new SkinDef[] { skinController.skins[0] },
				GameObjectActivations = new SkinDef.GameObjectActivation[] { },
				RendererInfos = new CharacterModel.RendererInfo[] {
					new CharacterModel.RendererInfo {
						// Renderer 1 takes the red material, renderer 10 the light purple and
						// renderer 11 the dark purple. The body prefab must therefore have at
						// least 12 renderers.
						defaultMaterial = mat[2],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[1],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[0],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[10],
					},
					new CharacterModel.RendererInfo {
						defaultMaterial = mat[1],
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = renderers[11],
					}
				},
				MeshReplacements = new SkinDef.MeshReplacement[] { },
				ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
				MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
			};
			SkinDef purple = Skins.CreateNewSkinDef(info);
			purple.skinDefParams = SkinDefParams.FromSkinDef(purple);
			Skins.AddSkinToCharacter(huntressBody, purple);
			//update skin catelog
			SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(huntressBody)] = skinController.skins;
		}
	}
}
