public class CPlayInfo {
    public int League;
    public int Stage;
    public bool SuddenDeath;
    public int ScoreA;
    public int ScoreB;
    public int Star;
    // Team t and stat s at t * 6 + s.
    public int[] Statics = new int[12];
}
