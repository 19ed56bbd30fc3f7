/// <summary>
/// One arcade stage as Awake reads it: league, stage number and nation.
/// </summary>
public class CArcadeStage {
    public int league;
    public int stageNo;
    public string nation;
}
