/*
 * Adds nine extra skins to three bodies (MercBody, TreebotBody, LoaderBody), one method per skin,
 * and each method unlocks its skin from the first local user's saved progress. Seven methods read
 * the completed eclipse level for the body's survivor, and two read the per-body highest
 * infinite-tower wave stats. When its check passes, a method marks its own slot in the shared
 * HaveGrantedSkins array. It then recolours materials obtained through ExtractMaterial from
 * existing skins and builds a SkinDef over the prefab's renderers. The skin is added to the body's
 * ModelSkinController, and the SkinCatalog entry for that body is replaced with the controller's
 * skins array as it stands after the add. Methods for the same body write the same catalog entry,
 * and each needs the body and survivor catalogs populated so the lookups by name succeed.
 */
using BepInEx;
using R2API;
using RoR2;
using UnityEngine;

namespace BriviTix
{
    public partial class BriviTix : BaseUnityPlugin
    {
        /// <summary>
        /// Grants one MercBody skin when the first local user has completed eclipse level 7 or
        /// higher with that body's survivor; below that the method returns without touching any
        /// shared state or catalog.
        /// </summary>
        private void AddMercenaryShinigami(){

            // The prefab found here is both the source of the renderers and materials and the
            // target the new skin is added to.
            GameObject MercBody = BodyCatalog.FindBodyPrefab("MercBody");
            
            // Only the first local user's progress is consulted, so other local users' records
            // have no effect on whether this skin is granted.
            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(MercBody);
            // The level is read for the survivor defined for MercBody, independent of which
            // survivor is currently being played.
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // The threshold is inclusive: a completed level of 7 grants the skin, and a level of 6
            // leaves everything below unexecuted.
            if (eclipseLevel >= 7) {

                // Records in the class-wide HaveGrantedSkins array that this skin's unlock check
                // passed; every method in this file writes a different fixed slot, so they do not
                // overwrite each other's flags.
                HaveGrantedSkins[27] = true;

                // Passing true includes inactive children, so the indices used below (7 and 8
                // here) count disabled renderers too; a change to the prefab's hierarchy or child
                // order shifts which renderer each index reaches.
                Renderer[] renderers = MercBody.GetComponentsInChildren<Renderer>(true);

                // The first ModelSkinController under the prefab supplies the existing skins used
                // as material sources, the object the new skin is rooted on, and the array later
                // written to the catalog.
                ModelSkinController cMerc = MercBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cMerc.gameObject;

                // The body material comes from the first renderer template of skin 1's runtime
                // skin, and ExtractMaterial's result is retinted; Color with three arguments
                // leaves alpha at 1.
                Material basebody = ExtractMaterial(cMerc.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                basebody.color = new Color(0.3f, 0.5f, 0.4f);

                // The blade material comes from the second template of the same source skin and is
                // set to plain white.
                Material baseblade = ExtractMaterial(cMerc.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                baseblade.color = new Color(1f, 1f, 1f);
                // Replaces the main texture with a new 10 by 10 texture created here, so the
                // source skin's texture is no longer the one this material samples.
                baseblade.mainTexture = new Texture2D(10, 10);

                // BaseSkins makes the new skin start from skin 1 and the two RendererInfos
                // override two renderers on top of it; the empty arrays add no object toggles,
                // mesh swaps, projectile ghost or minion replacements. The icon is generated from
                // the four colours passed to CreateSkinIcon.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.2f, 0.2f, 0.2f), Color.white, new Color(0.2f, 0.2f, 0.2f), new Color(0.1f, 0.1f, 0.1f)),
                    Name = "VeldavioSkinMercenaryShinigami",
                    NameToken = "TEROSKIN_MERCENARY_SHINIGAMI",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cMerc.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Each entry pairs a recoloured material with a renderer picked by
                            // index from the array collected above; ignoreOverlays false means
                            // overlay effects still draw on these parts.
                            defaultMaterial = basebody,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[7]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = baseblade,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[8]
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

                // NameToken is a language token, so the name shown for the skin comes from
                // whatever language entry defines that key, while Name identifies the SkinDef
                // itself.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                // The params are built from the finished SkinDef, so this must follow
                // CreateNewSkinDef. Any field set on skinDef after this line would not be
                // reflected in skinDefParams.
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                // Adds the finished skin to the ModelSkinController on this prefab, alongside the
                // skins it already had.
                Skins.AddSkinToCharacter(MercBody, skinDef);

                // cMerc.skins is read after the add, so the catalog entry for MercBody receives
                // the controller's array with the new skin in it; placing this before
                // AddSkinToCharacter would store the array without it. The body index is cast to
                // int to index skinsByBody.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(MercBody)] = cMerc.skins;

            }

        }

        /// <summary>
        /// Grants a TreebotBody skin at completed eclipse level 3 or higher; for example, level 4
        /// passes this check but not the level 5 check used for the Rosebud skin.
        /// </summary>
        private void AddRexGreen(){

            GameObject TreeBody = BodyCatalog.FindBodyPrefab("TreebotBody");

            // As in the other methods, the first local user is the only profile whose eclipse
            // record is checked.
            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(TreeBody);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // Inclusive threshold: level 3 grants the skin, level 2 does not.
            if (eclipseLevel >= 3) {

                // Sets this method's own HaveGrantedSkins slot before the skin is built.
                HaveGrantedSkins[28] = true;

                // The renderer indices 0 to 2 used below are positions in this inactive-inclusive
                // list.
                Renderer[] renderers = TreeBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cTreeBot = TreeBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cTreeBot.gameObject;

                // Materials are mixed from two source skins: the first and third templates come
                // from skin 1 and the second from skin 0, each retinted a different green.
                Material experimentskin = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                experimentskin.color = new Color(0.4f, 0.7f, 0.4f);
                
                Material dishskin = ExtractMaterial(cTreeBot.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                dishskin.color = new Color(0.5f, 1f, 0.2f);

                Material basebody = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                basebody.color = new Color(0.4f, 0.9f, 0.2f);

                // BaseSkins is skin 0 here even though two materials are drawn from skin 1, so it
                // is the overrides below, not the base, that decide what these three renderers
                // show.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.4f, 0.5f, 0.4f), new Color(0.5f, 0.8f, 0.2f), new Color(0.3f, 0.7f, 0.2f), new Color(0.8f, 0.6f, 0.2f)),
                    Name = "VeldavioSkinRexGreen",
                    NameToken = "TEROSKIN_REX_GREEN",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cTreeBot.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Template and renderer positions share the numbers 0, 1 and 2 in this
                            // method; reordering either list changes which part receives which
                            // colour.
                            defaultMaterial = experimentskin,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = dishskin,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = basebody,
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

                // Both steps run only inside the unlock branch, so a locked skin never gets a
                // SkinDef or a catalog change.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(TreeBody, skinDef);

                // Several methods here add skins to TreebotBody; because each rereads
                // cTreeBot.skins after its own add, whichever runs last writes a catalog entry
                // that holds every skin added so far.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(TreeBody)] = cTreeBot.skins;

            }

        }

        /// <summary>
        /// Grants a TreebotBody skin from infinite-tower wave records instead of eclipse progress:
        /// the best wave on either the normal or the hard stat must exceed 50.
        /// </summary>
        private void AddRexOrange(){

            GameObject TreeBody = BodyCatalog.FindBodyPrefab("TreebotBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
            // The stat sheet comes from the first local user's profile; this dereference sits
            // outside the try below, so only the two stat reads are covered by it.
            RoR2.Stats.StatSheet statSheet = firstLocalUser.userProfile.statSheet;

            ulong highestWaveNormal = 0U;
            ulong highestWaveHard = 0U;

            // If either stat lookup throws, the exception is swallowed and both counters stay at
            // their starting value of zero. The check below then fails, so a missing or unreadable
            // stat simply withholds the skin instead of stopping the caller. If the first call
            // succeeds and the second throws, highestWaveNormal keeps its value.
            try{

                // Both per-body stats are read by the name string "TreebotBody", the same name
                // used to find the prefab above.
                highestWaveNormal = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "TreebotBody");
                highestWaveHard = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "TreebotBody");

            }catch{
            }

            // The comparison is strict and either stat is enough: a best wave of 50 on both fails,
            // while 51 on normal with 0 on hard grants the skin.
            if (highestWaveNormal > 50U || highestWaveHard > 50U) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[29] = true;

                // As above, indices into this list count inactive renderers.
                Renderer[] renderers = TreeBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cTreeBot = TreeBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cTreeBot.gameObject;

                // All three materials come from skin 1's templates 0 to 2, each retinted, while
                // BaseSkins below is skin 0.
                Material gunskin = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                gunskin.color = new Color(1f, 0.7f, 0.2f);

                Material Robud = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                Robud.color = new Color(1f, 0.7f, 0.25f);

                Material basebody = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                basebody.color = new Color(0.8f, 0.5f, 0f);

                // Start from skin 0 and override all three renderers with the retinted materials;
                // the replacement arrays stay empty.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.8f, 0.7f), new Color(1f, 0.6f, 0.1f), new Color(1f, 0.6f, 0.1f), new Color(0.5f, 0.8f, 0.1f)),
                    Name = "VeldavioSkinRexOrange",
                    NameToken = "TEROSKIN_REX_ORANGE",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cTreeBot.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = gunskin,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Robud,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = basebody,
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

                // The SkinDef and its params are built in the same order as in the other methods.
                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(TreeBody, skinDef);

                // This write replaces the TreebotBody catalog entry with the controller's current
                // array, which also holds any skin another TreebotBody method added earlier.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(TreeBody)] = cTreeBot.skins;

            }

        }

        /// <summary>
        /// Grants a TreebotBody skin at completed eclipse level 5 or higher, so a level 5 or 6 user
        /// gets this and the level 3 skin but not the level 7 one.
        /// </summary>
        private void AddRexRosebud(){

            GameObject TreeBody = BodyCatalog.FindBodyPrefab("TreebotBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(TreeBody);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // Inclusive threshold: level 5 passes, level 4 does not.
            if (eclipseLevel >= 5) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[30] = true;

                Renderer[] renderers = TreeBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cTreeBot = TreeBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cTreeBot.gameObject;

                // All three materials are taken from skin 1's templates 0 to 2 and retinted.
                Material gunskin = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                gunskin.color = new Color(0.7f, 0.4f, 0.2f);

                Material Robud = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                Robud.color = new Color(1f, 0.3f, 0.2f);

                Material basebody = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                basebody.color = new Color(0.9f, 0.3f, 0.25f);

                // BaseSkins is skin 1, the same skin all three materials are drawn from, unlike
                // the two TreebotBody skins that start from skin 0.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.6f, 0.4f, 0.2f), new Color(1f, 0.3f, 0.2f), new Color(1f, 0.3f, 0.2f), new Color(0.8f, 0.3f, 0.2f)),
                    Name = "VeldavioSkinRexRosebud",
                    NameToken = "TEROSKIN_REX_ROSEBUD",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cTreeBot.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Renderer positions 0 to 2 line up with the template numbers the
                            // materials were taken from.
                            defaultMaterial = gunskin,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Robud,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = basebody,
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

                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(TreeBody, skinDef);

                // Refreshes the TreebotBody catalog entry with the controller's array after this
                // add.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(TreeBody)] = cTreeBot.skins;

            }

        }

        /// <summary>
        /// Grants a TreebotBody skin at completed eclipse level 7 or higher, the highest threshold
        /// used in this file.
        /// </summary>
        private void AddRexTropical(){

            GameObject TreeBody = BodyCatalog.FindBodyPrefab("TreebotBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(TreeBody);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // Inclusive threshold: only a completed level of 7 or more passes.
            if (eclipseLevel >= 7) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[31] = true;

                Renderer[] renderers = TreeBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cTreeBot = TreeBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cTreeBot.gameObject;

                // Template 0 comes from skin 1, while templates 1 and 2 come from skin 0.
                Material gunskin = ExtractMaterial(cTreeBot.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                gunskin.color = new Color(0.35f, 0.5f, 0.25f);

                Material experiment = ExtractMaterial(cTreeBot.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                experiment.color = new Color(1f, 0.5f, 1f);

                Material dish = ExtractMaterial(cTreeBot.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                // Color(0f, 1f, 0.8f) has no red component, so this material is tinted purely from
                // green and blue.
                dish.color = new Color(0f, 1f, 0.8f);

                // Starts from skin 1 while two of the three materials come from skin 0; the three
                // overrides cover every renderer index the method uses.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.4f, 0.8f, 0.3f), new Color(0.5f, 0.5f, 0.9f), new Color(0.9f, 0.5f, 0.9f), new Color(0.9f, 0.5f, 0.6f)),
                    Name = "VeldavioSkinRexTropical",
                    NameToken = "TEROSKIN_REX_TROPICAL",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cTreeBot.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = gunskin,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = experiment,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = dish,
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

                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(TreeBody, skinDef);

                // Refreshes the TreebotBody catalog entry after this add, as the other TreebotBody
                // methods do.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(TreeBody)] = cTreeBot.skins;

            }

        }

        /// <summary>
        /// Grants a LoaderBody skin at completed eclipse level 3 or higher; a user at level 7
        /// passes all three LoaderBody eclipse checks (3, 5 and 7), while level 5 passes two.
        /// </summary>
        private void AddLoaderBrown(){

            GameObject LoaderBody = BodyCatalog.FindBodyPrefab("LoaderBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(LoaderBody);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // Inclusive threshold: level 3 passes.
            if (eclipseLevel >= 3) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[32] = true;

                // Indices 0 to 2 below count inactive renderers as well.
                Renderer[] renderers = LoaderBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cLoader = LoaderBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cLoader.gameObject;

                // All three materials come from skin 0's templates 0 to 2.
                Material Body = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                Body.color = new Color(0.7f, 0.4f, 0.1f);

                Material Arm = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                Arm.color = new Color(0.7f, 0.4f, 0.1f);
                // The arm material's main texture is swapped for a new 10 by 10 texture, as the
                // blade material is for MercBody, so the colour set above is applied without the
                // source skin's texture.
                Arm.mainTexture = new Texture2D(10, 10);

                Material Head = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                Head.color = new Color(0.7f, 0.3f, 0.1f);

                // Starts from skin 0, the same skin every material here is drawn from.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.7f, 0.3f, 0.1f), new Color(0.7f, 0.4f, 0.1f), new Color(0.5f, 0.3f, 0.1f), new Color(0.7f, 0.4f, 0.1f)),
                    Name = "VeldavioSkinLoaderBrown",
                    NameToken = "TEROSKIN_LOADER_BROWN",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cLoader.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            // Each material goes back onto the renderer index matching the
                            // template it was taken from.
                            defaultMaterial = Body,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Arm,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Head,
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

                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(LoaderBody, skinDef);

                // Replaces the LoaderBody catalog entry with the controller's array after this
                // add; the other LoaderBody methods write the same entry.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(LoaderBody)] = cLoader.skins;

            }

        }

        /// <summary>
        /// Grants a LoaderBody skin when the best infinite-tower wave on normal or hard is above
        /// 50, using the same checks as the TreebotBody wave skin.
        /// </summary>
        private void AddLoaderPink(){

            GameObject LoaderBody = BodyCatalog.FindBodyPrefab("LoaderBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
            // This dereference runs before the try, so the try covers only the two stat reads.
            RoR2.Stats.StatSheet statSheet = firstLocalUser.userProfile.statSheet;

            ulong highestWaveNormal = 0U;
            ulong highestWaveHard = 0U;

            // A throwing lookup leaves both counters at zero, which fails the check below and
            // quietly withholds the skin. A throw on the second call keeps whatever highestWaveNormal already
            // read.
            try{

                // Both stats are keyed by the string "LoaderBody", matching the prefab name used
                // above.
                highestWaveNormal = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "LoaderBody");
                highestWaveHard = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "LoaderBody");

            }catch{
            }

            // Strict comparison: 50 on both stats fails, while 51 on either one passes.
            if (highestWaveNormal > 50U || highestWaveHard > 50U) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[33] = true;

                Renderer[] renderers = LoaderBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cLoader = LoaderBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cLoader.gameObject;

                // The body material comes from skin 1's first template, while the arm and head
                // below come from skin 0.
                Material Body = ExtractMaterial(cLoader.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                Body.color = new Color(1f, 0.3f, 0.35f);

                Material Arm = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                Arm.color = new Color(0.9f, 0.5f, 0.5f);
                // The arm gets a new 10 by 10 main texture in place of the source skin's texture,
                // as in the other LoaderBody skins.
                Arm.mainTexture = new Texture2D(10, 10);
                Material Head = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                Head.color = new Color(1f, 0.5f, 0.5f);

                // BaseSkins is skin 0 even though the body material is drawn from skin 1; the
                // three overrides cover renderers 0 to 2.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(1f, 0.5f, 0.5f), new Color(1f, 0.6f, 0.6f), new Color(0.8f, 0.6f, 0.2f), new Color(0.9f, 0.5f, 0.5f)),
                    Name = "VeldavioSkinLoaderPink",
                    NameToken = "TEROSKIN_LOADER_PINK",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cLoader.skins[0] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Body,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Arm,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Head,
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

                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(LoaderBody, skinDef);

                // Refreshes the LoaderBody catalog entry with the controller's array after this
                // add.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(LoaderBody)] = cLoader.skins;

            }

        }

        /// <summary>
        /// Grants a LoaderBody skin at completed eclipse level 5 or higher.
        /// </summary>
        private void AddLoaderFireball(){

            GameObject LoaderBody = BodyCatalog.FindBodyPrefab("LoaderBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(LoaderBody);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // Inclusive threshold: level 5 passes, level 4 does not.
            if (eclipseLevel >= 5) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[34] = true;

                Renderer[] renderers = LoaderBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cLoader = LoaderBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cLoader.gameObject;

                Material Body = ExtractMaterial(cLoader.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                // Integer arguments convert to float, so Color(1, 0, 0) is full red with alpha 1.
                Body.color = new Color(1, 0, 0);

                // The arm and head come from skin 0 and the body from skin 1, and the arm's
                // texture is replaced below.
                Material Arm = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                Arm.color = new Color(1, 0.3f, 0.1f);
                Arm.mainTexture = new Texture2D(10, 10);

                Material Head = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                Head.color = new Color(1, 0.3f, 0.1f);

                // Starts from skin 1, the skin the body material came from, and overrides
                // renderers 0 to 2.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.6f, 0f, 0f), new Color(1f, 0f, 0f), new Color(0.6f, 0f, 0f), new Color(0.1f, 0.1f, 0.1f)),
                    Name = "VeldavioSkinLoaderFireball",
                    NameToken = "TEROSKIN_LOADER_FIREBALL",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cLoader.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Body,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Arm,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Head,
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

                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(LoaderBody, skinDef);

                // Refreshes the LoaderBody catalog entry after this add.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(LoaderBody)] = cLoader.skins;

            }

        }

        /// <summary>
        /// Grants a LoaderBody skin at completed eclipse level 7 or higher, so a user who qualifies
        /// here also passes the level 3 and level 5 LoaderBody checks.
        /// </summary>
        private void AddLoaderVoltage(){

            GameObject LoaderBody = BodyCatalog.FindBodyPrefab("LoaderBody");

            LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();

            SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(LoaderBody);
            int eclipseLevel = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, survivorDef);

            // Inclusive threshold: only 7 or more passes.
            if (eclipseLevel >= 7) {

                // Marks this skin's own HaveGrantedSkins slot.
                HaveGrantedSkins[35] = true;

                Renderer[] renderers = LoaderBody.GetComponentsInChildren<Renderer>(true);

                ModelSkinController cLoader = LoaderBody.GetComponentInChildren<ModelSkinController>();
                GameObject modelObject = cLoader.gameObject;

                Material Body = ExtractMaterial(cLoader.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                // Body, arm and head all get Color(1, 1, 0), with full red and green and no blue.
                Body.color = new Color(1, 1, 0);

                Material Arm = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                Arm.color = new Color(1, 1, 0);
                // The arm's main texture is replaced with a new 10 by 10 texture, as in the other
                // LoaderBody skins.
                Arm.mainTexture = new Texture2D(10, 10);

                Material Head = ExtractMaterial(cLoader.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                Head.color = new Color(1, 1, 0);

                // Starts from skin 1 and overrides renderers 0 to 2 with the three retinted
                // materials.
                SkinDefInfo skinDefInfo = new SkinDefInfo
                {
                    Icon = Skins.CreateSkinIcon(new Color(0.6f, 0.6f, 0f), new Color(1f, 1f, 0f), new Color(0.6f, 0.6f, 0f), new Color(0.1f, 0.1f, 0.1f)),
                    Name = "VeldavioSkinLoaderVoltage",
                    NameToken = "TEROSKIN_LOADER_VOLTAGE",
                    RootObject = modelObject,
                    BaseSkins = new SkinDef[] { cLoader.skins[1] },
                    GameObjectActivations = new SkinDef.GameObjectActivation[]
                    {
                    },
                    RendererInfos = new CharacterModel.RendererInfo[]
                    {
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Body,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[0]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Arm,
                            defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                            ignoreOverlays = false,
                            renderer = renderers[1]
                        },
                        new CharacterModel.RendererInfo
                        {
                            defaultMaterial = Head,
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

                SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);

                Skins.AddSkinToCharacter(LoaderBody, skinDef);

                // Last write of the LoaderBody catalog entry in this method; it holds the
                // controller's array with this skin added.
                SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(LoaderBody)] = cLoader.skins;

            }

        }

    }
}
