// Stand-in for the game, Risk of Rain 2 (RoR2), which no registry serves: a plain replacement with
// the catalogs, the local user's profile and the skin types that src/ calls. RoR2.Content.cs
// fills it with the game's content.
using System;
using System.Collections.Generic;
using System.Linq;
using RoR2.Stats;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Rendering;

namespace RoR2 {
	public enum BodyIndex {
		None = -1
	}

	public static class BodyCatalog {
		internal static GameObject[] bodyPrefabs = new GameObject[0];

		/// <summary>
		/// Null where the game has no body of that name.
		/// </summary>
		public static GameObject FindBodyPrefab(string bodyName) {
			return bodyPrefabs.FirstOrDefault(body => body.name == bodyName);
		}

		public static GameObject GetBodyPrefab(BodyIndex bodyIndex) {
			return bodyPrefabs[(int)bodyIndex];
		}

		public static BodyIndex FindBodyIndex(GameObject bodyPrefab) {
			return (BodyIndex)Array.IndexOf(bodyPrefabs, bodyPrefab);
		}
	}

	public class SurvivorDef {
		public GameObject bodyPrefab;
	}

	public static class SurvivorCatalog {
		internal static SurvivorDef[] survivorDefs = new SurvivorDef[0];

		/// <summary>
		/// Null where no survivor has that body.
		/// </summary>
		public static SurvivorDef FindSurvivorDefFromBody(GameObject bodyPrefab) {
			return survivorDefs.FirstOrDefault(survivor => survivor.bodyPrefab == bodyPrefab);
		}
	}

	public class UserProfile {
		public readonly StatSheet statSheet = new StatSheet();

		/// <summary>
		/// The highest eclipse level completed with each survivor, by its body's name.
		/// </summary>
		public readonly Dictionary<string, int> completedEclipseLevels = new Dictionary<string, int>();
	}

	public class LocalUser {
		public UserProfile userProfile;
	}

	public static class LocalUserManager {
		internal static readonly List<LocalUser> localUsers = new List<LocalUser>();

		/// <summary>
		/// Signs in a local user with that profile.
		/// </summary>
		public static LocalUser AddUser(UserProfile userProfile) {
			LocalUser localUser = new LocalUser { userProfile = userProfile };
			localUsers.Add(localUser);
			return localUser;
		}

		public static LocalUser GetFirstLocalUser() {
			return localUsers.FirstOrDefault();
		}
	}

	public static class EclipseRun {
		/// <summary>
		/// 0 where the user has completed none, or where the survivor is missing.
		/// </summary>
		public static int GetLocalUserSurvivorCompletedEclipseLevel(LocalUser localUser, SurvivorDef survivorDef) {
			if (survivorDef == null) return 0;
			localUser.userProfile.completedEclipseLevels.TryGetValue(survivorDef.bodyPrefab.name, out int level);
			return level;
		}
	}

	public static class Language {
		internal static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		/// <summary>
		/// The token's display string, or the token itself where none is registered.
		/// </summary>
		public static string GetString(string token) {
			return strings.TryGetValue(token, out string text) ? text : token;
		}
	}

	public class CharacterModel {
		public struct RendererInfo {
			public Material defaultMaterial;
			public ShadowCastingMode defaultShadowCastingMode;
			public bool ignoreOverlays;
			public Renderer renderer;
		}
	}

	public class ModelSkinController : MonoBehaviour {
		public SkinDef[] skins;
	}

	public class SkinDef : UnityEngine.Object {
		public Sprite icon;
		public string nameToken;
		public GameObject rootObject;
		public SkinDef[] baseSkins;
		public GameObjectActivation[] gameObjectActivations;
		public CharacterModel.RendererInfo[] rendererInfos;
		public MeshReplacement[] meshReplacements;
		public ProjectileGhostReplacement[] projectileGhostReplacements;
		public MinionSkinReplacement[] minionSkinReplacements;
		public SkinDefParams skinDefParams;
		public RuntimeSkin runtimeSkin;

		public struct GameObjectActivation {
		}

		public struct MeshReplacement {
		}

		public struct ProjectileGhostReplacement {
		}

		public struct MinionSkinReplacement {
			public GameObject minionBodyPrefab;
			public SkinDef minionSkin;
		}

		public struct RendererInfoTemplate {
			public AssetReferenceT<Material> materialReference;
		}

		public struct MinionSkinTemplate {
			public BodyIndex minionBodyIndex;
		}

		/// <summary>
		/// The skin as the game has baked it: where each renderer's material is loaded from, and
		/// which minion bodies it reskins.
		/// </summary>
		public class RuntimeSkin {
			public RendererInfoTemplate[] rendererInfoTemplates;
			public MinionSkinTemplate[] minionSkinTemplates;
		}
	}

	public class SkinDefParams : UnityEngine.Object {
		public SkinDef.GameObjectActivation[] gameObjectActivations;
		public CharacterModel.RendererInfo[] rendererInfos;
		public SkinDef.MeshReplacement[] meshReplacements;
		public SkinDef.ProjectileGhostReplacement[] projectileGhostReplacements;
		public SkinDef.MinionSkinReplacement[] minionSkinReplacements;

		public static SkinDefParams FromSkinDef(SkinDef skinDef) {
			return new SkinDefParams {
				gameObjectActivations = skinDef.gameObjectActivations,
				rendererInfos = skinDef.rendererInfos,
				meshReplacements = skinDef.meshReplacements,
				projectileGhostReplacements = skinDef.projectileGhostReplacements,
				minionSkinReplacements = skinDef.minionSkinReplacements
			};
		}
	}

	public static class SkinCatalog {
		/// <summary>
		/// Each body's skins, by body index.
		/// </summary>
		public static SkinDef[][] skinsByBody = new SkinDef[0][];
	}
}

namespace RoR2.Stats {
	public class PerBodyStatDef {
		public static readonly PerBodyStatDef highestInfiniteTowerWaveReachedNormal = new PerBodyStatDef("highestInfiniteTowerWaveReachedNormal");
		public static readonly PerBodyStatDef highestInfiniteTowerWaveReachedHard = new PerBodyStatDef("highestInfiniteTowerWaveReachedHard");

		private readonly string prefix;

		private PerBodyStatDef(string prefix) {
			this.prefix = prefix;
		}

		/// <summary>
		/// The game has a stat for each body in BodyCatalog, and none for a body that it lacks.
		/// </summary>
		internal string FindStatName(string bodyName) {
			if (BodyCatalog.FindBodyPrefab(bodyName) == null) throw new KeyNotFoundException("No " + prefix + " stat for " + bodyName);
			return prefix + "." + bodyName;
		}
	}

	public class StatSheet {
		private readonly Dictionary<string, ulong> values = new Dictionary<string, ulong>();

		public ulong GetStatValueULong(PerBodyStatDef perBodyStatDef, string bodyName) {
			values.TryGetValue(perBodyStatDef.FindStatName(bodyName), out ulong value);
			return value;
		}

		public void SetStatValueULong(PerBodyStatDef perBodyStatDef, string bodyName, ulong value) {
			values[perBodyStatDef.FindStatName(bodyName)] = value;
		}
	}
}

namespace RoR2.UI {
	public class CharacterSelectController : MonoBehaviour {
		/// <summary>
		/// Runs the hooks set on it; the screen's own set-up has nothing to do here.
		/// </summary>
		private void Awake() {
			global::On.RoR2.UI.CharacterSelectController.Invoke(this, self => { });
		}
	}
}

namespace RoR2.ContentManagement {
	public static class AssetAsyncReferenceManager<T> where T : UnityEngine.Object {
		public static UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<T> LoadAsset(string address) {
			return new UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<T>((T)GameContent.assets[address]);
		}
	}
}
