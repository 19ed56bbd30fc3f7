using System.Collections.Generic;

public class GameData {
    public int[] LeageStageCount = new int[3];

    // Keyed by league * 100 + stage number, so the stages run in order.
    public SortedDictionary<int, CArcadeStage> ArcadeStage = new SortedDictionary<int, CArcadeStage>();

    public List<CCharacterData> Characters = new List<CCharacterData>();
}
