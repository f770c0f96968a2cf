/*
 * Runs the second stage's puzzle chain, in which bool flags gate each step. The player picks up a
 * stick and a raised candy, trades the candy for a lever, and fits the lever into the cotton candy
 * machine. The player then switches the machine on, feeds it candy, and drags the stick until the
 * floss reaches full size. The result is handed over, and the ending plays on the back button.
 * Item ownership is checked by looking for an item name with a "_u" suffix in item.item_state.
 * Input is locked around timed steps through up_screen.blocker and the tool bar objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Manager02 : GameManager
{
    public GameObject up_itemstick;
    public GameObject up_itemcandy;
    public GameObject up_machineoff;
    public GameObject up_machineon;
    public GameObject up_candyincol;
    public GameObject up_cottonmoya;
    public List<TweenPosition> candys;
    public TweenAlpha cottongirl01;
    public TweenAlpha cottongirl02;
    public List<GameObject> candysizes;
    public SpriteRenderer candystick;

    /// <summary>
    /// Parallel to candys by index: true means that candy's tween has been played forward.
    /// OnItemCandy accepts only index 1 while raised.
    /// </summary>
    List<bool> candyups = new List<bool> { false, false, false, false, };//トッピング選択管理
    bool isleverset = false;//レバーインセットフラグ
    bool isswitch = false;//誤作動スイッチ
    bool iscandy = false;//エサを投入したフラグ
    bool isclear = false;//ステージクリアフラグ
    bool isgirltalk = false;//女子初期会話フラグ
    bool iscottonup = false;//綿菓子ふかし機アップフラグ
    bool iscandygive = false;//綿飴渡し完了フラグ
    bool ismaintalk = false;//正ヒロイン会話済フラグ
    bool iscandytap = false;//棒タップフラグ
    bool iswavefirst = false;//波初回フラグ
    bool iscotton = false;//綿飴取得済フラグ

    protected override IEnumerator Start()
    {
        // Waits for the base start-up to finish before enabling tools. The short delay comes
        // before the opening text is shown.
        yield return StartCoroutine(base.Start());
        //タップツールON
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        //初期テキスト
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ02セリフ", 0);
        //BGM再生
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }

    protected override void StageUpdate()
    {
        // While the candy is fed, the stick is held and no cotton candy has been taken yet, the
        // stick sprite follows the pointer every frame. The screen point is converted with a fixed
        // z of -2.
        if (iscandy && iscandytap && !iscotton)//棒をタッチ中なら
        {
            Vector3 worldPos = main_camera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -2));
            candystick.transform.position = worldPos;
        }
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        // The names of the tapped objects are read, and only the 2D name is logged; this stage
        // adds no branch on them.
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
        // This stage has no screen-specific behaviour, so every screen number falls to default.
        switch (screen_num)
        {
            default:
                break;
        }
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // Two-step ending. The first back press after the cotton candy is given fades in both
        // characters, shows the closing text and sets isclear. Because of the else-if, only a
        // later press reaches StageClear.
        if (iscandygive && !isclear)
        {
            //クリム＆つか先アップ
            cottongirl01.PlayForward();
            cottongirl02.PlayForward();
            //全体画面アップ
            UpscreenShow("Up_text", "upscreen", false);
            TextShow("ステージ02セリフ", 26);
            isclear = true;
        }
        else if (isclear)//全体アップのテキスト送り完了でクリア
        {
            StartCoroutine(StageClear());
        }
        //綿菓子機のアップを閉じたら機械音を止める
        if (iscottonup)
        {
            iscottonup = false;
            AudioController.Stop("machine");
        }
    }

    #region オブジェクト選択

    #region Scr2

    /// <summary>
    /// 棒入手
    /// </summary>
    public void OnItemStick()
    {
        ItemGet("item_stick");
        up_itemstick.SetActive(false);
        //アイテム画面表示
        UpscreenShow("item_stick", "upscreen", false);
        TextShow("アイテムゲット時St02", 4);
    }

    /// <summary>
    /// 味の違う飴管理から出る
    /// </summary>
    public void OnCandyAreaSt02()
    {
        // Rewinds any raised candy and clears its flag, so the area always reopens with every
        // candy lowered.
        for (int i = 0; i < candys.Count; i++)
        {
            if (candyups[i])
            {
                candys[i].ResetToBeginning();
                candyups[i] = false;
            }
        }
        UpscreenShow("Up_AppleCandyArea", "upscreen", true);
    }

    /// <summary>
    /// 飴入手
    /// </summary>
    public void OnItemCandy()
    {
        // Only the second candy can be picked up, and only while it is raised.
        if (candyups[1])
        {
            ItemGet("item_candy1");
            up_itemcandy.SetActive(false);
            //アイテム画面表示
            UpscreenShow("item_candy1", "upscreen", false);
            TextShow("アイテムゲット時St02", 0);
        }
    }

    #endregion

    #region Scr3

    /// <summary>
    /// フレームアップ
    /// </summary>
    /// <param name="num"></param>
    public void OnUpCandyArea(int num)
    {
        //ボタンを押されたら
        if (!candyups[num])
        {
            AudioController.Play("swish");
            candyups[num] = true;
            candys[num].PlayForward();
            up_screen.blocker.SetActive(true);
        }
        else
        {
            candyups[num] = false;
            candys[num].PlayReverse();
            up_screen.blocker.SetActive(true);
        }
    }

    public void CandyTweenFinish()
    {
        up_screen.blocker.SetActive(false);
    }

    /// <summary>
    /// 飴二つで交換
    /// </summary>
    public void OnUpItemCandy()
    {
        AudioController.Play("ton");
        // Trades the first candy for the second candy plus the lever in one step, then replaces
        // the open close-up with the lever's item screen.
        ItemUse("item_candy1");
        ItemGet("item_candy2", false, false);
        ItemGet("item_lever", true, false);
        UpscreenClose(true);
        //アイテム取得表示
        UpscreenShow("item_lever", "upscreen", false);
        TextShow("アイテムゲット時St02", 2);
    }

    #endregion

    #region Scr4

    /// <summary>
    /// 落ちてる綿菓子機
    /// </summary>
    public void OnUpCottonMachine()
    {
        // First phase: a tap while holding the lever installs it; without the lever a hint line is
        // shown. After isleverset, a tap flips the switch instead, which locks the tools and the
        // blocker while ICottonSwitch runs.
        if (!isleverset)
        {
            if (item.item_state.Contains("item_lever_u"))
            {
                ItemUse("item_lever");
                up_machineoff.SetActive(true);
                isleverset = true;
            }
            else
            {
                TextShow("ステージ02セリフ", 19);
            }
        }
        else
        {
            AudioController.Play("ton");
            up_machineoff.SetActive(false);
            up_machineon.SetActive(true);
            isswitch = true;
            ui.tool.action.obj.SetActive(false);
            ui.tool.top.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(ICottonSwitch());
        }
    }

    IEnumerator ICottonSwitch()
    {
        // After 0.8 s it moves to the machine interior and then restores the tools and input that
        // OnUpCottonMachine locked.
        yield return new WaitForSeconds(0.8f);
        CottonUpChange();
        ui.tool.action.obj.SetActive(true);
        ui.tool.top.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    void CottonUpChange()
    {
        UpscreenClose(false);
        UpscreenShow("Up_CottonMachineIn", "upscreen", true);
        AudioController.Play("machine");
        // Setting this makes the next BackBtnAction stop the machine sound.
        iscottonup = true;
    }

    /// <summary>
    /// 回し始めた綿菓子機
    /// </summary>
    public void OnCottonMachineSt02()
    {
        // Before the switch is on, the switch close-up opens. Afterwards the interior opens, and
        // the sound restarts only if the cotton candy has not been taken yet.
        if (!isswitch)
        {
            UpscreenShow("Up_CottonSwitch", "upscreen", true);
        }
        else
        {
            if (!iscotton)//綿菓子を取得済みなら音を止められない
            {
                iscottonup = true;
                AudioController.Play("machine");
            }
            UpscreenShow("Up_CottonMachineIn", "upscreen", true);
        }
    }

    /// <summary>
    /// 材料投入
    /// </summary>
    public void OnUpCottonCandyIn()
    {
        // Requires the traded candy. Feeding it hides the drop collider, shows the floss and sets
        // iscandy, which allows the stick to be dragged.
        if (item.item_state.Contains("item_candy2_u"))
        {
            AudioController.Play("ball");
            ItemUse("item_candy2");
            //餌投入
            up_cottonmoya.SetActive(true);
            up_candyincol.SetActive(false);
            iscandy = true;
        }
        else
        {
            TextShow("ステージ02セリフ", 21);
        }
    }

    #endregion

    #region Scr5

    /// <summary>
    /// 棒を押してタッチスタート
    /// </summary>
    public void OnMachineStick()
    {
        //棒選択
        if (iscandy && !iscotton && item.item_state.Contains("item_stick_u"))
        {
            iscandytap = true;
            candystick.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 棒から指を離すとタッチ終了
    /// </summary>
    public void ReleaseMachineStick()
    {
        // Ends the drag; StageUpdate stops moving the stick because iscandytap is false.
        candystick.gameObject.SetActive(false);
        iscandytap = false;
    }

    /// <summary>
    /// 圧縮具合で綿飴獲得
    /// </summary>
    /// <param name="size"></param>
    public void CandySizeChange(int size)
    {
        // size is a 1-based index into candysizes. Size 1 only turns on the first stage. Sizes 2
        // and 3 first hide the first two stages and then show their own. At size 3 the drag ends,
        // the stick is kept visible and ICottonGet starts.
        if (size == 1)
        {
            candysizes[size - 1].SetActive(true);
        }
        else
        {
            candysizes[0].SetActive(false);
            candysizes[1].SetActive(false);
            candysizes[size - 1].SetActive(true);
            if (size == 3)//取得完了になったら
            {
                iscandytap = false;
                candystick.gameObject.SetActive(true);
                StartCoroutine(ICottonGet());
            }
        }
    }

    IEnumerator ICottonGet()
    {
        // After 0.8 s the stick is exchanged for the cotton candy. Setting iscotton stops the
        // pointer tracking, blocks new drags and prevents the machine sound from restarting.
        yield return new WaitForSeconds(0.8f);
        AudioController.Stop("machine");
        ItemUse("item_stick");
        ItemGet("item_cottoncandy");
        candystick.gameObject.SetActive(false);
        //アイテム取得表示
        UpscreenShow("item_cottoncandy", "upscreen", false);
        up_cottonmoya.SetActive(false);
        TextShow("アイテムゲット時St02", 6);
        //綿飴を取得しましたフラグON
        iscotton = true;
    }

    #endregion

    #region Scr6

    /// <summary>
    /// クリムゾン
    /// </summary>
    public void OnScr03MoveSt02()
    {
        // The first talk plays the intro and sets isgirltalk. Later talks hand over the cotton
        // candy if it is held, setting iscandygive so the next back press starts the ending;
        // otherwise a reminder line is shown.
        if (!isgirltalk)
        {
            //全体画面アップ
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ02セリフ", 13);
            isgirltalk = true;
        }
        //綿飴を持った状態で話しかけると渡す
        else if (item.item_state.Contains("item_cottoncandy_u"))
        {
            ItemUse("item_cottoncandy");
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ02セリフ", 23);
            iscandygive = true;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ02セリフ", 17);
        }
    }

    /// <summary>
    /// つか先
    /// </summary>
    public void OnMainGirlSt02()
    {
        // The first talk shows one line and later talks show another.
        if (!ismaintalk)
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ02セリフ", 7);
            ismaintalk = true;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ02セリフ", 10);
        }
    }

    /// <summary>
    /// 的まわりの波エフェクト
    /// </summary>
    public void OnWaveSt02()
    {
        // The base wave effect runs on every tap, and the text appears only on the first tap.
        OnWave();
        if (!iswavefirst)
        {
            iswavefirst = true;
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ02セリフ", 5);
        }
    }

    #endregion

    #endregion
}
