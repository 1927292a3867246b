using System;
using System.Security;
using BepInEx;
using RoR2;
using R2API;
using R2API.Utils;
using UnityEngine;
using RoR2.Stats;


namespace BriviTix
{
	public partial class BriviTix : BaseUnityPlugin
	{
        private void AddVoidFiendAlien()
        {
            // Check if we have progressed far enough to unlock ***VOIDFIEND SKIN***
            GameObject VoidSurvivorBody = null;
            // FindBodyPrefab is wrapped so that a throw leaves the body null. The whole skin is
            // then skipped without error, for example when the character is not in the catalog.
            try
            {
                VoidSurvivorBody = BodyCatalog.FindBodyPrefab("VoidSurvivorBody");
            }
            catch (Exception)
            {
            }

            if (VoidSurvivorBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(VoidSurvivorBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // Eclipse level 7 or above is required. The count comes from the first local user
                // only, so other local players' progress is ignored.
                if (LevelCompleted < 7) return;

                // The flag is set as soon as the threshold is met, before any material or skin
                // work. If a later step throws, the flag still reads true.
                HaveGrantedSkins[51] = true;

                // The true argument includes inactive children, so the indices below count
                // disabled renderers too. Renderers 0, 1 and 2 are expected to line up with
                // template slots 0, 1 and 2.
                var VoidRenderers = VoidSurvivorBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's void fiend skin controller
                ModelSkinController controller = VoidSurvivorBody.GetComponentInChildren<ModelSkinController>();
                // The skin's root must be the GameObject that carries the ModelSkinController. If
                // no controller is found, this line throws.
                GameObject Root = controller.gameObject;


                // The materials come from skin 1's templates, the same skin listed as the base, so
                // the recolour starts from that skin's look. Each color assignment changes the
                // Material that ExtractMaterial returned.
                Material FullFiendMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                FullFiendMat.color = new Color(0.6f, 1f, 0.5f);

                Material EyesMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                EyesMat.color = Color.green;

                Material HandsMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                HandsMat.color = Color.green;

                SkinDefInfo VoidAlienVeldavio = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(1f, 0.7f, 1f), new Color(0.4f, 1f, 0.4f), new Color(0f, 0.8f, 0f), new Color(0f, 0.8f, 0f)),
                    Name = "VeldavioSkinVoidFiendAlien",
                    NameToken = "TEROSKIN_VOIDFIEND_ALIEN",
                    RootObject = Root,

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[1] // Retail Secret skin
                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0],

                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FullFiendMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = VoidRenderers[0]
                     },
                         new CharacterModel.RendererInfo
                        {
                            defaultMaterial = EyesMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = VoidRenderers[1]
                    },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = HandsMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = VoidRenderers[2]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef Voidfiend2 = Skins.CreateNewSkinDef(VoidAlienVeldavio);
                // Params are built from the finished SkinDef before registration, so the skin
                // carries its renderer data when it is added.
                Voidfiend2.skinDefParams = SkinDefParams.FromSkinDef(Voidfiend2);
                Skins.AddSkinToCharacter(VoidSurvivorBody, Voidfiend2);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(VoidSurvivorBody)] = controller.skins;
            }
        }

        // ADD SEEKER SKINS
        private void AddSeekerRed()
        {
            // Check if we have progressed far enough to unlock ***SEEKER RED***
            GameObject SeekerBody = null;
            try
            {
                SeekerBody = BodyCatalog.FindBodyPrefab("SeekerBody");
            }
            catch (Exception)
            {
            }

            if (SeekerBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(SeekerBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // This skin needs eclipse level 3 or above with this character.
                if (LevelCompleted < 3) return;

                HaveGrantedSkins[52] = true;

                var SeekerRenderers = SeekerBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's seeker skin controller
                ModelSkinController controller = SeekerBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;


                // The tunic material is taken from skin 1 while the mask and cloak come from skin
                // 0. The base skin is skin 0, so only the tunic brings in a material from the
                // other skin.
                Material TunicMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                TunicMat.color = Color.red;

                Material MaskCloakMat = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                MaskCloakMat.color = Color.red;


                SkinDefInfo SeekerRed = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(1f, 0.8f, 0.3f), new Color(1f, 0.2f, 0.2f), new Color(1f, 0.5f, 0.5f), new Color(1f, 0.2f, 0.2f)),
                    Name = "VeldavioSkinSeekerRed",
                    NameToken = "TEROSKIN_SEEKER_RED",
                    RootObject = Root,

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[0] // Retail Red skin
                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0],

                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Renderer slot 0 is the tunic and slot 1 is the mask and cloak,
                            // counted with inactive children included. Only these two renderers
                            // are overridden; every other renderer keeps the base skin's material.
                            defaultMaterial = TunicMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = MaskCloakMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[1]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef Seeker = Skins.CreateNewSkinDef(SeekerRed);
                Seeker.skinDefParams = SkinDefParams.FromSkinDef(Seeker);
                Skins.AddSkinToCharacter(SeekerBody, Seeker);

                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(SeekerBody)] = controller.skins;
            }
        }

        private void AddSeekerGold()
        {
            // Check if we have progressed far enough to unlock ***SEEKER GOLD***
            GameObject SeekerBody = null;
            try
            {
                SeekerBody = BodyCatalog.FindBodyPrefab("SeekerBody");
            }
            catch (Exception)
            {
            }

            if (SeekerBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(SeekerBody);

                // Check Max wave (to wave 50) normal and hard stats for "Seeker", and if either is past it, then we have done the task

                StatSheet statSheet = localUser.userProfile.statSheet;
                // These start at 0 so that a failed stat read counts as no waves reached and the
                // skin is not granted.
                ulong maxNormal = 0;
                ulong maxHard = 0;

                try
                {
                    // The stat lookups are keyed by the body name string, which must match the
                    // prefab name used above.
                    maxNormal = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "SeekerBody");
                    maxHard = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "SeekerBody");
                }
                catch (Exception)
                {
                }
                // Both stats must exceed 50 for the early return to be skipped only if one of them
                // is above 50. A best of exactly 50 on both still returns. If the lookup threw,
                // both stay 0 and the method returns here.
                if ((maxNormal <= 50) && (maxHard <= 50)) return;

                HaveGrantedSkins[53] = true;

                var SeekerRenderers = SeekerBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's seeker skin controller
                ModelSkinController controller = SeekerBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;


                // This uses the same slot mix as the red skin, tunic from skin 1 and mask and
                // cloak from skin 0, with both tinted to the same gold.
                Material TunicMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                TunicMat.color = new Color(1f, 0.85f, 0.1f);

                Material MaskCloakMat = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                MaskCloakMat.color = new Color(1f, 0.85f, 0.1f);


                SkinDefInfo SeekerGold = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(1f, 0.8f, 0.3f), new Color(1f, 1f, 0.4f), new Color(1f, 0.8f, 0.3f), new Color(1f, 1f, 0.4f)),
                    Name = "VeldavioSkinSeekerGold",
                    NameToken = "TEROSKIN_SEEKER_GOLD",
                    RootObject = Root,

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[0] // Retail Red/MaskCloak skin
                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0],

                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = TunicMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = MaskCloakMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[1]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef Seeker = Skins.CreateNewSkinDef(SeekerGold);
                Seeker.skinDefParams = SkinDefParams.FromSkinDef(Seeker);
                Skins.AddSkinToCharacter(SeekerBody, Seeker);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(SeekerBody)] = controller.skins;
            }


        }

        private void AddSeekerStorm()
        {
            // Check if we have progressed far enough to unlock ***SEEKER Storm***
            GameObject SeekerBody = null;
            try
            {
                SeekerBody = BodyCatalog.FindBodyPrefab("SeekerBody");
            }
            catch (Exception)
            {
            }

            if (SeekerBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(SeekerBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // This skin needs eclipse level 5 or above. The red skin needs 3 and the void skin
                // needs 7.
                if (LevelCompleted < 5) return;

                HaveGrantedSkins[54] = true;

                var SeekerRenderers = SeekerBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's seeker skin controller
                ModelSkinController controller = SeekerBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;


                // Tunic and mask and cloak share one green tint. Changing one color leaves the
                // other as it is.
                Material TunicMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                TunicMat.color = new Color(0.1f, 1f, 0.25f);

                Material MaskCloakMat = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                MaskCloakMat.color = new Color(0.1f, 1f, 0.25f);


                SkinDefInfo SeekerStorm = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(1f, 0.8f, 0.3f), new Color(0.2f, 1f, 0.2f), new Color(0.2f, 0.8f, 0.2f), new Color(0.2f, 1f, 0.2f)),
                    Name = "VeldavioSkinSeekerStorm",
                    NameToken = "TEROSKIN_SEEKER_STORM",
                    RootObject = Root,

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[1] // Retail Secret skin
                        
                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0],

                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = TunicMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = MaskCloakMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[1]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef Seeker = Skins.CreateNewSkinDef(SeekerStorm);
                Seeker.skinDefParams = SkinDefParams.FromSkinDef(Seeker);
                Skins.AddSkinToCharacter(SeekerBody, Seeker);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(SeekerBody)] = controller.skins;
            }
        }

        private void AddSeekerVoid()
        {
            // Check if we have progressed far enough to unlock ***SEEKER VOID***
            GameObject SeekerBody = null;
            try
            {
                SeekerBody = BodyCatalog.FindBodyPrefab("SeekerBody");
            }
            catch (Exception)
            {
            }

            if (SeekerBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(SeekerBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // This skin needs eclipse level 7, the highest tier used by these Seeker skins.
                if (LevelCompleted < 7) return;

                HaveGrantedSkins[55] = true;

                var SeekerRenderers = SeekerBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's seeker skin controller
                ModelSkinController controller = SeekerBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;


                // The materials are tinted magenta. The base is skin 1, but the mask and cloak
                // material still comes from skin 0.
                Material TunicMat = ExtractMaterial(controller.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                TunicMat.color = new Color(1f, 0.1f, 0.8f);

                Material MaskCloakMat = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                MaskCloakMat.color = new Color(1f, 0.1f, 0.8f);


                SkinDefInfo SeekerVoid = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(1f, 0.8f, 0.3f), new Color(1f, 0.1f, 0.8f), new Color(0.6f, 0.1f, 1f), new Color(1f, 0.1f, 0.8f)),
                    Name = "VeldavioSkinSeekerVoid",
                    NameToken = "TEROSKIN_SEEKER_VOID",
                    RootObject = Root,

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[1] // Retail Secret skin

                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0],

                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = TunicMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = MaskCloakMat,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = SeekerRenderers[1]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef Seeker = Skins.CreateNewSkinDef(SeekerVoid);
                Seeker.skinDefParams = SkinDefParams.FromSkinDef(Seeker);
                Skins.AddSkinToCharacter(SeekerBody, Seeker);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(SeekerBody)] = controller.skins;
            }
        }

        // ADD FALSE SON SKINS
        private void AddFalseSonRed()
        {
            // Check if we have progressed far enough to unlock ***FalseSurvivor RED***
            GameObject FalseSonBody = null;
            try
            {
                FalseSonBody = BodyCatalog.FindBodyPrefab("FalseSonBody");
            }
            catch (Exception)
            {
            }

            if (FalseSonBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(FalseSonBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // False Son's first tier needs eclipse level 3 or above.
                if (LevelCompleted < 3) return;

                // The flag indices for these skins run in sequence: 51 for the void skin, 52 to 55
                // for Seeker, and 56 to 59 for False Son.
                HaveGrantedSkins[56] = true;

                var FalseSonRenderers = FalseSonBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's false son skin controller
                ModelSkinController controller = FalseSonBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;

                // Material slots 0, 1 and 2 of the first skin's templates feed renderer slots 0, 1
                // and 6 below. The template index and the renderer index are not the same numbers.
                Material FSBody = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                FSBody.color = Color.red;

                Material FSMask = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                FSMask.color = new Color(1f, 0.7f, 0.7f);

                Material FSParasite = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                FSParasite.color = new Color(1f, 0.2f, 0.2f);

                SkinDefInfo FalseSonRed = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.7f, 0f), new Color(0.8f, 0f, 0f), new Color(1f, 0f, 0f), new Color(0.8f, 0f, 0f)), 
                    Name = "VeldavioSkinFalseSonRed",
                    NameToken = "TEROSKIN_FALSESON_RED",
                    RootObject = Root, 

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[0] // Original FalseSon Artifact Skin 

                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0],  // Renderers within this object will always remain active on this skin

                    RendererInfos = new CharacterModel.RendererInfo[]   // Renderers replacements (not necessary to list them all)
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Slots 0, 1 and 6 of the renderer list (taken with inactive children
                            // included) are assumed to be the body, mask and parasite. Slots 2 to
                            // 5 are left to the base skin. Reordering the prefab's children
                            // changes which parts get recoloured.
                            defaultMaterial = FSBody,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSMask,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[1]
                    },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSParasite,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[6]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef FSRed = Skins.CreateNewSkinDef(FalseSonRed);
                FSRed.skinDefParams = SkinDefParams.FromSkinDef(FSRed);
                Skins.AddSkinToCharacter(FalseSonBody, FSRed);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(FalseSonBody)] = controller.skins;
            }
        }

        private void AddFalseSonGreen()
        {
            // Check if we have progressed far enough to unlock ***FalseSurvivor GREEN***
            GameObject FalseSonBody = null;
            try
            {
                FalseSonBody = BodyCatalog.FindBodyPrefab("FalseSonBody");
            }
            catch (Exception)
            {
            }

            if (FalseSonBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(FalseSonBody);

                // Check Max wave (to wave 50) normal and hard stats for "False Son", and if either is past it, then we have done the task

                StatSheet statSheet = localUser.userProfile.statSheet;
                ulong maxNormal = 0;
                ulong maxHard = 0;

                try
                {
                    maxNormal = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "FalseSonBody");
                    maxHard = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "FalseSonBody");
                }
                catch (Exception)
                {
                }

                // The rule is the same as for the gold Seeker skin: at least one of the two best
                // waves must be strictly above 50, so 51 on hard with 0 on normal passes. A failed
                // stat lookup leaves both at 0 and ends the method.
                if ((maxNormal <= 50) && (maxHard <= 50)) return;

                HaveGrantedSkins[57] = true;

                // Renderer slots 0, 1 and 6 are used here as in the red False Son skin, and they
                // must point to the same parts.
                var FalseSonRenderers = FalseSonBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's false son skin controller
                ModelSkinController controller = FalseSonBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;

                Material FSBody = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                FSBody.color = Color.green;

                Material FSMask = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                FSMask.color = Color.green;

                Material FSParasite = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                FSParasite.color = new Color(0.7f, 1f, 0.6f);

                SkinDefInfo FalseSonGreen = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.7f, 0f), new Color(0f, 0.8f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0.8f, 0f)),
                    Name = "VeldavioSkinFalseSonGreen",
                    NameToken = "TEROSKIN_FALSESON_GREEN",
                    RootObject = Root, 

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[0] // Original FalseSon Artifact Skin 

                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0], // Renderers within this object will always remain active on this skin

                    RendererInfos = new CharacterModel.RendererInfo[]  // Renderers replacements  (not necessary to list them all)
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSBody,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSMask,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[1]
                    },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSParasite,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[6]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef FSGreen = Skins.CreateNewSkinDef(FalseSonGreen);
                FSGreen.skinDefParams = SkinDefParams.FromSkinDef(FSGreen);
                Skins.AddSkinToCharacter(FalseSonBody, FSGreen);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(FalseSonBody)] = controller.skins;
            }


        }

        private void AddFalseSonProdigal()
        {
            // Check if we have progressed far enough to unlock ***FalseSurvivor PRODIGAL***
            GameObject FalseSonBody = null;
            try
            {
                FalseSonBody = BodyCatalog.FindBodyPrefab("FalseSonBody");
            }
            catch (Exception)
            {
            }

            if (FalseSonBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(FalseSonBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // This skin needs eclipse level 5 or above.
                if (LevelCompleted < 5) return;

                HaveGrantedSkins[58] = true;

                var FalseSonRenderers = FalseSonBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's false son skin controller
                ModelSkinController controller = FalseSonBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;

                // The materials are still read from skin 0's templates even though this skin's
                // base is skin 1. Skin 1's own materials for these slots are replaced.
                Material FSBody = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                FSBody.color = Color.yellow;

                Material FSMask = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                FSMask.color = new Color(1f, 0.8f, 0.5f);

                Material FSParasite = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                FSParasite.color = new Color(1f, 0.8f, 0.3f);

                SkinDefInfo FalseSonProdigal = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.7f, 0f), new Color(0.8f, 0.8f, 0f), new Color(0.9f, 0.9f, 0f), new Color(0.6f, 0.6f, 0f)),
                    Name = "VeldavioSkinFalseSonProdigal",
                    NameToken = "TEROSKIN_FALSESON_PRODIGAL",
                    RootObject = Root, 

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[1] // Alt FalseSon Artifact Skin 

                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0], // Renderers within this object will always remain active on this skin

                    RendererInfos = new CharacterModel.RendererInfo[]  // Renderers replacements (not necessary to list them all)
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSBody,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSMask,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[1]
                     },
                         new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSParasite,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[6]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef FSProdigal = Skins.CreateNewSkinDef(FalseSonProdigal);
                // The params are filled from the finished SkinDef before it is added to the
                // character. The other skins use the same order.
                FSProdigal.skinDefParams = SkinDefParams.FromSkinDef(FSProdigal);

                Skins.AddSkinToCharacter(FalseSonBody, FSProdigal);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(FalseSonBody)] = controller.skins;
            }


        }

        private void AddFalseSonInheritor()
        {
            // Check if we have progressed far enough to unlock ***FalseSurvivor INHERITOR***
            GameObject FalseSonBody = null;
            try
            {
                FalseSonBody = BodyCatalog.FindBodyPrefab("FalseSonBody");
            }
            catch (Exception)
            {
            }

            if (FalseSonBody != null)
            {
                LocalUser localUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDefFromBody = SurvivorCatalog.FindSurvivorDefFromBody(FalseSonBody);
                int LevelCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(localUser, survivorDefFromBody);

                // This skin needs eclipse level 7, the top False Son tier.
                if (LevelCompleted < 7) return;

                HaveGrantedSkins[59] = true;

                var FalseSonRenderers = FalseSonBody.GetComponentsInChildren<Renderer>(true);

                // Get LOADOUT's false son skin controller
                ModelSkinController controller = FalseSonBody.GetComponentInChildren<ModelSkinController>();
                GameObject Root = controller.gameObject;

                // The body is tinted pale blue and the mask nearly black. Both start from skin 0's
                // materials, over the skin 1 base.
                Material FSBody = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                FSBody.color = new Color(0.5f, 0.9f, 1f);

                Material FSMask = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                FSMask.color = new Color(0.1f, 0.1f, 0.2f);

                Material FSParasite = ExtractMaterial(controller.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                FSParasite.color = new Color(0.7f, 1f, 1f);

                SkinDefInfo FalseSonInheritor = new SkinDefInfo
                {
                    // Make sure these rendererinfos are specific to your child object of the skin, do not copy and paste,
                    // you need the right renderers, and mesh replacements.

                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.7f, 0f), new Color(0.5f, 0.9f, 1f), new Color(0.1f, 0.1f, 0.2f), new Color(0.7f, 1f, 1f)),
                    Name = "VeldavioSkinFalseSonInheritor",
                    NameToken = "TEROSKIN_FALSESON_INHERITOR",
                    RootObject = Root, 

                    BaseSkins = new SkinDef[]
                    {
                        controller.skins[1] // Alt  Artifact Skin 

                    },

                    GameObjectActivations = new SkinDef.GameObjectActivation[0], // Renderers within this object will always remain active on this skin

                    RendererInfos = new CharacterModel.RendererInfo[]   // Renderers replacements (not necessary to list them all)
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSBody,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[0]
                     },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSMask,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[1]
                     },
                         new CharacterModel.RendererInfo
                        {
                            defaultMaterial = FSParasite,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = FalseSonRenderers[6]
                    }
                    },
                    MeshReplacements = new SkinDef.MeshReplacement[0],
                    ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                    MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0]
                };

                // Make sure your skin is added to the survivor's skin list using whatever method you wish.
                SkinDef FSInheritor = Skins.CreateNewSkinDef(FalseSonInheritor);
                FSInheritor.skinDefParams = SkinDefParams.FromSkinDef(FSInheritor);
                Skins.AddSkinToCharacter(FalseSonBody, FSInheritor);
                // make sure the skin is also able to be used for pod skins
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(FalseSonBody)] = controller.skins;
            }
        }

    }  // class
} //namespace
