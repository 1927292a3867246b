/*
 * Tests that the BriviTix component grants outfits when the character-select screen opens, going
 * by the profile's completed eclipse levels and best Simulacrum waves. Each test calls Start, then
 * sets progress on the shared profile, then calls OpenCharacterSelect, and finally reads the skins
 * back through SkinCatalog.skinsByBody or the model's ModelSkinController. Progress has to be set
 * before the screen opens, because the grant is checked in that screen's Awake hooks.
 */
using System.Linq;
using RoR2;
using RoR2.ContentManagement;
using RoR2.Stats;
using RoR2.UI;
using UnityEngine;
using Xunit;

namespace BriviTix.Tests {
	/// <summary>
	/// Each test joins the plug-in as the start does: the stand-in game loaded, the first local
	/// user signed in, the BriviTix component added, the user's progress set, then the
	/// character-select screen opened. The stand-ins keep static state, so all the tests sit in
	/// this one class, which xunit runs one test at a time.
	/// </summary>
	public class BriviTixTests {
		/// <summary>
		/// Every body starts with these two stock skins, so a body's outfits begin at index
		/// StockSkins.Length, which is 2.
		/// </summary>
		private static readonly string[] StockSkins = { "STOCK_SKIN_DEFAULT", "STOCK_SKIN_ALT" };

		/// <summary>
		/// xunit builds a new class instance for each test, so each test gets a fresh profile.
		/// GameContent.Load also drops the previous test's signed-in user.
		/// </summary>
		private readonly UserProfile profile = new UserProfile();

		/// <summary>
		/// GameContent.Load clears display strings, local users and every Awake hook before
		/// BriviTix is added, so only this test's component is hooked. The names in without are
		/// bodies to leave out of the game.
		/// </summary>
		private void Start(params string[] without) {
			GameContent.Load(without);
			LocalUserManager.AddUser(profile);
			new GameObject("BepInEx_Manager").AddComponent<BriviTix>();
		}

		/// <summary>
		/// Each call builds a new controller, and its Awake runs every hook set on the screen, so
		/// calling this twice grants twice over.
		/// </summary>
		private static void OpenCharacterSelect() {
			new GameObject("CharacterSelect").AddComponent<CharacterSelectController>();
		}

		/// <summary>
		/// SetStatValueULong throws KeyNotFoundException for a body missing from BodyCatalog, so
		/// call this only after Start.
		/// </summary>
		private void SetWaves(string bodyName, ulong normal, ulong hard) {
			profile.statSheet.SetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, bodyName, normal);
			profile.statSheet.SetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, bodyName, hard);
		}

		/// <summary>
		/// FindBodyIndex gives -1 for a body that isn't loaded, and indexing with -1 then throws.
		/// </summary>
		private static SkinDef[] SkinsOf(GameObject body) {
			return SkinCatalog.skinsByBody[(int)BodyCatalog.FindBodyIndex(body)];
		}

		private static string[] Tokens(SkinDef[] skins) {
			return skins.Select(skin => skin.nameToken).ToArray();
		}

		private static string[] TokensOf(string bodyName) {
			return Tokens(SkinsOf(BodyCatalog.FindBodyPrefab(bodyName)));
		}

		[Fact]
		public void LoadingThePlugInRegistersTheOutfitsDisplayNames() {
			Start();
			// Keeps only bodies that have a SurvivorDef, which drops the two Engineer turret
			// bodies at indices 0 and 1.
			GameObject[] survivors = Enumerable.Range(0, SkinCatalog.skinsByBody.Length).Select(i => BodyCatalog.GetBodyPrefab((BodyIndex)i)).Where(body => SurvivorCatalog.FindSurvivorDefFromBody(body) != null).ToArray();
			foreach (GameObject body in survivors) {
				profile.completedEclipseLevels[body.name] = 7;
				SetWaves(body.name, 51, 0);
			}
			OpenCharacterSelect();

			SkinDef[] outfits = survivors.SelectMany(body => SkinsOf(body).Skip(StockSkins.Length)).ToArray();
			// With every survivor at eclipse level 7 and wave 51, the test expects 80 outfits past
			// the stock skins.
			Assert.Equal(80, outfits.Length);
			// GetString hands back the token itself when nothing is registered, so a differing
			// string shows that a display name was added.
			Assert.All(outfits, outfit => Assert.NotEqual(outfit.nameToken, Language.GetString(outfit.nameToken)));
			Assert.Equal("Gen'ei", Language.GetString("TEROSKIN_MERCENARY_GENEI"));
		}

		[Fact]
		public void EclipseOutfitsAreGrantedUpToTheCompletedLevel() {
			Start();
			profile.completedEclipseLevels["HuntressBody"] = 5;
			profile.completedEclipseLevels["Bandit2Body"] = 2;
			profile.completedEclipseLevels["ChefBody"] = 5;
			OpenCharacterSelect();

			string[] expected = StockSkins.Concat(new[] { "TEROSKIN_HUNTRESS_PURPLE", "TEROSKIN_HUNTRESS_RUSTIC" }).ToArray();
			Assert.Equal(expected, TokensOf("HuntressBody"));
			// AddSkinToCharacter swaps in a new array on the controller, so the controller's skins
			// are checked apart from the catalog's.
			Assert.Equal(expected, Tokens(BodyCatalog.FindBodyPrefab("HuntressBody").GetComponentInChildren<ModelSkinController>().skins));
			Assert.Equal(StockSkins, TokensOf("Bandit2Body"));

			// The Chef's Steampunk outfit builds on the second skin but takes its first surface from the first.
			SkinDef[] chef = SkinsOf(BodyCatalog.FindBodyPrefab("ChefBody"));
			// Assert.Same needs the very texture object loaded from this address, not an equal
			// one.
			Material source = AssetAsyncReferenceManager<Material>.LoadAsset(chef[0].runtimeSkin.rendererInfoTemplates[1].materialReference.address).WaitForCompletion();
			Assert.Same(source.mainTexture, chef.Single(skin => skin.nameToken == "TEROSKIN_CHEF_STEAMPUNK").rendererInfos[0].defaultMaterial.mainTexture);
		}

		[Fact]
		public void SimulacrumOutfitNeedsAWaveOverFiftyOnEitherDifficulty() {
			Start();
			// Commando's hard wave of 51 grants the outfit, while Merc's 50 on both difficulties
			// does not, so the bar is strictly above 50.
			SetWaves("CommandoBody", 0, 51);
			SetWaves("MercBody", 50, 50);
			OpenCharacterSelect();

			Assert.Equal(StockSkins.Append("TEROSKIN_COMMANDO_BLUE"), TokensOf("CommandoBody"));
			Assert.Equal(StockSkins, TokensOf("MercBody"));
		}

		[Fact]
		public void OpeningAgainAddsOnlyWhatWasEarnedSince() {
			Start();
			profile.completedEclipseLevels["LoaderBody"] = 3;
			OpenCharacterSelect();
			// The second opening with no new progress must not add a duplicate Brown outfit.
			OpenCharacterSelect();
			Assert.Equal(StockSkins.Append("TEROSKIN_LOADER_BROWN"), TokensOf("LoaderBody"));

			profile.completedEclipseLevels["LoaderBody"] = 5;
			OpenCharacterSelect();
			Assert.Equal(StockSkins.Concat(new[] { "TEROSKIN_LOADER_BROWN", "TEROSKIN_LOADER_FIREBALL" }), TokensOf("LoaderBody"));
		}

		[Fact]
		public void SurvivorsThatTheGameLacksAreSkippedAndTheOthersGranted() {
			// Commando's outfits reach the missing body without a check of their own; Drifter's
			// check for it.
			Start("CommandoBody", "DrifterBody");
			foreach (string bodyName in new[] { "CommandoBody", "HuntressBody", "DrifterBody", "Enforcer2Body" }) {
				// completedEclipseLevels is a plain dictionary and takes missing bodies without a
				// check, unlike SetWaves.
				profile.completedEclipseLevels[bodyName] = 7;
			}
			OpenCharacterSelect();

			Assert.Null(BodyCatalog.FindBodyPrefab("CommandoBody"));
			Assert.Contains("TEROSKIN_HUNTRESS_STALKER", TokensOf("HuntressBody"));
			Assert.Contains("TEROSKIN_ENFORCER_ORDER", TokensOf("Enforcer2Body"));
		}

		[Fact]
		public void EngineerOutfitsReskinBothTurretBodies() {
			Start();
			profile.completedEclipseLevels["EngiBody"] = 5;
			OpenCharacterSelect();

			SkinDef orange = SkinsOf(BodyCatalog.FindBodyPrefab("EngiBody")).Single(skin => skin.nameToken == "TEROSKIN_ENGINEER_ORANGE");
			// The Engineer's stock skin lists turret body indices 0 and 1 in its minion templates.
			// Each turret is expected to get two outfits, and the i-th replacement must point at
			// that turret's first outfit.
			SkinDef.MinionSkinTemplate[] turrets = orange.baseSkins[0].runtimeSkin.minionSkinTemplates;
			Assert.Equal(2, orange.minionSkinReplacements.Length);
			for (int i = 0; i < turrets.Length; i++) {
				GameObject turret = BodyCatalog.GetBodyPrefab(turrets[i].minionBodyIndex);
				SkinDef[] turretSkins = SkinsOf(turret);
				Assert.Equal(StockSkins.Length + 2, turretSkins.Length);
				Assert.Same(turret, orange.minionSkinReplacements[i].minionBodyPrefab);
				Assert.Same(turretSkins[StockSkins.Length], orange.minionSkinReplacements[i].minionSkin);
				Assert.All(turretSkins.Skip(StockSkins.Length), skin => Assert.NotEqual(GameContent.stockColor, skin.rendererInfos[0].defaultMaterial.color));
			}
		}

		[Fact]
		public void StockMaterialsKeepTheirColourWhenOutfitsAreMadeFromThem() {
			Start();
			profile.completedEclipseLevels["CommandoBody"] = 7;
			OpenCharacterSelect();

			SkinDef[] skins = SkinsOf(BodyCatalog.FindBodyPrefab("CommandoBody"));
			// The outfit's material is red, while every stock material found by address must still
			// hold stockColor.
			Assert.Equal(Color.red, skins[StockSkins.Length].rendererInfos[0].defaultMaterial.color);
			foreach (SkinDef.RendererInfoTemplate template in skins.Take(StockSkins.Length).SelectMany(skin => skin.runtimeSkin.rendererInfoTemplates)) {
				Assert.Equal(GameContent.stockColor, AssetAsyncReferenceManager<Material>.LoadAsset(template.materialReference.address).WaitForCompletion().color);
			}
		}
	}
}
