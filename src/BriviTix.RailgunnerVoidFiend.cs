/*
 * Builds recoloured skins for the Railgunner and Void Fiend bodies and adds each one only when the
 * first local user's saved progress reaches its bar. Five of the seven methods check a completed
 * Eclipse level; the other two check whether the highest infinite tower wave reached is above 50.
 * Every method takes the same path: find the body prefab by name, read the progress value, set its
 * slot in the shared HaveGrantedSkins array, and tint materials taken from templates of the
 * prefab's existing skins. It then describes the skin as a SkinDefInfo, creates it through R2API,
 * attaches it to the prefab and writes the controller's skins array back into SkinCatalog for that
 * body. Each method reads the first local user, so it must run once the catalogs and a local user
 * exist.
 */
using BepInEx;
using R2API;
using RoR2;
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace BriviTix
{
    public partial class BriviTix : BaseUnityPlugin
    {
        /// <summary>
        /// Adds a red Railgunner skin once the first local user has completed Eclipse level 3 or
        /// higher with Railgunner. Templates and renderers are picked by fixed index, so the skin
        /// only lines up while the prefab's hierarchy and default skin keep their current order.
        /// </summary>
        private void AddRailgunnerRed () {
            // Starts as null so that a failed lookup below falls through to the null check and
            // nothing else runs.
            GameObject RailgunnerBodyPrefab = null;
            try {
                // Any exception from the lookup is swallowed and leaves the prefab null. The
                // method then ends quietly instead of passing the error to its caller.
                RailgunnerBodyPrefab = BodyCatalog.FindBodyPrefab("RailgunnerBody");
            } catch (Exception) { }
            // Everything after this depends on the prefab, so a missing body means no flag is set
            // and no skin is added.
            if (RailgunnerBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                // The survivor definition is looked up from the prefab because the Eclipse query
                // below takes a SurvivorDef, not a body.
                SurvivorDef RailgunnerSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(RailgunnerBodyPrefab);
                // Gives the highest Eclipse level this user has finished as Railgunner; a user who
                // has finished level 4 gets 4 here.
                int highestEclipseCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, RailgunnerSurvivorDef);

                // The test is inclusive, so level 3 already unlocks this skin. With the 4 from the
                // example above, this skin is granted but the level 5 and level 7 skins further
                // down are not.
                if (highestEclipseCompleted >= 3) {
                    // Slot 44 is set before any building starts, so it stays true even if a later
                    // step throws partway through.
                    HaveGrantedSkins[44] = true;
                    // Five entries are indexed below, so the model must have at least five
                    // renderers, or building the RendererInfos array throws
                    // IndexOutOfRangeException.
                    Renderer[] renderers = RailgunnerBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    // The first ModelSkinController under the prefab supplies the source skins for
                    // every material here and the skins array that is written into the catalog at
                    // the end.
                    ModelSkinController modelSkinController = RailgunnerBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    // The controller's own GameObject becomes RootObject, which ties the new skin
                    // to the model object that holds the controller.
                    var skinObject = modelSkinController.gameObject;

                    // Renderer infos are matched to renderers by position, so entry i always uses
                    // renderers[i]. The order comes from GetComponentsInChildren with inactive
                    // children included. Dropping the true argument or changing the model's
                    // hierarchy would shift every index below.

                    // Red1 and Red2 both start from template 0 of the default skin and differ
                    // only in the colour set next. Template indices 0, 2, 3 and 4 are read, so the
                    // default skin must have at least five renderer info templates.
                    Material Red1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    // Colour values are 0 to 1 per channel, so (0.7, 0, 0) is a dark red body
                    // tone. Red2 at 0.85 is slightly brighter.
                    Red1.color = new UnityEngine.Color(0.7f, 0f, 0f);

                    // A second ExtractMaterial call on template 0 supplies the material for
                    // renderers[1]. Templates 2, 3 and 4 go to renderers 2, 3 and 4, while
                    // renderers[1] reuses template 0.
                    Material Red2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Red2.color = new UnityEngine.Color(0.85f, 0f, 0f);

                    // Template 2 supplies the first flag material. Both flags become pure red (1,
                    // 0, 0), brighter than either body tone.
                    Material Flag1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    Flag1.color = UnityEngine.Color.red;

                    // Template 3 is read only for this second flag; the green skin below reads
                    // template 2 twice instead.
                    Material Flag2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    Flag2.color = UnityEngine.Color.red;

                    // Template 4 is darkened to (0.5, 0, 0), the darkest tone in this skin,
                    // instead of being left light.
                    Material White1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[4]);
                    White1.color = new UnityEngine.Color(0.5f, 0f, 0f);

                    // Only materials change: activations and the mesh, projectile ghost and minion
                    // replacements are all empty arrays, and every entry casts shadows and accepts
                    // overlays. The icon is built from four colours, and BaseSkins is skins[0],
                    // the same skin the templates came from.
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(1f, 0.6f, 0.6f), new UnityEngine.Color(0.7f, 0f, 0f), new UnityEngine.Color(0.4f, 0f, 0f), new UnityEngine.Color(0.6f, 0f, 0f)),
                        Name = "VeldavioSkinRailgunnerRed",
                        NameToken = "TEROSKIN_RAILGUNNER_RED",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // Entries pair one material with one renderer by index: Red1 to
                                // renderers[0], Red2 to 1, Flag1 to 2, Flag2 to 3 and White1 to 4.
                                defaultMaterial = Red1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Red2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = White1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // CreateNewSkinDef turns the description into a SkinDef. Nothing is attached
                    // to the prefab until AddSkinToCharacter below.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // The parameters are derived from the finished skin, so this must follow
                    // CreateNewSkinDef and come before the skin is attached.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Attaches the finished skin to the Railgunner prefab found at the start.
                    Skins.AddSkinToCharacter(RailgunnerBodyPrefab, skin);
                    // The catalog's skin list for this body is replaced with the controller's
                    // skins array as it stands after the attach. The BodyIndex is cast to int to
                    // index skinsByBody.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(RailgunnerBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds a green Railgunner skin when the user's highest infinite tower wave as Railgunner
        /// is above 50 in either the normal or the hard stat. It follows the red skin's path but
        /// reads the stat sheet instead of Eclipse progress.
        /// </summary>
        private void AddRailgunnerGreen () {
            GameObject RailgunnerBodyPrefab = null;
            try {
                // The same swallowed-exception lookup as in the red skin; a null result skips
                // everything below.
                RailgunnerBodyPrefab = BodyCatalog.FindBodyPrefab("RailgunnerBody");
            } catch (Exception) { }
            if (RailgunnerBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                // The stat sheet comes from the first local user's profile. The wave stats are
                // keyed by the body name string, not by a SurvivorDef.
                RoR2.Stats.StatSheet statSheet = firstLocalUser.userProfile.statSheet;
                // Both values start at zero, so a stat that cannot be read counts as no progress.
                ulong highestWaveReachedNormal = 0L, highestWaveReachedHard = 0L;
                // If the second lookup throws, the value already read by the first is kept. For
                // example, a normal wave of 60 still unlocks the skin when reading the hard stat
                // fails.
                try {
                    highestWaveReachedNormal = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "RailgunnerBody");
                    highestWaveReachedHard = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "RailgunnerBody");
                } catch (Exception) { }

                // The comparison is strict and either mode is enough: wave 50 in both modes does
                // not unlock the skin, while 51 in normal alone does.
                if (highestWaveReachedNormal > 50 || highestWaveReachedHard > 50)
                {
                    // Slot 45 is set before building, as slot 44 is in the red skin.
                    HaveGrantedSkins[45] = true;
                    // Five renderers are indexed below, so fewer than five in the hierarchy makes
                    // the array initializer throw.
                    Renderer[] renderers = RailgunnerBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController modelSkinController = RailgunnerBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    var skinObject = modelSkinController.gameObject;

                    // Green1 and Green2 both come from template 0. Green1 at (0.2, 0.5, 0) carries
                    // some red and is duller than Green2 at (0, 0.65, 0).
                    Material Green1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Green1.color = new UnityEngine.Color(0.2f, 0.5f, 0.0f);

                    Material Green2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Green2.color = new UnityEngine.Color(0.0f, 0.65f, 0.0f);

                    // Both flag materials come from template 2, and template 3 is not read in this
                    // skin. The two flags differ only slightly, 0.7 against 0.6 green.
                    Material Flag1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    Flag1.color = new UnityEngine.Color(0.1f, 0.7f, 0.0f);

                    Material Flag2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    Flag2.color = new UnityEngine.Color(0.1f, 0.6f, 0.0f);

                    // Template 4 becomes (0, 0.4, 0), the darkest green in the set.
                    Material White1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[4]);
                    White1.color = new UnityEngine.Color(0.0f, 0.4f, 0.0f);

                    // The first icon colour (1, 0.6, 0.6) is the same as in the red skin's icon,
                    // and the other three are greens. BaseSkins is skins[0], matching the
                    // templates used.
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(1f, 0.6f, 0.6f), new UnityEngine.Color(0.0f, 0.7f, 0.0f), new UnityEngine.Color(0.0f, 0.4f, 0.0f), new UnityEngine.Color(0.0f, 0.6f, 0.0f)),
                        Name = "VeldavioSkinRailgunnerGreen",
                        NameToken = "TEROSKIN_RAILGUNNER_GREEN",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // The flags are crossed here: Flag2 goes to renderers[2] and Flag1
                                // to renderers[3], so renderers[2] gets the 0.6 green and
                                // renderers[3] the 0.7 one.
                                defaultMaterial = Green1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Green2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = White1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // Creating the SkinDef does not yet touch the prefab.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // Must follow CreateNewSkinDef, since the parameters are read from the
                    // finished skin.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Adds the green skin to the same Railgunner prefab the red skin uses.
                    Skins.AddSkinToCharacter(RailgunnerBodyPrefab, skin);
                    // Writes the controller's skins array back into the catalog slot for
                    // Railgunner's body index.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(RailgunnerBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds a gold Railgunner skin at Eclipse level 5 or higher. Unlike the red and green skins
        /// it builds on skins[1], so the controller must hold at least two skins.
        /// </summary>
        private void AddRailgunnerDeadeye () {
            GameObject RailgunnerBodyPrefab = null;
            try {
                // A lookup that throws leaves the prefab null, and the null check then skips the
                // whole method.
                RailgunnerBodyPrefab = BodyCatalog.FindBodyPrefab("RailgunnerBody");
            } catch (Exception) { }
            if (RailgunnerBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef RailgunnerSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(RailgunnerBodyPrefab);
                // Same per-survivor Eclipse query as the red skin. Only the threshold below
                // differs.
                int highestEclipseCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, RailgunnerSurvivorDef);

                // Inclusive at 5: a user at level 4 passes the red skin's check but not this one.
                if (highestEclipseCompleted >= 5) {
                    // Slot 46 is set before building starts.
                    HaveGrantedSkins[46] = true;
                    // Renderers 0 to 4 are read below, so the hierarchy must hold at least five.
                    Renderer[] renderers = RailgunnerBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController modelSkinController = RailgunnerBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    var skinObject = modelSkinController.gameObject;

                    // The two body tones, (0.6, 0.4, 0.13) and (0.7, 0.5, 0.2), both come from
                    // template 0 of the default skin.
                    Material Yellow1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Yellow1.color = new UnityEngine.Color(0.6f, 0.4f, 0.13f);

                    Material Yellow2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Yellow2.color = new UnityEngine.Color(0.7f, 0.5f, 0.2f);

                    // The flag materials come from templates 2 and 3 of skins[1], not skins[0], so
                    // that second skin needs at least four templates. Both flags get the same
                    // orange (0.8, 0.4, 0.2).
                    Material Flag1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    Flag1.color = new UnityEngine.Color(0.8f, 0.4f, 0.2f);

                    Material Flag2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[3]);
                    Flag2.color = new UnityEngine.Color(0.8f, 0.4f, 0.2f);

                    // Template 4 of skins[0] again, tinted to a muted brown (0.5, 0.3, 0.2).
                    Material White1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[4]);
                    White1.color = new UnityEngine.Color(0.5f, 0.3f, 0.2f);

                    // BaseSkins is skins[1], the same skin the flag templates were taken from. The
                    // body and the last entry still use templates from skins[0].
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(1f, 0.9f, 1.0f), new UnityEngine.Color(0.8f, 0.6f, 0.2f), new UnityEngine.Color(0.6f, 0.4f, 0.1f), new UnityEngine.Color(0.8f, 0.6f, 0.2f)),
                        Name = "VeldavioSkinRailgunnerDeadeye",
                        NameToken = "TEROSKIN_RAILGUNNER_DEADEYE",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // Order is Yellow1, Yellow2, Flag1, Flag2 and White1 for renderers
                                // 0 to 4, the same slots the red skin fills.
                                defaultMaterial = Yellow1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Yellow2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = White1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // The description becomes a SkinDef; nothing is attached yet.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // Derived from the finished skin, so it must come after CreateNewSkinDef.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Attaches the gold skin to the Railgunner prefab.
                    Skins.AddSkinToCharacter(RailgunnerBodyPrefab, skin);
                    // Refreshes the catalog entry for this body from the controller's skins array.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(RailgunnerBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds a pale yellow and grey Railgunner skin at Eclipse level 7 or higher. This is the
        /// highest of the three Eclipse bars for Railgunner, so a user at level 7 meets all three.
        /// </summary>
        private void AddRailgunnerCovertOps () {
            GameObject RailgunnerBodyPrefab = null;
            try {
                // A lookup failure is swallowed, so the prefab stays null and the method ends.
                RailgunnerBodyPrefab = BodyCatalog.FindBodyPrefab("RailgunnerBody");
            } catch (Exception) { }
            if (RailgunnerBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef RailgunnerSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(RailgunnerBodyPrefab);
                // The level read here is compared against 7 below.
                int highestEclipseCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, RailgunnerSurvivorDef);

                // Inclusive, so exactly 7 unlocks the skin; a user at 6 gets the red and gold
                // skins only.
                if (highestEclipseCompleted >= 7)
                {
                    // Slot 47 is set before any building starts.
                    HaveGrantedSkins[47] = true;
                    // Five renderers are needed for the indices used below.
                    Renderer[] renderers = RailgunnerBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController modelSkinController = RailgunnerBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    var skinObject = modelSkinController.gameObject;

                    // Two close yellows, (0.8, 0.8, 0.4) and (0.9, 0.9, 0.5), both from template
                    // 0.
                    Material Yellow1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Yellow1.color = new UnityEngine.Color(0.8f, 0.8f, 0.4f);

                    Material Yellow2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    Yellow2.color = new UnityEngine.Color(0.9f, 0.9f, 0.5f);

                    // Flag1 and White1 share the colour (0.6, 0.6, 0.5), while Flag2 is pure red,
                    // leaving one red accent on renderers[3].
                    Material Flag1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    Flag1.color = new UnityEngine.Color(0.6f, 0.6f, 0.5f);

                    Material Flag2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    Flag2.color = UnityEngine.Color.red;

                    Material White1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[4]);
                    White1.color = new UnityEngine.Color(0.6f, 0.6f, 0.5f);

                    // Every material comes from skins[0], while BaseSkins is skins[1]; the five
                    // RendererInfos listed here sit over that second skin.
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(0.6f, 0.6f, 0.5f), new UnityEngine.Color(0.8f, 0.8f, 0.4f), new UnityEngine.Color(0.4f, 0.4f, 0.4f), new UnityEngine.Color(0.6f, 0.6f, 0.5f)),
                        Name = "VeldavioSkinRailgunnerCovertOps",
                        NameToken = "TEROSKIN_RAILGUNNER_COVERTOPS",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // Same slot order as the other Railgunner skins: two body tones,
                                // two flags and one last material for renderers 0 to 4.
                                defaultMaterial = Yellow1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Yellow2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Flag2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = White1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // The skin is built from the description, not yet attached.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // The parameters are read from the finished skin, so they must come after it
                    // is created.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Attaches the skin to the Railgunner prefab.
                    Skins.AddSkinToCharacter(RailgunnerBodyPrefab, skin);
                    // Stores the controller's current skins array as the catalog's list for
                    // Railgunner.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(RailgunnerBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds a pale Void Fiend skin at Eclipse level 3 or higher, using the VoidSurvivorBody
        /// prefab. Void Fiend skins cover three renderers instead of five, so the renderers read
        /// here stop at index 2.
        /// </summary>
        private void AddVoidFiendWhite () {
            GameObject VoidFiendBodyPrefab = null;
            try {
                // Same lookup pattern, keyed by the body name; a throw or a missing body leaves
                // null and skips the method.
                VoidFiendBodyPrefab = BodyCatalog.FindBodyPrefab("VoidSurvivorBody");
            } catch (Exception) { }
            if (VoidFiendBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef VoidFiendSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(VoidFiendBodyPrefab);
                // Eclipse progress is read per survivor, so a user's Railgunner levels have no
                // effect on this check.
                int highestEclipseCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, VoidFiendSurvivorDef);

                // Inclusive at 3, the same bar as the red Railgunner skin.
                if (highestEclipseCompleted >= 3)
                {
                    // Slot 48 is the first of the Void Fiend slots and is set before building.
                    HaveGrantedSkins[48] = true;
                    // Indices 0 to 2 are read below, so at least three renderers must exist.
                    Renderer[] renderers = VoidFiendBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController modelSkinController = VoidFiendBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    var skinObject = modelSkinController.gameObject;

                    // Pink1 comes from template 1 of skins[1] and is tinted a light pink (1, 0.7,
                    // 0.65).
                    Material Pink1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    Pink1.color = new UnityEngine.Color(1f, 0.7f, 0.65f);

                    Material Whiteish1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    Whiteish1.color = new UnityEngine.Color(0.9f, 0.9f, 0.9f);

                    // Template 2 of skins[1] is tinted an even light grey, 0.9 on every channel.
                    Material Whiteish2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    Whiteish2.color = new UnityEngine.Color(0.9f, 0.9f, 0.9f);

                    // BaseSkins is skins[0], while two of the materials used come from skins[1].
                    // The controller therefore needs two skins, and skins[1] needs at least three
                    // templates.
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(1f, 0.7f, 1f), new UnityEngine.Color(0.7f, 0f, 0.7f), new UnityEngine.Color(1f, 0.7f, 1f), new UnityEngine.Color(0f, 0f, 0.8f)),
                        Name = "VeldavioSkinVoidFiendWhite",
                        NameToken = "TEROSKIN_VOIDFIEND_WHITE",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // Pink1 goes to both renderers[0] and renderers[1], so both
                                // reference one material object and any change to it shows on
                                // both.
                                defaultMaterial = Pink1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Pink1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Whiteish2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // The description becomes a SkinDef here.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // Must follow creation, since the parameters come from the finished skin.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Attaches the skin to the Void Fiend prefab.
                    Skins.AddSkinToCharacter(VoidFiendBodyPrefab, skin);
                    // The Void Fiend body index selects which catalog slot is replaced by the
                    // controller's skins array.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(VoidFiendBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds an orange Void Fiend skin when the highest infinite tower wave as VoidSurvivorBody
        /// is above 50 in either the normal or the hard stat.
        /// </summary>
        private void AddVoidFiendOrange () {
            GameObject VoidFiendBodyPrefab = null;
            try {
                // A failed lookup leaves the prefab null, so nothing below runs.
                VoidFiendBodyPrefab = BodyCatalog.FindBodyPrefab("VoidSurvivorBody");
            } catch (Exception) { }
            if (VoidFiendBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                // The wave stats are read by body name from the first local user's stat sheet.
                RoR2.Stats.StatSheet statSheet = firstLocalUser.userProfile.statSheet;
                // Zero defaults mean an unreadable stat cannot unlock the skin.
                ulong highestWaveReachedNormal = 0L, highestWaveReachedHard = 0L;
                // A throw on the hard stat keeps the normal value already read, so normal progress
                // alone can still unlock the skin.
                try {
                    highestWaveReachedNormal = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "VoidSurvivorBody");
                    highestWaveReachedHard = statSheet.GetStatValueULong(RoR2.Stats.PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "VoidSurvivorBody");
                } catch (Exception) { }

                // Strictly above 50 in at least one mode: 50 and 50 fails, while 0 and 51 passes.
                if (highestWaveReachedNormal > 50 || highestWaveReachedHard > 50)
                {
                    // Slot 49 is set before building.
                    HaveGrantedSkins[49] = true;
                    // Three renderers are indexed below.
                    Renderer[] renderers = VoidFiendBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController modelSkinController = VoidFiendBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    var skinObject = modelSkinController.gameObject;

                    // Orange1 comes from template 1 of skins[1] and is tinted (1, 0.5, 0).
                    Material Orange1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    Orange1.color = new UnityEngine.Color(1f, 0.5f, 0f);

                    Material Orange2 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    Orange2.color = new UnityEngine.Color(1f, 0.9f, 0.3f);

                    // The last material comes from template 2 of skins[0], not skins[1], and is
                    // tinted a gold (0.8, 0.6, 0.2).
                    Material White1 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    White1.color = new UnityEngine.Color(0.8f, 0.6f, 0.2f);

                    // BaseSkins is skins[0]; the icon pairs a gold tone with two dark reds.
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(1f, 0.7f, 1f), new UnityEngine.Color(0.9f, 0.7f, 0.2f), new UnityEngine.Color(0.5f, 0f, 0f), new UnityEngine.Color(0.7f, 0f, 0f)),
                        Name = "VeldavioSkinVoidFiendOrange",
                        NameToken = "TEROSKIN_VOIDFIEND_ORANGE",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[0] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // Orange1 fills both renderers[0] and renderers[1], so those two
                                // share one material object.
                                defaultMaterial = Orange1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Orange1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = White1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // Creates the SkinDef from the description.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // Parameters are derived from the skin just created.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Attaches the orange skin to the Void Fiend prefab.
                    Skins.AddSkinToCharacter(VoidFiendBodyPrefab, skin);
                    // Writes the controller's skins array back into the Void Fiend catalog slot.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(VoidFiendBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// Adds a red Void Fiend skin at Eclipse level 5 or higher, so a Void Fiend user at level 5
        /// also meets the level 3 bar of the pale skin.
        /// </summary>
        private void AddVoidFiendRedPlane () {
            GameObject VoidFiendBodyPrefab = null;
            try {
                // The lookup follows the same pattern: a throw leaves null and the method ends.
                VoidFiendBodyPrefab = BodyCatalog.FindBodyPrefab("VoidSurvivorBody");
            } catch (Exception) { }
            if (VoidFiendBodyPrefab != null) {

                LocalUser firstLocalUser = LocalUserManager.GetFirstLocalUser();
                SurvivorDef VoidFiendSurvivorDef = SurvivorCatalog.FindSurvivorDefFromBody(VoidFiendBodyPrefab);
                // Read per survivor from the Void Fiend SurvivorDef.
                int highestEclipseCompleted = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(firstLocalUser, VoidFiendSurvivorDef);

                // Inclusive at 5: levels 3 and 4 unlock only the pale skin.
                if (highestEclipseCompleted >= 5)
                {
                    // Slot 50 is set before building.
                    HaveGrantedSkins[50] = true;
                    // Indices 0 to 2 are used below.
                    Renderer[] renderers = VoidFiendBodyPrefab.GetComponentsInChildren<Renderer>(true);

                    ModelSkinController modelSkinController = VoidFiendBodyPrefab.GetComponentInChildren<ModelSkinController>();
                    var skinObject = modelSkinController.gameObject;

                    // This is the only Void Fiend skin here that reads template 0 of skins[1]. Its
                    // tint (1, 0.6, 0.5) is the palest of the three.
                    Material Red1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                    Red1.color = new UnityEngine.Color(1f, 0.6f, 0.5f);

                    // Template 1 of skins[0] is tinted (1, 0.5, 0.2).
                    Material Red2 = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    Red2.color = new UnityEngine.Color(1f, 0.5f, 0.2f);

                    // Template 2 of skins[1] becomes the deepest red, (1, 0.3, 0.2).
                    Material White1 = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    White1.color = new UnityEngine.Color(1f, 0.3f, 0.2f);

                    // BaseSkins is skins[1]. The last three icon colours are the same red (0.8, 0,
                    // 0).
                    SkinDefInfo modSkinInfo = new SkinDefInfo {
                        Icon = Skins.CreateSkinIcon(new UnityEngine.Color(1f, 0.7f, 1f), new UnityEngine.Color(0.8f, 0f, 0f), new UnityEngine.Color(0.8f, 0f, 0f), new UnityEngine.Color(0.8f, 0f, 0f)),
                        Name = "VeldavioSkinVoidFiendRedPlane",
                        NameToken = "TEROSKIN_VOIDFIEND_REDPLANE",
                        RootObject = skinObject,
                        BaseSkins = new SkinDef[] { modelSkinController.skins[1] },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[] {
                            new CharacterModel.RendererInfo {
                                // Unlike the other two Void Fiend skins, each renderer gets its
                                // own material here instead of renderers 0 and 1 sharing one.
                                defaultMaterial = Red1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = Red2,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo {
                                defaultMaterial = White1,
                                defaultShadowCastingMode = ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { },
                    };

                    // Creates the SkinDef from the description.
                    SkinDef skin = Skins.CreateNewSkinDef(modSkinInfo);

                    // Depends on the created skin, so it follows CreateNewSkinDef.
                    skin.skinDefParams = SkinDefParams.FromSkinDef(skin);
                    // Attaches the red skin to the Void Fiend prefab.
                    Skins.AddSkinToCharacter(VoidFiendBodyPrefab, skin);
                    // Replaces the catalog's Void Fiend list with the controller's skins array as
                    // it stands now.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(VoidFiendBodyPrefab)] = modelSkinController.skins;
                }
            }
        }
    }
}
