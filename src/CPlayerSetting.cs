/*
 * Holds game-wide player state as a CMonoSingleton: the chosen nations, the arcade league and
 * stage, per-match defaults, the saved user data and the game data. Awake runs when the object is
 * created and parses Resources/GameData.txt, so GameData is filled before any caller of Instance
 * reads it. Arcade stages are looked up by the league * 100 + stage key that Awake builds, and
 * Save writes UserData out as JSON.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class CPlayerSetting : CMonoSingleton<CPlayerSetting> {
    public const int MAX_TOURNAMENT_ROUND = 4;

    public GameMode Mode;

    // The player's nation [0] and the opponent's [1].
    public string[] SelectedCharacter = new string[2];

    /// <summary>
    /// Leagues count from 1; Awake stores the stage count of league L at index L - 1.
    /// </summary>
    public int SelectedArcadeLeague = 1;

    public int SelectedArcadeStage;

    public int ClearArcadeStageNo;

    public CUserData UserData = new CUserData();

    public GameData GameData = new GameData();

    public bool[,] PlayerEnable = new bool[2, 2];

    public bool[] ButtonEnable = new bool[3];

    public int[] MPIncreaseType = new int[2];

    public int[,] Statics = new int[2, 6];

    public List<string> SurvivalNations = new List<string>();

    // Reads the characters, the arcade stages and the survival nations from Resources/GameData.txt.
    void Awake() {
        UserData.Clear();
        foreach (string line in ((TextAsset)Resources.Load("GameData")).text.Split('\n')) {
            // Trim drops a trailing \r, so the last value parses and compares cleanly.
            string[] values = line.Trim().Split(' ');
            if (values[0] == "character") {
                GameData.Characters.Add(new CCharacterData { code = values[1] });
            } else if (values[0] == "stage") {
                CArcadeStage stage = new CArcadeStage { league = int.Parse(values[1]), stageNo = int.Parse(values[2]), nation = values[3] };
                // League 2, stage 3 gives key 203. A repeated league and stage makes Add throw.
                GameData.ArcadeStage.Add(stage.league * 100 + stage.stageNo, stage);
                GameData.LeageStageCount[stage.league - 1]++;
            } else if (values[0] == "survival") {
                SurvivalNations.Add(values[1]);
            }
        }
    }

    // A match's defaults: every player and button on, the usual MP rule, no stats.
    public void InitPlayer() {
        for (int i = 0; i < 2; i++) {
            PlayerEnable[i, 0] = true;
            PlayerEnable[i, 1] = true;
            MPIncreaseType[i] = 0;
            for (int j = 0; j < 6; j++)
                Statics[i, j] = 0;
        }
        for (int i = 0; i < 3; i++)
            ButtonEnable[i] = true;
    }

    public CArcadeStage GetCurrentArcadeStage() {
        CArcadeStage stage;
        // TryGetValue leaves stage null when no stage has that key.
        GameData.ArcadeStage.TryGetValue(SelectedArcadeLeague * 100 + SelectedArcadeStage, out stage);
        return stage;
    }

    public void Save() {
        // IncludeFields makes System.Text.Json write public fields, which these data classes use
        // instead of properties.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "UserData.json"), JsonSerializer.Serialize(UserData, new JsonSerializerOptions { IncludeFields = true }));
    }

    public static CUserCharacter FindUserCharacter(string nation) {
        return CMonoSingleton<CPlayerSetting>.Instance.UserData.UserCharacter.Find(obj => obj.name == nation);
    }

    // Gives the player the character, once.
    public void BuyCharacter(string nation, bool free) {
        if (FindUserCharacter(nation) == null)
            UserData.UserCharacter.Add(new CUserCharacter { name = nation });
    }
}
