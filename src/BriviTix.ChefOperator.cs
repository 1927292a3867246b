/*
 * Adds eight unlockable recolor skins, four for the ChefBody survivor and four for DroneTechBody,
 * as private methods of the partial plugin class. Each method looks up the body prefab and reads
 * the first local user's progress, either the completed eclipse level for that survivor or the
 * highest infinite tower wave on normal or hard. Only when a threshold is met does it build a
 * skin. It tints materials taken from existing skins' renderer templates and pairs them with
 * renderers picked by index under the prefab. It then wraps them in an R2API SkinDefInfo based on
 * a built-in skin, registers the skin on the body and refreshes SkinCatalog's per-body list. Each
 * method also sets its own HaveGrantedSkins slot, from 60 to 67.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Path = System.IO.Path;
using RoR2;
using Object = UnityEngine.Object;

namespace BriviTix
{
    public partial class BriviTix : BaseUnityPlugin
    {
        /// <summary>
        /// Grants the slate Chef skin when the first local user has completed eclipse level 3 or
        /// higher with Chef. Otherwise it returns without touching the prefab, the catalog or
        /// HaveGrantedSkins.
        /// </summary>
        private void AddChefSlate()
        {
            GameObject survivorBodyPrefab = null;
            // Any exception from the lookup is swallowed and leaves the prefab null. A missing or
            // unavailable body therefore turns the whole method into a no-op instead of stopping
            // the caller.
            try
            {
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("ChefBody");
            }
            catch (Exception) {}

            if (survivorBodyPrefab != null)
            {
                // Progress is read for the first local user only, so other local users' eclipse
                // clears do not affect this unlock.
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                // The survivor definition found from the prefab selects whose eclipse record is
                // read, so the level reflects Chef runs specifically.
                int clearedEclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDef);


                // The threshold is inclusive. A cleared level of 2 skips everything below, while 3
                // or any higher level builds the skin.
                if (clearedEclipseLevel >= 3)
                {
                    // Marks slot 60 as granted as soon as the threshold passes. Each skin method
                    // here writes its own slot, 61 through 67 for the others.
                    HaveGrantedSkins[60] = true;

                    // Passing true includes inactive child renderers, so the indices used below
                    // also count disabled parts. The order follows the prefab hierarchy, so a
                    // change there shifts which renderer each index picks.
                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    // The skin controller supplies the existing skins whose materials are reused,
                    // and its GameObject becomes the root the new skin applies to.
                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // The first material comes from template 0 of the default skin, skins[0], and
                    // gets a slate blue-gray tint of 0.6, 0.7, 0.8.
                    Material mat1 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    mat1.color = new Color(0.6f, 0.7f, 0.8f);
                    // Template 2 feeds the second renderer and gets the identical tint, so both
                    // recolored parts match.
                    Material mat2 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    mat2.color = new Color(0.6f, 0.7f, 0.8f);
                    // Only renderers 0 and 2 are overridden, and every other renderer keeps what
                    // the base skin gives it. Both entries cast shadows and still accept overlays.
                    CharacterModel.RendererInfo[] rendererInfosSlate = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                    };
                    // The empty activation, mesh, projectile ghost and minion arrays make this a
                    // material-only skin layered over skins[0]. NameToken is the language token
                    // used for the displayed name, and Name is the internal skin name.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.8f, 0.8f), new Color(0.5f, 0, 0.3f), new Color(0.3f, 0.3f, 0.6f), new Color(0.4f, 0.4f, 0.7f)),
                        Name = "VeldavioSkinChefSlate",
                        NameToken = "TEROSKIN_CHEF_SLATE",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosSlate,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    // R2API builds the SkinDef from the info. The skinDefParams step below reads
                    // this def, so it has to come after creation.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    // Fills skinDefParams from the def just created, after its renderer infos are
                    // in place.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    // Registers the finished skin on the Chef body through R2API.
                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Reads the controller's skins array after the add and stores it as the
                    // catalog entry for this body's index, so the catalog's list for Chef includes
                    // the new skin.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the gold Chef skin based on Chef's best infinite tower wave on either normal or
        /// hard. It does not use eclipse progress.
        /// </summary>
        private void AddChefGold()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("ChefBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                
                // Both wave stats are per-body values, read from the first local user's profile
                // and keyed by the body name ChefBody.
                RoR2.Stats.StatSheet statSheet = localUser.userProfile.statSheet;
                // Both values start at 0, so if the reads inside the try throw, they count as no
                // progress and the skin stays locked.
                ulong highestInfiniteTowerWaveReachedNormal = 0, highestInfiniteTowerWaveReachedHard = 0;
                try
                {
                    highestInfiniteTowerWaveReachedNormal = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "ChefBody");
                    highestInfiniteTowerWaveReachedHard = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "ChefBody");
                }
                catch (Exception) { }

                // The comparison is strictly greater than 50. Reaching wave 50 on both modes stays
                // locked, while normal 12 with hard 51 unlocks because only one mode has to pass.
                if (highestInfiniteTowerWaveReachedNormal > 50 || highestInfiniteTowerWaveReachedHard > 50)
                {
                    // Slot 61 belongs to the gold Chef skin.
                    HaveGrantedSkins[61] = true;

                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Uses the same templates as the slate skin, 0 and 2 of skins[0], tinted
                    // orange-gold (0.9, 0.65, 0.2). The icon below reuses that color as its third
                    // entry.
                    Material mat1 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    mat1.color = new Color(0.9f, 0.65f, 0.2f);
                    Material mat2 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    mat2.color = new Color(0.9f, 0.65f, 0.2f);
                    // The pairing is the same as the slate skin: mat1 goes on renderer 0 and mat2
                    // on renderer 2.
                    CharacterModel.RendererInfo[] rendererInfosLegacy = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                    };
                    // Like the slate skin, this one is based on the default skin, skins[0], and
                    // replaces only materials.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.8f, 0.8f), new Color(0.65f, 0.3f, 0f), new Color(0.9f, 0.65f, 0.2f), new Color(0.8f, 0.55f, 0.1f)),
                        Name = "VeldavioSkinChefGold",
                        NameToken = "TEROSKIN_CHEF_GOLD",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosLegacy,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    // Adds the gold skin to the same body prefab the slate skin may already have
                    // been added to.
                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Re-syncs the catalog entry after the add, as the slate method does.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the steampunk Chef skin at completed eclipse level 5 or above. A player at level
        /// 5 also meets the slate skin's threshold of 3.
        /// </summary>
        private void AddChefSteampunk()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                // The lookup uses the same ChefBody name as the other Chef methods. A failed
                // lookup again leaves the prefab null and the method does nothing.
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("ChefBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                int clearedEclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDef);
     
                // A cleared level of 4 fails this check, and 5, 6 or 7 passes it.
                if (clearedEclipseLevel >= 5)
                {
                    // Slot 62 belongs to the steampunk Chef skin.
                    HaveGrantedSkins[62] = true;

                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Unlike the first two Chef skins, this one takes materials from two different
                    // skins. Template 1 of skins[0] is tinted pink (0.9, 0.65, 0.65), and template
                    // 2 of skins[1] is tinted plain yellow.
                    Material mat1 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    mat1.color = new Color(0.9f, 0.65f, 0.65f);
                    Material mat2 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    mat2.color = Color.yellow;
                    // mat1 still goes on renderer 0 even though it came from template 1. The
                    // template index and the renderer index are chosen independently here.
                    CharacterModel.RendererInfo[] rendererInfosSteampunk = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                    };
                    // BaseSkins is skins[1], so every renderer not overridden above takes that
                    // skin's look rather than the default one.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.7f, 0.2f), new Color(0.1f, 0f, 0.1f), new Color(0.8f, 0.7f, 0.2f), new Color(0.7f, 0.6f, 0.2f)),
                        Name = "VeldavioSkinChefSteampunk",
                        NameToken = "TEROSKIN_CHEF_STEAMPUNK",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosSteampunk,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    // Creation, parameter filling and registration follow the same order as the
                    // other Chef skins.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Refreshes the catalog's Chef entry from the controller after the steampunk
                    // skin is added.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the flambé Chef skin at completed eclipse level 7 or above, the highest eclipse
        /// threshold used in this file.
        /// </summary>
        private void AddChefFlambe()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                // The lookup uses the same ChefBody name, with failures swallowed as in the other
                // Chef methods.
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("ChefBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                int clearedEclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDef);

                // A cleared level of 6 fails here, and 7 or higher passes.
                if (clearedEclipseLevel >= 7)
                {
                    // Slot 63 belongs to the flambé Chef skin.
                    HaveGrantedSkins[63] = true;
                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Both materials come from skins[1], templates 0 and 2, and receive the same
                    // orange-red color. They are then applied to renderers 0 and 2.
                    Material mat1 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                    mat1.color = new Color(1f, 0.4f, 0, 4);
                    Material mat2 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    mat2.color = new Color(1f, 0.4f, 0, 4);
                    // The array name matches the steampunk method's, but it is local to this
                    // method and holds the flambé materials.
                    CharacterModel.RendererInfo[] rendererInfosSteampunk = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                    };
                    // Built on skins[1] like the steampunk skin. The icon's dark reds frame the
                    // same gold third color the steampunk icon uses.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.6f, 0, 0), new Color(0.1f, 0f, 0.1f), new Color(0.8f, 0.7f, 0.2f), new Color(0.4f, 0, 0)),
                        Name = "VeldavioSkinChefFlambe",
                        NameToken = "TEROSKIN_CHEF_FLAMBE",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosSteampunk,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Updates the Chef catalog entry once more, now including the flambé skin.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the red skin for DroneTechBody at completed eclipse level 3 or higher. It uses
        /// the same rule as the Chef slate skin, but overrides four renderers instead of two.
        /// </summary>
        private void AddOperatorRed()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                // DroneTechBody is the body name used by all four methods that follow. A failed
                // lookup makes each of them a no-op.
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("DroneTechBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                int clearedEclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDef);


                // The threshold is inclusive, so a cleared level of 3 is enough.
                if (clearedEclipseLevel >= 3)
                {
                    // Slot 64 belongs to the red skin.
                    HaveGrantedSkins[64] = true;

                    // This body's skins use renderer indices 4, 5, 7 and 8 from this list. The
                    // prefab therefore needs at least nine renderers, counting inactive ones.
                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Templates 0 to 3 of the default skin are each tinted pure red. The local
                    // names record the renderer each material ends up on, so template 0 feeds
                    // renderer 7 and template 1 feeds renderer 8.
                    Material mat7 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    mat7.color = Color.red;
                    Material mat8 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    mat8.color = Color.red;
                    Material mat4 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    mat4.color = Color.red;
                    // This material also gets a new 10 by 10 texture as its main texture,
                    // replacing the texture it had in the template.
                    mat4.mainTexture = new Texture2D(10, 10);
                    Material mat5 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    mat5.color = Color.red;
                    // Template 3's material gets the same main-texture replacement before going to
                    // renderer 5.
                    mat5.mainTexture = new Texture2D(10, 10);
                    // Each entry pairs a material with the renderer its name refers to: mat7 with
                    // renderer 7, mat8 with 8, mat4 with 4 and mat5 with 5.
                    CharacterModel.RendererInfo[] rendererInfosRed = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat7,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat8,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[8]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat4,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat5,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                    };
                    // Based on the default skin, skins[0], with all four materials replaced and no
                    // mesh or object changes.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(1f, 0.3f, 0.3f), new Color(1f, 0.5f, 0.5f), new Color(0.7f, 0.1f, 0.1f), new Color(1f, 0.5f, 0.5f)),
                        Name = "VeldavioSkinOperatorRed",
                        NameToken = "TEROSKIN_OPERATOR_RED",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosRed,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Brings the catalog entry for DroneTechBody up to date after the add.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the gold skin for DroneTechBody with the same wave rule as the gold Chef skin: a
        /// best wave above 50 on normal or hard.
        /// </summary>
        private void AddOperatorGold()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("DroneTechBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();


                // The stat sheet is read from the first local user's profile. Only the two stat
                // reads below are guarded.
                RoR2.Stats.StatSheet statSheet = localUser.userProfile.statSheet;
                // Zero defaults mean that failed stat reads leave the skin locked rather than
                // unlocked.
                ulong highestInfiniteTowerWaveReachedNormal = 0, highestInfiniteTowerWaveReachedHard = 0;
                try
                {
                    // Both stats are keyed by the DroneTechBody name, so Chef's wave records do
                    // not count here.
                    highestInfiniteTowerWaveReachedNormal = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "DroneTechBody");
                    highestInfiniteTowerWaveReachedHard = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "DroneTechBody");
                }
                catch (Exception) { }

                // For example, normal 51 with hard 0 unlocks, but normal 50 with hard 50 does not.
                if (highestInfiniteTowerWaveReachedNormal > 50 || highestInfiniteTowerWaveReachedHard > 50)
                {
                    // Slot 65 belongs to the gold skin for this body.
                    HaveGrantedSkins[65] = true;

                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Uses the same four default-skin templates and texture replacements as the
                    // red skin, tinted Color.yellow instead.
                    Material mat7 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    mat7.color = Color.yellow;
                    Material mat8 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    mat8.color = Color.yellow;
                    Material mat4 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    mat4.color = Color.yellow;
                    mat4.mainTexture = new Texture2D(10, 10);
                    Material mat5 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    mat5.color = Color.yellow;
                    mat5.mainTexture = new Texture2D(10, 10);
                    CharacterModel.RendererInfo[] rendererInfosGold = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat7,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat8,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[8]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat4,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat5,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                    };
                    // The icon uses yellow and pale yellow tones with a pale green fourth color,
                    // and the skin is based on skins[0].
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.8f, 0.3f), new Color(1f, 1f, 0.6f), new Color(1f, 1f, 0.6f), new Color(0.6f, 1f, 0.6f)),
                        Name = "VeldavioSkinOperatorGold",
                        NameToken = "TEROSKIN_OPERATOR_GOLD",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosGold,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Re-syncs the catalog entry for this body after the gold skin is registered.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the punk skin for DroneTechBody at completed eclipse level 5 or above.
        /// </summary>
        private void AddOperatorPunk()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("DroneTechBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                int clearedEclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDef);

                // A cleared level of 4 fails, and 5 or higher passes.
                if (clearedEclipseLevel >= 5)
                {
                    // Slot 66 belongs to the punk skin.
                    HaveGrantedSkins[66] = true;

                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Three materials come from skins[1] in different greens: template 0 is light
                    // green (0.3, 1, 0.3), template 1 is paler (0.5, 1, 0.5), and template 2 is
                    // pure green.
                    Material mat7 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                    mat7.color = new Color(0.3f, 1f, 0.3f);
                    Material mat8 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    mat8.color = new Color(0.5f, 1f, 0.5f);
                    Material mat4 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    mat4.color = Color.green;
                    // The pure green material for renderer 4 also has its main texture replaced by
                    // a new 10 by 10 texture.
                    mat4.mainTexture = new Texture2D(10, 10);
                    // Template 3 is taken from the default skin, skins[0], rather than skins[1],
                    // before being tinted green for renderer 5.
                    Material mat5 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    mat5.color = Color.green;
                    mat5.mainTexture = new Texture2D(10, 10);
                    // The array reuses the name rendererInfosGold but holds the green materials.
                    // The pairing is still 7, 8, 4 and 5.
                    CharacterModel.RendererInfo[] rendererInfosGold = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat7,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat8,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[8]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat4,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat5,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                    };
                    // BaseSkins is skins[1], matching the skin most of the materials were taken
                    // from.
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.3f, 1f, 0.3f), new Color(0.2f, 0.7f, 0.2f), new Color(0.6f, 1f, 0.6f), new Color(1f, 0.4f, 0.9f)),
                        Name = "VeldavioSkinOperatorPunk",
                        NameToken = "TEROSKIN_OPERATOR_PUNK",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosGold,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Updates the catalog entry so it lists the punk skin as well.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }

        /// <summary>
        /// Grants the techie skin for DroneTechBody at completed eclipse level 7 or above, the top
        /// eclipse threshold for this body.
        /// </summary>
        private void AddOperatorTechie()
        {
            GameObject survivorBodyPrefab = null;
            try
            {
                survivorBodyPrefab = BodyCatalog.FindBodyPrefab("DroneTechBody");
            }
            catch (Exception) { }

            if (survivorBodyPrefab != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();

                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(survivorBodyPrefab);

                int clearedEclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDef);

                
                // A cleared level of 6 fails, and 7 or higher passes.
                if (clearedEclipseLevel >= 7)
                {
                    // Slot 67 belongs to the techie skin.
                    HaveGrantedSkins[67] = true;

                    Renderer[] renderers = survivorBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController skinController = survivorBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    GameObject gameObject = skinController.gameObject;
                    // Mixes sources: templates 0, 2 and 3 come from skins[0] and template 1 from
                    // skins[1], while the base skin is skins[1]. Template 0 is tinted pale cyan
                    // (0.65, 0.9, 0.95).
                    Material mat7 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    mat7.color = new Color(0.65f, 0.9f, 0.95f);
                    Material mat8 = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    // For mat8 the texture is replaced before the color is set. Color and main
                    // texture are separate material properties, so this order gives the same
                    // result as the other methods.
                    mat8.mainTexture = new Texture2D(10, 10);
                    mat8.color = new Color(0.9f, 0.9f, 0.9f);
                    Material mat4 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    // Templates 2 and 3 share a lavender tint (0.8, 0.8, 1), and both lose their
                    // original main texture.
                    mat4.color = new Color(0.8f, 0.8f, 1f);
                    mat4.mainTexture = new Texture2D(10, 10);
                    Material mat5 = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    mat5.color = new Color(0.8f, 0.8f, 1f);
                    mat5.mainTexture = new Texture2D(10, 10);
                    CharacterModel.RendererInfo[] rendererInfosGold = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat7,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat8,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[8]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat4,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = mat5,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                    };
                    // The icon uses light blues and white, and the skin is layered over skins[1].
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.6f, 0.8f, 1f), new Color(0.8f, 0.8f, 1f), new Color(1f, 1f, 1f), new Color(0.8f, 0.8f, 1f)),
                        Name = "VeldavioSkinOperatorTechie",
                        NameToken = "TEROSKIN_OPERATOR_TECHIE",
                        RootObject = gameObject,
                        BaseSkins = new SkinDef[]
                        {
                            skinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[0],
                        RendererInfos = rendererInfosGold,
                        MeshReplacements = new SkinDef.MeshReplacement[0],
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                    };

                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);

                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                    Skins.AddSkinToCharacter(survivorBodyPrefab, skinDef);

                    // Refreshes the DroneTechBody catalog entry so it includes the techie skin.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(survivorBodyPrefab)] = skinController.skins;
                }
            }
        }
    }
}
