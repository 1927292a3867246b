/*
 * Builds eight recolored skins for the first local user: four for the "CrocoBody" prefab and four
 * for the "CaptainBody" prefab. Each skin is granted only when that user's saved progress passes a
 * gate. The gate is either a completed eclipse level of at least 3, 5 or 7, or a highest
 * infinite-tower wave above 50 in either difficulty stat. Every method follows the same path: look
 * up the prefab, test the gate, set its own HaveGrantedSkins slot, recolor materials taken from
 * the body's existing skins, pack them into an R2API SkinDefInfo, then create, register and
 * catalog the SkinDef. The methods share only HaveGrantedSkins slots 36 to 43 and each prefab's
 * ModelSkinController. They assume the body and survivor catalogs already hold these bodies and
 * that a local user exists, because no lookup is checked for null.
 */
using BepInEx;
using UnityEngine;
using System;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Stats;
using static R2API.SkinDefInfo;
using Path = System.IO.Path;
using System.IO;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace BriviTix
{
    public partial class BriviTix : BaseUnityPlugin
    {
        /// <summary>
        /// Grants the yellow Acrid recolor once the first local user has completed eclipse level 3
        /// or higher with this survivor. Otherwise the method returns without changing anything.
        /// For example, a completed level of 2 skips the whole block, while 3 or 8 enters it.
        /// </summary>
        void AddAcridYellow()
        {
            // The name must match the catalog entry exactly. The returned prefab is used below
            // with no null check, so a failed lookup shows up as an exception further on.
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CrocoBody");
            // Only the first local user's profile is consulted, so with several local players the
            // gate follows that one profile alone.
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
            // The comparison below is inclusive. The three eclipse-gated skins per body therefore
            // unlock at exactly 3, 5 and 7 and at any higher value.
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivor);
            if (eclipseLevel >= 3)
            {
                // Slot 36 belongs to this skin. Each method in this file writes its own slot, 36
                // through 43, and never reads it, so nothing in these methods stops a second call
                // from building and registering the skin again.
                HaveGrantedSkins[36] = true;

                // Passing true includes inactive child renderers. The fixed indices used below
                // therefore stay tied to the prefab's full renderer order whether or not a part is
                // currently shown.
                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                // The first ModelSkinController under the prefab supplies the existing skins. They
                // serve both as the source of materials and as the base skin.
                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                // The skin's root is the controller's own GameObject, not the body prefab itself,
                // and every renderer assigned below must sit under it.
                GameObject bodyRoot = modelSkinController.gameObject;

                // Materials come from the runtime skins' renderer-info templates: template 1 of
                // skin 0, and templates 0 and 2 of skin 1. The color is then set on whatever
                // Material ExtractMaterial returns. The three-argument Color constructor leaves
                // alpha at 1.
                Material material1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                material1.color = new Color(1f, 0.7f, 0.7f);
                Material material2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                material2.color = new Color(1f, 0.8f, 0.3f);
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                material3.color = new Color(1f, 1f, 0.3f);

                // Only renderer materials change. The activation, mesh, projectile-ghost and
                // minion arrays stay empty, and skins[0] is the base skin the new one is built on.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.8f, 1f, 0.3f), new Color(0.5f, 1f, 0.5f), new Color(0.5f, 0.8f, 0.1f), new Color(0.5f, 0.8f, 0.1f)),
                    Name = "VeldavioSkinAcridYellow",
                    NameToken = "TEROSKIN_ACRID_YELLOW",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[0]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                        
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // The pairs are not index-aligned here. The material from template 1
                            // goes to renderers[0], the one from template 0 to renderers[1], and
                            // template 2's goes to renderers[2]. All three keep shadows on and
                            // still accept overlays.
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // CreateNewSkinDef turns the info into a SkinDef. Its params are then derived from
                // that finished def and written back, so this step has to come after creation and
                // before the skin is added to the body.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                // Registers the new skin on the prefab's ModelSkinController, extending that
                // controller's skins array.
                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Replaces the catalog's per-body skin array with the controller's array as read
                // after registration, so the catalog lists the new skin as well. Doing this before
                // AddSkinToCharacter would store the array without it. The index comes from
                // casting the body's BodyIndex to int.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the blue Acrid recolor when either of the CrocoBody highest infinite-tower wave
        /// stats exceeds 50. Unlike the eclipse-gated methods, it reads the profile's StatSheet
        /// directly and needs no SurvivorDef.
        /// </summary>
        void AddAcridBlue()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CrocoBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            // The local user and its userProfile are dereferenced here, outside the try block, so
            // only the two stat lookups themselves are guarded.
            StatSheet stats = localUser.userProfile.statSheet;
            // Both counters start at 0, so a failed lookup leaves them below the threshold and the
            // skin is not granted.
            ulong Normal = 0;
            ulong Hard = 0;
            // Any exception from either lookup is swallowed. If the first read succeeds and the
            // second throws, Normal keeps the value it read and can still unlock the skin on its
            // own.
            try
            { 
                Normal = stats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "CrocoBody");
                Hard = stats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "CrocoBody");
            }
            catch (Exception)
            {

            }
            // The test is strictly greater than 50 on either difficulty. Normal 50 with Hard 0
            // fails, Normal 50 with Hard 51 passes, and Normal 51 alone passes.
            if (Normal > 50 || Hard > 50)
            {
                // Slot 37 marks the blue Acrid skin as granted.
                HaveGrantedSkins[37] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // Templates 1 and 0 come from skin 1 and template 2 from skin 0. This is a
                // different source split from the yellow skin, but the materials feed the same
                // three renderers.
                Material material1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                material1.color = new Color(0.2f, 0.4f, 0.8f);
                Material material2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                // The second and third materials both get the teal (0.3, 0.8, 0.75), while the
                // first gets a darker blue.
                material2.color = new Color(0.3f, 0.8f, 0.75f);
                Material material3 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                material3.color = new Color(0.3f, 0.8f, 0.75f);

                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.3f, 0.5f, 0.7f), new Color(0.5f, 1f, 0.5f), new Color(0.2f, 0.3f, 0.5f), new Color(0.2f, 0.3f, 0.5f)),
                    Name = "VeldavioSkinAcridBlue",
                    NameToken = "TEROSKIN_ACRID_BLUE",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[0]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Same pairing as the yellow skin: template 1's material goes to
                            // renderers[0], template 0's to renderers[1] and template 2's to
                            // renderers[2].
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // Params are built from the created def before registration, exactly as in the
                // other methods.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Read after AddSkinToCharacter so the catalog entry includes this skin alongside
                // any added by earlier calls.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the toxic Acrid recolor at completed eclipse level 5 or higher. A profile at
        /// level 5 to 6 gets this skin and the yellow one, and level 7 adds the shadow skin too.
        /// </summary>
        void AddAcridToxic()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CrocoBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivor);
            // At exactly 5 the condition holds; at 4 nothing is built.
            if (eclipseLevel >= 5)
            {
                // Slot 38 marks the toxic Acrid skin as granted.
                HaveGrantedSkins[38] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // Both of the first two materials come from skin 0 (templates 1 and 0), and the
                // third comes from skin 1's template 2.
                Material material1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                material1.color = new Color(0.7f, 0.7f, 1f);
                Material material2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                // The second and third materials are near-identical greens, (0.3, 1, 0.4) and
                // (0.3, 1, 0.3), and they go to renderers[1] and renderers[2].
                material2.color = new Color(0.3f, 1f, 0.4f);
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                material3.color = new Color(0.3f, 1f, 0.3f);

                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.3f, 0.8f, 0.3f), new Color(0.5f, 1f, 0.5f), new Color(0.2f, 0.6f, 0.2f), new Color(0.2f, 0.6f, 0.2f)),
                    Name = "VeldavioSkinAcridToxic",
                    NameToken = "TEROSKIN_ACRID_TOXIC",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[0]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Template 1's material again goes to renderers[0] and template 0's to
                            // renderers[1], matching the other Acrid skins.
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // The def must exist before SkinDefParams.FromSkinDef can read it, so these two
                // lines keep this order.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Overwrites this body's catalog slot with the controller's current array, which
                // by now contains every skin registered so far.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the shadow Acrid recolor at completed eclipse level 7 or higher, the highest of
        /// the three eclipse gates used in this file.
        /// </summary>
        void AddAcridShadow()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CrocoBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivor);
            if (eclipseLevel >= 7)
            {
                // Slot 39 marks the shadow Acrid skin as granted.
                HaveGrantedSkins[39] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // The sources match the toxic skin (skin 0 templates 1 and 0, skin 1 template 2),
                // but the first material is set to plain white (1, 1, 1).
                Material material1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                material1.color = new Color(1f, 1f, 1f);
                Material material2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                // The second and third materials get muted grey-green and olive tones.
                material2.color = new Color(0.35f, 0.5f, 0.4f);
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                material3.color = new Color(0.4f, 0.4f, 0.3f);

                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.4f, 0.4f, 0.3f), new Color(0.5f, 1f, 0.5f), new Color(0.3f, 0.3f, 0.2f), new Color(0.3f, 0.3f, 0.2f)),
                    Name = "VeldavioSkinAcridShadow",
                    NameToken = "TEROSKIN_ACRID_SHADOW",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[0]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Same renderer pairing as the other Acrid skins: renderers 0, 1 and 2
                            // receive templates 1, 0 and 2.
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // Built and finalised the same way as every other skin here.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Running this after registration keeps the catalog's CrocoBody entry in step with
                // the controller's array.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the green Captain recolor at completed eclipse level 3 or higher, using the
        /// "CaptainBody" prefab. This prefab needs at least seven renderers and template entries,
        /// because index 6 is used.
        /// </summary>
        void AddCaptainGreen()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CaptainBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivor);
            if (eclipseLevel >= 3)
            {
                // Slot 40 marks the green Captain skin as granted.
                HaveGrantedSkins[40] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // Templates 1 and 3 come from skin 0 and template 6 from skin 1. Unlike the Acrid
                // methods, each template index here matches the renderer index it is assigned to.
                Material material1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                material1.color = new Color(0f, 1f, 0.3f);
                Material material2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                material2.color = new Color(0.1f, 1f, 0.4f);
                // The third material gets a dark green (0, 0.4, 0.1), while the first two get
                // bright greens.
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[6]);
                material3.color = new Color(0f, 0.4f, 0.1f);

                // The icon takes four colors, here two matching greens, a grey and Color.red.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0f, 1f, 0.3f), new Color(0.5f, 0.5f, 0.5f), Color.red, new Color(0f, 1f, 0.3f)),
                    Name = "VeldavioSkinCaptainGreen",
                    NameToken = "TEROSKIN_CAPTAIN_GREEN",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[0]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Renderers 1, 3 and 6 are overridden. Renderers 0, 2, 4 and 5 are not
                            // listed and so are left to the base skin, skins[0].
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // The SkinDef is created from the info, and its params are then derived from the
                // finished def.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Replaces the CaptainBody catalog entry with the controller's array after the new
                // skin was added to it.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the gray Captain recolor when either CaptainBody highest infinite-tower wave stat
        /// is above 50. Like the blue Acrid method, the user and profile are dereferenced outside
        /// the try block.
        /// </summary>
        void AddCaptainGray()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CaptainBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            StatSheet stats = localUser.userProfile.statSheet;
            ulong Normal = 0;
            ulong Hard = 0;
            // A throwing lookup is ignored, and any counter it did not set stays at 0.
            try
            {
                Normal = stats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "CaptainBody");
                Hard = stats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "CaptainBody");
            }
            catch (Exception)
            {

            }
            // At 50 on both difficulties the gate fails; 51 on either one is enough.
            if (Normal > 50 || Hard > 50)
            {
                // Slot 41 marks the gray Captain skin as granted.
                HaveGrantedSkins[41] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // All three materials come from skin 1 (templates 1, 3 and 6), while the base skin
                // below is still skins[0].
                Material material1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                // The first two materials get the same olive grey (0.4, 0.4, 0.3), and the third
                // is a slightly lighter shade.
                material1.color = new Color(0.4f, 0.4f, 0.3f);
                Material material2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[3]);
                material2.color = new Color(0.4f, 0.4f, 0.3f);
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[6]);
                material3.color = new Color(0.5f, 0.5f, 0.4f);

                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.5f, 0.5f, 0.3f), new Color(0.5f, 0.5f, 0.5f), Color.red, new Color(0.5f, 0.5f, 0.3f)),
                    Name = "VeldavioSkinCaptainGray",
                    NameToken = "TEROSKIN_CAPTAIN_GRAY",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[0]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // As with the green skin, each template index matches the renderer
                            // index: 1, 3 and 6.
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // The def is created first, so FromSkinDef has a complete def to read.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Reading the skins array after registration is what puts this skin into the
                // catalog entry.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the emperor Captain recolor at completed eclipse level 5 or higher. It overrides
        /// six renderers and uses skins[1] as the base skin instead of skins[0].
        /// </summary>
        void AddCaptainEmperor()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CaptainBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivor);
            if (eclipseLevel >= 5)
            {
                // Slot 42 marks the emperor Captain skin as granted.
                HaveGrantedSkins[42] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // Five materials come from skin 1 (templates 0, 1, 2, 3 and 6) and one from skin
                // 0's template 4. Renderer 5 gets no override and follows the base skin.
                Material material1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                material1.color = new Color(0.8f, 0.8f, 0.2f);
                Material material2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                material2.color = new Color(0.8f, 0.8f, 0.2f);
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                material3.color = new Color(0.8f, 0.8f, 0.2f);
                // Template 3's material gets a darker gold (0.6, 0.6, 0.1) than the other gold
                // pieces, and template 4's is set to a dark red.
                Material material4 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[3]);
                material4.color = new Color(0.6f, 0.6f, 0.1f);
                Material material5 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[6]);
                material5.color = new Color(0.8f, 0.8f, 0.2f);
                Material material6 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[4]);
                material6.color = new Color(0.5f, 0.1f, 0.1f);

                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.8f, 0.2f), new Color(0.8f, 0.8f, 0.2f), new Color(0.5f, 0.1f, 0.1f), new Color(0.6f, 0.6f, 0.1f)),
                    Name = "VeldavioSkinCaptainEmperor",
                    NameToken = "TEROSKIN_CAPTAIN_EMPEROR",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[1]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Every template index matches its renderer index, but the entries are
                            // listed as 0, 1, 2, 3, 6 and then 4. The renderer field, not the list
                            // position, decides which renderer each material reaches.
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material4,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material5,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material6,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // Creation and params follow the same fixed order as in every other method.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // The catalog entry is refreshed after registration so it includes this skin.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }

        /// <summary>
        /// Grants the pirate Captain recolor at completed eclipse level 7 or higher. It is the only
        /// skin here that overrides all seven renderer indices, 0 through 6, and it uses skins[1]
        /// as its base.
        /// </summary>
        void AddCaptainPirate()
        {
            GameObject bodyPrefab = BodyCatalog.FindBodyPrefab("CaptainBody");
            LocalUser localUser = LocalUserManager.GetFirstLocalUser();
            SurvivorDef survivor = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivor);
            if (eclipseLevel >= 7)
            {
                // Slot 43 is the last flag written in this file.
                HaveGrantedSkins[43] = true;

                Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);

                ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<ModelSkinController>();

                GameObject bodyRoot = modelSkinController.gameObject;

                // Six materials come from skin 1 (templates 0, 1, 2, 3, 6 and 5) and one from skin
                // 0's template 4. The numbering of material5 and material6 follows the order they
                // are read, not their template order.
                Material material1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                material1.color = new Color(0.5f, 0.2f, 0.2f);
                Material material2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                material2.color = new Color(0.3f, 0.3f, 0.3f);
                Material material3 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                material3.color = new Color(0.5f, 0.3f, 0.3f);
                Material material4 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[3]);
                material4.color = new Color(0.7f, 0.5f, 0.2f);
                Material material5 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[6]);
                material5.color = new Color(0.6f, 0.2f, 0.2f);
                Material material6 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[5]);
                material6.color = new Color(0.7f, 0.45f, 0.3f);
                Material material7 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[4]);
                // Color.yellow is Unity's predefined yellow, applied to the material from skin 0's
                // template 4, the same slot the emperor skin colors dark red.
                material7.color = Color.yellow;

                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.3f, 0.3f, 0.3f), new Color(0.5f, 0.2f, 0.2f), Color.yellow, new Color(0.7f, 0.5f, 0.2f)),
                    Name = "VeldavioSkinCaptainPirate",
                    NameToken = "TEROSKIN_CAPTAIN_PIRATE",

                    RootObject = bodyRoot,
                    BaseSkins = new SkinDef[]
                    {
                        modelSkinController.skins[1]
                    },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {

                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // The list runs renderers 0, 1, 2, 3, 5, 6, 4. material6 (template 5)
                            // goes to renderers[5] and material5 (template 6) to renderers[6], so
                            // each still reaches the renderer matching its template index.
                            defaultMaterial = material1,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material2,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material3,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[2]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material4,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[3]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material6,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[5]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material5,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[6]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = material7,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[4]
                        }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[]
                    {

                    },
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[]
                    {

                    },
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[]
                    {

                    }
                };

                // The def is created and finalised as in the other methods before it is attached
                // to the body.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(bodyPrefab, skinDef);

                // Once this last method has run and passed its gate, the CaptainBody catalog entry
                // holds every Captain skin registered so far.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
            }
        }
    }
}
