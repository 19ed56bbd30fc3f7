/*
 * Drives the arcade stage-select screen through the shared player setting. Each test resets that
 * setting with Fresh, builds and starts a screen with Started, then reads the slots through
 * Program.Describe strings or checks setting fields. Started makes a new screen from the setting
 * as it stands, so a test can change data between calls and compare the results. Time.Step and
 * Program.Frames move time forward for the animations. UserDataTests also calls Fresh.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game's singletons and the stand-in's clock are shared: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ArcadeTests {
    /// <summary>
    /// The instance is shared, so every test calls this first; without it, plays and flags left by
    /// earlier tests would change the locks and the preselected stage.
    /// </summary>
    public static CPlayerSetting Fresh() {
        CPlayerSetting setting = CMonoSingleton<CPlayerSetting>.Instance;
        setting.UserData.Clear();
        setting.UserData.TutorialFinish = false;
        setting.SelectedCharacter[0] = "korea";
        setting.SelectedArcadeLeague = 1;
        return setting;
    }

    /// <summary>
    /// Start is sent as a message so that the screen's setup runs. Each call builds a new arcade
    /// from the current setting.
    /// </summary>
    static CArcade Started() {
        CArcade arcade = Program.BuildArcade();
        arcade.gameObject.SendMessage("Start");
        return arcade;
    }

    /// <summary>
    /// Gives one bool per grid child, in grid order, true when the slot reads "locked, disabled".
    /// Example: [false,false,false,false,true] means only the fifth slot is locked.
    /// </summary>
    static bool[] Locks(CArcade arcade) {
        return arcade.SlotGridParent.transform.Cast<Transform>().Select(slot => Program.Describe(slot).EndsWith("locked, disabled")).ToArray();
    }

    [Fact]
    public void StageListShowsRecordsLocksAndPreselectsTheNextStage() {
        CPlayerSetting setting = Fresh();
        setting.UserData.AddArcadePlay("korea", 2, 0, false, CArcadeClearType.STAGE, 1, 1);
        setting.ClearArcadeStageNo = 4;
        // ClearArcadeStageNo 4 is not the played stage 1, so stage 1 is expected to show its two
        // stars at once ("**-" for a 2-0 win) with no animation.
        CArcade arcade = Started();

        Assert.Equal(new[] { "1: JAPAN, Stage 1, 2 : 0, japan, L1_japan_hair, **-", "2: CHINA, Stage 2, -- : --, china, L1_china_hair, ---, selected",
            "3: USA, Stage 3, -- : --, usa, L1_usa_hair, ---, locked, disabled" }, new[] { 1, 2, 3 }.Select(n => Program.Describe(Program.Slot(arcade, n))));
        Assert.Equal(5, arcade.SlotGridParent.transform.Cast<Transform>().Count());
        // Preselecting stage 2, the one after the cleared stage, also sets the opponent to "china"
        // and the mode to arcade; ClearArcadeStageNo is expected back at 0.
        Assert.Equal(new object[] { 2, "china", GameMode.ArcadeMode, 0 }, new object[] { setting.SelectedArcadeStage, setting.SelectedCharacter[1], setting.Mode, setting.ClearArcadeStageNo });
        Assert.Equal(0f, arcade.SlotScrollBar.value);
        // Only two points of the scroll are pinned: 0 right after Start and 0.2 after 11 frames.
        Program.Frames(11);
        Assert.Equal(0.2f, arcade.SlotScrollBar.value);
    }

    [Fact]
    public void UnlockRulesAndPreselectClamp() {
        CPlayerSetting setting = Fresh();
        // With the tutorial finished and nothing cleared, league 1 is expected to open stages 1–4
        // and lock the fifth.
        setting.UserData.TutorialFinish = true;
        Assert.Equal(new[] { false, false, false, false, true }, Locks(Started()));
        // A recorded stage of 9 is past the five slots, so the preselection is expected to be
        // clamped to 5.
        setting.UserData.GetPlayInfo("korea").ArcadeStage[0] = 9;
        Started();
        Assert.Equal(5, setting.SelectedArcadeStage);

        // League 2 has three slots. While ArcadeLeage is 0, only its first slot is open; raising
        // ArcadeLeage to 2 opens all three.
        setting.SelectedArcadeLeague = 2;
        Assert.Equal(new[] { false, true, true }, Locks(Started()));
        setting.UserData.GetPlayInfo("korea").ArcadeLeage = 2;
        Assert.Equal(new[] { false, false, false }, Locks(Started()));
    }

    [Fact]
    public void ClearedStageShowsItsStarsOneAtATimeThenPunches() {
        CPlayerSetting setting = Fresh();
        setting.UserData.AddArcadePlay("korea", 3, 0, false, CArcadeClearType.STAGE, 1, 1);
        setting.ClearArcadeStageNo = 1;
        CArcade arcade = Started();
        Transform slot = Program.Slot(arcade, 1);
        // Before star i appears, the stars read i-1 '*' then 4-i '-'. Example: i=2 gives "*--".
        // Each 0.3 s step then brings star i to full scale and plays the clear clip.
        for (int i = 1; i <= 3; i++) {
            Assert.Contains(new string('*', i - 1) + new string('-', 4 - i), Program.Describe(slot));
            Time.Step(0.3f);
            Assert.Equal(Vector3.one, slot.FindChild("Star" + i).localScale);
            Assert.Same(arcade.ClearStageClip, CSingleton<CAudioMgr>.Instance.Source.played.Last());
        }
        Assert.Contains("***", Program.Describe(slot));
        // After the third star there is no punch yet; one more 0.3 s step adds the iTween
        // component.
        Assert.Null(slot.GetComponent<iTween>());
        Time.Step(0.3f);
        Assert.NotNull(slot.GetComponent<iTween>());
    }

    [Fact]
    public void ClickingASlotChoosesItsStageUnlessLockedOrNotANumber() {
        CPlayerSetting setting = Fresh();
        setting.UserData.TutorialFinish = true;
        CArcade arcade = Started();
        Program.Click(arcade, 3);
        Assert.Equal(new object[] { 3, "usa" }, new object[] { setting.SelectedArcadeStage, setting.SelectedCharacter[1] });
        // Slot 5 is locked, so this click is expected to leave stage 3 selected.
        Program.Click(arcade, 5);
        // Renamed to the non-numeric "four", slot 4 is expected to ignore the click as well; the
        // check that follows covers both clicks.
        Program.Slot(arcade, 4).name = "four";
        arcade.SlotGridParent.transform.FindChild("four/Back").gameObject.SendMessage("OnClick");
        Assert.Equal(3, setting.SelectedArcadeStage);
    }

    [Fact]
    public void NextAsksForAStageOrSetsTheTutorialRulesAndLoadsTheGame() {
        CPlayerSetting setting = Fresh();
        CArcade arcade = Started();
        Application.loadedLevelName = string.Empty;
        // Stage 9 cannot be chosen, so Next is expected to show an OK dialog and load no level.
        setting.SelectedArcadeStage = 9;
        arcade.OnClickNext();
        CDialog dialog = CSingleton<CDialogMgr>.Instance.Dialog;
        Assert.Equal(new object[] { "Information", "Choose a stage first.", CDialog.ButtonType.OK, string.Empty }, new object[] { dialog.Title, dialog.Message, dialog.Buttons, Application.loadedLevelName });

        setting.SelectedArcadeStage = 2;
        arcade.OnClickNext();
        Assert.Equal("GameScene", Application.loadedLevelName);
        // With the tutorial unfinished, stage 2 is expected to turn some players and buttons off
        // and to set MP types [2,1]. Stage 4 turns everything on and sets [0,0].
        Assert.Equal(new[] { true, true, false, true }, setting.PlayerEnable.Cast<bool>());
        Assert.Equal(new[] { true, true, false }, setting.ButtonEnable);
        Assert.Equal(new[] { 2, 1 }, setting.MPIncreaseType);

        setting.SelectedArcadeStage = 4;
        arcade.OnClickNext();
        Assert.Equal(new[] { true, true, true, true, true, true, true }, setting.PlayerEnable.Cast<bool>().Concat(setting.ButtonEnable));
        Assert.Equal(new[] { 0, 0 }, setting.MPIncreaseType);
    }

    [Fact]
    public void EscapeGoesBackToTheLeagues() {
        Fresh();
        CArcade arcade = Started();
        Application.loadedLevelName = string.Empty;
        // An Update with no key pressed must not change the scene; only Escape loads the league
        // scene.
        arcade.gameObject.SendMessage("Update");
        Assert.Equal(string.Empty, Application.loadedLevelName);
        Input.Press(KeyCode.Escape);
        arcade.gameObject.SendMessage("Update");
        Assert.Equal("LeagueScene", Application.loadedLevelName);
    }
}
