/*
 * Builds the arcade stage-select screen for the selected league. Start makes one slot per stage of
 * that league from the selected nation's play records, locks what is not yet reached, animates the
 * stars of a just-cleared stage and preselects the next stage to play. Selecting a slot stores the
 * stage and its nation as the opponent in the CPlayerSetting singleton, and OnClickNext turns that
 * choice into match settings before loading the game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalsaVan;
using UnityEngine;

public class CArcade : CCommonScene {
    
    public float Speed;
    public GameObject SlotPrefab;

    public UIGrid SlotGridParent;

    public float showStarInterval;

    public AudioClip ClearStageClip;

    public UIScrollBar SlotScrollBar;

    /// <summary>
    /// Scroll-bar value for the preselected stage, set in Start and applied by SetScrollValue.
    /// </summary>
    private float firstScrollValue = 0f;

    
    // Use this for initialization
    protected override void Start() {        
        base.Start();

        CMonoSingleton<CPlayerSetting>.Instance.Mode = GameMode.ArcadeMode;

        // Index 0 is the nation whose records are read; OnClickSlot writes the chosen stage's
        // nation to index 1.
        string nation = CMonoSingleton<CPlayerSetting>.Instance.SelectedCharacter[0];
        int league = CMonoSingleton<CPlayerSetting>.Instance.SelectedArcadeLeague;
        
        CCharacterPlayInfo info = CMonoSingleton<CPlayerSetting>.Instance.UserData.GetPlayInfo(nation);

        int totalStage = CMonoSingleton<CPlayerSetting>.Instance.GameData.LeageStageCount[league - 1];

        // Preselects the stage after the highest one won in this league, kept within
        // 1..totalStage: with stage 3 of 8 won it picks 4, and with all 8 won it stays at 8.
        CMonoSingleton<CPlayerSetting>.Instance.SelectedArcadeStage = Mathf.Clamp(info.ArcadeStage[league - 1] + 1, 1, totalStage);
        foreach (CArcadeStage stage in CMonoSingleton<CPlayerSetting>.Instance.GameData.ArcadeStage.Values) {
            if (stage.league != league)
                continue;

            GameObject slot = NGUITools.AddChild(SlotGridParent.gameObject, SlotPrefab);
            if (null == slot)
                continue;

            EventDelegate.Add(slot.GetComponentInChildren<UIButton>().onClick, new EventDelegate.Callback(() => this.OnClickSlot()));

            // The slot is named by its stage number so that OnClickSlot can parse the number back
            // from the clicked button's parent.
            slot.name = stage.stageNo.ToString();
            
            slot.SetChildLabel("Nation", stage.nation.ToUpper());
            slot.SetChildLabel("No", string.Format(Localization.Get("ArcadeStageNo"), stage.stageNo));
            CPlayInfo play = info.GetArcadePlay(league, stage.stageNo);
            
            if (play != null) {
                slot.SetChildLabel("Score", play.ScoreA.ToString() + " : " + play.ScoreB);
                // Only the stage in ClearArcadeStageNo animates its stars; other slots show Star1
                // up to the earned count at once.
                if(CMonoSingleton<CPlayerSetting>.Instance.ClearArcadeStageNo == stage.stageNo) 
                    this.StartCoroutine(showClearStage(slot, play.Star));
                else
                    for(int i = 1;i<=play.Star;i++) 
                        slot.SetChildActive("Star"+i.ToString(), true);
                
            } else {
                slot.SetChildLabel("Score", "-- : --");
            }

            slot.SetChildSprite("Flag", stage.nation);
            slot.SetChildSprite("Pattern/Face", "L1_" + stage.nation + "_hair");

            // A stage is open if its league is at or below the highest league reached, or if it is
            // in the next league and at most one past the highest stage won there. With highest
            // league 1 and stage 2 won in league 2, league-2 stages 1 to 3 are open. Once the
            // tutorial is finished, league-1 stages 1 to 4 are always open.
            bool unlocked = false;
            if (league <= info.ArcadeLeage)
                unlocked = true;
            else if (league == info.ArcadeLeage + 1 && stage.stageNo <= info.ArcadeStage[league - 1] + 1)
                unlocked = true;
            if (CMonoSingleton<CPlayerSetting>.Instance.UserData.TutorialFinish) {
                if(stage.league == 1 && stage.stageNo <= 4)
                    unlocked = true;
            }


            slot.SetChildActive("Lock", !unlocked);
            slot.SetChildButtonEnable("Back", unlocked);

            // Selects the preselected slot through code, so its nation is stored as the opponent
            // before any click.
            if (stage.stageNo == CMonoSingleton<CPlayerSetting>.Instance.SelectedArcadeStage) {
                slot.GetComponentInChildren<UIToggle>().value = true;
                OnClickSlot(stage.stageNo);

                // Scroll fraction for that stage: stage 4 of 8 gives (4 - 1) / 8 = 0.375.
                firstScrollValue = (stage.stageNo - 1) / (float)totalStage;
            }
        }



        SlotGridParent.Reposition();

        // The value is applied 0.2 seconds later through a call by method name, so renaming
        // SetScrollValue silently breaks it.
        base.Invoke("SetScrollValue", 0.2f);
        
        // Reset so the clear animation plays only on this visit.
        CMonoSingleton<CPlayerSetting>.Instance.ClearArcadeStageNo = 0;
    }

    /// <summary>
    /// Reveals the stars one at a time, each after showStarInterval seconds, restarting its scale
    /// tween from its start scale and playing the clear sound, then punches the slot. With 3 stars
    /// and a 0.5 s interval, the stars appear at 0.5, 1.0 and 1.5 s and the punch comes at 2.0 s.
    /// </summary>
    private IEnumerator showClearStage(GameObject slot, int starCount) {

        for (int i = 1; i <= starCount; i++) {

            yield return new WaitForSeconds(showStarInterval);

            Transform star = slot.transform.FindChild("Star" + i);
            star.gameObject.SetActive(true);

            star.localScale = star.GetComponent<TweenScale>().from;

            star.GetComponent<UIPlayTween>().Play(true);
            CSingleton<CAudioMgr>.Instance.PlaySound(ClearStageClip, string.Empty, false, false, false);
        }

        yield return new WaitForSeconds(showStarInterval);

        iTween.PunchScale(slot, 0.3f*Vector3.one, showStarInterval);

        yield break;
    }



    protected override void Update() {        
        base.Update();

        // Escape, which Unity also reports for the Android back key, acts like the Back button.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnClickBack();
        }
    }

    private void SetScrollValue() {
        SlotScrollBar.value = firstScrollValue;
    }

    /// <summary>
    /// A stage number of 0 means a slot button was clicked, so the number is parsed from the
    /// button's parent name set in Start. This needs the button to be a direct child of the slot. A
    /// name that does not parse leaves the selection unchanged.
    /// </summary>
    public void OnClickSlot(int no = 0) {
        CPlayerSetting setting = CMonoSingleton<CPlayerSetting>.Instance;

        int league = setting.SelectedArcadeLeague;

        if (no == 0) {
            if (!int.TryParse(UIButton.current.transform.parent.name, out no))
                return;
        }

        setting.SelectedArcadeStage = no;

        CArcadeStage stage = setting.GetCurrentArcadeStage();

        if (stage != null)
            CMonoSingleton<CPlayerSetting>.Instance.SelectedCharacter[1] = stage.nation;


    }

    // Back Button.
    public void OnClickBack() {
        Application.LoadLevel("LeagueScene");
    }

    // 준비

    public void OnClickNext() {

        // When no stage matches the selection, a notice is shown and the scene stays.
        CArcadeStage stage = CMonoSingleton<CPlayerSetting>.Instance.GetCurrentArcadeStage();
        if (stage == null) {
            CSingleton<CDialogMgr>.Instance.ShowCommon(Localization.Get("Information"), Localization.Get("ArcadeStageComment"), null, null, CDialog.ButtonType.OK);
            return;
        }

        // InitPlayer runs first, so the overrides below sit on its defaults; all other stages keep
        // them.
        CMonoSingleton<CPlayerSetting>.Instance.InitPlayer();

        // League-1 stages 1 to 3 widen step by step. Stage 1 disables PlayerEnable[1,0] and [1,1]
        // and allows only button 0. Stage 2 enables [1,1] and buttons 0 and 1. Stage 3 enables
        // both entries and all three buttons.
        if (stage.league == 1) {
            switch (stage.stageNo) {
                case 1:
                    CMonoSingleton<CPlayerSetting>.Instance.PlayerEnable[1, 0] = false;
                    CMonoSingleton<CPlayerSetting>.Instance.PlayerEnable[1, 1] = false;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[0] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[1] = false;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[2] = false;
                    CMonoSingleton<CPlayerSetting>.Instance.MPIncreaseType[0] = 2;
                    CMonoSingleton<CPlayerSetting>.Instance.MPIncreaseType[1] = 1;

                    break;
                case 2:
                    CMonoSingleton<CPlayerSetting>.Instance.PlayerEnable[1, 0] = false;
                    CMonoSingleton<CPlayerSetting>.Instance.PlayerEnable[1, 1] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[0] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[1] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[2] = false;
                    CMonoSingleton<CPlayerSetting>.Instance.MPIncreaseType[0] = 2;
                    CMonoSingleton<CPlayerSetting>.Instance.MPIncreaseType[1] = 1;
                    break;
                case 3:
                    CMonoSingleton<CPlayerSetting>.Instance.PlayerEnable[1, 0] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.PlayerEnable[1, 1] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[0] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[1] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.ButtonEnable[2] = true;
                    CMonoSingleton<CPlayerSetting>.Instance.MPIncreaseType[0] = 2;
                    CMonoSingleton<CPlayerSetting>.Instance.MPIncreaseType[1] = 1;
                    break;
            }
        }

        Application.LoadLevel("GameScene");
    }
}
