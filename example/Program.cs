// Plays the host's part: loads the stand-in game, signs in the first local user, loads the
// plug-in as BepInEx does, then, for each profile file in turn, loads its progress and opens the
// character-select screen once. Each profile line is
// <BodyName> <completed eclipse level> <best Simulacrum wave on normal> <best Simulacrum wave on hard>.
using System;
using System.IO;
using System.Linq;
using RoR2;
using RoR2.Stats;
using RoR2.UI;
using UnityEngine;

GameContent.Load();
UserProfile profile = new UserProfile();
LocalUserManager.AddUser(profile);
new GameObject("BepInEx_Manager").AddComponent<BriviTix.BriviTix>();

foreach (string path in args) {
	foreach (string line in File.ReadLines(path).Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))) {
		string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		profile.completedEclipseLevels[fields[0]] = int.Parse(fields[1]);
		profile.statSheet.SetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedNormal, fields[0], ulong.Parse(fields[2]));
		profile.statSheet.SetStatValueULong(PerBodyStatDef.highestInfiniteTowerWaveReachedHard, fields[0], ulong.Parse(fields[3]));
	}
	new GameObject("CharacterSelect").AddComponent<CharacterSelectController>();
	Console.WriteLine("After opening the character-select screen with " + path + ":");
	for (int i = 0; i < SkinCatalog.skinsByBody.Length; i++) {
		Console.WriteLine("  " + BodyCatalog.GetBodyPrefab((BodyIndex)i).name + ": " + string.Join(", ", SkinCatalog.skinsByBody[i].Select(skin => Language.GetString(skin.nameToken))));
	}
}
