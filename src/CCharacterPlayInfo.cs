/*
 * Holds one nation's play record for each mode: arcade progress with the best stage per league,
 * win and loss counts, and lists of single matches. GetArcadePlay uses List.Find, so it returns
 * the first arcade play recorded for that league and stage, or null when there is none.
 */
using System.Collections.Generic;

public class CCharacterPlayInfo {
    public string Nation;
    public int ArcadeLeage;
    // The best stage cleared in each league.
    public int[] ArcadeStage = new int[3];
    public CArcadeClearType ArcadeClearType;
    public int ArcadeWinMaxGoal;
    public List<CPlayInfo> ArcadePlays = new List<CPlayInfo>();
    public int Win;
    public int Lose;
    public int TournamentWin;
    public List<CPlayInfo> TournamentPlays = new List<CPlayInfo>();
    public int SurvivalWin;
    public int SurvivalWinBall;
    public int BestSurvivalRound;
    public List<CPlayInfo> SurvivalPlays = new List<CPlayInfo>();

    public CCharacterPlayInfo(string nation) {
        Nation = nation;
    }

    public CPlayInfo GetArcadePlay(int league, int stage) {
        return ArcadePlays.Find(obj => obj.League == league && obj.Stage == stage);
    }
}
