/*
 * Adds extra recoloured skins to the DrifterBody and Enforcer2Body characters, each only when the
 * first local user's saved progress meets a bar. Five methods check a completed Eclipse level; two
 * check the best infinite-tower wave reached. Every method follows the same path. It looks up the
 * body prefab and reads the user's progress. It then sets that skin's slot in the shared
 * HaveGrantedSkins array, takes materials from the body's existing skins through ExtractMaterial
 * and tints them, and builds a SkinDefInfo on top of an existing skin. Finally it creates the skin
 * with R2API, attaches its params, adds it to the body and writes the body's skin array back into
 * SkinCatalog.skinsByBody. The methods query BodyCatalog, SurvivorCatalog and the local user, so
 * they can only succeed once those are available.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using UnityEngine;
using RoR2.Stats;

namespace BriviTix
{
    public partial class BriviTix : BaseUnityPlugin
    {
        // add new skins like so!
        void AddDrifterGreen()
        {
            //Body prefab name for Drifter
            GameObject bodyPrefab = null;
            // AddDrifterGreen grants its skin once the user has completed Eclipse level 3 or
            // higher with this survivor. 68 is this skin's slot in HaveGrantedSkins, and each
            // method in this file uses its own slot from 68 to 74, so two methods sharing a number
            // would share one flag.
            int skinIndex = 68; // Index in HaveGrantedSkins
            // Any exception from the lookup is swallowed and leaves bodyPrefab null. The check
            // below then ends the method with no flag set and no skin added, which is also what
            // happens if the lookup simply returns null.
            try {
                //Body prefab for Drifter
                bodyPrefab = BodyCatalog.FindBodyPrefab("DrifterBody");
            }
            catch (Exception) {

            }
            // Everything below depends on the prefab, which supplies the survivor definition, the
            // renderers, the skin controller and the catalog index.
            if (bodyPrefab != null)
            {
                //Survivor definition for Drifter
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                // The survivor definition is found from the prefab, not by name. Together with the
                // user it keys the Eclipse progress lookup on the next line.
                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
                // completedEclipse is the highest Eclipse level this user has completed with this
                // survivor. It is the only input to the grant decision in this method.
                int completedEclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivorDef);
                int thresholdEclipse = 3; // Eclipse required to get the skin

                // The test is inclusive: a completed level of 3 grants the skin, and a level of 2
                // leaves HaveGrantedSkins[68] untouched and adds nothing. The flag is set before
                // any skin building, so it is already true if a later step throws.
                if (completedEclipse >= thresholdEclipse)
                {
                    //Add to skin granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer components (Goggles, Body)
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material drifterGooggleMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    // The goggle material comes from template 1 of the default skin's runtime
                    // renderer templates. The three-argument Color constructor leaves alpha at 1,
                    // so only red, green and blue change.
                    drifterGooggleMaterial.color = new Color(0.8f, 0.5f, 0.2f);
                    // This material comes from template 0 but is placed on renderers[2] below,
                    // while the template-1 material goes on renderers[1]. Template indices and
                    // renderer indices are therefore not paired one to one.
                    Material drifterBodyMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    // The icon below is built from its own four colours and is not derived from
                    // these tints, so changing a tint here does not change the icon.
                    drifterBodyMaterial.color = new Color(0.2f, 0.8f, 0.2f);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.4f, 0.2f), new Color(0.7f, 0.4f, 0.2f), new Color(0.2f, 1f, 0.2f), new Color(0.2f, 0.8f, 0.2f)),
                        Name = "VeldavioSkinDrifterGreen",
                        NameToken = "TEROSKIN_DRIFTER_GREEN",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // Each RendererInfo binds one material to one renderer of the
                                // prefab. renderers[1] and renderers[2] depend on the order
                                // GetComponentsInChildren returns, which includes inactive
                                // children because of the true argument, so a change to the prefab
                                // hierarchy moves these indices. Renderers not listed here are
                                // left to the base skin named in BaseSkins.
                                defaultMaterial = drifterGooggleMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = drifterBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // skinDefParams is built from the skin definition just created, so this must
                    // come after CreateNewSkinDef and before the skin is handed to the body.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // Adds the new definition to the body's model skins, which the next line then
                    // reads back.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // The catalog entry for this body is overwritten with the controller's skins
                    // array as it stands after the add, which is why this follows
                    // AddSkinToCharacter. FindBodyIndex gives the entry's position, and the cast
                    // turns the BodyIndex into an array index.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// AddDrifterBrown grants its skin from the user's best infinite-tower wave with this body,
        /// on either the normal or the hard setting, instead of from Eclipse progress. It writes
        /// slot 69.
        /// </summary>
        void AddDrifterBrown()
        {
            //Body prefab name for Drifter
            GameObject bodyPrefab = null;
            // Slot 69 follows Green's 68; the same slot must be read wherever this skin's grant
            // state is checked.
            int skinIndex = 69; // Index in HaveGrantedSkins
            // As in AddDrifterGreen, a thrown lookup leaves bodyPrefab null and the method ends
            // without changing anything.
            try {
                //Body prefab for Drifter
                bodyPrefab = BodyCatalog.FindBodyPrefab("DrifterBody");
            }
            catch (Exception) {

            }
            if (bodyPrefab != null)
            {

                //Stats from local user.
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                // The stat sheet comes from the first local user's profile. Only the two stat
                // reads below sit inside the try; this line does not.
                StatSheet userStats = user.userProfile.statSheet;
                // Both waves start at 0. If the first read throws, both stay 0 and nothing is
                // granted; if only the second throws, the normal-setting value already read is
                // kept. The later comparison is strict and unsigned: a best wave of 50 does not
                // pass, while 51 on either setting does.
                ulong highestTowerWaveNormal = 0;
                ulong highestTowerWaveHard = 0;
                try
                {
                    //Open wave reached by user
                    highestTowerWaveNormal = userStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "DrifterBody"); // Drifter key in stats per body
                    // The stat is stored per body and keyed by the body name, so the string must
                    // match the prefab name used above. The hard-setting wave is read separately,
                    // and either wave alone can grant the skin.
                    highestTowerWaveHard = userStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "DrifterBody"); // Drifter key in stats per body
                }
                catch (Exception)
                {
                }

                //Threshold to grant skin
                int thresholdWave = 50; // Wave required to get the skin
                //Check if threshold is met
                if (highestTowerWaveNormal > (ulong)thresholdWave || highestTowerWaveHard > (ulong)thresholdWave)
                {
                    //Add to itme to granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer component (GoggleDark, Body)
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material drifterGooggleMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    // The goggle material here comes from the second skin, skins[1], not the
                    // default skin, and then gets a red-heavy tint of (0.8, 0.2, 0.2).
                    drifterGooggleMaterial.color = new Color(0.8f, 0.2f, 0.2f);
                    // The body material still comes from the default skin's template 0, so this
                    // skin mixes materials from two existing skins.
                    Material drifterBodyMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    drifterBodyMaterial.color = new Color(0.5f, 0.5f, 0.2f);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.2f, 0.2f), new Color(0.5f, 0.1f, 0.1f), new Color(0.7f, 0.5f, 0.2f), new Color(0.5f, 0.3f, 0.1f)),
                        Name = "VeldavioSkinDrifterBrown",
                        NameToken = "TEROSKIN_DRIFTER_BROWN",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // Same renderer layout as AddDrifterGreen: the template-1 material
                                // on renderers[1] and the template-0 material on renderers[2].
                                // BaseSkins is skins[0] even though the goggle material was taken
                                // from skins[1].
                                defaultMaterial = drifterGooggleMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = drifterBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // As in the other methods, the params are derived from the finished definition
                    // before the skin is added.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // The add and the catalog write below run only inside the wave check, so a
                    // user under the threshold leaves the body's skin list as it was.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // Writing the controller's array back keeps the catalog's per-body list in
                    // step with the skin just added.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// AddDrifterScavenger grants its skin at completed Eclipse level 5 or higher and writes
        /// slot 70. It takes its materials from the default skin but inherits from skins[1].
        /// </summary>
        void AddDrifterScavenger()
        {
            //Body prefab name for Drifter
            GameObject bodyPrefab = null;
            // Slot 70, distinct from every other method here.
            int skinIndex = 70; // Index in HaveGrantedSkins
            // A thrown lookup leaves bodyPrefab null, and the check below then skips all work.
            try {
                //Body prefab for Drifter
                bodyPrefab = BodyCatalog.FindBodyPrefab("DrifterBody");
            }
            catch (Exception) {

            }
            if (bodyPrefab != null)
            {

                //Survivor definition for Drifter
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                // The survivor definition is resolved from the prefab in the same way as in
                // AddDrifterGreen.
                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
                // Reads the same Eclipse progress value as AddDrifterGreen; only the threshold
                // differs.
                int completedEclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivorDef);
                int thresholdEclipse = 5; // Eclipse required to get the skin

                // A user with completed level 4 gets nothing here while AddDrifterGreen still
                // grants at 3. A user with level 5 passes both checks, so each method decides
                // independently and can set its own flag.
                if (completedEclipse >= thresholdEclipse)
                {
                    //Add to skin granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer components (Goggles, Body)
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material drifterGooggleMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    // Both materials come from skins[0], yet BaseSkins below is skins[1]. Whatever
                    // these two renderer entries do not override therefore comes from skins[1].
                    drifterGooggleMaterial.color = new Color(0.2f, 0.2f, 0.9f);
                    // The body material is again template 0, later placed on renderers[2]; its
                    // tint of (0.1, 0.1, 0.5) is darker than the goggle tint above.
                    Material drifterBodyMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    drifterBodyMaterial.color = new Color(0.1f, 0.1f, 0.5f);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.1f, 0.1f, 0.8f), new Color(0.3f, 0.3f, 0.3f), new Color(0.2f, 0.2f, 0.9f), new Color(0.4f, 0.4f, 0.4f)),
                        Name = "VeldavioSkinDrifterScavenger",
                        NameToken = "TEROSKIN_DRIFTER_SCAVENGER",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // The same two renderers are overridden as in the other
                                // DrifterBody skins, so the index rules noted in AddDrifterGreen
                                // apply here too.
                                defaultMaterial = drifterGooggleMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = drifterBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // Params come from the finished definition and must exist before the skin is
                    // added.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // Adds the skin to the body; this and the next line run only when the Eclipse
                    // check passed.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // Rewrites the catalog entry from the controller's current array, after the
                    // add.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// AddDrifterDevout grants its skin at completed Eclipse level 7 or higher and writes slot
        /// 71. It is the only method here that also replaces a material's texture.
        /// </summary>
        void AddDrifterDevout()
        {
            //Body prefab name for Drifter
            GameObject bodyPrefab = null;
            // Slot 71, distinct from every other method here.
            int skinIndex = 71; // Index in HaveGrantedSkins
            // A thrown lookup leaves bodyPrefab null, and the method then does nothing.
            try {
                //Body prefab for Drifter
                bodyPrefab = BodyCatalog.FindBodyPrefab("DrifterBody");
            }
            catch (Exception) {

            }
            if (bodyPrefab != null)
            {

                //Survivor definition for Drifter
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
                int completedEclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivorDef);
                // Seven is the highest bar among the Eclipse-based methods here. A user at 7 also
                // passes the DrifterBody checks at 3 and 5, so all three flags can be set
                // together.
                int thresholdEclipse = 7; // Eclipse required to get the skin

                // Inclusive: level 7 passes and level 6 does not.
                if (completedEclipse >= thresholdEclipse)
                {
                    //Add to skin granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer components (Goggles, Body)
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material drifterGooggleMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    // The goggle material comes from the default skin's template 1, tinted (0.2,
                    // 0.1, 1).
                    drifterGooggleMaterial.color = new Color(0.2f, 0.1f, 1f);
                    // The body material is taken from the third template of skins[1], so that skin
                    // must have at least three renderer templates or this index throws.
                    Material drifterBodyMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    drifterBodyMaterial.color = new Color(0.85f, 0.85f, 1f);
                    // Replaces the material's main texture with a newly created 10 by 10
                    // Texture2D, so the texture this material had before no longer shows under the
                    // tint.
                    drifterBodyMaterial.mainTexture = new Texture2D(10, 10);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.2f, 0.2f, 0.9f), new Color(0.4f, 0.4f, 0.4f), new Color(0.85f, 0.85f, 1f), new Color(0.9f, 0.9f, 0.9f)),
                        Name = "VeldavioSkinDrifterDevout",
                        NameToken = "TEROSKIN_DRIFTER_DEVOUT",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // As in the other DrifterBody skins, the goggle material goes on
                                // renderers[1] and the retextured body material on renderers[2].
                                defaultMaterial = drifterGooggleMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = drifterBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // Params are built from the finished definition, before the skin is added.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // Adds the skin only for users who passed the level-7 check.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // Rewrites the catalog entry from the controller's array after the add.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        
        /// <summary>
        /// AddEnforcerPurple works on the Enforcer2Body prefab and grants at completed Eclipse
        /// level 3 or higher, writing slot 72. It recolours four materials spread over ten
        /// renderers.
        /// </summary>
        void AddEnforcerPurple()
        {
            //Body prefab name for Enforcer
            GameObject bodyPrefab = null;
            // Slot 72 continues the numbering after the DrifterBody skins.
            int skinIndex = 72; // Index in HaveGrantedSkins
            // A thrown lookup leaves bodyPrefab null and ends the method with nothing changed.
            try {
                //Body prefab for Enforcer
                bodyPrefab = BodyCatalog.FindBodyPrefab("Enforcer2Body");
            }
            catch (Exception) {

            }
            if (bodyPrefab != null)
            {
                //Survivor definition for Enforcer
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                // The survivor is resolved from this body's prefab, so the Eclipse level read next
                // belongs to Enforcer2Body, not to DrifterBody.
                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
                // This is the highest Eclipse level this user has completed with this survivor.
                int completedEclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivorDef);
                int thresholdEclipse = 3; // Eclipse required to get the skin

                // Inclusive: completed level 3 grants, level 2 does not.
                if (completedEclipse >= thresholdEclipse)
                {
                    //Add to skin granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer components
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material enforcerShotgunMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    // The shotgun material is template 1 of the default skin. This method fixes
                    // four template indices, 0 to 3, so the default skin must have at least four
                    // templates.
                    enforcerShotgunMaterial.color = new Color(1f, 0.3f, 0.9f);
                    // The mask material comes from template 0 and ends up on renderers[0].
                    Material enforcerMaskMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    enforcerMaskMaterial.color = new Color(1f, 0.3f, 0.6f);
                    // The body material comes from template 2 and ends up on renderers[5].
                    Material enforcerBodyMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    enforcerBodyMaterial.color = new Color(1f, 0.4f, 0.7f);
                    // One legs material object is taken here and reused on seven renderers below,
                    // so this single tint colours all of them.
                    Material enforcerLegsMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    enforcerLegsMaterial.color = new Color(0.8f, 0.2f, 0.8f);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.8f, 0.2f, 0.8f), new Color(0.8f, 0.5f, 0.2f), new Color(0.6f, 0.1f, 0.4f), new Color(0.6f, 0.1f, 0.4f)),
                        Name = "VeldavioSkinEnforcerPurple",
                        NameToken = "TEROSKIN_ENFORCER_PURPLE",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // Ten RendererInfos cover renderers[0] through [9]. Template 1
                                // goes on [4], template 2 on [5], template 0 on [0], and template
                                // 3 on [1], [2], [3], [6], [7], [8] and [9]. The prefab must yield
                                // at least ten Renderer components in that order, or these lookups
                                // throw.
                                defaultMaterial = enforcerShotgunMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[5]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[8]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[9]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerMaskMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // Params are derived from the finished definition before the add.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // Adds the skin to the Enforcer2Body model; the catalog write that follows
                    // depends on this having run first.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // The catalog entry at the Enforcer2Body index is replaced with the
                    // controller's array after the add.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// AddEnforcerGreen grants from the best infinite-tower wave with Enforcer2Body on either
        /// setting and writes slot 73.
        /// </summary>
        void AddEnforcerGreen()
        {
            //Body prefab name for Enforcer
            GameObject bodyPrefab = null;
            // Slot 73, distinct from every other method here.
            int skinIndex = 73; // Index in HaveGrantedSkins
            // A thrown lookup leaves bodyPrefab null and the method does nothing.
            try {
                //Body prefab for Enforcer
                bodyPrefab = BodyCatalog.FindBodyPrefab("Enforcer2Body");
            }
            catch (Exception) {

            }
            if (bodyPrefab != null)
            {

                //Stats from local user.
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                // The stat sheet read is outside the try below, which guards only the two stat
                // reads.
                StatSheet userStats = user.userProfile.statSheet;
                // Starts at 0 so that a failed read cannot pass the later strict test, where wave
                // 50 fails and wave 51 passes.
                ulong highestTowerWaveNormal = 0;
                ulong highestTowerWaveHard = 0;
                try
                {
                    //Open wave reached by user
                    highestTowerWaveNormal = userStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, "Enforcer2Body"); // Enforcer key in stats per body
                    // The stat key is the body name "Enforcer2Body", matching the prefab name. The
                    // hard-setting wave alone can also grant the skin.
                    highestTowerWaveHard = userStats.GetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, "Enforcer2Body"); // Enforcer key in stats per body
                }
                catch (Exception)
                {
                }

                //Threshold to grant skin
                int thresholdWave = 50; // Wave required to get the skin
                //Check if threshold is met
                if (highestTowerWaveNormal > (ulong)thresholdWave || highestTowerWaveHard > (ulong)thresholdWave)
                {
                    //Add to itme to granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer components
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material enforcerShotgunMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[1]);
                    // Shotgun tint (0, 0.9, 0); the alpha stays 1.
                    enforcerShotgunMaterial.color = new Color(0f, 0.9f, 0f);
                    Material enforcerMaskMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[0]);
                    // Color.green is (0, 1, 0, 1), so the mask and the body get the same full
                    // green.
                    enforcerMaskMaterial.color = Color.green;
                    Material enforcerBodyMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[2]);
                    enforcerBodyMaterial.color = Color.green;
                    Material enforcerLegsMaterial = ExtractMaterial(modelSkinController.skins[0].runtimeSkin.rendererInfoTemplates[3]);
                    // The legs tint is darker, (0.15, 0.6, 0.15), and it reaches all seven
                    // renderers that share this material.
                    enforcerLegsMaterial.color = new Color(0.15f, 0.6f, 0.15f);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.2f, 0.7f, 0.2f), new Color(0.7f, 0.7f, 0.2f), new Color(0.1f, 0.5f, 0.1f), new Color(0.1f, 0.5f, 0.1f)),
                        Name = "VeldavioSkinEnforcerGreen",
                        NameToken = "TEROSKIN_ENFORCER_GREEN",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[0]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // The renderer mapping is identical to AddEnforcerPurple, so the
                                // same ten-renderer order is required.
                                defaultMaterial = enforcerShotgunMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[5]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[8]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[9]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerMaskMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // Params are built from the finished definition before the add.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // Adds the skin only when one of the two waves passed.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // Rewrites this body's catalog entry from the controller's array after the
                    // add.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
        /// <summary>
        /// AddEnforcerLaw grants at completed Eclipse level 5 or higher and writes slot 74. All
        /// four of its materials and its base skin come from skins[1] rather than the default skin.
        /// </summary>
        void AddEnforcerLaw()
        {
            //Body prefab name for Enforcer
            GameObject bodyPrefab = null;
            // Slot 74, the last in this file's run from 68.
            int skinIndex = 74; // Index in HaveGrantedSkins
            // A thrown lookup leaves bodyPrefab null and the method returns with nothing changed.
            try {
                //Body prefab for Enforcer
                bodyPrefab = BodyCatalog.FindBodyPrefab("Enforcer2Body");
            }
            catch (Exception) {

            }
            if (bodyPrefab != null)
            {
                //Survivor definition for Enforcer
                LocalUser user = LocalUserManager.GetFirstLocalUser();
                SurvivorDef survivorDef = SurvivorCatalog.FindSurvivorDefFromBody(bodyPrefab);
                int completedEclipse = EclipseRun.GetLocalUserSurvivorCompletedEclipseLevel(user, survivorDef);
                // Threshold 5, which a user at level 3 or 4 does not reach even though
                // AddEnforcerPurple grants them its skin.
                int thresholdEclipse = 5; // Eclipse required to get the skin

                // Inclusive: level 5 passes and level 4 does not.
                if (completedEclipse >= thresholdEclipse)
                {
                    //Add to skin granted list.
                    HaveGrantedSkins[skinIndex] = true;

                    //Body model renderer components
                    Renderer[] renderers = bodyPrefab.GetComponentsInChildren<Renderer>(true);
                    //Skin controller to get existing skin resources.
                    ModelSkinController modelSkinController = bodyPrefab.GetComponentInChildren<RoR2.ModelSkinController>();
                    //Skin activation object to potentially apply.
                    GameObject skinRootObject = modelSkinController.gameObject;

                    //Change texture and modify its color.
                    Material enforcerShotgunMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[1]);
                    // Templates are now taken from skins[1], so that skin needs at least four
                    // renderer templates. Shotgun, mask and body all get the same tint of (0.15,
                    // 0.3, 0.25).
                    enforcerShotgunMaterial.color = new Color(0.15f, 0.3f, 0.25f);
                    Material enforcerMaskMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[0]);
                    enforcerMaskMaterial.color = new Color(0.15f, 0.3f, 0.25f);
                    Material enforcerBodyMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[2]);
                    enforcerBodyMaterial.color = new Color(0.15f, 0.3f, 0.25f);
                    Material enforcerLegsMaterial = ExtractMaterial(modelSkinController.skins[1].runtimeSkin.rendererInfoTemplates[3]);
                    // The legs get a neutral grey, (0.5, 0.5, 0.5), applied across all seven
                    // renderers that share this material.
                    enforcerLegsMaterial.color = new Color(0.5f, 0.5f, 0.5f);

                    //Define new skin
                    SkinDefInfo skinDefInfo = new SkinDefInfo
                    {
                        Icon = Skins.CreateSkinIcon(new Color(0.6f, 0.6f, 0.6f), new Color(0.3f, 0.3f, 0.3f), new Color(0.15f, 0.3f, 0.25f), new Color(0.15f, 0.3f, 0.25f)),
                        Name = "VeldavioSkinEnforcerLaw",
                        NameToken = "TEROSKIN_ENFORCER_LAW",
                        RootObject = skinRootObject,
                        BaseSkins = new SkinDef[]
                        {
                            modelSkinController.skins[1]
                        },
                        GameObjectActivations = new SkinDef.GameObjectActivation[] { },
                        RendererInfos = new CharacterModel.RendererInfo[]
                        {
                            new CharacterModel.RendererInfo
                            {
                                // Same ten-renderer mapping as the other Enforcer2Body skins.
                                // Because BaseSkins is skins[1], any property these entries leave
                                // unset comes from that skin.
                                defaultMaterial = enforcerShotgunMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[4]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerBodyMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[5]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[1]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[2]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[3]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[6]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[7]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[8]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerLegsMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[9]
                            },
                            new CharacterModel.RendererInfo
                            {
                                defaultMaterial = enforcerMaskMaterial,
                                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                                ignoreOverlays = false,
                                renderer = renderers[0]
                            }
                        },
                        MeshReplacements = new SkinDef.MeshReplacement[] { },
                        ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[] { },
                        MinionSkinReplacements = new SkinDef.MinionSkinReplacement[] { }
                    };

                    //Create, configure and add skin.
                    SkinDef skinDef = Skins.CreateNewSkinDef(skinDefInfo);
                    // Params are derived from the finished definition before the skin is added.
                    skinDef.skinDefParams = SkinDefParams.FromSkinDef(skinDef);
                    // Adds the skin only for users at completed Eclipse level 5 or above.
                    Skins.AddSkinToCharacter(bodyPrefab, skinDef);
                    // Writes the controller's array back into the catalog after the add, as every
                    // method here does.
                    SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(bodyPrefab)] = modelSkinController.skins;
                }
            }
        }
    }
}
