/*
 * Runs the third stage's item chain, with bool flags deciding which branch each tap takes. Fishing
 * unlocks a key ring, which is traded for a towel; the hose wets the towel, and the wet towel
 * cleans a board. A keypad handled by InputSt03 opens a bucket holding a balloon, and the
 * toothpick from the boy turns the balloon into a ball. The ball knocks down the mask that ends
 * the stage. Many rewards arrive only in BackBtnAction, when the player closes the close-up that
 * set a pending flag. A collection item is saved in PlayerPrefs across sessions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Manager03 : GameManager
{
    public GameObject mobobj;
    public GameObject boarddirt;
    public GameObject manobj;
    public GameObject up_itemkeyring;
    public GameObject up_hoseon;
    public GameObject up_hoseoff;
    public GameObject up_buckettop;
    public GameObject up_itemballoon;
    public GameObject up_collec02;
    public TweenAlpha dirt;
    public TweenPosition clearmask;
    public Animator superballanima;
    public Animator fishanima;

    bool isfishout = false;//釣りで出ているフラグ
    bool ishoseon = false;//ホースが出ているかフラグ
    bool isclear = false;//クリアフラグ
    bool iswaterup = false;//水場アップフラグ
    bool iskeyringget = false;//キーリング直接取得フラグ
    bool iskeyget = false;//鍵取得フラグ
    bool iscolle02 = false;//男の面取得済かフラグ
    bool ishoseupst03 = false;//ホースアップフラグ
    bool iskeygive = false;//キーを渡したフラグ
    bool ismantalk = false;//男子の会話いついたフラグ
    bool ispickget = false;//竹串を取得したフラグ
    bool istowelget = false;//タオルを取得したフラグ
    bool ismobtalk = false;//モブが話済かフラグ
    bool ismaskget = false;//泡マスク取得済かフラグ
    bool isbuckopen = false;//バケツオープン状態フラグ
    bool istenkey = false;//暗証番号入力フラグ
    bool isballonget = false;//ボール取得フラグ

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        //タップツールON
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        //初期テキスト
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ03セリフ", 0);
        //BGM再生
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }

    protected override void StageUpdate()
    {
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string tag3d = string.Empty;
        string tag2d = string.Empty;

        if (obj3d != null)
        {
            tag3d = obj3d.name;
        }

        if (obj2d != null)
        {
            tag2d = obj2d.name;
            Debug.Log(tag2d);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        switch (screen_num)
        {
            // After the towel has been received, the staff character is hidden when this screen is
            // shown.
            case 1:
                if (istowelget)
                {
                    mobobj.SetActive(false);
                }
                break;

            default:
                break;
        }
    }

    public override void BackBtnAction()
    {

        // The checks run in order after the base back handling. Each pending flag is consumed
        // here, so a reward or ending step fires once per back press.
        base.BackBtnAction();
        //水場から離れたら魚停止
        if (iswaterup)
        {
            iswaterup = false;
            fishanima.Play("wait");
            if (iskeyget && !iscolle02 && !PlayerPrefs.HasKey("男面02"))
            {
                up_collec02.SetActive(true);
            }
        }
        // iswaterup is set again when the close-up still open after going back is the fishing
        // area.
        if (up_screen.now_up.Contains("Up_FishArea"))
        {
            iswaterup = true;
        }
        //キーを渡していたら渡すPart2
        if (iskeygive)
        {
            ItemGet("item_towel1");
            UpscreenShow("item_towel1", "upscreen", false);
            TextShow("アイテムゲット時St03", 0);
            iskeygive = false;
            istowelget = true;
        }
        //決められた会話終了で竹串取得
        if (!ispickget && ismantalk)
        {
            ItemGet("item_toothpick");
            UpscreenShow("item_toothpick", "upscreen", false);
            TextShow("アイテムゲット時St03", 2);
            ispickget = true;
        }
        // Same two-step ending as the other stages, except that the close-up is closed before
        // StageClear starts.
        if (ismaskget && !isclear)
        {
            //全体画面アップ
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ03セリフ", 46);
            isclear = true;
        }
        else if (isclear)
        {
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }
        //ホースアップを離れたら音停止
        if (ishoseupst03 && !up_screen.now_up.Contains("Up_Hose"))
        {
            ishoseupst03 = false;
            AudioController.Stop("water");
        }
        else if (ishoseupst03 && ishoseon)
        {
            AudioController.Play("water");
        }
    }

    #region オブジェクト選択

    #region Scr2

    /// <summary>
    /// 水場釣り
    /// </summary>
    public void OnFishWaterSt03()
    {
        // Each visit resets isfishout, so the key ring and collection taps wait until
        // FishAnimaFinish runs again.
        iswaterup = true;
        isfishout = false;
        UpscreenShow("Up_FishArea", "upscreen", true);
        StartCoroutine(IFishStart());
    }

    IEnumerator IFishStart()
    {
        yield return new WaitForSeconds(0.8f);
        // If the player backed out within the 0.8 s, iswaterup is already false and the fish stays
        // still.
        if (iswaterup)
        {
            fishanima.Play("move");
        }
    }

    public void FishAnimaFinish()
    {
        // Gates OnItemKeyRing and OnCollection02.
        isfishout = true;
    }

    /// <summary>
    /// 男子
    /// </summary>
    public void OnBoySt03()
    {
        // Before the toothpick is received, talking sets ismantalk, and the toothpick itself is
        // granted in BackBtnAction.
        if (!ispickget)
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ03セリフ", 31);
            ismantalk = true;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ03セリフ", 39);
        }
    }

    #endregion

    #region Scr3

    /// <summary>
    /// 金魚キーを取るまで
    /// </summary>
    public void OnItemKeyRing()
    {
        if (isfishout)
        {
            ItemGet("item_keyring");
            up_itemkeyring.SetActive(false);
            UpscreenShow("item_keyring", "upscreen", false);
            // Clearing iswaterup makes the next back press skip the fish-stop block. The
            // collection item can therefore appear only on a later exit from the fishing area,
            // once iskeyget is set.
            iswaterup = false;
            iskeyget = true;
            TextShow("アイテムゲット時St03", 8);
        }
    }

    /// <summary>
    /// スタッフ01
    /// </summary>
    public void OnMobScr01()
    {
        // The first talk sets ismobtalk. Later, holding the key ring hands it over and sets
        // iskeygive, so the towel arrives on the next back press. Otherwise the line depends on
        // whether the towel was already received.
        if (!ismobtalk)
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ03セリフ", 5);
            ismobtalk = true;
        }
        else if (item.item_state.Contains("item_keyring_u"))
        {
            iskeygive = true;
            ItemUse("item_keyring");
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ03セリフ", 14);
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            if (istowelget)
            {
                TextShow("ステージ03セリフ", 53);
            }
            else
            {
                TextShow("ステージ03セリフ", 12);
            }
        }
    }

    #endregion

    #region Scr4

    /// <summary>
    /// ホース
    /// </summary>
    public void OnHoseSt03()
    {
        // Opening the hose close-up always starts with the hose off.
        ishoseupst03 = true;
        ishoseon = false;
        up_hoseon.SetActive(false);
        up_hoseoff.SetActive(true);
        UpscreenShow("Up_Hose", "upscreen", true);
    }

    /// <summary>
    /// ホースを使う&鍵をタオルに替える
    /// </summary>
    public void OnUpHoseSt03()
    {
        // The first tap turns the water on. With water running, holding the dry towel swaps it for
        // the wet one and stops the sound while ishoseon stays true. Without the towel, the tap
        // turns the water off.
        if (!ishoseon)
        {
            AudioController.Play("water");
            ishoseon = true;
            up_hoseon.SetActive(ishoseon);
            up_hoseoff.SetActive(!ishoseon);
        }
        else if (item.item_state.Contains("item_towel1_u"))
        {
            AudioController.Stop("water");
            AudioController.Play("wash");
            ItemUse("item_towel1");
            ItemGet("item_towel2", true, false);
            UpscreenShow("item_towel2", "upscreen", false);
            TextShow("アイテムゲット時St03", 10);
        }
        else
        {
            AudioController.Stop("water");
            ishoseon = false;
            up_hoseon.SetActive(ishoseon);
            up_hoseoff.SetActive(!ishoseon);
        }
    }

    #endregion

    #region Scr5

    /// <summary>
    /// 看板
    /// </summary>
    public void OnUpFrankFrut()
    {
        UpscreenShow("Up_FrankFrutUp", "upscreen", true);
    }

    #endregion

    #region Scr6

    /// <summary>
    /// 汚れた看板
    /// </summary>
    public void OnBoardDirt()
    {
        // Requires the wet towel. Tools and input are locked while the dirt fades, and IBoardDirt
        // unlocks them after 1.5 s and removes the dirt objects.
        if (item.item_state.Contains("item_towel2_u"))
        {
            AudioController.Play("wipe");
            ItemUse("item_towel2");
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            dirt.PlayForward();
            StartCoroutine(IBoardDirt());
        }
    }

    IEnumerator IBoardDirt()
    {
        yield return new WaitForSeconds(1.5f);
        TextShow("ステージ03セリフ", 27);
        dirt.gameObject.SetActive(false);
        boarddirt.SetActive(false);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    /// <summary>
    /// バケツ
    /// </summary>
    public void OnbucketSt03()
    {
        // Reopening the bucket always shows the lid closed and the balloon hidden.
        isbuckopen = false;
        up_buckettop.SetActive(true);
        up_itemballoon.SetActive(false);
        UpscreenShow("Up_Bucket", "upscreen", true);
    }

    /// <summary>
    /// テンキー出して入力が正解で開く
    /// </summary>
    public void OnUpBucketTopSt03()
    {
        // Until the keypad is solved, tapping the lid opens the keypad. Afterwards each tap
        // toggles the lid, and the balloon is shown only if it has not been taken.
        if (!istenkey)
        {
            UpscreenShow("Up_BucketTenkey", "upscreen", true);
        }
        else if (!isbuckopen)
        {
            isbuckopen = true;
            up_buckettop.SetActive(false);
            if (!isballonget)
            {
                up_itemballoon.SetActive(true);
            }
        }
        else
        {
            isbuckopen = false;
            up_buckettop.SetActive(true);
            up_itemballoon.SetActive(false);
        }
    }

    /// <summary>
    /// Called by InputSt03 on the correct combination; tools and input stay locked until
    /// ITenkeyAfter finishes.
    /// </summary>
    public void TenkeyAfter()
    {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(ITenkeyAfter());
    }

    IEnumerator ITenkeyAfter()
    {
        // The delays are 0.8 s, then back to the bucket, 0.8 s, then the lid opens, and 0.5 s
        // before input returns. istenkey is set last, so later lid taps toggle the lid instead of
        // reopening the keypad.
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.8f);
        AudioController.Play("open");
        up_buckettop.SetActive(false);
        up_itemballoon.SetActive(true);
        isbuckopen = true;
        yield return new WaitForSeconds(0.5f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        istenkey = true;
    }

    /// <summary>
    /// ボール風船取得
    /// </summary>
    public void OnItemBalloon()
    {
        // The balloon can be taken only once, after the keypad is solved. Taking it also shows
        // manobj.
        if (istenkey && !isballonget)
        {
            isballonget = true;
            ItemGet("item_balloon");
            up_itemballoon.SetActive(false);
            manobj.SetActive(true);
            //アイテム画面表示
            UpscreenShow("item_balloon", "upscreen", false);
            TextShow("アイテムゲット時St03", 4);
        }
    }

    #endregion

    #region Scr7

    /// <summary>
    /// 風船割りキリ装備
    /// </summary>
    public void OnUpItemBalloon()
    {
        // Requires the toothpick, and consumes both it and the balloon to give the ball.
        if (item.item_state.Contains("item_toothpick_u"))
        {
            AudioController.Play("shoot");
            ItemUse("item_balloon");
            ItemUse("item_toothpick");
            ItemGet("item_ball", true, false);
            UpscreenClose(false);
            UpscreenShow("item_ball", "upscreen", false);
            TextShow("アイテムゲット時St03", 6);
        }
    }

    /// <summary>
    /// 泡マスクを乗せるフック
    /// </summary>
    public void OnClearMask()
    {
        // Throwing the ball locks all three tool groups and screen.blocker. The mask tween starts
        // 1.2 s later, and BallAnimaFinished sets ismaskget so the following back presses run the
        // ending.
        if (item.item_state.Contains("item_ball_u"))
        {
            AudioController.Play("swish");
            ItemUse("item_ball");
            superballanima.gameObject.SetActive(true);
            superballanima.Play("move");
            ui.tool.top.obj.SetActive(false);
            ui.tool.move.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            screen.blocker.SetActive(true);
            StartCoroutine(IMaskFall());
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ03セリフ", 42);
        }
    }

    IEnumerator IMaskFall()
    {
        yield return new WaitForSeconds(1.2f);
        clearmask.PlayForward();
    }

    public void BallAnimaFinished()
    {
        clearmask.gameObject.SetActive(false);
        UpscreenShow("Up_ClearMask", "upscreen", true);
        TextShow("ステージ03セリフ", 44);
        ismaskget = true;
    }

    #endregion

    #region Scr8

    /// <summary>
    /// スペードクリック
    /// </summary>
    public void OnCollection02()
    {
        //金魚を釣っていたら
        if (isfishout)
        {
            up_collec02.SetActive(false);
            UpscreenShow("Up_Collection02", "upscreen", true);
            iscolle02 = true;
            iswaterup = false;
            //上画面アイテムテキスト
            TextShow("アイテムゲット時St03", 12);
            //本体保存
            PlayerPrefs.SetString("男面02", "Get");
        }
    }

    /// <summary>
    /// Fixed dialogue lines with no state change.
    /// </summary>
    public void OnKids()
    {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ03セリフ", 29);
    }

    public void OnSpeaker()
    {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ03セリフ", 51);
    }
    #endregion

    #endregion
}
