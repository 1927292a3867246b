/*
 * Adds unlockable recolored skins for Engineer (with matching turret skins), Artificer and
 * Mercenary, each unlocked by the first local user's progress. Each method looks up a body prefab
 * and checks either the highest completed Eclipse level for that survivor or the highest infinite
 * tower wave reached with that body; if the check fails it returns before touching anything. When
 * the check passes, it sets one slot of the shared HaveGrantedSkins array, tints materials
 * obtained through ExtractMaterial and builds a SkinDefInfo that layers those materials over a
 * built-in base skin. It then creates the SkinDef through R2API, fills its skinDefParams, attaches
 * it to the prefab and rewrites the body's entry in SkinCatalog.skinsByBody.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Stats;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using System.Reflection.Emit;

namespace BriviTix
{
    public partial class BriviTix : BaseUnityPlugin
    {
        /// <summary>
        /// Unlocks at completed Eclipse level 7 or higher. Builds two turret skins first, because
        /// the player skin lists both of them in its MinionSkinReplacements and needs the finished
        /// SkinDef objects.
        /// </summary>
        private void AddEngineerMedic()
        {
            // Find the engineer skins.
            var EngiPrefab = BodyCatalog.FindBodyPrefab("EngiBody");
            // Only the first local user's progress decides the unlock. Other local users on the
            // same machine are not checked.
            var user = LocalUserManager.GetFirstLocalUser();
            // The SurvivorDef is found from the body prefab, because the Eclipse lookup is keyed
            // by survivor and not by body.
            SurvivorDef def = SurvivorCatalog.FindSurvivorDefFromBody(EngiPrefab);
            // Returns the highest Eclipse level this user has completed with this survivor. For
            // example, a user who has completed level 6 gets 6 < 7, and the method returns with no
            // skin added.
            var eclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, def);
                    // Strictly less than: exactly 7 passes the gate.
                    if (eclipse < 7)
                    {
                        return;
                    }
                    // Slot 19 of the shared HaveGrantedSkins array records that this skin passed
                    // its unlock check. It is set as soon as the check passes, before any material
                    // or SkinDef is built.
                    HaveGrantedSkins[19] = true;
            // Passing true includes inactive child renderers. The index used later (renderers[4])
            // counts disabled objects too and depends on the prefab's hierarchy order.
            var renderers = EngiPrefab.GetComponentsInChildren<Renderer>(true);
            // The first ModelSkinController found under the prefab. Its skins array supplies the
            // base skins and material templates, and its GameObject becomes the skin's root
            // object.
            var modelSkinController = EngiPrefab.GetComponentInChildren<ModelSkinController>();
            var EngiDefaultSkinObject = modelSkinController.gameObject;

            // Taken from the third renderer info template of the controller's second skin
            // (skins[1]), and not from the default skin.
            var WreathAndScarfMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
            WreathAndScarfMaterial.color = new Color(1f, 0.4f, 0.55f); //pink
            // Taken from the same template and given the same tint as the previous material. This
            // one is used only on the first turret's renderer.
            var HeadMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
            HeadMaterial.color = new Color(1f, 0.4f, 0.55f); //pink
            // Also from template 2 with the same tint. This one is used only on the second
            // turret's renderer.
            var BackpackMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
            BackpackMaterial.color = new Color(1f, 0.4f, 0.55f); //pink

            // The first turret body is found through the minion body index stored in skins[1]'s
            // first minion skin template. The second turret below uses index 1 of the same array.
            var MedicDefaultTurretBodyPrefab = BodyCatalog.GetBodyPrefab(modelSkinController.skins[1].runtimeSkin.minionSkinTemplates[0].minionBodyIndex);
            // Only TurretRenderers[0] is overridden, so the turret skin recolors just the first
            // renderer found under the turret prefab, inactive ones included.
            var TurretRenderers = MedicDefaultTurretBodyPrefab.GetComponentsInChildren<Renderer>(true);
            var modelSkinControllerMedicTurret = MedicDefaultTurretBodyPrefab.GetComponentInChildren<ModelSkinController>();
            var DefaultTurretSkinObject = modelSkinControllerMedicTurret.gameObject;
            // The turret skin layers on the turret's own skins[0]. Any renderer not listed in
            // RendererInfos keeps what the base skin gives it.
            var MedicTurretSkinDefInfo = new SkinDefInfo
            {
                Icon = Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f), Color.green, new Color(1f, 0.7f, 0.4f), new Color(0.8f, 0.5f, 0.3f)),
                Name = "VeldavioSkinEngineerMedicTurret1",
                NameToken = "TEROSKIN_ENGINEER_MEDICT1",
                RootObject = DefaultTurretSkinObject,
                BaseSkins = new SkinDef[] { modelSkinControllerMedicTurret.skins[0] },
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {
                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // ShadowCastingMode.On keeps the turret casting shadows. With
                        // ignoreOverlays false, overlay materials can still be drawn on top of
                        // this renderer.
                        defaultMaterial = HeadMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = TurretRenderers[0]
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
            // CreateNewSkinDef turns the info block into a SkinDef. The two following steps must
            // come after it, because both use the created object.
            var MedicTurretSkinDef = Skins.CreateNewSkinDef(MedicTurretSkinDefInfo);
            // skinDefParams is built from the SkinDef just created, so it has to be assigned after
            // CreateNewSkinDef and before the skin is attached.
            MedicTurretSkinDef.skinDefParams = SkinDefParams.FromSkinDef(MedicTurretSkinDef);
            // Attaching the skin to the turret prefab makes it part of that prefab's
            // ModelSkinController skins, which the catalog line below reads.
            Skins.AddSkinToCharacter(MedicDefaultTurretBodyPrefab, MedicTurretSkinDef);
            // Add Map from body prefab to skins (used to display skins in the stage lobby).
            SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(MedicDefaultTurretBodyPrefab)] = modelSkinControllerMedicTurret.skins;

            // The second turret body comes from minion template 1. This assumes skins[1] carries
            // at least two minion skin templates.
            var MedicTurret2BodyPrefab = BodyCatalog.GetBodyPrefab(modelSkinController.skins[1].runtimeSkin.minionSkinTemplates[1].minionBodyIndex);
            // As with the first turret, only the first renderer (inactive ones included) is
            // recolored.
            var TurretRenderers2 = MedicTurret2BodyPrefab.GetComponentsInChildren<Renderer>(true);
            var modelSkinControllerMedicTurret2 = MedicTurret2BodyPrefab.GetComponentInChildren<ModelSkinController>();
            var DefaultTurret2SkinObject = modelSkinControllerMedicTurret2.gameObject;
            // Same layout as the first turret skin, based on this turret's own skins[0]. Its name
            // and token differ so the two turret skins stay distinct.
            var MedicTurret2SkinDefInfo = new SkinDefInfo
            {
                Icon = Skins.CreateSkinIcon(new Color(1f, 0.7f, 0.4f), Color.green, new Color(1f, 0.7f, 0.4f), new Color(0.8f, 0.5f, 0.3f)),
                Name = "VeldavioSkinEngineerMedicTurret2",
                NameToken = "TEROSKIN_ENGINEER_MEDICT2",
                RootObject = DefaultTurret2SkinObject,
                BaseSkins = new SkinDef[] { modelSkinControllerMedicTurret2.skins[0] },
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {
                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // BackpackMaterial is given to the second turret only, while HeadMaterial
                        // went to the first.
                        defaultMaterial = BackpackMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = TurretRenderers2[0]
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
            // Must exist before the player skin is built, because the player skin's
            // MinionSkinReplacements holds this object.
            var MedicTurret2SkinDef = Skins.CreateNewSkinDef(MedicTurret2SkinDefInfo);
            // As for the first turret, params are filled from the SkinDef just created.
            MedicTurret2SkinDef.skinDefParams = SkinDefParams.FromSkinDef(MedicTurret2SkinDef);
            // Adds the skin to the second turret prefab, so its skins array includes it when the
            // catalog entry below is rewritten.
            Skins.AddSkinToCharacter(MedicTurret2BodyPrefab, MedicTurret2SkinDef);
            // Add Map from body prefab to skins (used to display skins in the stage lobby).
            SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(MedicTurret2BodyPrefab)] = modelSkinControllerMedicTurret2.skins;

            // Build a player skin with the same materials as the turrets
            var MedicSkinObject = modelSkinController.gameObject;

            // The player skin layers on skins[1] and not on the default skins[0]. Renderers other
            // than renderers[4] therefore look like that second built-in skin.
            var MedicSkinDefInfo = new SkinDefInfo
            {
                Icon = Skins.CreateSkinIcon(new Color(1f, 0.5f, 0.5f), new Color(0, 1, 0.8f), new Color(1f, 0.5f, 0.5f), new Color(0.8f, 0.3f, 0.3f)),
                Name = "VeldavioSkinEngineerMedic",
                NameToken = "TEROSKIN_ENGINEER_MEDIC",
                RootObject = MedicSkinObject,
                BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {
                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        // WreathAndScarfMaterial replaces the material on renderers[4] only. That
                        // index counts inactive renderers from the earlier
                        // GetComponentsInChildren(true) call.
                        defaultMaterial = WreathAndScarfMaterial,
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
                    new SkinDef.MinionSkinReplacement
                    {
                        // While this player skin is active, turrets spawned from each listed body
                        // prefab get the paired turret skin. Both turret prefabs need an entry, or
                        // one turret keeps its default look.
                        minionBodyPrefab = MedicDefaultTurretBodyPrefab,
                        minionSkin = MedicTurretSkinDef
                    },
                    new SkinDef.MinionSkinReplacement
                    {
                        minionBodyPrefab = MedicTurret2BodyPrefab,
                        minionSkin = MedicTurret2SkinDef
                    },
                }
            };
            // Built after both turret SkinDefs exist, since the replacement list refers to them.
            var MedicSkinDef = Skins.CreateNewSkinDef(MedicSkinDefInfo);
            // The same params step as for the turrets, done before the skin is attached to the
            // Engineer prefab.
            MedicSkinDef.skinDefParams = SkinDefParams.FromSkinDef(MedicSkinDef);
            // Added to the Engineer prefab's controller. The catalog line below then stores that
            // controller's skins array for the Engineer body index.
            Skins.AddSkinToCharacter(EngiPrefab, MedicSkinDef);
            // Add Map from body prefab to skins (used to display skins in the stage lobby).
            SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(EngiPrefab)] = modelSkinController.skins;
        }

        /// <summary>
        /// Unlocks at completed Eclipse level 3 or higher and recolors two Artificer renderers over
        /// the default skin.
        /// </summary>
        private void AddArtificerRed()
        {
            var ArtiPrefab = BodyCatalog.FindBodyPrefab("MageBody");
            // As with the Engineer skin, only the first local user's record is checked.
            var user = LocalUserManager.GetFirstLocalUser();
            SurvivorDef def = SurvivorCatalog.FindSurvivorDefFromBody(ArtiPrefab);
            // For example, a completed level of 2 fails the gate and level 3 passes. Because the
            // check is "less than 3", every higher level also passes.
            var eclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, def);
                    if (eclipse < 3)
                    {
                        return;
                    }
                    // Slot 20 of HaveGrantedSkins is set for this skin once the gate passes.
                    HaveGrantedSkins[20] = true;
                    // Inactive renderers are included, so the indexes 6 and 7 used below depend on
                    // the full child order of the prefab.
                    var renderers = ArtiPrefab.GetComponentsInChildren<Renderer>(true);
                    // The first ModelSkinController under the Artificer prefab. The other
                    // Artificer methods also read this controller, and each one appends its own
                    // skin.
                    var modelSkinController = ArtiPrefab.GetComponentInChildren<ModelSkinController>();

                    var ArtiDefaultSkinObject = modelSkinController.gameObject;

                    // The robes material comes from template 2 and the shoulder-and-pack material
                    // from template 3 of the default skin (skins[0]).
                    var RobesMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    RobesMaterial.color = new Color(0.7f, 0.2f, 0.2f); //nice red
                    // RGB (0.8, 0.3, 0.3) is a little lighter than the robes' (0.7, 0.2, 0.2) in
                    // every channel, so the two parts stay distinguishable.
                    var ShoulderAndPackMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    ShoulderAndPackMaterial.color = new Color(0.8f, 0.3f, 0.3f); //brighter red

                    // Based on skins[0]. Only renderers 6 and 7 are overridden, and everything
                    // else comes from the default skin.
                    var RedArtiSkinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.2f, 0.2f), new Color(0.7f, 0.2f, 0.2f), new Color(0.4f, 0.1f, 0.1f), new Color(0.6f, 0.2f, 0.2f)),
                        Name = "VeldavioSkinArtificerRed",
                        NameToken = "TEROSKIN_ARTIFICER_RED",
                        RootObject = ArtiDefaultSkinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[]
                        {
                        },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // Renderer 6 takes the robes material and renderer 7 takes the
                                // shoulder-and-pack material.
                                defaultMaterial = RobesMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = ShoulderAndPackMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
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
                    // The skin is created from the info block. The params and attach steps below
                    // depend on this object.
                    var RedArtiSkinDef = Skins.CreateNewSkinDef(RedArtiSkinDefInfo);
                    // Params are filled from the created SkinDef before the skin is attached.
                    RedArtiSkinDef.skinDefParams = SkinDefParams.FromSkinDef(RedArtiSkinDef);
                    // Several Artificer methods call this on the same prefab. Each call adds one
                    // more skin to the same controller.
                    Skins.AddSkinToCharacter(ArtiPrefab, RedArtiSkinDef);
                    // Add Map from body prefab to skins (used to display skins in the stage lobby).
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(ArtiPrefab)] = modelSkinController.skins;
        }

        /// <summary>
        /// Unlocks when the Artificer body has passed wave 50 of the infinite tower mode in normal
        /// or hard difficulty, and not on Eclipse progress.
        /// </summary>
        private void AddArtificerGreen()
        {
            var ArtiPrefab = BodyCatalog.FindBodyPrefab("MageBody");
            var user = LocalUserManager.GetFirstLocalUser();
            // Per-body stats come from the first local user's profile stat sheet.
            var statSheet = user.userProfile.statSheet;
            // Both start at zero, so a failed stat read leaves the unlock check failing.
            ulong highestWaveNormal = 0;
            ulong highestWaveHard = 0;
            // Both reads share one try. If the hard read throws, any value already read for normal
            // is kept. The empty catch swallows the exception, so the method continues to the
            // check.
            try
            {
                // Per-body stats are keyed by the body name "MageBody". The hard-mode read uses
                // the same key with its own stat.
                highestWaveNormal = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "MageBody");
                highestWaveHard = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "MageBody");
            }
            catch (Exception)
            {
            }
            
            // Passes when either value is above 50; exactly 50 does not count. For example, normal
            // 50 and hard 51 unlocks the skin, while 50 and 0 returns early.
            if (!(highestWaveNormal > 50 || highestWaveHard > 50))
            {
                return;
            }
            // Slot 21 of HaveGrantedSkins marks this skin once the wave check passes.
            HaveGrantedSkins[21] = true;
            var renderers = ArtiPrefab.GetComponentsInChildren<Renderer>(true);
            var modelSkinController = ArtiPrefab.GetComponentInChildren<ModelSkinController>();
                    
            var ArtiDefaultSkinObject = modelSkinController.gameObject;

            // The same two templates as the red skin (2 and 3 of skins[0]) are used, with green
            // tints.
            var RobesGreenMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
            RobesGreenMaterial.color = new Color(0.2f, 0.6f, 0.2f);
            var ShoulderAndPackGreenMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
            // The shoulder-and-pack green (0.2, 0.7, 0.2) is slightly brighter than the robes'
            // (0.2, 0.6, 0.2).
            ShoulderAndPackGreenMaterial.color = new Color(0.2f, 0.7f, 0.2f);

            // Base skin and renderer indexes match the red skin, so only the tints differ between
            // the two.
            var GreenArtiSkinDefInfo = new SkinDefInfo
            {
                Icon = Skins.CreateSkinIcon(new Color(0.2f, 0.7f, 0.2f), new Color(0.2f, 0.7f, 0.2f), new Color(0.1f, 0.4f, 0.1f), new Color(0.2f, 0.6f, 0.2f)),
                Name = "VeldavioSkinArtificerGreen",
                NameToken = "TEROSKIN_ARTIFICER_GREEN",
                RootObject = ArtiDefaultSkinObject,
                BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {
                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = RobesGreenMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[6]
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = ShoulderAndPackGreenMaterial,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = renderers[7]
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
            // The SkinDef is created, then given params and attached below, in the same order as
            // the other skins.
            var GreenArtiSkinDef = Skins.CreateNewSkinDef(GreenArtiSkinDefInfo);
            GreenArtiSkinDef.skinDefParams = SkinDefParams.FromSkinDef(GreenArtiSkinDef);
            // Appended to the same Artificer controller as the other Artificer skins.
            Skins.AddSkinToCharacter(ArtiPrefab, GreenArtiSkinDef);
            // Add Map from body prefab to skins (used to display skins in the stage lobby).
            SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(ArtiPrefab)] = modelSkinController.skins;
        }

        /// <summary>
        /// Unlocks at completed Eclipse level 5 or higher.
        /// </summary>
        private void AddArtificerFrozen()
        {
            var ArtiPrefab = BodyCatalog.FindBodyPrefab("MageBody");
            var user = LocalUserManager.GetFirstLocalUser();
            SurvivorDef def = SurvivorCatalog.FindSurvivorDefFromBody(ArtiPrefab);
            // For example, completed level 4 returns early, and level 5 or above continues.
            var eclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, def);
                                if (eclipse < 5)
                                {
                                    return;
                                }
                                // Slot 22 of HaveGrantedSkins is set for this skin.
                                HaveGrantedSkins[22] = true;
                                var renderers = ArtiPrefab.GetComponentsInChildren<Renderer>(true);
                                var modelSkinController = ArtiPrefab.GetComponentInChildren<ModelSkinController>();

            var ArtiDefaultSkinObject = modelSkinController.gameObject;

            // The tinted materials come from skins[0]'s templates, but the skin below layers on
            // skins[1]. Renderers 6 and 7 get these materials, and all others follow skins[1].
            var RobesFrozenMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
            RobesFrozenMaterial.color = new Color(0.8f, 0.8f, 1f);
            var ShoulderAndPackFrozenMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
            // A pale bluish white: blue is 1 while red and green are 0.7, slightly darker than the
            // robes' 0.8.
            ShoulderAndPackFrozenMaterial.color = new Color(0.7f, 0.7f, 1f);

                                // BaseSkins is skins[1] here, unlike the red and green skins,
                                // which use skins[0].
                                var FrozenArtiSkinDefInfo = new SkinDefInfo
                                {
                                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.7f, 1f), new Color(0.7f, 0.7f, 1f), new Color(0.3f, 0.3f, 0.3f), new Color(0.8f, 0.8f, 0.8f)),
                                    Name = "VeldavioSkinArtificerFrozen",
                                    NameToken = "TEROSKIN_ARTIFICER_FROZEN",
                                    RootObject = ArtiDefaultSkinObject,
                                    BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                                    {
                                    },
                                    RendererInfos = new CharacterModel.RendererInfo[]
                                    {
                                        new CharacterModel.RendererInfo
                                        {
                                            // The robes material goes on renderer 6 and the
                                            // shoulder-and-pack material on renderer 7, the same
                                            // indexes the other Artificer skins use.
                                            defaultMaterial = RobesFrozenMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[6]
                                        },
                                        new CharacterModel.RendererInfo
                                        {
                                            defaultMaterial = ShoulderAndPackFrozenMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[7]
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
                                // The created SkinDef gets its params before it is attached to the
                                // prefab.
                                var FrozenArtiSkinDef = Skins.CreateNewSkinDef(FrozenArtiSkinDefInfo);
                                FrozenArtiSkinDef.skinDefParams = SkinDefParams.FromSkinDef(FrozenArtiSkinDef);
                                // Appended to the Artificer controller. The catalog line then
                                // stores the grown skins array.
                                Skins.AddSkinToCharacter(ArtiPrefab, FrozenArtiSkinDef);
                                // Add Map from body prefab to skins (used to display skins in the stage lobby).
                                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(ArtiPrefab)] = modelSkinController.skins;
        }

        /// <summary>
        /// Unlocks at completed Eclipse level 7 or higher, the highest gate used for Artificer.
        /// </summary>
        private void AddArtificerRegal()
        {
            var ArtiPrefab = BodyCatalog.FindBodyPrefab("MageBody");
            var user = LocalUserManager.GetFirstLocalUser();
            SurvivorDef def = SurvivorCatalog.FindSurvivorDefFromBody(ArtiPrefab);
            var eclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, def);
            // For example, completed level 6 returns early, and only level 7 or above reaches the
            // skin build.
            if (eclipse < 7)
            {
                return;
            }
            // Slot 23 of HaveGrantedSkins is set for this skin.
            HaveGrantedSkins[23] = true;
            var renderers = ArtiPrefab.GetComponentsInChildren<Renderer>(true);
            var modelSkinController = ArtiPrefab.GetComponentInChildren<ModelSkinController>();

            var ArtiDefaultSkinObject = modelSkinController.gameObject;

            // Templates 2 and 3 of skins[0] again. The robes get a purple tone (0.6, 0.23, 0.45)
            // and the shoulder-and-pack a gold tone (0.9, 0.76, 0.33).
            var RobesRegalMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
            RobesRegalMaterial.color = new Color(0.6f, 0.23f, 0.45f);
            var ShoulderAndPackRegalMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
            ShoulderAndPackRegalMaterial.color = new Color(0.9f, 0.76f, 0.33f);

            // Like the frozen skin, this layers on skins[1] while its materials come from
            // skins[0]'s templates.
            var RegalArtiSkinDefInfo = new SkinDefInfo
            {
                Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.7f, 0.3f), new Color(0.8f, 0.7f, 0.3f), new Color(0.3f, 0.3f, 0.3f), new Color(0.55f, 0.2f, 0.4f)),
                Name = "VeldavioSkinArtificerRegal",
                NameToken = "TEROSKIN_ARTIFICER_REGAL",
                RootObject = ArtiDefaultSkinObject,
                BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                GameObjectActivations = new SkinDef.GameObjectActivation[]
                {
                },
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                            new CharacterModel.RendererInfo
                            {
                                // The same renderer indexes, 6 and 7, as the other Artificer
                                // skins.
                                defaultMaterial = RobesRegalMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = ShoulderAndPackRegalMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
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
            // Created, given params and attached in the order every skin here uses.
            var RegalArtiSkinDef = Skins.CreateNewSkinDef(RegalArtiSkinDefInfo);
            RegalArtiSkinDef.skinDefParams = SkinDefParams.FromSkinDef(RegalArtiSkinDef);
            // Another skin appended to the shared Artificer controller.
            Skins.AddSkinToCharacter(ArtiPrefab, RegalArtiSkinDef);
            // Add Map from body prefab to skins (used to display skins in the stage lobby).
            SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(ArtiPrefab)] = modelSkinController.skins;
        }

        /// <summary>
        /// Unlocks at completed Eclipse level 3 or higher and recolors two Mercenary renderers.
        /// </summary>
        private void AddMercenaryGreen()
        {
            var MercPrefab = BodyCatalog.FindBodyPrefab("MercBody");
            var user = LocalUserManager.GetFirstLocalUser();
            SurvivorDef def = SurvivorCatalog.FindSurvivorDefFromBody(MercPrefab);
            // For example, completed level 2 returns early and level 3 passes.
            var eclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, def);
                                    if (eclipse < 3)
                                    {
                                        return;
                                    }
                                    // Slot 24 of HaveGrantedSkins is set for this skin.
                                    HaveGrantedSkins[24] = true;
                                    // Inactive renderers are counted, so renderers[7] and
                                    // renderers[8] below follow the Mercenary prefab's full child
                                    // order.
                                    var renderers = MercPrefab.GetComponentsInChildren<Renderer>(true);
                                    var modelSkinController = MercPrefab.GetComponentInChildren<ModelSkinController>();

                                    var MercDefaultSkinObject = modelSkinController.gameObject;

                                    // The body material comes from template 0 of skins[0], but the
                                    // glow material comes from template 1 of skins[1].
                                    var FullMercMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                                    FullMercMaterial.color = new Color(0.5f, 1f, 0.5f);
                                    var EyeGlowMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                                    EyeGlowMaterial.color = new Color(0.5f, 1f, 0.5f); //pale green-ish
                                    // The glow material's main texture is swapped for a newly
                                    // created 10 by 10 Texture2D.
                                    EyeGlowMaterial.mainTexture = new Texture2D(10, 10);

                                    // Based on skins[0]. Renderer 7 takes the body material and
                                    // renderer 8 takes the glow material.
                                    var MercGreenSkinDefInfo = new SkinDefInfo
                                    {
                                        Icon = Skins.CreateSkinIcon(new Color(0.5f, 1f, 0.5f), new Color(0, 1, 1), new Color(0.5f, 1f, 0.5f), new Color(0.2f, 0.7f, 0.2f)),
                                        Name = "VeldavioSkinMercenaryGreen",
                                        NameToken = "TEROSKIN_MERCENARY_GREEN",
                                        RootObject = MercDefaultSkinObject,
                                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                                        GameObjectActivations = new SkinDef.GameObjectActivation[]
                                        {
                                        },
                                        RendererInfos = new CharacterModel.RendererInfo[]
                                        {
                                    new CharacterModel.RendererInfo
                                    {
                                            // The tint (0.5, 1, 0.5) is the same pale green used
                                            // for the glow material.
                                            defaultMaterial = FullMercMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[7]
                                    },
                                    new CharacterModel.RendererInfo
                                    {
                                            defaultMaterial = EyeGlowMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[8]
                                    },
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
                                    // The SkinDef is created first, then given params and attached
                                    // below.
                                    var MercGreenSkinDef = Skins.CreateNewSkinDef(MercGreenSkinDefInfo);
                                    MercGreenSkinDef.skinDefParams = SkinDefParams.FromSkinDef(MercGreenSkinDef);
                                    // Appended to the Mercenary controller, which the other
                                    // Mercenary methods also extend.
                                    Skins.AddSkinToCharacter(MercPrefab, MercGreenSkinDef);
                                    // Add Map from body prefab to skins (used to display skins in the stage lobby).
                                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(MercPrefab)] = modelSkinController.skins;
        }

        /// <summary>
        /// Unlocks when the Mercenary body has passed wave 50 of the infinite tower mode in normal
        /// or hard difficulty.
        /// </summary>
        private void AddMercenaryGold()
        {
            var MercPrefab = BodyCatalog.FindBodyPrefab("MercBody");
            var user = LocalUserManager.GetFirstLocalUser();
            // The stat sheet comes from the first local user's profile, the same source the green
            // Artificer skin uses.
            var statSheet = user.userProfile.statSheet;
            // Zero defaults keep the skin locked if the stat reads throw.
            ulong highestWaveNormal = 0;
            ulong highestWaveHard = 0;
            // One try wraps both reads. A failure in the hard read keeps any normal value already
            // read, and the empty catch lets the method go on to the check.
            try
            {
                // The stats are read under the body name "MercBody".
                highestWaveNormal = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "MercBody");
                highestWaveHard = statSheet.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "MercBody");
            }
            catch (Exception)
            {
            }
            
                                    // Requires a value above 50 in either difficulty. For example,
                                    // normal 51 and hard 0 passes, while 50 in both returns early.
                                    if (!(highestWaveNormal > 50 || highestWaveHard > 50))
                                    {
                                        return;
                                    }
                                    // Slot 25 of HaveGrantedSkins is set for this skin.
                                    HaveGrantedSkins[25] = true;
                                    var renderers = MercPrefab.GetComponentsInChildren<Renderer>(true);
                                    var modelSkinController = MercPrefab.GetComponentInChildren<ModelSkinController>();

                                    var MercDefaultSkinObject = modelSkinController.gameObject;

                                    // Template 0 of skins[0] gets a gold tint (1, 0.75, 0.4).
                                    var MetalPartsMercMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                                    MetalPartsMercMaterial.color = new Color(1f, 0.75f, 0.4f);
                                    var EyeGlowMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                                    // Unity's Color.yellow is (1, 0.92, 0.016), close to full
                                    // yellow.
                                    EyeGlowMaterial.color = Color.yellow;
                                    // As in the green skin, the glow material's main texture is
                                    // replaced with a new 10 by 10 Texture2D.
                                    EyeGlowMaterial.mainTexture = new Texture2D(10, 10);

                                    // Based on skins[0], with renderer 7 taking the gold body
                                    // material and renderer 8 the yellow glow.
                                    var MercGoldSkinDefInfo = new SkinDefInfo
                                    {
                                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.7f, 0.3f), new Color(0, 1, 1), new Color(0.8f, 0.7f, 0.3f), new Color(0.6f, 0.5f, 0.15f)),
                                        Name = "VeldavioSkinMercenaryGold",
                                        NameToken = "TEROSKIN_MERCENARY_GOLD",
                                        RootObject = MercDefaultSkinObject,
                                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                                        GameObjectActivations = new SkinDef.GameObjectActivation[]
                                        {
                                        },
                                        RendererInfos = new CharacterModel.RendererInfo[]
                                        {
                                    new CharacterModel.RendererInfo
                                    {
                                            defaultMaterial = MetalPartsMercMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[7]
                                    },
                                    new CharacterModel.RendererInfo
                                    {
                                            defaultMaterial = EyeGlowMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[8]
                                    },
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
                                    // Created, given params and attached, following the same order
                                    // as the other skins.
                                    var MercGoldSkinDef = Skins.CreateNewSkinDef(MercGoldSkinDefInfo);
                                    MercGoldSkinDef.skinDefParams = SkinDefParams.FromSkinDef(MercGoldSkinDef);
                                    // Appended to the Mercenary controller's skins before the
                                    // catalog entry is rewritten.
                                    Skins.AddSkinToCharacter(MercPrefab, MercGoldSkinDef);
                                    // Add Map from body prefab to skins (used to display skins in the stage lobby).
                                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(MercPrefab)] = modelSkinController.skins;
                }

        /// <summary>
        /// Unlocks at completed Eclipse level 5 or higher. Both materials and the base skin come
        /// from skins[1].
        /// </summary>
        private void AddMercenaryGenei()
        {
            var MercPrefab = BodyCatalog.FindBodyPrefab("MercBody");
            var user = LocalUserManager.GetFirstLocalUser();
            SurvivorDef def = SurvivorCatalog.FindSurvivorDefFromBody(MercPrefab);
            // For example, completed level 4 returns early and level 5 continues.
            var eclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, def);
                                        if (eclipse < 5)
                                        {
                                            return;
                                        }
                                        // Slot 26 of HaveGrantedSkins is set for this skin.
                                        HaveGrantedSkins[26] = true;
                                        var renderers = MercPrefab.GetComponentsInChildren<Renderer>(true);
                                        var modelSkinController = MercPrefab.GetComponentInChildren<ModelSkinController>();

                                        var MercDefaultSkinObject = modelSkinController.gameObject;

                                        // Unlike the green and gold skins, the body material here
                                        // comes from skins[1] template 0, tinted cyan (0.2, 1, 1).
                                        var FullMercMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                                        FullMercMaterial.color = new Color(0.2f, 1f, 1f);
                                        var EyeGlowMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                                        EyeGlowMaterial.color = new Color(0.5f, 0.8f, 0.8f);
                                        // The main texture is replaced with a new 10 by 10
                                        // texture, as in the other Mercenary skins.
                                        EyeGlowMaterial.mainTexture = new Texture2D(10, 10);

                                        // Layers on skins[1], with renderers 7 and 8 overridden,
                                        // the same indexes as the other Mercenary skins.
                                        var MercTealSkinDefInfo = new SkinDefInfo
                                        {
                                            Icon = Skins.CreateSkinIcon(new Color(0.3f, 0.9f, 1f), new Color(0, 1, 1), new Color(0.1f, 0.4f, 5f), new Color(0.1f, 0.4f, 5f)),
                                            Name = "VeldavioSkinMercenaryGenei",
                                            NameToken = "TEROSKIN_MERCENARY_GENEI",
                                            RootObject = MercDefaultSkinObject,
                                            BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                                            GameObjectActivations = new SkinDef.GameObjectActivation[]
                                            {
                                            },
                                            RendererInfos = new CharacterModel.RendererInfo[]
                                            {
                                    new CharacterModel.RendererInfo
                                    {
                                            // Renderer 7 takes the cyan body material and renderer
                                            // 8 the glow material.
                                            defaultMaterial = FullMercMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[7]
                                    },
                                    new CharacterModel.RendererInfo
                                    {
                                            defaultMaterial = EyeGlowMaterial,
                                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                            ignoreOverlays = false,
                                            renderer = renderers[8]
                                    },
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
                                        // The SkinDef is created, then given params and attached.
                                        var MercTealSkinDef = Skins.CreateNewSkinDef(MercTealSkinDefInfo);
                                        MercTealSkinDef.skinDefParams = SkinDefParams.FromSkinDef(MercTealSkinDef);
                                        // The last Mercenary skin added here. The catalog line
                                        // below stores the controller's skins array after this
                                        // addition.
                                        Skins.AddSkinToCharacter(MercPrefab, MercTealSkinDef);
                                        // Add Map from body prefab to skins (used to display skins in the stage lobby).
                                        SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(MercPrefab)] = modelSkinController.skins;
        }
    }
}
