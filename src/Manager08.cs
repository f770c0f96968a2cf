/*
 * Drives stage 08 through button handlers that show up-screens, hand out and use items, and run
 * timed coroutines. While an animation plays, the coroutines hide tool buttons and raise a
 * blocker, then restore them afterwards. Progress lives in counters and flags that handlers set
 * and BackBtnAction reads on a later back press. Lighting the candle sets hanabigirlcnt to 1, so
 * the next back press swaps the before and after scenes. TenkeyAfter sets istenkey, so one back
 * press unlocks the door and the following one clears the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Manager08 : GameManager {
    public GameObject hanabibefore;     //ビフォー
    public GameObject hanabiafter;      //アフター
    public GameObject itemmatch;        //マッチ
    public GameObject itempaper;        //折り鶴
    public GameObject candlefire;       //ロウソク
    public GameObject scissors01;       //はさみ
    public GameObject scissors02;       //はさみ

    public GameObject up_itemmatch;     //マッチ
    public GameObject up_itempaper;     //折り鶴
    public GameObject up_candlefire;    //ロウソク
    public GameObject up_doorlock;      //施錠

    public Animator fireworksanima;     //花火アニメーション

    public TweenPosition bell;          //鈴

    /// <summary>
    /// Tracks progress from candle to fireworks: 0 before the candle, 1 after ICandleAfter, and 2
    /// once BackBtnAction has swapped the scenes, so the swap happens only once.
    /// </summary>
    int hanabigirlcnt = 0;              //花火少女回数
    bool isfirework = false;            //花火発動
    bool istenkey = false;              //テンキー成功
    bool isclear = false;               //クリア処理
    bool ispaperfall = false;           //折り鶴落下
    bool isgirltalk = false;            //少女会話

    protected override IEnumerator Start() {
        yield return StartCoroutine(base.Start());

        //トレースボタン
        ui.tool.action.obj.SetActive(true);

        //ときどき繋がらなくなる
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 0);

        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }

    protected override void StageUpdate() {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null) {
        base.Gimmic(obj3d, obj2d);

        string go_name = string.Empty;
        string s_pos_name = string.Empty;

        if (obj3d != null) {
            go_name = obj3d.name;
        }

        if (obj2d != null) {
            s_pos_name = obj2d.name;
        }
    }

    public override void LocationEvent(int screen_num) {
        base.LocationEvent(screen_num);
    }

    public override void TapBtnAction(string text_gimmic = "") {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction() {
        base.BackBtnAction();

        // Runs only on the back press after ICandleAfter. Raising the count to 2 first keeps later
        // back presses from repeating the fade.
        if(hanabigirlcnt == 1) {
            hanabigirlcnt++;
            ui.tool.move.obj.SetActive(false);
            screen.blocker.SetActive(true);
            hanabibefore.GetComponent<TweenAlpha>().PlayForward();
            hanabiafter.SetActive(true);
            StartCoroutine(IHanabiAfter());
        }

        // Set by OnHanabiGirlAfter; leaving the fireworks view puts the animator back in its wait
        // state.
        if(isfirework) {
            isfirework = false;
            fireworksanima.Play("wait");
        }

        // Two back presses are needed here. The first, with istenkey set, marks isclear and plays
        // the unlock; the next reaches the else branch and clears the stage. All three checks sit
        // in one call, so a single press can also run the branches above.
        if(istenkey && !isclear) {
            isclear = true;
            StartCoroutine(ITenkeyAfter());
        } else if (isclear){
            UpscreenClose();
            StartCoroutine(StageClear());
        }
    }

    /// <summary>
    /// Waits out the 1.2 s alpha fade started in BackBtnAction, then deactivates the old scene and
    /// lowers the main-screen blocker.
    /// </summary>
    IEnumerator IHanabiAfter() {
        yield return new WaitForSeconds(1.2f);
        hanabibefore.SetActive(false);

        //ときどき、繋がらなくなる時がある
        ui.tool.move.obj.SetActive(true);

        ui.tool.top.obj.SetActive(true);

        screen.blocker.SetActive(false);
    }

    /// <summary>
    /// The up-screen blocker raised here is not lowered in this method; the next back press closes
    /// the up-screen and starts StageClear.
    /// </summary>
    IEnumerator ITenkeyAfter() {
        ui.tool.top.obj.SetActive(false);
        up_screen.blocker.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        up_doorlock.SetActive(false);
        TextShow("ステージ08セリフ", 23);
    }

    public void OnRamuneFlag() {
        UpscreenShow("Up_FlagSt07", "upscreen", true);
    }

    public void OnRamune() {

    }

    public void OnMaingirl() {
        if (!isgirltalk) {
            isgirltalk = true;
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ08セリフ", 3);
        }else {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ08セリフ", 13);
        }
    }

    public void OnStepSt08() {
        UpscreenShow("Up_Step", "upscreen", true);
    }

    public void OnItemMatch() {
        ItemGet("item_match");
        itemmatch.SetActive(false);

        up_itemmatch.SetActive(false);

        UpscreenShow("item_match", "upscreen", false);
        TextShow("アイテムゲット時St08", 0);
    }

    public void OnItemPaper() {
        ItemGet("item_paper1");
        itempaper.SetActive(false);

        up_itempaper.SetActive(false);

        UpscreenShow("item_paper1", "upscreen", false);
        TextShow("アイテムゲット時St08", 2);
    }

    public void OnDoor() {
        UpscreenShow("Up_Door", "upscreen", true);
    }

    public void OnDoorTenkey() {
        UpscreenShow("Up_tenkeySt07", "upscreen", true);
    }

    /// <summary>
    /// Only sets the flag; the unlock itself waits for the next BackBtnAction.
    /// </summary>
    public void TenkeyAfter() {
        AudioController.Play("btn");
        TextShow("ステージ08セリフ", 21);
        istenkey = true;
    }

    /// <summary>
    /// ispaperfall makes the bell a one-shot, so later taps do nothing.
    /// </summary>
    public void OnDoorBell() {
        if (!ispaperfall) {
            ispaperfall = true;

            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);

            StartCoroutine(IDoorBellAfter());
        }
    }

    /// <summary>
    /// The bell tween runs for 2 s, then the up-screen closes. Input blocking moves to the main
    /// screen while the paper plays its move animation, and PaperAnimaEnd lowers that blocker.
    /// </summary>
    IEnumerator IDoorBellAfter() {
        yield return new WaitForSeconds(0.3f);

        AudioController.Play("bell");

        bell.enabled = true;

        yield return new WaitForSeconds(2f);

        bell.enabled = false;

        UpscreenClose(false);

        up_screen.blocker.SetActive(false);
        ui.tool.move.obj.SetActive(false);
        screen.blocker.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        itempaper.GetComponent<Animator>().Play("move");
    }

    /// <summary>
    /// Undoes the lock set in IDoorBellAfter: shows the paper in the up-view and restores the top
    /// and move buttons and main-screen input.
    /// </summary>
    public void PaperAnimaEnd() {
        up_itempaper.SetActive(true);
        ui.tool.top.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        screen.blocker.SetActive(false);
    }

    public void OnScissorsSt08() {
        // Acts only when item_state holds item_paper1_u; otherwise the tap does nothing.
        if (item.item_state.Contains("item_paper1_u")) {

            AudioController.Play("swish");

            scissors01.SetActive(false);
            scissors02.SetActive(true);

            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);

            StartCoroutine(IScissorsAfter());
        }
    }

    /// <summary>
    /// After 0.8 s, swaps item_paper1 for item_paper2 and returns the scissors to their first
    /// object.
    /// </summary>
    IEnumerator IScissorsAfter() {
        yield return new WaitForSeconds(0.8f);

        ItemUse("item_paper1");
        ItemGet("item_paper2");

        UpscreenShow("item_paper2", "upscreen", false);

        scissors01.SetActive(true);
        scissors02.SetActive(false);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    /// <summary>
    /// Second cut: item_paper2 becomes item_paper3, and the current up-screen closes before the new
    /// item is shown.
    /// </summary>
    public void OnUpItemPaper02() {
        AudioController.Play("swish");

        ItemUse("item_paper2");
        ItemGet("item_paper3", true, false);

        UpscreenClose(false);

        UpscreenShow("item_paper3", "upscreen", false);
    }

    public void OnCandle() {
        UpscreenShow("Up_Candle", "upscreen", true);
    }

    public void OnUpCandle () {
        // Requires item_match_u. The match is used up, and both candle flames, in the main view
        // and the up-view, are lit.
        if(item.item_state.Contains("item_match_u")) {
            AudioController.Play("match");

            ItemUse("item_match");

            candlefire.SetActive(true);
            up_candlefire.SetActive(true);

            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);

            StartCoroutine(ICandleAfter());
        }
    }

    /// <summary>
    /// The count is raised right after text 18 is shown, so the back press that dismisses that text
    /// is the one BackBtnAction sees with hanabigirlcnt at 1.
    /// </summary>
    IEnumerator ICandleAfter() {
        yield return new WaitForSeconds(1.2f);

        CandleGirlChange();

        hanabigirlcnt++;
    }

    void CandleGirlChange () {
        UpscreenClose(false);
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 18);
    }

    public void OnHanabiGirlBefore() {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ08セリフ", 15);
    }

    /// <summary>
    /// tako_limiter is raised here and lowered in HanabiFinished; isfirework lets the next back
    /// press reset the animator.
    /// </summary>
    public void OnHanabiGirlAfter() {
        AudioController.Play("firework");
        tako_limiter = true;

        isfirework = true;

        fireworksanima.Play("move");

        UpscreenShow("Up_FireWorks", "upscreen", true);

        ui.tool.action.obj.SetActive(false);
    }

    public void HanabiFinished() {
        AudioController.Stop("firework");
        tako_limiter = false;

        UpscreenClose();
    }
}
