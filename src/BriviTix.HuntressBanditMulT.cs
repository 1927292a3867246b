/*
 * Unlocks extra recolored skins for Huntress, Bandit and MUL-T based on the first local user's
 * saved progress, with one method per skin. Each method looks up a body prefab by name and reads
 * one of two values: the highest infinite-tower wave stored for that body, or the survivor's
 * completed eclipse level. If the threshold is not met, the method returns without touching
 * anything. On success it marks the skin in the shared HaveGrantedSkins array, recolors materials
 * taken from renderer-info templates of the body's existing skins, wraps them in a SkinDefInfo,
 * registers the resulting SkinDef on the prefab, and writes the controller's skin array back into
 * SkinCatalog. The methods share only the prefabs, HaveGrantedSkins and SkinCatalog, and read
 * templates only from skins 0 and 1, so the order of calls decides only the order in which the new
 * skins follow the existing ones.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Stats;
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Rendering;

namespace BriviTix
{
    /* Skin Overview
     * Huntress
     *  Pink - First 50 infinite waves on T1/T2
     *  Rustic - Beat T3
     *  Stalker - Beat T4
     * Bandit
     *  Purple - Beat T2
     *  White - First 50 infinite waves on T1/T2
     *  Devil - Beat T3
     *  Golden - Beat T4
     * MulT
     *  Red - Beat T2
     *  Gold - First 50 infinite waves on T1/T2
     */

    public partial class BriviTix : BaseUnityPlugin
    {
        /// <summary>
        /// Pink Huntress skin. It unlocks when either the normal or the hard infinite-tower stat
        /// for HuntressBody is above 50. The test is strict, so wave 50 alone is not enough: normal
        /// 50 and hard 12 leave it locked, while normal 20 and hard 51 unlock it.
        /// </summary>
        private void AddHuntressPink()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("HuntressBody");
            // The first local user and its userProfile are used without a null check. This method
            // must therefore run only after a local user with a profile exists; otherwise the
            // statSheet access throws.
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            StatSheet huntressStats = localUser.userProfile.statSheet;
            // Both counters start at zero, so a stat lookup that fails leaves them below the
            // threshold and the skin stays locked.
            ulong NormalProgress = 0;
            ulong MonsoonProgress = 0;
            // Any exception from the two stat reads is swallowed. If the first read throws, both
            // values stay 0. If only the second throws, the normal value already read is kept and
            // can still unlock the skin on its own.
            try
            {
                // The body name string passed here is the per-body key for the stat and matches
                // the prefab name used above; a mismatch would read another body's record.
                NormalProgress = huntressStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "HuntressBody");
                MonsoonProgress = huntressStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "HuntressBody");
            }
            catch (Exception) { }
            if (NormalProgress > 50 || MonsoonProgress > 50)
            {
                // Slot 5 of the shared HaveGrantedSkins array belongs to this skin. It is set as
                // soon as the threshold check passes, before any material or SkinDef is built.
                HaveGrantedSkins[5] = true;
                // Passing true includes inactive renderers. The fixed indexes 1, 10 and 11 used
                // below therefore count every renderer in the prefab's hierarchy, active or not.
                // Any change in the number or order of renderers would make them point at other
                // parts or fall out of range.
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                // Takes the first ModelSkinController under the prefab. Its GameObject becomes the
                // skin's root object, and its skins array supplies both the material templates and
                // the base skin.
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                // All three materials start from the same template, renderer info 1 of skin 1, and
                // differ only in the color written to each. The variable names do not describe the
                // colors they receive.
                Material purpleMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                purpleMaterial.color = new Color(1.0f, 0.4f, 0.4f);
                Material orangeMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                orangeMaterial.color = new Color(0.6f, 0.3f, 0.3f);
                Material whiteMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                whiteMaterial.color = new Color(1.0f, 0.6f, 0.6f);
                // The base skin is skin 0, so any renderer not overridden below keeps skin 0's
                // look. The empty activation, mesh, projectile-ghost and minion arrays mean
                // nothing else is swapped.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(1, 0.4f, 0.4f), new Color(0.5f, 1.0f, 1.0f), new Color(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.3f, 0.3f)),
                    Name = "VeldavioSkinHuntressPink",
                    NameToken = "TEROSKIN_HUNTRESS_PINK",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Each RendererInfo pairs one recolored material with one renderer
                            // from the array gathered above, with shadow casting on and overlays
                            // allowed. Here renderer 1 gets the lightest pink, renderer 10 the mid
                            // pink and renderer 11 the dark pink.
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = purpleMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[10]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orangeMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[11]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                // Builds the SkinDef from the info. Its skinDefParams are then derived from that
                // same SkinDef before registration, so the parameters reflect the renderer infos
                // just set.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                // Registers the skin on the prefab's ModelSkinController. The controller's skins
                // array afterwards includes the new skin, which is why the next line reads it only
                // now.
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                // Stores the controller's current skins array in the catalog slot for this body's
                // index. This keeps lookups through SkinCatalog in step with the controller after
                // the new skin is added.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Rustic Huntress skin. It needs a completed eclipse level of at least 5, which is the
        /// threshold this file uses for the T3 entry of the header list. Level 4 keeps it locked;
        /// level 5 or higher unlocks it.
        /// </summary>
        private void AddHuntressRustic()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("HuntressBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            // The eclipse level comes from the survivor def found for the prefab and the local
            // user, not from the per-body stat sheet used by the wave-based skins.
            SurvivorDef HuntressSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(sourceBody);
            int EclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, HuntressSurvivorDef);
            if (EclipseLevel >= 5)
            {
                // Slot 6 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[6] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material purpleMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                purpleMaterial.color = new Color(0.5019608f, 0.4f, 0.1f);
                // Unlike the pink skin, the orange material here is taken from renderer info 11 of
                // skin 1. The other two still come from renderer info 1.
                Material orangeMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[11]);
                orangeMaterial.color = new Color(0.6f, 0.6f, 0.2f);
                Material whiteMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                whiteMaterial.color = new Color(0.7f, 0.7f, 0.3f);
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.5019608f, 0.4f, 0.1f), new Color(0.5f, 1.0f, 1.0f), new Color(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.6f, 0.2f)),
                    Name = "VeldavioSkinHuntressRustic",
                    NameToken = "TEROSKIN_HUNTRESS_RUSTIC",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = purpleMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[10]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orangeMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[11]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Stalker Huntress skin. It is built exactly like the rustic skin but needs eclipse level
        /// 7 or higher (the T4 threshold), so level 6 keeps it locked. Its icon colors are grays,
        /// independent of the material colors set below.
        /// </summary>
        private void AddHuntressStalker()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("HuntressBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef HuntressSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(sourceBody);
            int EclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, HuntressSurvivorDef);
            if (EclipseLevel >= 7)
            {
                // Slot 7 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[7] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material purpleMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                purpleMaterial.color = new Color(0.4f, 0.4f, 0.33f);
                Material orangeMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[11]);
                orangeMaterial.color = new Color(0.6f, 0.7f, 0.5f);
                // Renderer 1 gets a dark gray here while renderer 10 gets a gray-olive, so this
                // skin reads darker than the rustic one, which shares the same templates.
                Material whiteMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                whiteMaterial.color = new Color(0.3f, 0.3f, 0.3f);
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.2f, 0.2f, 0.2f), new Color(0.5f, 1.0f, 1.0f), new Color(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.6f, 0.6f)),
                    Name = "VeldavioSkinHuntressStalker",
                    NameToken = "TEROSKIN_HUNTRESS_STALKER",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = purpleMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[10]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orangeMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[11]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Purple Bandit skin. It uses the Bandit2Body prefab and needs a completed eclipse level
        /// of 3 or more, the T2 threshold. Only renderers 3 and 6 are overridden on top of skin 0.
        /// </summary>
        private void AddBanditPurple()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("Bandit2Body");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef BanditSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(sourceBody);
            int EclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, BanditSurvivorDef);
            if (EclipseLevel >= 3)
            {
                // Slot 8 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[8] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material whiteMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                whiteMaterial.color = new Color(0.6f, 0.2f, 0.6f);
                // Assigning a freshly created 10×10 Texture2D as mainTexture replaces the
                // template's texture. The color set above is therefore applied over this new
                // texture rather than over the original one.
                whiteMaterial.mainTexture = new Texture2D(10, 10);
                Material purpleMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[6]);
                purpleMaterial.color = new Color(0.7f, 0.3f, 0.7f);
                purpleMaterial.mainTexture = new Texture2D(10, 10);
                // The template indexes 3 and 6 of skin 0 are paired with renderers 3 and 6 below,
                // so each recolored material goes back onto the renderer slot with the same
                // number.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.3f, 0.7f), new Color(0.6f, 0.6f, 0.6f), new Color(0.4f, 0.4f, 0.4f), new Color(0.6f, 0.2f, 0.6f)),
                    Name = "VeldavioSkinBanditPurple",
                    NameToken = "TEROSKIN_BANDIT_PURPLE",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = purpleMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// White Bandit skin. It uses the same wave rule as the pink Huntress skin, a wave above 50
        /// on either difficulty, but reads the Bandit2Body stats. Both materials get the same
        /// color, (0.8, 0.8, 0.8), and a new texture each.
        /// </summary>
        private void AddBanditWhite()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("Bandit2Body");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            StatSheet banditStats = localUser.userProfile.statSheet;
            ulong NormalProgress = 0;
            ulong MonsoonProgress = 0;
            // As in the pink skin, a throw from either read is swallowed, and whatever was read
            // before the throw still counts toward the threshold.
            try
            {
                NormalProgress = banditStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "Bandit2Body");
                MonsoonProgress = banditStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "Bandit2Body");
            }
            catch (Exception) { }
            if (  NormalProgress > 50 || MonsoonProgress > 50)
            {
                // Slot 9 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[9] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material whiteMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                whiteMaterial.color = new Color(0.8f, 0.8f, 0.8f);
                whiteMaterial.mainTexture = new Texture2D(10, 10);
                Material purpleMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[6]);
                purpleMaterial.color = new Color(0.8f, 0.8f, 0.8f);
                purpleMaterial.mainTexture = new Texture2D(10, 10);
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.8f, 0.8f), new Color(0.6f, 0.6f, 0.6f), new Color(0.4f, 0.4f, 0.4f), new Color(0.8f, 0.8f, 0.8f)),
                    Name = "VeldavioSkinBanditWhite",
                    NameToken = "TEROSKIN_BANDIT_WHITE",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = purpleMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Devil Bandit skin. It needs eclipse level 5 or more and mixes templates from both
        /// existing skins. Renderer 3 gets a retextured skin-0 material, renderer 2 a recolored
        /// skin-1 material, and renderers 4, 5 and 7 share one recolored skin-1 material.
        /// </summary>
        private void AddBanditDevil()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("Bandit2Body");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef BanditSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(sourceBody);
            int EclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, BanditSurvivorDef);
            if (EclipseLevel >= 5)
            {
                // Slot 10 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[10] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material orangeMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                orangeMaterial.color = new Color(0.8f, 0.3f, 0.2f);
                orangeMaterial.mainTexture = new Texture2D(10, 10);
                // The two skin-1 materials keep their original textures; only their color changes.
                // Only the skin-0 material above has its texture replaced.
                Material whiteMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                whiteMaterial.color = new Color(0.5f, 0.5f, 0.5f);
                Material orange2Material = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[7]);
                orange2Material.color = new Color(0.6f, 0.6f, 0.6f);
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.3f, 0.3f, 0.3f), new Color(0.6f, 0.6f, 0.6f), new Color(0.2f, 0.2f, 0.2f), new Color(0.8f, 0.3f, 0.2f)),
                    Name = "VeldavioSkinBanditDevil",
                    NameToken = "TEROSKIN_BANDIT_DEVIL",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orangeMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orange2Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orange2Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = orange2Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Golden Bandit skin. It needs eclipse level 7 or more and uses the same renderer layout
        /// as the devil skin. The difference is that the material shared by renderers 4, 5 and 7
        /// comes from skin 0's template 7 and gets a new texture, while the base skin is still skin
        /// 1.
        /// </summary>
        private void AddBanditGolden()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("Bandit2Body");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef BanditSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(sourceBody);
            int EclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser,  BanditSurvivorDef);
            if (EclipseLevel >= 7)
            {
                // Slot 11 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[11] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material gold1Material = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                gold1Material.color = new Color(0.6f, 0.5f, 0.2f);
                gold1Material.mainTexture = new Texture2D(10, 10);
                // This material keeps its skin-1 texture and is tinted pale yellow, (1, 1, 0.6),
                // unlike the two gold materials, which get new textures.
                Material whiteMaterial = ExtractMaterial(skinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                whiteMaterial.color = new Color(1.0f, 1.0f, 0.6f);
                Material gold2Material = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[7]);
                gold2Material.color = new Color(0.8f, 0.7f, 0.2f);
                gold2Material.mainTexture = new Texture2D(10, 10);
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.7f, 0.7f), new Color(0.8f, 0.7f, 0.2f), new Color(0.3f, 0.3f, 0.3f), new Color(0.5f, 0.4f, 0.1f)),
                    Name = "VeldavioSkinBanditGolden",
                    NameToken = "TEROSKIN_BANDIT_GOLDEN",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Renderer 3 takes the darker gold (0.6, 0.5, 0.2), and renderers 4, 5
                            // and 7 take the brighter gold (0.8, 0.7, 0.2) through the shared
                            // gold2Material.
                            defaultMaterial = gold1Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = whiteMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = gold2Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = gold2Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = gold2Material,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Red MUL-T skin. It uses the ToolbotBody prefab and needs eclipse level 3 or more. One
        /// material from skin 0's template 1 is placed on renderer 5, and everything else follows
        /// skin 0.
        /// </summary>
        private void AddMulTRed()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("ToolbotBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef MulTSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(sourceBody);
            int EclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, MulTSurvivorDef);
            if (EclipseLevel >= 3)
            {
                // Slot 12 of HaveGrantedSkins marks this skin.
                HaveGrantedSkins[12] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                // Only the color changes here; the texture is kept, unlike in the retextured
                // Bandit materials.
                Material RedMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                RedMaterial.color = new Color(0.8f, 0.3f, 0.3f);
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.3f, 0.3f), new Color(1.0f, 0.4f, 0.4f), new Color(1.0f, 0.4f, 0.4f), new Color(0.8f, 0.3f, 0.3f)),
                    Name = "VeldavioSkinMulTRed",
                    NameToken = "TEROSKIN_MULT_RED",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = RedMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }

        /// <summary>
        /// Gold MUL-T skin. It unlocks when the ToolbotBody infinite-tower stat on either
        /// difficulty is above 50, so a best wave of exactly 50 does not count.
        /// </summary>
        private void AddMulTGold()
        {
            GameObject sourceBody = BodyCatalog.FindBodyPrefab("ToolbotBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            StatSheet toolbotStats = localUser.userProfile.statSheet;
            ulong NormalProgress = 0;
            ulong MonsoonProgress = 0;
            try
            {
                NormalProgress = toolbotStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "ToolbotBody");
                MonsoonProgress = toolbotStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "ToolbotBody");
            }
            catch (Exception) { }
            if (NormalProgress > 50 || MonsoonProgress > 50)
            {
                // Slot 13 of HaveGrantedSkins marks this skin. Across the file, slots 5 through 13
                // are used, one per skin, in the order the methods appear.
                HaveGrantedSkins[13] = true;
                Renderer[] renderers = sourceBody.GetComponentsInChildren<Renderer>(true);
                ModelSkinController skinController = sourceBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = skinController.gameObject;
                Material YellowMaterial = ExtractMaterial(skinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                // Unity's Color.yellow is (1, 0.92, 0.016), so the material is a more saturated
                // yellow than the (0.8, 0.8, 0.2) and (1, 1, 0.3) used in the icon.
                YellowMaterial.color = Color.yellow;
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.8f, 0.2f), new Color(1.0f, 1.0f, 0.3f), new Color(1.0f, 1.0f, 0.3f), new Color(0.8f, 0.8f, 0.2f)),
                    Name = "VeldavioSkinMulTGold",
                    NameToken = "TEROSKIN_MULT_GOLD",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { skinController.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // As in the red skin, renderer 5 is the only override, taking the
                            // yellow material on top of base skin 0.
                            defaultMaterial = YellowMaterial,
                            defaultShadowCastingMode = ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[] { },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                };
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                Skins.AddSkinToCharacter(sourceBody, skinDef);
                // As in every method here, the catalog slot for ToolbotBody is overwritten with
                // the controller's array after registration, so each MUL-T skin added this way
                // stays visible through SkinCatalog.
                SkinCatalog.skinsByBody[(int) BodyCatalog.FindBodyIndex(sourceBody)] = skinController.skins;
            }
        }
    }
}
