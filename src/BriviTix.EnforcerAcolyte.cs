/*
 * Defines recolored skins that unlock from progress, one for the body named Enforcer2Body and four
 * for AcolyteBody. Each method looks up the body prefab and reads the first local user's progress:
 * the completed eclipse level, or the highest infinite-tower wave reached for the black variant.
 * It returns quietly if the body is missing or the bar is not met. On success it marks its slot in
 * HaveGrantedSkins, recolors materials taken from an existing skin's renderer templates, builds a
 * SkinDefInfo on top of a base skin, registers it through R2API, and writes the controller's skin
 * array back into SkinCatalog.skinsByBody.
 */
using System;
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Stats;
using UnityEngine;
using UnityEngine.Rendering;

namespace BriviTix
{
	public partial class BriviTix : BaseUnityPlugin
	{
		/// <summary>
		/// Adds a cyan-tinted skin to the Enforcer2Body prefab once the first local user has a
		/// completed eclipse level of 7 or higher. Every renderer index and template index below
		/// assumes the prefab's current hierarchy, with at least 10 renderers and at least 4
		/// templates in its second skin. A different model layout throws IndexOutOfRangeException
		/// here rather than being skipped.
		/// </summary>
		private void AddEnforcerOrder()
        {
            // Starts as null so that a failed or throwing lookup below leaves the method with
            // nothing to act on.
            GameObject targetPrefab = null;
            try
            {
                // Any exception from the catalog lookup is swallowed. A body that is not
                // registered therefore ends the method through the null check below instead of
                // stopping the caller.
                targetPrefab = BodyCatalog.FindBodyPrefab("Enforcer2Body");
            }
            catch (Exception)
            {

            }
            // Only an existing prefab goes on. In every case where this check fails, the method
            // returns without touching HaveGrantedSkins or any skin list.
            if (targetPrefab != null)
            {
                // The unlock is judged from the first local user only. Other local users' progress
                // plays no part in whether the skin is added.
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                // The eclipse stat is stored per survivor, so the body prefab is mapped to its
                // SurvivorDef before the lookup.
                SurvivorDef sDef = SurvivorCatalog.FindSurvivorDefFromBody(targetPrefab);
               
                // Returns the highest eclipse level this user has completed with this survivor, so
                // it reflects finished runs only.
                int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, sDef);
                // The inclusive bar means a completed level of 7 or above qualifies. For example,
                // a player at 6 gets no skin and no flag set.
                if (eclipseLevel >= 7)
                {
                    // The slot is set as soon as the threshold passes, before any of the skin is
                    // built. Slot 75 belongs to this skin, and the Acolyte methods below use 76 to
                    // 79.
                    HaveGrantedSkins[75] = true;
                    // includeInactive keeps disabled renderers in the array, so the fixed indices
                    // below stay valid whatever is toggled on at load time. The order is Unity's
                    // hierarchy traversal order.
                    Renderer[] renderers = targetPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
                    // The first ModelSkinController under the prefab owns the skins array that
                    // both the material sources and the base skin are read from. Its GameObject
                    // becomes the skin's root.
                    ModelSkinController skinController = targetPrefab.GetComponentInChildren<ModelSkinController>();
                    // The root must be the object holding the ModelSkinController, the same object
                    // the base skin's renderers are resolved against.
                    GameObject root = skinController.gameObject;
                    // Materials come from the runtime renderer templates of skin index 1, which is
                    // also this skin's base. Templates 1, 0, 2 and 3 feed skin0 through skin3 in
                    // that order, so the variable number does not match the template index.
                    Material skin0 = BriviTix.ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    // Unity Color components run from 0 to 1, and the three-argument form sets
                    // alpha to 1. This value gives a mostly green-blue tint with little red.
                    skin0.color = new Color(0.1f, 0.9f, 1);
                    Material skin1 = BriviTix.ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                    skin1.color = new Color(0.1f, 0.9f, 1);
                    Material skin2 = BriviTix.ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    skin2.color = new Color(0.1f, 0.9f, 1);
                    Material skin3 = BriviTix.ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[3]);
                    // skin3 gets a paler cyan, with red at 0.4 instead of 0.1. It is shared by
                    // seven of the ten renderer entries below.
                    skin3.color = new Color(0.4f, 1, 1);
                    // Describes the new skin for R2API. The four icon colors are drawn into a
                    // generated icon, and the empty activation, mesh, projectile and minion arrays
                    // mean only materials change over the base skin.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.4f, 1, 1), new Color(0.2f, 0.9f, 0.2f), new Color(0.1f, 0.9f, 1), new Color(0.1f, 0.9f, 1)),
                        Name = "VeldavioSkinEnforcerOrder",
                        NameToken = "TEROSKIN_ENFORCER_ORDER",
                        RootObject = root,
                        BaseSkins = new SkinDef[1]
                        {
                                skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = new CharacterModel.RendererInfo[10]
                        {
                                new CharacterModel.RendererInfo
                                {
                                // Each entry pairs one renderer from the prefab with a recolored
                                // material, shadows on and overlays allowed. Renderer 4 gets
                                // skin0, 5 gets skin2, 1 to 3 and 6 to 9 get skin3, and 0 gets
                                // skin1.
                                defaultMaterial = skin0,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[5]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[8]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[9]
                                },
                                                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                                },
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                    };
                    // Turns the description into a SkinDef object. The steps below need this
                    // object, so they cannot run before this call.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // Fills skinDefParams from the SkinDef just created, so it must run after the
                    // RendererInfos and base skins are already set on it.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // R2API adds the new skin to the prefab's ModelSkinController skin list. Each
                    // successful method in this file extends that list once, so the order of the
                    // calls decides the order of the skins.
                    Skins.AddSkinToCharacter(targetPrefab, skinDef);
                    // Reads skinController.skins after the skin has been added and stores it in
                    // the catalog slot for this body's index. The catalog then lists the same
                    // skins as the controller. Running this before the previous line would leave
                    // the new skin out.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(targetPrefab)] = skinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds an orange Acolyte skin based on skin index 0 once the first local user's completed
        /// eclipse level with AcolyteBody reaches 3. The renderer indices assume at least 26
        /// renderers under the prefab.
        /// </summary>
        private void AddAcolyteOrange()
        {
            GameObject targetPrefab = null;
            try
            {
                targetPrefab = BodyCatalog.FindBodyPrefab("AcolyteBody");
            }
            catch (Exception)
            {

            }
            if (targetPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef sDef = SurvivorCatalog.FindSurvivorDefFromBody(targetPrefab);
                int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, sDef);
                // The bar is inclusive, so a completed level of 3 qualifies and 2 does not. This
                // is the lowest of the three eclipse-gated Acolyte skins, which use 3, 5 and 7.
                if (eclipseLevel >= 3)
                {
                    // Marks slot 76 for this skin before the build starts.
                    HaveGrantedSkins[76] = true;
                    // The same hierarchy-order array is used by all four Acolyte methods.
                    // Renderers 1, 2, 18, 19, 24 and 25 are the ones they override.
                    Renderer[] renderers = targetPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
                    ModelSkinController skinController = targetPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject root = skinController.gameObject;
                   
                    // skin0 is drawn from template 0 of skin index 0, which is also this skin's
                    // base, and every material here gets the same orange.
                    Material skin0 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    skin0.color = new Color(1, 0.6f, 0.1f);
                    Material skin1 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin1.color = new Color(1, 0.6f, 0.1f);
                    // skin1, skin2 and skin3 are all taken from template 1, each through its own
                    // ExtractMaterial call, and then given the same color.
                    Material skin2 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin2.color = new Color(1, 0.6f, 0.1f);
                    Material skin3 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin3.color = new Color(1, 0.6f, 0.1f);

                    // Six renderer entries override the base skin. Every renderer of the base skin
                    // that is not listed keeps the base skin's material.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(1, 0.6f, 0.1f), new Color(1, 0.7f, 0.1f), new Color(1, 0.6f, 0.1f), new Color(1, 0.7f, 0.1f)),
                        Name = "VeldavioSkinAcolyteOrange",
                        NameToken = "TEROSKIN_ACOLYTE_ORANGE",
                        RootObject = root,
                        BaseSkins = new SkinDef[1]
                        {
                                skinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = new CharacterModel.RendererInfo[6]
                        {
                                new CharacterModel.RendererInfo
                                {
                                // Renderer 2 gets skin1, 19 and 24 get skin2, 18 and 25 get skin3,
                                // and renderer 1 gets skin0, the material from template 0.
                                defaultMaterial = skin1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[19]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[24]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[18]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[25]
                                },                             
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin0,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                                }                                                      
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                    };
                    // From here on, the build and registration follow the same order as in the
                    // Enforcer method: create, fill params, add to the character, then sync the
                    // catalog.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    Skins.AddSkinToCharacter(targetPrefab, skinDef);
                    // Rewrites the AcolyteBody catalog slot. The later Acolyte methods write the
                    // same slot again after adding their own skins, so the last successful call
                    // leaves the full list.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(targetPrefab)] = skinController.skins;
                }
            }
        }        
        /// <summary>
        /// Adds a dark Acolyte skin whose unlock depends on infinite-tower wave progress rather
        /// than eclipse level. The renderer layout is the same as the orange skin's, but it uses
        /// different template sources and colors.
        /// </summary>
        private void AddAcolyteBlack()
        {
            GameObject targetPrefab = null;
            try
            {
                targetPrefab = BodyCatalog.FindBodyPrefab("AcolyteBody");
            }
            catch (Exception)
            {

            }
            if (targetPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef sDef = SurvivorCatalog.FindSurvivorDefFromBody(targetPrefab);
                // Reads the first local user's profile stat sheet directly. Unlike the other
                // methods, sDef above plays no part in this check.
                StatSheet statSheet = localUser.userProfile.statSheet;
                // Both wave counters start at 0, so any failure in the lookups below leaves them
                // there and keeps the skin locked.
                ulong highestWaveNormal = 0;
                ulong highestWaveHard = 0;
                // The per-body stats are looked up by the body name string. An exception from
                // either read is swallowed, and any value already read before it is kept.
                try
                {
                    highestWaveNormal = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "AcolyteBody");
                    highestWaveHard = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "AcolyteBody");
                }
                catch(Exception){ }
                
              
                // Either mode is enough, and the comparison is strict. For example, reaching wave
                // 50 in normal and 40 in hard does not qualify, while wave 51 in either mode does.
                if (highestWaveNormal > 50 || highestWaveHard > 50)
                {
                    // Marks slot 77 for this skin.
                    HaveGrantedSkins[77] = true;
                    Renderer[] renderers = targetPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
                    ModelSkinController skinController = targetPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject root = skinController.gameObject;

                    // Dark grey goes on template 0 and template 1 materials (skin0 and skin2). A
                    // pale cyan goes on two separate extractions of template 2 (skin1 and skin3).
                    Material skin0 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    skin0.color = new Color(0.2f, 0.2f, 0.2f);
                    // skin1 and skin3 both come from template 2 and get the same color, but they
                    // are obtained by separate ExtractMaterial calls.
                    Material skin1 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    skin1.color = new Color(0.8f, 1, 1);
                    Material skin2 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin2.color = new Color(0.2f, 0.2f, 0.2f);
                    Material skin3 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    skin3.color = new Color(0.8f, 1, 1);

                    // The icon uses a slightly lighter grey (0.3) than the materials (0.2) and
                    // alternates it with the pale cyan. Skin index 0 is the base.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.3f, 0.3f, 0.3f), new Color(0.8f, 1f, 1f), new Color(0.3f, 0.3f, 0.3f), new Color(0.8f, 1f, 1f)),
                        Name = "VeldavioSkinAcolyteBlack",
                        NameToken = "TEROSKIN_ACOLYTE_BLACK",
                        RootObject = root,
                        BaseSkins = new SkinDef[1]
                        {
                                skinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = new CharacterModel.RendererInfo[6]
                        {
                                new CharacterModel.RendererInfo
                                {
                                // Renderer 2 and renderers 18 and 25 get the pale cyan materials.
                                // Renderers 19 and 24 and renderer 1 get the dark grey ones.
                                defaultMaterial = skin1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[19]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[24]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[18]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[25]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin0,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                                }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                    };
                    // Registration follows the same fixed order as the other methods.
                    // skinDefParams depends on the finished SkinDef, and the catalog sync depends
                    // on the skin being added first.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    Skins.AddSkinToCharacter(targetPrefab, skinDef);
                    // Rewrites the AcolyteBody catalog entry with the controller's list, which now
                    // includes this skin.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(targetPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Adds a red and dark grey Acolyte skin once the first local user's completed eclipse
        /// level with AcolyteBody reaches 5. Its base is skin index 1, and its materials come from
        /// both skin 1 and skin 0.
        /// </summary>
        private void AddAcolyteSavage()
        {
            GameObject targetPrefab = null;
            try
            {
                targetPrefab = BodyCatalog.FindBodyPrefab("AcolyteBody");
            }
            catch (Exception)
            {

            }
            if (targetPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef sDef = SurvivorCatalog.FindSurvivorDefFromBody(targetPrefab);
                int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, sDef);
                // The bar is inclusive, so a completed level of 5 qualifies and 4 does not.
                if (eclipseLevel >= 5)
                {
                    // Marks slot 78 for this skin.
                    HaveGrantedSkins[78] = true;
                    Renderer[] renderers = targetPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
                    ModelSkinController skinController = targetPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject root = skinController.gameObject;

                    
                    // skin0 and skin1 come from templates 0 and 1 of skin index 1, the base skin.
                    // skin2 to skin4 come from template 1 of skin index 0. Color.red is (1, 0, 0).
                    Material skin0 = BriviTix.ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                    skin0.color = Color.red;
                    Material skin1 = BriviTix.ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    skin1.color = new Color(1, 0.4f, 0.3f);
                    // skin2, skin3 and skin4 share one source template but get separate
                    // ExtractMaterial calls and different colors: dark grey, pure red and dark
                    // grey.
                    Material skin2 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin2.color = new Color(0.2f, 0.2f, 0.2f);
                    Material skin3 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin3.color = Color.red;
                    Material skin4 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin4.color = new Color(0.2f, 0.2f, 0.2f);

                    // Seven entries, one more than the orange and black skins, because renderer 0
                    // is also overridden here.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(1, 0.3f, 0.3f), new Color(1, 0.6f, 0.6f), new Color(1, 0.3f, 0.3f), new Color(1, 0.6f, 0.6f)),
                        Name = "VeldavioSkinAcolyteSavage",
                        NameToken = "TEROSKIN_ACOLYTE_SAVAGE",
                        RootObject = root,
                        BaseSkins = new SkinDef[1]
                        {
                                skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = new CharacterModel.RendererInfo[7]
                        {
                                new CharacterModel.RendererInfo
                                {
                                // Renderer 0 gets skin1 and renderer 2 gets skin2. Renderers 19
                                // and 24 get the red skin3, renderers 18 and 25 get the grey
                                // skin4, and renderer 1 gets the red skin0.
                                defaultMaterial = skin1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[19]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[24]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin4,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[18]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin4,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[25]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin0,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                                }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                    };
                    // The same create, fill params, add and sync order as in the other methods
                    // applies.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    Skins.AddSkinToCharacter(targetPrefab, skinDef);
                    // Rewrites the AcolyteBody catalog slot after this skin has been added.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(targetPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Adds a gold Acolyte skin once the first local user's completed eclipse level with
        /// AcolyteBody reaches 7. It uses the seven-entry renderer layout of the savage skin.
        /// </summary>
        private void AddAcolyteGilded()
        {
            GameObject targetPrefab = null;
            try
            {
                targetPrefab = BodyCatalog.FindBodyPrefab("AcolyteBody");
            }
            catch (Exception)
            {

            }
            if (targetPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef sDef = SurvivorCatalog.FindSurvivorDefFromBody(targetPrefab);
                int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, sDef);
                // The bar is inclusive, so a completed level of 7 qualifies. This is the highest
                // eclipse bar among the Acolyte skins.
                if (eclipseLevel >= 7)
                {
                    // Marks slot 79 for this skin.
                    HaveGrantedSkins[79] = true;
                    Renderer[] renderers = targetPrefab.GetComponentsInChildren<Renderer>(includeInactive: true);
                    ModelSkinController skinController = targetPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject root = skinController.gameObject;

                    // Every material here comes from skin index 0: template 0 for skin0 and
                    // template 1 for skin1 to skin4. Each gets a gold shade that varies only in
                    // its green component (0.8 or 0.9) and blue component (0.2 to 0.4).
                    Material skin0 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    skin0.color = new Color(1, 0.9f, 0.2f);
                    Material skin1 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin1.color = new Color(1, 0.9f, 0.4f);
                    Material skin2 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin2.color = new Color(1, 0.8f, 0.3f);
                    Material skin3 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin3.color = new Color(1, 0.8f, 0.2f);
                    Material skin4 = BriviTix.ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    skin4.color = new Color(1, 0.9f, 0.4f);

                    // The base skin is skin index 1, even though the materials above are read from
                    // skin index 0's templates.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(1, 0.8f, 0.1f), new Color(1, 0.9f, 0.4f), new Color(1, 0.8f, 0.1f), new Color(1, 0.9f, 0.4f)),
                        Name = "VeldavioSkinAcolyteGilded",
                        NameToken = "TEROSKIN_ACOLYTE_GILDED",
                        RootObject = root,
                        BaseSkins = new SkinDef[1]
                        {
                                skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = new CharacterModel.RendererInfo[7]
                        {
                                new CharacterModel.RendererInfo
                                {
                                // Renderer 0 gets skin1 and renderer 2 gets skin2. Renderers 19
                                // and 24 get skin3, renderers 18 and 25 get skin4, and renderer 1
                                // gets skin0.
                                defaultMaterial = skin1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[19]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin3,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[24]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin4,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[18]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin4,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[25]
                                },
                                new CharacterModel.RendererInfo
                                {
                                defaultMaterial = skin0,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                                }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                    };
                    // The same create, fill params, add and sync order as in the other methods
                    // applies.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    Skins.AddSkinToCharacter(targetPrefab, skinDef);
                    // Rewrites the AcolyteBody catalog slot. If this method runs last among the
                    // Acolyte methods, the entry it stores holds every Acolyte skin added before
                    // it.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(targetPrefab)] = skinController.skins;
                }
            }
        }
    }
}
