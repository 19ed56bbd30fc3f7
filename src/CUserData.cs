/*
 * Keeps the player's saved profile: settings, currency, owned characters and costumes, mode
 * unlocks and per-nation play records. Each match result goes through an Add...Play method, which
 * uses buildPlayInfo to snapshot the match statistics and star rating into a CPlayInfo and updates
 * that nation's CCharacterPlayInfo counters. The Get... methods read those records back, and
 * UnlockGameMode and UnlockChacracter turn the counts into unlocks. GetPlayInfo creates a record
 * for any nation it has not seen, so even the read-only getters can add entries to
 * CharacterPlayInfos.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class CUserData {
    public int Version = 1;

    public List<CUserCharacter> UserCharacter = new List<CUserCharacter>();

    public List<string> Costumes = new List<string>();

    public float SoundVolume = 0.5f;

    public float MusicVolume = 0.5f;

    public string Langugae = string.Empty;

    public float ButtonSize = 0.5f;

    /// <summary>
    /// Gold and gem are held as ObscuredInt from the anti-cheat library, which keeps the value
    /// encoded in memory; the int properties convert to and from it implicitly.
    /// </summary>
    private ObscuredInt gold;

    private ObscuredInt gem;

    public int TutorialRewardCount = 3;
    // 임시로 화폐를 보관해 놓는 변수 (게임중 획득량, 로컬 저장 X)
    public int tempGold;
    public int tempGem;

    public bool isLeftHanded;

    public bool HideButtonTip;

    public string SelectedUserCharacter;

    public List<TournamentTeam> TournamentTeams = new List<TournamentTeam>();

    public int TournamentRound = 1;

    public bool ArcadeUnlock = true;

    public bool TournamentUnlock;

    public bool SurvivalUnlock;

    public bool QuickUnlock;

    public bool TutorialFinish;

    public int RateCount;

    public List<CCharacterPlayInfo> CharacterPlayInfos = new List<CCharacterPlayInfo>();

    public bool ShowUpgradeTip;

    public bool PostFacebook;

    public int Gold {
        get { return gold; }
        set { gold = value; }
    }

    public int Gem {
        get { return gem; }
        set { gem = value; }
    }

    private Dictionary<string, UnlockCharacterDel> CharacterUnlocks = new Dictionary<string, UnlockCharacterDel>();

    public bool GooglePlayAutoLogin = true;

    /// <summary>
    /// Resets to a new player's defaults: 1000 gold, 5 gems, half volumes and button size, and only
    /// arcade unlocked. Langugae, isLeftHanded, HideButtonTip, TutorialFinish, Version and the temp
    /// currency fields keep their values.
    /// </summary>
    public void Clear() {
        ShowUpgradeTip = false;
        PostFacebook = false;
        TutorialRewardCount = 3;

        UserCharacter.Clear();
        Costumes.Clear();
        RateCount = 0;

        TournamentRound = 1;
        ArcadeUnlock = true;
        TournamentUnlock = false;
        SurvivalUnlock = false;
        QuickUnlock = false;

        TournamentTeams.Clear();
        CharacterPlayInfos.Clear();

        SelectedUserCharacter = string.Empty;
        GooglePlayAutoLogin = true;
        Gold = 1000;
        Gem = 5;
        SoundVolume = 0.5f;
        MusicVolume = 0.5f;
        ButtonSize = 0.5f;
    }

    public override string ToString() {
        string retStr = string.Empty;

        string s = string.Format("[CUserData] Gold[{0}]], Gem[{1}], Sound[{2}], Music[{3}]\n", Gold, Gem, SoundVolume, MusicVolume);
        retStr += s;

        foreach (CUserCharacter character in UserCharacter) {
            s = string.Format("character Name[{0}], Head[{1}], Glove[{2}], Body[{3}], Foot[{4}]\n", character.name, character.Head, character.Glove, character.Body, character.Foot);
            retStr += s;
        }

        foreach (string costume in Costumes) {
            s = string.Format("costume [{0}]", costume);
            retStr += s;
        }

        return retStr;
    }

    /// <summary>
    /// Drops every nation's play records and saves right away through the player settings.
    /// </summary>
    public void ClearPlayInfo() {
        CharacterPlayInfos.Clear();
        CMonoSingleton<CPlayerSetting>.Instance.Save();

    }

    /// <summary>
    /// Matches the nation string exactly and adds a new empty record when none exists, so the
    /// result is never null.
    /// </summary>
    public CCharacterPlayInfo GetPlayInfo(string nation) {
        CCharacterPlayInfo info = CharacterPlayInfos.Find(obj => obj.Nation == nation);
        if (info == null) {
            info = new CCharacterPlayInfo(nation);
            CharacterPlayInfos.Add(info);
        }
        return info;
    }

    /// <summary>
    /// Copies the 2 x 6 match statistics from the player settings into the flat 12-entry Statics
    /// array row by row: team i, stat j goes to index i * 6 + j, so team 1, stat 4 is index 10.
    /// </summary>
    private CPlayInfo buildPlayInfo(CCharacterPlayInfo info, string nation, int league, int stage, bool isSuddenDeath, int scoreA, int scoreB) {
        CPlayInfo playInfo = new CPlayInfo();
        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < 6; j++) {
                playInfo.Statics[i * 6 + j] = CMonoSingleton<CPlayerSetting>.Instance.Statics[i, j];
            }
        }
        playInfo.League = league;
        playInfo.Stage = stage;
        playInfo.SuddenDeath = isSuddenDeath;
        playInfo.ScoreA = scoreA;
        playInfo.ScoreB = scoreB;

        // Star rating: 3 for a clean sheet with at least three goals, 2 for a margin of two or
        // more, 1 for any win, 0 otherwise.
        if (3 <= playInfo.ScoreA && playInfo.ScoreB == 0) {
            // Examples: 3-0 gives 3 stars, 2-0 gives 2 (fewer than three goals), 4-2 gives 2, 2-1
            // gives 1 and 1-1 gives 0.
            playInfo.Star = 3;
        } else if (2 <= playInfo.ScoreA - playInfo.ScoreB) {
            playInfo.Star = 2;
        } else if (playInfo.ScoreA > playInfo.ScoreB) {
            playInfo.Star = 1;
        } else {
            playInfo.Star = 0;
        }
        return playInfo;
    }

    /// <summary>
    /// Survival keeps only the latest run per nation: the list is cleared before the new play is
    /// added. scoreA is stored as both the stage and the first score, with league 1. A run counts
    /// as a win once scoreA reaches the number of survival nations, and that win also records the
    /// ball value.
    /// </summary>
    public void AddSurvivalPlay(string nation, int scoreA, int scoreB, int ball) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        CPlayInfo playInfo = buildPlayInfo(info, nation, 1, scoreA, false, scoreA, scoreB);

        if (CMonoSingleton<CPlayerSetting>.Instance.SurvivalNations.Count <= scoreA) {
            info.SurvivalWin++;
            info.SurvivalWinBall = ball;
        }
        // High-water mark of the rounds reached.
        if (info.BestSurvivalRound < scoreA)
            info.BestSurvivalRound = scoreA;

        info.SurvivalPlays.Clear();
        info.SurvivalPlays.Add(playInfo);

    }

    /// <summary>
    /// Round 1 starts a new tournament, so the earlier plays are dropped first. Each round then
    /// adds one play, so TournamentPlays[r - 1] holds round r. A tournament win is counted only
    /// when the final round, MAX_TOURNAMENT_ROUND, is won.
    /// </summary>
    public void AddTournamentPlay(string nation, int scoreA, int scoreB, bool isSudden, int round) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        CPlayInfo playInfo = buildPlayInfo(info, nation, 1, round, isSudden, scoreA, scoreB);
        if (round == 1) {
            info.TournamentPlays.Clear();
        }
        if (scoreB < scoreA) {
            info.Win++;
            if (round == CPlayerSetting.MAX_TOURNAMENT_ROUND) {
                info.TournamentWin++;
            }
        } else {
            info.Lose++;
        }
        info.TournamentPlays.Add(playInfo);

    }

    /// <summary>
    /// Leagues outside 1 to 3 are ignored; league - 1 indexes ArcadeStage. A replayed stage
    /// replaces its earlier record, so ArcadePlays holds at most one play per league and stage.
    /// </summary>
    public void AddArcadePlay(string nation, int scoreA, int scoreB, bool isSudden, CArcadeClearType clearType, int league, int stage) {
        if (league < 1 || 3 < league)
            return;
        CCharacterPlayInfo info = GetPlayInfo(nation);

        CPlayInfo playInfo = buildPlayInfo(info, nation, league, stage, isSudden, scoreA, scoreB);

        info.ArcadePlays.RemoveAll(obj => obj.League == league && obj.Stage == stage);

        // The clear type and the all-league best goal are high-water marks and only ever rise.
        if (info.ArcadeClearType < clearType)
            info.ArcadeClearType = clearType;

        if (clearType == CArcadeClearType.ALL_LEAGE && scoreA > info.ArcadeWinMaxGoal)
            info.ArcadeWinMaxGoal = scoreA;

        if (scoreB < scoreA) {
            // The league record rises only for a win with a league clear or better. The stage
            // record is a high-water mark per league.
            if (CArcadeClearType.LEAGE <= clearType && info.ArcadeLeage < league)
                info.ArcadeLeage = league;

            if (info.ArcadeStage[league - 1] < stage)
                info.ArcadeStage[league - 1] = stage;

            info.Win++;
        } else
            info.Lose++;

        info.ArcadePlays.Add(playInfo);
    }

    /// <summary>
    /// Counts nations whose arcade clear type is ALL_LEAGE; the unlock methods compare against it.
    /// </summary>
    public int GetArcadeWinCharacter() {
        int total = 0;
        foreach (CCharacterPlayInfo info in CharacterPlayInfos) {
            if (info.ArcadeClearType == CArcadeClearType.ALL_LEAGE)
                total++;
        }        
        return total;
    }

    public int GetSurvivalWinCount(string nation) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        return info.SurvivalWin;
    }

    public int GetSurvivalWinCharacter() {
        int total = 0;
        foreach (CCharacterPlayInfo info in CharacterPlayInfos) {
            if (0 < info.SurvivalWin)
                total++;
        }
        return total;
    }

    public int GetSurvivalBestRound(string nation) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        return info.BestSurvivalRound;
    }

    /// <summary>
    /// True when any nation with a saved survival run has 0 in Statics[4] (team 0, stat 4) of that
    /// run and a best round of at least round.
    /// </summary>
    public bool GetSurvivalBestRoundWithoutJump(int round) {

        foreach (CCharacterPlayInfo info in CharacterPlayInfos) {

            if (info.SurvivalPlays.Count == 0)
                continue;

            int winType = info.SurvivalPlays[0].Statics[4];
            if (winType != 0) {
                continue;
            }

            if (round <= info.BestSurvivalRound) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns -1 until the nation has a survival win and a stored run; otherwise it reads the
    /// team's stat from the latest run.
    /// </summary>
    public int GetSurvivalStat(string nation, CSoccerTeam.SoccerColor team, int staticType) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        if (info.SurvivalWin == 0 || info.SurvivalPlays.Count == 0)
            return -1;

        CPlayInfo playInfo = info.SurvivalPlays[0];
        return playInfo.Statics[(int)team * 6 + staticType];
    }

    public int GetSurvivalWinMaxBallCount() {
        int ball = 0;
        
        foreach (CCharacterPlayInfo info in CharacterPlayInfos) {
            if (info.SurvivalWin == 0)
                continue;
            if (ball < info.SurvivalWinBall)
                ball = info.SurvivalWinBall;
        }
        return ball;
    }

    public int GetTournamentWinCount(string nation) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        return info.TournamentWin;
    }

    public int GetTournamentWinCharacter() {
        int total = 0;
        foreach (CCharacterPlayInfo info in CharacterPlayInfos) {
            if (0 < info.TournamentWin)
                total++;
        }
        return total;
    }

    /// <summary>
    /// Sums one stat over the league's stored arcade plays, which hold one play per stage.
    /// </summary>
    public int GetArcadeStatTotal(string nation, CSoccerTeam.SoccerColor team, int statics, int league) {
        int total = 0;
        CCharacterPlayInfo info = GetPlayInfo(nation);
        foreach (CPlayInfo play in info.ArcadePlays) {
            if (play.League == league)
                total += play.Statics[(int)team * 6 + statics];
        }
        return total;
    }

    /// <summary>
    /// -1 means there is no record for that league and stage.
    /// </summary>
    public int GetArcadeStat(string nation, CSoccerTeam.SoccerColor team, int statics, int league, int stage) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        foreach (CPlayInfo play in info.ArcadePlays) {
            if (play.League == league && play.Stage == stage)
                return play.Statics[(int)team * 6 + statics];
        }
        return -1;
    }
    
    // 대회에서 선택된 팀의 스탯 - 토탈치
    public int GetTournamentStatTotal(string nation, CSoccerTeam.SoccerColor team, int statType) {
        int total = 0;
        CCharacterPlayInfo info = GetPlayInfo(nation);
        if (info.TournamentWin == 0 || info.TournamentPlays.Count == 0)
            return -1;
        
        foreach (CPlayInfo play in info.TournamentPlays) {
            total += play.Statics[(int)team * 6 + statType];
        }
        
       return total;
    }

    /// <summary>
    /// round is 1-based; -1 is returned without a tournament win or when fewer than round plays are
    /// stored.
    /// </summary>
    public int GetTournamnetStat(string nation, CSoccerTeam.SoccerColor team, int statType, int round) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        if (info.TournamentWin == 0 || info.TournamentPlays.Count < round)
            return -1;
        return info.TournamentPlays[round - 1].Statics[(int)team * 6 + statType];
    }

    public int GetAracdeWinMaxGoal() {
        int goal = 0;
        foreach (CCharacterPlayInfo info in CharacterPlayInfos) {
            if (goal < info.ArcadeWinMaxGoal)
                goal = info.ArcadeWinMaxGoal;
        }
        return goal;
    }

    /// <summary>
    /// Returns the highest stage won in the league, not a count of plays, and 0 for a league
    /// outside 1 to 3.
    /// </summary>
    public int GetArcadeWinCount(string nation, int league) {
        CCharacterPlayInfo info = GetPlayInfo(nation);
        if (league < 1 || 3 < league)
            return 0;
        return info.ArcadeStage[league - 1];
    }

    /// <summary>
    /// Counts the league's stored sudden-death wins; since a replay replaces the earlier play, each
    /// stage counts at most once.
    /// </summary>
    public int GetArcadSuddenWinCount(string nation, int league) {
        int total = 0;
        CCharacterPlayInfo info = GetPlayInfo(nation);
        foreach (CPlayInfo play in info.ArcadePlays) {
            if (play.SuddenDeath && play.ScoreB < play.ScoreA && play.League == league)
                total++;
        }

        return total;
    }

    public int GetMaxUpgradeCount() {
        int count = 0;
        foreach (CUserCharacter info in UserCharacter) {
            if (info.IsFullUpgrade())
                count++;
        }
        return count;
    }

    /// <summary>
    /// Counts the league's stored plays won by at least scoreDiff goals: with scoreDiff 2, a 3-1
    /// counts and a 2-1 does not.
    /// </summary>
    public int GetArcadeWinCount(string nation, int league, int scoreDiff) {
        int total = 0;
        CCharacterPlayInfo info = GetPlayInfo(nation);
        foreach (CPlayInfo play in info.ArcadePlays) {
            if (scoreDiff <= play.ScoreA - play.ScoreB && play.League == league)
                total++;
        }
        return total;
    }

    #region UnlockCharacter

    private delegate bool UnlockCharacterDel(string nation);

    private void buildCharacterUnlock() {

        CharacterUnlocks.Clear();

        for (int i = 1; i < CMonoSingleton<CPlayerSetting>.Instance.GameData.Characters.Count; i++) {
            string nation = CMonoSingleton<CPlayerSetting>.Instance.GameData.Characters[i].code;
            if (i < 4)
                CharacterUnlocks.Add(nation, (n) => {
                    return i <= GetArcadeWinCharacter();
                });
            else
                CharacterUnlocks.Add(nation, (n) => {
                    return i <= GetSurvivalWinCharacter();
                });
        }
    }

    /// <summary>
    /// Unlocks chain in order: one nation with all arcade leagues cleared opens tournament, three
    /// nations with a tournament win open survival, and three with a survival win open quick match.
    /// Flags are only ever set here, never cleared.
    /// </summary>
    public void UnlockGameMode() {
        // 대회 오픈.

        if (1 <= GetArcadeWinCharacter() && !TournamentUnlock) {
            TournamentUnlock = true;
        }

        // 서바이벌 오픈
        if (3 <= GetTournamentWinCharacter() && !SurvivalUnlock) {
            SurvivalUnlock = true;
        }

        // 퀵 매치
        if (3 <= GetSurvivalWinCharacter() && !QuickUnlock) {
            QuickUnlock = true;
        }
    }

    /// <summary>
    /// Walks the character list from index 1 and skips characters already owned. Indices 1 to 3
    /// need at least i nations with all arcade leagues cleared; later indices need at least i
    /// nations with a survival win. With 2 arcade-cleared nations, indices 1 and 2 qualify. Each
    /// qualifying character goes to BuyCharacter with true, and the method returns how many did in
    /// this call.
    /// </summary>
    public int UnlockChacracter(string nation) {

        if (CharacterUnlocks.Count == 0)
            buildCharacterUnlock();

        int unlockCount = 0;
        int total = CMonoSingleton<CPlayerSetting>.Instance.GameData.Characters.Count;
        bool canUnlock = false;
        
        for(int i = 1;i<total;i++) {
            canUnlock = false;
            // The code is lowercased before both the ownership check and the purchase.
            string n = CMonoSingleton<CPlayerSetting>.Instance.GameData.Characters[i].code.ToLower();

            // 언락된 캐릭터는 무시한다.
            if (CPlayerSetting.FindUserCharacter(n) != null)
                continue;
            
            if (i < 4) {
                if (i <= GetArcadeWinCharacter()) {
                    canUnlock = true;
                }
            } else {
                if (i <= GetSurvivalWinCharacter()) {
                    canUnlock = true;
                }
            }

            if (canUnlock) {
                CMonoSingleton<CPlayerSetting>.Instance.BuyCharacter(n, true);
                unlockCount++;
            }
        }
        return unlockCount;
    }

    #endregion UnlockCharacter
}
