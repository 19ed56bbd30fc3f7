/*
 * Tests the per-character play records in the user data: adding arcade, tournament and survival
 * results, the getters that sum them up, unlocking modes and characters, and reset and save. Each
 * test starts from ArcadeTests.Fresh so that the data is empty. B is the colour that the stat
 * getters are given.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class UserDataTests {
    static CSoccerTeam.SoccerColor B = CSoccerTeam.SoccerColor.Blue;

    [Fact]
    public void PlaysStoreScoresStarsAndMoveTheRecords() {
        CUserData data = ArcadeTests.Fresh().UserData;
        // Each row is {scoreA, scoreB, expected stars}: 3-0 gives 3 stars, 3-1 gives 2, 2-1 gives
        // 1 and 1-1 gives 0, for stages 1–4 of league 2.
        int[][] results = { new[] { 3, 0, 3 }, new[] { 3, 1, 2 }, new[] { 2, 1, 1 }, new[] { 1, 1, 0 } };
        for (int stage = 1; stage <= 4; stage++) {
            data.AddArcadePlay("korea", results[stage - 1][0], results[stage - 1][1], false, CArcadeClearType.STAGE, 2, stage);
            CPlayInfo play = data.GetPlayInfo("korea").GetArcadePlay(2, stage);
            Assert.Equal(results[stage - 1], new[] { play.ScoreA, play.ScoreB, play.Star });
        }
        CCharacterPlayInfo info = data.GetPlayInfo("korea");
        // A league-type 0-2 play and a 4-0 replay of stage 2 are expected to leave four plays. Win
        // becomes 4 and Lose 2 (the 1-1 draw and the 0-2 count as losses). ArcadeStage[1] holds
        // league 2's stage 3, and ArcadeLeage stays 0.
        data.AddArcadePlay("korea", 0, 2, false, CArcadeClearType.LEAGE, 2, 1);
        data.AddArcadePlay("korea", 4, 0, false, CArcadeClearType.STAGE, 2, 2);
        Assert.Equal(new object[] { 4, 4, 2, 3, 0, CArcadeClearType.LEAGE }, new object[] { info.ArcadePlays.Count, info.Win, info.Lose, info.ArcadeStage[1], info.ArcadeLeage, info.ArcadeClearType });
        // An all-league clear of league 3 with 5-0 is expected to set ArcadeLeage 3 and the best
        // winning score 5.
        data.AddArcadePlay("korea", 5, 0, false, CArcadeClearType.ALL_LEAGE, 3, 1);
        Assert.Equal(new[] { 3, 5 }, new[] { info.ArcadeLeage, info.ArcadeWinMaxGoal });
        // This "japan" play is expected to add no second entry.
        data.AddArcadePlay("japan", 1, 0, false, CArcadeClearType.STAGE, 4, 1);
        Assert.Single(data.CharacterPlayInfos);

        // Four tournament plays are expected to raise Win from 5 to 8 and Lose to 3, to leave
        // three stored plays, and to count a tournament win only for the final-round 2-1.
        data.AddTournamentPlay("korea", 1, 0, false, 3);
        data.AddTournamentPlay("korea", 2, 0, false, 1);
        data.AddTournamentPlay("korea", 1, 2, false, CPlayerSetting.MAX_TOURNAMENT_ROUND);
        data.AddTournamentPlay("korea", 2, 1, true, CPlayerSetting.MAX_TOURNAMENT_ROUND);
        Assert.Equal(new[] { 8, 3, 1, 3, 2 }, new[] { info.Win, info.Lose, info.TournamentWin, info.TournamentPlays.Count, info.TournamentPlays[0].ScoreA });

        // Two survival plays are expected to give one win, 7 winning balls, best round 5, one
        // stored play and Stage 2.
        data.AddSurvivalPlay("korea", 5, 1, 7);
        data.AddSurvivalPlay("korea", 2, 1, 9);
        Assert.Equal(new[] { 1, 7, 5, 1, 2 }, new[] { info.SurvivalWin, info.SurvivalWinBall, info.BestSurvivalRound, info.SurvivalPlays.Count, info.SurvivalPlays[0].Stage });
    }

    [Fact]
    public void GettersReadTheStoredPlays() {
        CPlayerSetting setting = ArcadeTests.Fresh();
        CUserData data = setting.UserData;
        // With nothing stored, the stat getters are expected to return -1 and the win count 0.
        Assert.Equal(new[] { -1, -1, -1, -1, 0 }, new[] { data.GetArcadeStat("korea", B, 0, 1, 1), data.GetSurvivalStat("korea", B, 0), data.GetTournamentStatTotal("korea", B, 0), data.GetTournamnetStat("korea", B, 0, 1), data.GetArcadeWinCount("korea", 4) });

        // Statics[1,2] is 4 for the first batch and 1 for the second, and the stage getters later
        // return 4, 1 and total 5. Each play therefore keeps the value that was current when it
        // was added.
        setting.Statics[1, 2] = 4;
        data.AddArcadePlay("korea", 3, 0, true, CArcadeClearType.ALL_LEAGE, 1, 1);
        data.AddTournamentPlay("korea", 2, 0, false, 1);
        data.AddSurvivalPlay("korea", 5, 0, 6);
        setting.Statics[1, 2] = 1;
        data.AddArcadePlay("korea", 2, 1, false, CArcadeClearType.STAGE, 1, 2);
        data.AddTournamentPlay("korea", 1, 0, false, CPlayerSetting.MAX_TOURNAMENT_ROUND);
        // One character has all four parts at 5 and the other has Foot 4, so the maximum upgrade
        // count is expected to be 1.
        data.UserCharacter.Add(new CUserCharacter { Head = 5, Glove = 5, Body = 5, Foot = 5 });
        data.UserCharacter.Add(new CUserCharacter { Head = 5, Glove = 5, Body = 5, Foot = 4 });

        Assert.Equal(new[] { 4, 1, 5, 0, 2, 1, 2, 1, 3, 1 }, new[] { data.GetArcadeStat("korea", B, 2, 1, 1), data.GetArcadeStat("korea", B, 2, 1, 2), data.GetArcadeStatTotal("korea", B, 2, 1), data.GetArcadeStat("korea", 0, 2, 1, 1),
            data.GetArcadeWinCount("korea", 1), data.GetArcadeWinCount("korea", 1, 3), data.GetArcadeWinCount("korea", 1, 1), data.GetArcadSuddenWinCount("korea", 1), data.GetAracdeWinMaxGoal(), data.GetArcadeWinCharacter() });
        Assert.Equal(new[] { 4, 5, 1, 1, 1, 5, 6, 1, 1, 1 }, new[] { data.GetSurvivalStat("korea", B, 2), data.GetTournamentStatTotal("korea", B, 2), data.GetTournamnetStat("korea", B, 2, 2), data.GetSurvivalWinCount("korea"),
            data.GetSurvivalWinCharacter(), data.GetSurvivalBestRound("korea"), data.GetSurvivalWinMaxBallCount(), data.GetTournamentWinCount("korea"), data.GetTournamentWinCharacter(), data.GetMaxUpgradeCount() });
        // A best survival round without jumping is expected to reach 5 but not 6.
        Assert.True(data.GetSurvivalBestRoundWithoutJump(5) && !data.GetSurvivalBestRoundWithoutJump(6));
    }

    [Fact]
    public void UnlocksOpenModesAndGrantCharactersOnce() {
        CUserData data = ArcadeTests.Fresh().UserData;
        // Before any plays, the tournament stays locked. After three nations clear all leagues and
        // win finals, plus one survival play, tournament and survival unlock while quick stays
        // locked.
        data.UnlockGameMode();
        Assert.False(data.TournamentUnlock);
        foreach (string nation in new[] { "korea", "japan", "china" }) {
            data.AddArcadePlay(nation, 1, 0, false, CArcadeClearType.ALL_LEAGE, 3, 1);
            data.AddTournamentPlay(nation, 1, 0, false, CPlayerSetting.MAX_TOURNAMENT_ROUND);
        }
        data.AddSurvivalPlay("korea", 5, 0, 1);
        data.UnlockGameMode();
        Assert.Equal(new[] { true, true, false }, new[] { data.TournamentUnlock, data.SurvivalUnlock, data.QuickUnlock });

        // With "china" already owned, unlocking is expected to add "japan" and "usa" and return 2;
        // a repeat call adds none and returns 0.
        data.UserCharacter.Add(new CUserCharacter { name = "china" });
        Assert.Equal(2, data.UnlockChacracter("korea"));
        Assert.Equal(new[] { "china", "japan", "usa" }, data.UserCharacter.ConvertAll(c => c.name));
        Assert.Equal(0, data.UnlockChacracter("korea"));
    }

    [Fact]
    public void ClearResetsAndClearPlayInfoSaves() {
        CUserData data = ArcadeTests.Fresh().UserData;
        data.Gold = 12;
        data.UserCharacter.Add(new CUserCharacter { name = "korea", Head = 2 });
        data.AddArcadePlay("korea", 1, 0, false, CArcadeClearType.STAGE, 1, 1);
        Assert.StartsWith("[CUserData] Gold[12]], Gem[5], Sound[0.5], Music[0.5]\ncharacter Name[korea], Head[2]", data.ToString());

        // ClearPlayInfo is expected to write UserData.json with the gold kept and the play records
        // emptied.
        data.ClearPlayInfo();
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserData.json"));
        Assert.Contains("\"Gold\":12", saved);
        Assert.Contains("\"CharacterPlayInfos\":[]", saved);

        data.TournamentUnlock = true;
        // Clear is expected to reset gold to 1000 and gems to 5, remove all characters and lock
        // the tournament again.
        data.Clear();
        Assert.Equal(new object[] { 1000, 5, 0, false }, new object[] { data.Gold, data.Gem, data.UserCharacter.Count, data.TournamentUnlock });
    }
}
