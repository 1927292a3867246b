/*
 * Adds extra colour variants of the MUL-T body (ToolbotBody) and the Engineer body (EngiBody).
 * Each variant is added only when the first local user's profile meets an unlock condition: a
 * completed Eclipse level for that survivor, or, for the green Engineer, a high Infinite Tower
 * wave. Every method follows the same path: look up the body prefab, test the condition, and set
 * one entry of the shared HaveGrantedSkins array. It then tints a material taken from an existing
 * skin, describes the new skin in a SkinDefInfo, builds it with R2API, attaches it to the body,
 * and copies the controller's skins array into SkinCatalog.skinsByBody. The Engineer methods first
 * build one skin for each of the two turret bodies named by the minion entries of the Engineer's
 * second skin, then give the Engineer skin minion replacements that point at those turret skins.
 * For that reason the turret skins have to exist before the Engineer skin is created.
 */
using System;
using BepInEx;
using UnityEngine;
using RoR2;
using R2API;
using R2API.Utils;
using UnityEngine.AddressableAssets;
using RoR2.Stats;
using UnityEngine.Rendering;

namespace BriviTix
{
	public partial class BriviTix : BaseUnityPlugin
	{
		/// <summary>
		/// Grants the green MUL-T skin once the first local user has completed Eclipse level 5 or
		/// higher with the survivor built from ToolbotBody. For example, a stored level of 4 skips
		/// everything, while 5 or 8 builds the skin. When the check fails, the method returns
		/// without touching HaveGrantedSkins or any catalog.
		/// </summary>
		void AddMulTNeon()
		{
			// Resolved by body name; this one prefab feeds the survivor lookup, the renderer list
			// and the skin controller used below.
			GameObject toolbotPrefab = BodyCatalog.FindBodyPrefab("ToolbotBody");

			// Only the first local user's profile is consulted, so progress held by any other
			// local user does not unlock this skin.
			LocalUser firstLocalUser 	= LocalUserManager.GetFirstLocalUser();
			SurvivorDef toolbotSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(toolbotPrefab);
			// Gives the highest Eclipse level this user has completed with the survivor; the check
			// below treats it as an ordered tier, so any level at or above the threshold passes.
			int beatenTier = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, toolbotSurvivorDef);

			if (beatenTier >= 5)
			{
				// Entry 14 is set as soon as the condition holds, before any material or skin
				// object is built.
				HaveGrantedSkins[14] = true;

				// Get toolbot stuff
				Renderer[] toolbotRandererArray 	= toolbotPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				// The first ModelSkinController found under the prefab owns the skins array that
				// is read here for the material and the base skin, and that later receives the new
				// skin.
				ModelSkinController toolbotController   = toolbotPrefab.GetComponentInChildren<ModelSkinController>();
				// Renderer references in a SkinDef are resolved relative to its root object, so
				// the renderer chosen below must sit beneath this controller's object.
				GameObject toolbotRootObject   = toolbotController.gameObject;

				// Find the material of the default skin
				Material materialMulT = ExtractMaterial(toolbotController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
				
				// Base MULT color: Green
				materialMulT.color = new Color(0.5f,1f,0.5f,1f);

				// Create SkinDef
				SkinDefInfo skinInfo	= new SkinDefInfo();
				// The icon is generated from four colours rather than loaded from an image; here
				// it uses two greens and two blue-greens.
				skinInfo.Icon			= Skins.CreateSkinIcon(new Color(0.3f, 1f, 0.3f, 1f), new Color(0.4f, 0.9f, 0.6f, 1f),
															   new Color(0.4f, 0.9f, 0.6f, 1f), new Color(0.3f, 1f, 0.3f, 1f));
				skinInfo.Name			= "VeldavioSkinMulTNeon";
				skinInfo.NameToken		= "TEROSKIN_MULT_NEON";
				skinInfo.RootObject		= toolbotRootObject;
				// Whatever this skin does not override in RendererInfos is taken from this base
				// skin, the controller's second entry.
				skinInfo.BaseSkins		= new SkinDef[] { toolbotController.skins[1] };
				// Empty arrays rather than null, so the skin activates or deactivates no extra
				// objects.
				skinInfo.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfo.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// Only one renderer is overridden: the one at position 5 in the list
						// gathered with includeInactive, which therefore counts renderers on
						// disabled children too.
						defaultMaterial = materialMulT,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = toolbotRandererArray[5],
					}
				};
				// The mesh, projectile-ghost and minion lists stay empty, so the new skin changes
				// nothing but the single renderer's material.
				skinInfo.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfo.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfo.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// R2API builds the SkinDef from the filled-in info; the params object is then
				// derived from the finished skin, so these two lines must stay in this order.
				SkinDef skin	    = Skins.CreateNewSkinDef(skinInfo);
				skin.skinDefParams	= SkinDefParams.FromSkinDef(skin);

				// Attaching adds the skin to the controller's skins list, which is why the catalog
				// entry for this body is refreshed from controller.skins immediately afterwards.
				Skins.AddSkinToCharacter(toolbotPrefab, skin);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(toolbotPrefab)] = toolbotController.skins;
			}
		}
		/// <summary>
		/// Same construction as the neon skin, but it unlocks at Eclipse level 7 or above, records
		/// entry 15, takes its material from the controller's second skin, and tints it light blue
		/// (0.3, 0.8, 0.95).
		/// </summary>
		void AddMulTTechno()
		{
			GameObject toolbotPrefab = BodyCatalog.FindBodyPrefab("ToolbotBody");

			// As in the neon method, only the first local user's Eclipse record is read.
			LocalUser firstLocalUser 	= LocalUserManager.GetFirstLocalUser();
			SurvivorDef toolbotSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(toolbotPrefab);
			int beatenTier = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, toolbotSurvivorDef);

			// A completed level of 6 still skips; 7 or 8 grants the skin, making this the highest
			// Eclipse threshold in these methods.
			if (beatenTier >= 7)
			{
				// Entry 15 is flagged before the skin is built, in the same position as the neon
				// method's flag.
				HaveGrantedSkins[15] = true;
				// Get toolbot stuff
				Renderer[] toolbotRandererArray 	= toolbotPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				// Uses the same controller whose skins array the neon method may already have
				// extended, so both new MUL-T skins end up in one list.
				ModelSkinController toolbotController   = toolbotPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject toolbotRootObject   = toolbotController.gameObject;

				// Find the material of the default skin
				Material materialMulT = ExtractMaterial(toolbotController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
				
				// Base MULT color: Technological
				materialMulT.color = new Color(0.3f, 0.8f, 0.95f,1f);

				// Create SkinDef
				SkinDefInfo skinInfo	= new SkinDefInfo();
				// The icon is built from two mid blues and two pale blues.
				skinInfo.Icon			= Skins.CreateSkinIcon(new Color(0.5f, 0.5f, 1f, 1f), new Color(0.7f, 0.7f, 1f, 1f),
															   new Color(0.7f, 0.7f, 1f, 1f), new Color(0.5f, 0.5f, 1f, 1f));
				skinInfo.Name			= "VeldavioSkinMulTTechno";
				skinInfo.NameToken		= "TEROSKIN_MULT_TECHNO";
				skinInfo.RootObject		= toolbotRootObject;
				// Both MUL-T variants build on the controller's second skin, so they differ only
				// in the tinted material and the icon.
				skinInfo.BaseSkins		= new SkinDef[] { toolbotController.skins[1] };
				skinInfo.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfo.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The tinted blue material replaces the one on the renderer at position 5,
						// the same renderer the neon skin overrides.
						defaultMaterial = materialMulT,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = toolbotRandererArray[5],
					}
				};
				// No meshes, projectile ghosts or minions are replaced.
				skinInfo.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfo.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfo.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// The params must be derived after the SkinDef exists, exactly as in the neon
				// method.
				SkinDef skin	    = Skins.CreateNewSkinDef(skinInfo);
				skin.skinDefParams	= SkinDefParams.FromSkinDef(skin);

				// The catalog line that follows must come after this call so that skinsByBody sees
				// the array that includes the new skin.
				Skins.AddSkinToCharacter(toolbotPrefab, skin);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(toolbotPrefab)] = toolbotController.skins;
			}
		}
		/// <summary>
		/// Builds three linked skins once Eclipse level 3 or above is completed with the Engineer:
		/// one for each turret body, and one for the Engineer that swaps in those turret skins
		/// through minion replacements. All three materials are extracted from the third renderer
		/// template of the Engineer's second skin and share the orange tint (1, 0.7, 0.4).
		/// </summary>
		void AddEngineerOrange()
		{
			// The Engineer prefab is looked up by name; the turret prefabs further down are
			// reached through this body's skin data instead.
			GameObject engiPrefab = BodyCatalog.FindBodyPrefab("EngiBody");

			LocalUser firstLocalUser 	= LocalUserManager.GetFirstLocalUser();
			SurvivorDef survivorDefEngi = SurvivorCatalog.FindSurvivorDefFromBody(engiPrefab);
			int beatenTier = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDefEngi);

			// Level 2 or lower skips; 3 and above proceed, which is the lowest Eclipse threshold
			// among these methods.
			if (beatenTier >= 3)
			{
				// Entry 16 is set before any of the three skins is built.
				HaveGrantedSkins[16] = true;
				// Get engi stuff
				Renderer[] engiRenderArray 	= engiPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				// This controller supplies both the Engineer's base skin and, through its second
				// skin's runtime data, the source material and the turret body indices.
				ModelSkinController engiController   = engiPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject engiRootObject   = engiController.gameObject;

				// Find the material of the default skin
				Material materialOrangeEngi = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				
				// Base refraction color: Orange
				materialOrangeEngi.color = new Color(1f,0.7f,0.4f,1f);


				// Get engi turret stuff 1
				GameObject engiTurretPrefab 	= BodyCatalog.GetBodyPrefab(engiController.skins[1].runtimeSkin.minionSkinTemplates[0].minionBodyIndex);
				// The turret prefab above comes from the body index stored in the first minion
				// entry of the Engineer's second runtime skin, not from a name. Index 0 of this
				// renderer list is the renderer overridden below.
				Renderer[] engiTurretRenderArray = engiTurretPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				// The turret's own controller is separate from the Engineer's, and its skins array
				// is the one extended for this turret.
				ModelSkinController engiTurretController   = engiTurretPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject engiTurretRootObject   = engiTurretController.gameObject;

				// Find the material of the default skin
				Material materialOrangeEngiTurret = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				// Two separate ExtractMaterial calls on the same template: the first result goes
				// to the first turret skin, and this one to the second turret skin.
				Material materialOrangeEngiTurretRefraction = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				
				
				// Base emission color: Orange
				materialOrangeEngiTurret.color = new Color(1f,0.7f,0.4f,1f);
				
				// Base refraction color: Orange
				materialOrangeEngiTurretRefraction.color = new Color(1f,0.7f,0.4f,1f);

				// Create SkinDef
				SkinDefInfo skinInfoEngiTurret	= new SkinDefInfo();
				// Every turret icon in these methods uses the same four colours: orange, green,
				// orange and dark orange.
				skinInfoEngiTurret.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
																	new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfoEngiTurret.Name			= "VeldavioSkinEngineerOrangeTurret1";
				skinInfoEngiTurret.NameToken		= "TEROSKIN_ENGINEER_ORANGET1";
				skinInfoEngiTurret.RootObject		= engiTurretRootObject;
				// Each turret skin builds on that turret's own first skin, so only the renderer
				// listed below changes.
				skinInfoEngiTurret.BaseSkins		= new SkinDef[] { engiTurretController.skins[0] };
				skinInfoEngiTurret.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfoEngiTurret.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The orange material goes on the turret's first renderer in its
						// includeInactive list.
						defaultMaterial = materialOrangeEngiTurret,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiTurretRenderArray[0],
					}
				};
				skinInfoEngiTurret.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfoEngiTurret.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				// The turret skin itself carries no minion replacements; those belong to the
				// Engineer skin built last.
				skinInfoEngiTurret.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// skinEngiTurret must exist before the Engineer's minion replacement list below
				// refers to it.
				SkinDef skinEngiTurret	    = Skins.CreateNewSkinDef(skinInfoEngiTurret);
				skinEngiTurret.skinDefParams	= SkinDefParams.FromSkinDef(skinEngiTurret);

				// The skin is attached to the turret body, not to the Engineer, so the turret's
				// controller lists it.
				Skins.AddSkinToCharacter(engiTurretPrefab, skinEngiTurret);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiTurretPrefab)] = engiTurretController.skins;


				// Get engi turret stuff 2
				GameObject engiTurretPrefab2 	= BodyCatalog.GetBodyPrefab(engiController.skins[1].runtimeSkin.minionSkinTemplates[1].minionBodyIndex);
				// The second turret body comes from the second minion entry of the same Engineer
				// runtime skin, so that skin is expected to have at least two minion entries.
				Renderer[] engiTurretRenderArray2 = engiTurretPrefab2.GetComponentsInChildren<Renderer>(includeInactive: true);
				ModelSkinController engiTurretController2   = engiTurretPrefab2.GetComponentInChildren<ModelSkinController>();
				// Its controller's object is the root for the second turret skin, just as for the
				// first.
				GameObject engiTurretRootObject2   = engiTurretController2.gameObject;

				//Create other skindef
				SkinDefInfo skinInfoEngiTurret2	= new SkinDefInfo();
				// The icon colours are identical to the first turret's.
				skinInfoEngiTurret2.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
																	new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfoEngiTurret2.Name			= "VeldavioSkinEngineerOrangeTurret2";
				skinInfoEngiTurret2.NameToken		= "TEROSKIN_ENGINEER_ORANGET2";
				skinInfoEngiTurret2.RootObject		= engiTurretRootObject2;
				// Base skin is this second turret's own first skin.
				skinInfoEngiTurret2.BaseSkins		= new SkinDef[] { engiTurretController2.skins[0] };
				skinInfoEngiTurret2.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfoEngiTurret2.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// This uses the second extracted material, the one tinted under the
						// refraction comment, so the two turrets do not share a material object.
						defaultMaterial = materialOrangeEngiTurretRefraction,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiTurretRenderArray2[0],
					}
				};
				skinInfoEngiTurret2.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfoEngiTurret2.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfoEngiTurret2.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// The params are derived after creation, as for every skin here.
				SkinDef skinEngiTurret2	    = Skins.CreateNewSkinDef(skinInfoEngiTurret2);
				skinEngiTurret2.skinDefParams	= SkinDefParams.FromSkinDef(skinEngiTurret2);

				// Attached to the second turret body, followed by the same catalog refresh for
				// that body's index.
				Skins.AddSkinToCharacter(engiTurretPrefab2, skinEngiTurret2);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiTurretPrefab2)] = engiTurretController2.skins;

				// Create SkinDef
				SkinDefInfo skinInfo2	= new SkinDefInfo();
				// The Engineer icon reuses the turret icon colours.
				skinInfo2.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
															   new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfo2.Name			= "VeldavioSkinEngineerOrange";
				skinInfo2.NameToken		= "TEROSKIN_ENGINEER_ORANGE";
				skinInfo2.RootObject		= engiRootObject;
				// This skin builds on the Engineer's first skin, while its material was taken from
				// the second skin's template.
				skinInfo2.BaseSkins		= new SkinDef[] { engiController.skins[0] };
				skinInfo2.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfo2.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The orange material replaces the one on the Engineer renderer at
						// position 4 of the includeInactive list.
						defaultMaterial = materialOrangeEngi,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiRenderArray[4],
					}
				};
				skinInfo2.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfo2.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				// This pairs each turret prefab with its new skin, so turrets placed by an
				// Engineer wearing this skin take the matching colour. Both referenced skins must
				// already be built at this point.
				skinInfo2.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[] 
				{
					new SkinDef.MinionSkinReplacement{
						minionBodyPrefab = engiTurretPrefab,
						minionSkin = skinEngiTurret
					},
					new SkinDef.MinionSkinReplacement{
						minionBodyPrefab = engiTurretPrefab2,
						minionSkin = skinEngiTurret2
					}
				};
					
				// The Engineer skin is created last, after both turret skins exist and their
				// bodies' catalog entries are refreshed.
				SkinDef skin	    = Skins.CreateNewSkinDef(skinInfo2);
				skin.skinDefParams	= SkinDefParams.FromSkinDef(skin);

				// Attaching to the Engineer body and then refreshing that body's catalog entry
				// completes the three-body set.
				Skins.AddSkinToCharacter(engiPrefab, skin);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiPrefab)] = engiController.skins;
			}
		}

		/// <summary>
		/// Unlocks on Infinite Tower progress instead of Eclipse: the Engineer's highest wave
		/// reached on either the normal or the hard setting must be above 50. It then builds the
		/// same three-skin set as the orange method, tinted green (0.2, 0.9, 0.2), and records
		/// entry 17.
		/// </summary>
		void AddEngineerGreen()
		{
			GameObject engiPrefab = BodyCatalog.FindBodyPrefab("EngiBody");

			// Only the first local user's stats are read.
			LocalUser firstLocalUser 	= LocalUserManager.GetFirstLocalUser();
			// The stat sheet is read straight from the user's profile.
			StatSheet statSheetPlayer = firstLocalUser.userProfile.statSheet;
			// Both counters start at 0, so a read that fails below leaves the unlock condition
			// false.
			ulong highestInfTowerWaveNormal = 0UL;
			ulong highestInfTowerWaveHard = 0UL;

			// Any exception from the stat reads is swallowed. If the first read throws, neither
			// value changes; if only the second throws, the normal-mode value already read still
			// counts.
			try
        	{
				// Per-body stats are looked up by the body name string.
				highestInfTowerWaveNormal = statSheetPlayer.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "EngiBody");
				highestInfTowerWaveHard = statSheetPlayer.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "EngiBody");
			}
			catch(Exception)
			{
			}

			// The comparison is strictly greater than 50: a best wave of exactly 50 grants
			// nothing, while 51 on either setting is enough. For example, normal 12 and hard 51
			// passes.
			if ((highestInfTowerWaveNormal > 50UL) || (highestInfTowerWaveHard > 50UL))
			{
				// Entry 17 is set only after the stats pass, before the skins are built.
				HaveGrantedSkins[17] = true;
				// Get engi stuff
				Renderer[] engiRenderArray 	= engiPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				// The same controller lookup as in the orange method; base skin and source
				// template come from it.
				ModelSkinController engiController   = engiPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject engiRootObject   = engiController.gameObject;

				// Find the material of the default skin
				Material materialGreenEngi = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				
				// Base emission color: Green
				materialGreenEngi.color = new Color(0.2f,0.9f,0.2f,1f);


				// Get engi turret stuff 1
				GameObject engiTurretPrefab 	= BodyCatalog.GetBodyPrefab(engiController.skins[1].runtimeSkin.minionSkinTemplates[0].minionBodyIndex);
				// As in the orange method, the turret prefab comes from the first minion entry's
				// body index, and its renderer list includes inactive renderers.
				Renderer[] engiTurretRenderArray = engiTurretPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				ModelSkinController engiTurretController   = engiTurretPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject engiTurretRootObject   = engiTurretController.gameObject;

				// Find the material of the default skin
				Material materialGreenEngiTurret = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				
				// Base emission color: Green
				materialGreenEngiTurret.color = new Color(0.2f,0.9f,0.2f,1f);

				// Create SkinDef
				SkinDefInfo skinInfoEngiTurret	= new SkinDefInfo();
				// The turret icon keeps the shared orange set of colours even though the material
				// is green.
				skinInfoEngiTurret.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
																	   new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfoEngiTurret.Name			= "VeldavioSkinEngineerGreenTurret1";
				skinInfoEngiTurret.NameToken		= "TEROSKIN_ENGINEER_GREENT1";
				skinInfoEngiTurret.RootObject		= engiTurretRootObject;
				// Built on the turret's own first skin.
				skinInfoEngiTurret.BaseSkins		= new SkinDef[] { engiTurretController.skins[0] };
				skinInfoEngiTurret.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfoEngiTurret.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The green material replaces the one on the turret's first renderer.
						defaultMaterial = materialGreenEngiTurret,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiTurretRenderArray[0],
					}
				};
				skinInfoEngiTurret.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfoEngiTurret.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfoEngiTurret.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// It must be created before the Engineer's minion replacement list uses it.
				SkinDef skinEngiTurret	    = Skins.CreateNewSkinDef(skinInfoEngiTurret);
				skinEngiTurret.skinDefParams	= SkinDefParams.FromSkinDef(skinEngiTurret);

				// Attached to the first turret body, then that body's catalog entry is refreshed.
				Skins.AddSkinToCharacter(engiTurretPrefab, skinEngiTurret);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiTurretPrefab)] = engiTurretController.skins;


				// Get engi turret stuff 2
				GameObject engiTurretPrefab2 	= BodyCatalog.GetBodyPrefab(engiController.skins[1].runtimeSkin.minionSkinTemplates[1].minionBodyIndex);
				// The second turret comes from the second minion entry, the same lookup as in the
				// orange method.
				Renderer[] engiTurretRenderArray2 = engiTurretPrefab2.GetComponentsInChildren<Renderer>(includeInactive: true);
				ModelSkinController engiTurretController2   = engiTurretPrefab2.GetComponentInChildren<ModelSkinController>();
				GameObject engiTurretRootObject2   = engiTurretController2.gameObject;

				// Find the material of the default skin
				Material materialGreenEngiTurret2 = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);

				// Base emission color: Green
				materialGreenEngiTurret2.color = new Color(0.2f,0.9f,0.2f,1f);

				// The second turret skin gets its own extracted material, tinted with the same
				// green before this info is filled in.
				SkinDefInfo skinInfoEngiTurret2	= new SkinDefInfo();
				skinInfoEngiTurret2.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
																	   new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfoEngiTurret2.Name			= "VeldavioSkinEngineerGreenTurret2";
				skinInfoEngiTurret2.NameToken		= "TEROSKIN_ENGINEER_GREENT2";
				skinInfoEngiTurret2.RootObject		= engiTurretRootObject2;
				// Built on the second turret's first skin.
				skinInfoEngiTurret2.BaseSkins		= new SkinDef[] { engiTurretController2.skins[0] };
				skinInfoEngiTurret2.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfoEngiTurret2.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The material extracted for the second turret goes on its first renderer.
						defaultMaterial = materialGreenEngiTurret2,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiTurretRenderArray2[0],
					}
				};
				skinInfoEngiTurret2.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfoEngiTurret2.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfoEngiTurret2.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// The params are derived from the finished skin.
				SkinDef skinEngiTurret2	    = Skins.CreateNewSkinDef(skinInfoEngiTurret2);
				skinEngiTurret2.skinDefParams	= SkinDefParams.FromSkinDef(skinEngiTurret2);

				// Attached to the second turret body, with the catalog refresh right after.
				Skins.AddSkinToCharacter(engiTurretPrefab2, skinEngiTurret2);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiTurretPrefab2)] = engiTurretController2.skins;

				// Create SkinDef
				SkinDefInfo skinInfo2	= new SkinDefInfo();
				// The Engineer icon uses three greens and the pure green shared with the turret
				// icons.
				skinInfo2.Icon			= Skins.CreateSkinIcon(new Color(0.2f, 0.9f, 0.2f, 1f), new Color(0f, 1f, 0f, 1f),
															   new Color(0.2f, 0.9f, 0.2f, 1f), new Color(0.1f, 0.7f, 0.1f, 1f));
				skinInfo2.Name			= "VeldavioSkinEngineerGreen";
				skinInfo2.NameToken		= "TEROSKIN_ENGINEER_GREEN";
				skinInfo2.RootObject		= engiRootObject;
				// Like the orange skin, this one builds on the Engineer's first skin.
				skinInfo2.BaseSkins		= new SkinDef[] { engiController.skins[0] };
				skinInfo2.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfo2.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The green material goes on the Engineer renderer at position 4.
						defaultMaterial = materialGreenEngi,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiRenderArray[4],
					}
				};
				skinInfo2.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfo2.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				// Both turret skins built above are linked here, so turrets placed by an Engineer
				// wearing this skin use the green turret skins.
				skinInfo2.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[] 
				{
					new SkinDef.MinionSkinReplacement{
						minionBodyPrefab = engiTurretPrefab,
						minionSkin = skinEngiTurret
					},
					new SkinDef.MinionSkinReplacement{
						minionBodyPrefab = engiTurretPrefab2,
						minionSkin = skinEngiTurret2
					}
				};
					
				// The Engineer skin is built last, after both turret skins exist.
				SkinDef skin	    = Skins.CreateNewSkinDef(skinInfo2);
				skin.skinDefParams	= SkinDefParams.FromSkinDef(skin);

				// Attaching to the Engineer body and refreshing its catalog entry ends the method.
				Skins.AddSkinToCharacter(engiPrefab, skin);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiPrefab)] = engiController.skins;
			}
		}

		/// <summary>
		/// Unlocked at Eclipse level 5 or higher for the Engineer and records entry 18. Every
		/// material gets the tint (0.8, 0.6, 0.55), and, unlike the orange and green variants, the
		/// Engineer skin builds on the Engineer's second skin.
		/// </summary>
		void AddEngineerSteampunk()
		{
			// The Engineer prefab is found by name, as in the other Engineer methods.
			GameObject engiPrefab = BodyCatalog.FindBodyPrefab("EngiBody");

			LocalUser firstLocalUser 	= LocalUserManager.GetFirstLocalUser();
			// The survivor definition for that prefab is what the Eclipse record is keyed on.
			SurvivorDef survivorDefEngi = SurvivorCatalog.FindSurvivorDefFromBody(engiPrefab);
			int beatenTier = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDefEngi);

			// Level 4 skips; 5 and above grant the skin, the same threshold as the neon MUL-T.
			if (beatenTier >= 5)
			{
				// Entry 18 is flagged before anything is built.
				HaveGrantedSkins[18] = true;

				// Get engi stuff
				Renderer[] engiRenderArray 	= engiPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				// This controller supplies the source template, the turret body indices and the
				// base skin.
				ModelSkinController engiController   = engiPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject engiRootObject   = engiController.gameObject;

				// Find the material of the default skin
				Material materialOrangeEngi = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				
				// Base refraction color: Orange
				materialOrangeEngi.color = new Color(0.8f,0.6f,0.55f,1f);

				// Get engi turret stuff 1
				GameObject engiTurretPrefab 	= BodyCatalog.GetBodyPrefab(engiController.skins[1].runtimeSkin.minionSkinTemplates[0].minionBodyIndex);
				// The first turret's renderers, gathered with inactive ones included; index 0 is
				// overridden below.
				Renderer[] engiTurretRenderArray = engiTurretPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
				ModelSkinController engiTurretController   = engiTurretPrefab.GetComponentInChildren<ModelSkinController>();
				GameObject engiTurretRootObject   = engiTurretController.gameObject;

				// Find the material of the default skin
				Material materialOrangeEngiTurret = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
				
				// Base emission color: Orange
				materialOrangeEngiTurret.color = new Color(0.8f,0.6f,0.55f,1f);

				// Create SkinDef
				SkinDefInfo skinInfoEngiTurret	= new SkinDefInfo();
				// Turret icons share the same four colours as every other turret icon here.
				skinInfoEngiTurret.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
																	   new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfoEngiTurret.Name			= "VeldavioSkinEngineerSteampunkTurret1";
				skinInfoEngiTurret.NameToken		= "TEROSKIN_ENGINEER_STEAMPUNKT1";
				skinInfoEngiTurret.RootObject		= engiTurretRootObject;
				// Built on the first turret's own first skin.
				skinInfoEngiTurret.BaseSkins		= new SkinDef[] { engiTurretController.skins[0] };
				skinInfoEngiTurret.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfoEngiTurret.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The first turret's material is extracted separately from the Engineer's
						// but tinted the same.
						defaultMaterial = materialOrangeEngiTurret,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiTurretRenderArray[0],
					}
				};
				skinInfoEngiTurret.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfoEngiTurret.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfoEngiTurret.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// It must exist before the Engineer's minion replacements refer to it.
				SkinDef skinEngiTurret	    = Skins.CreateNewSkinDef(skinInfoEngiTurret);
				skinEngiTurret.skinDefParams	= SkinDefParams.FromSkinDef(skinEngiTurret);

				// Attached to the first turret body, followed by the catalog refresh.
				Skins.AddSkinToCharacter(engiTurretPrefab, skinEngiTurret);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiTurretPrefab)] = engiTurretController.skins;


				// Get engi turret stuff 2
				GameObject engiTurretPrefab2 	= BodyCatalog.GetBodyPrefab(engiController.skins[1].runtimeSkin.minionSkinTemplates[1].minionBodyIndex);
				// The second turret comes from the second minion entry of the Engineer's second
				// runtime skin.
				Renderer[] engiTurretRenderArray2 = engiTurretPrefab2.GetComponentsInChildren<Renderer>(includeInactive: true);
				ModelSkinController engiTurretController2   = engiTurretPrefab2.GetComponentInChildren<ModelSkinController>();
				GameObject engiTurretRootObject2   = engiTurretController2.gameObject;

				// Find the material of the default skin
				Material materialOrangeEngiTurretRefraction = ExtractMaterial(engiController.skins[1].runtimeSkin.rendererInfoTemplates[2]);

				// Base refraction color: Orange
				materialOrangeEngiTurretRefraction.color = new Color(0.8f,0.6f,0.55f,1f);

				// The second turret skin uses the material extracted and tinted just above.
				SkinDefInfo skinInfoEngiTurret2	= new SkinDefInfo();
				skinInfoEngiTurret2.Icon			= Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f, 1f), new Color(0f, 1f, 0f, 1f),
																	   new Color(1f, 0.7f, 0.4f, 1f), new Color(0.8f, 0.5f, 0.3f, 1f));
				skinInfoEngiTurret2.Name			= "VeldavioSkinEngineerSteampunkTurret2";
				skinInfoEngiTurret2.NameToken		= "TEROSKIN_ENGINEER_STEAMPUNKT2";
				skinInfoEngiTurret2.RootObject		= engiTurretRootObject2;
				// Built on the second turret's own first skin.
				skinInfoEngiTurret2.BaseSkins		= new SkinDef[] { engiTurretController2.skins[0] };
				skinInfoEngiTurret2.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfoEngiTurret2.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// That material replaces the one on the second turret's first renderer.
						defaultMaterial = materialOrangeEngiTurretRefraction,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiTurretRenderArray2[0],
					}
				};
				skinInfoEngiTurret2.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfoEngiTurret2.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				skinInfoEngiTurret2.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[0];

				// The params are derived from the finished skin.
				SkinDef skinEngiTurret2	    = Skins.CreateNewSkinDef(skinInfoEngiTurret2);
				skinEngiTurret2.skinDefParams	= SkinDefParams.FromSkinDef(skinEngiTurret2);

				// Attached to the second turret body, with its catalog entry refreshed afterwards.
				Skins.AddSkinToCharacter(engiTurretPrefab2, skinEngiTurret2);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiTurretPrefab2)] = engiTurretController2.skins;

				// Create SkinDef
				SkinDefInfo skinInfo	= new SkinDefInfo();
				// The Engineer icon uses browns and a blue-green, unlike the turret icons.
				skinInfo.Icon			= Skins.CreateSkinIcon(new Color(0.6f, 0.4f, 0.2f, 1f), new Color(0f, 1f, 0.8f, 1f),
															   new Color(0.6f, 0.4f, 0.2f, 1f), new Color(0.5f, 0.3f, 0.1f, 1f));
				skinInfo.Name			= "VeldavioSkinEngineerSteampunk";
				skinInfo.NameToken		= "TEROSKIN_ENGINEER_STEAMPUNK";
				skinInfo.RootObject		= engiRootObject;
				// The base is the Engineer's second skin, so anything not overridden comes from
				// that skin rather than the first.
				skinInfo.BaseSkins		= new SkinDef[] { engiController.skins[1] };
				skinInfo.GameObjectActivations = new SkinDef.GameObjectActivation[0];
				skinInfo.RendererInfos	= new CharacterModel.RendererInfo[]
				{
					new CharacterModel.RendererInfo
					{
						// The engineer's own material is tinted with the same colour as both turrets'
						// materials.
						defaultMaterial = materialOrangeEngi,
						defaultShadowCastingMode = ShadowCastingMode.On,
						ignoreOverlays = false,
						renderer = engiRenderArray[4],
					}
				};
				// No mesh or projectile-ghost replacements; only the minion list below is filled.
				skinInfo.MeshReplacements			= new SkinDef.MeshReplacement[0];
				skinInfo.ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0];
				// Links both steampunk turret skins to their turret prefabs.
				skinInfo.MinionSkinReplacements		= new SkinDef.MinionSkinReplacement[] 
				{
					new SkinDef.MinionSkinReplacement{
						minionBodyPrefab = engiTurretPrefab,
						minionSkin = skinEngiTurret
					},
					new SkinDef.MinionSkinReplacement{
						minionBodyPrefab = engiTurretPrefab2,
						minionSkin = skinEngiTurret2
					}
				};
					
				// Created after both turret skins, as the minion replacements require.
				SkinDef skin	    = Skins.CreateNewSkinDef(skinInfo);
				skin.skinDefParams	= SkinDefParams.FromSkinDef(skin);

				// The catalog refresh that follows picks up the controller's updated skins array.
				Skins.AddSkinToCharacter(engiPrefab, skin);
				// needed to load the skins properly
				SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(engiPrefab)] = engiController.skins;
			}
		}
	}
}
