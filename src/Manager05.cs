/*
 * Runs the event flow for one stage: handlers record progress in flags and in the mancnt counter,
 * and LocationEvent and BackBtnAction act on them when the player moves or closes a view. Talking
 * to the man leads to the cork. The cork enables a shot in ShootSt05 that wins the rc item. The
 * battery goes into the controller, the bracelet lights the stand, and a timed rc sequence then
 * yields the clear mask. After a win, a second collectible target is offered only while its
 * PlayerPrefs key is absent, and winning it writes that key so later sessions skip it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager05 : GameManager
{
    public GameObject itembattery;
    public GameObject manobj;
    public GameObject mandrummove;
    public GameObject drumman;

    public GameObject up_itembattery;
    public GameObject up_itemblecelet;
    public GameObject up_standlight;
    public GameObject up_remoconcase;
    public GameObject up_batteryuse;
    public GameObject up_corkshoot;
    public GameObject up_standrc;
    public GameObject up_clearmask;
    public GameObject up_bleceobj;
    public GameObject up_collec;

    /// <summary>
    /// Shooting component that is reinitialised before every visit to the shooting view and again
    /// when the collectible target is offered.
    /// </summary>
    public ShootSt05 shoot;
    public TweenPosition backrc;
    public TweenRotation wheel01;
    public TweenRotation wheel02;
    public TweenRotation wheel03;
    public TweenRotation wheel04;
    public Animator prizeget;

    /// <summary>
    /// OnMan raises mancnt from 0 to 1. The cork is granted only while it is exactly 1, after which
    /// it becomes 2. Each arrival at screen 4 after the talk adds one more.
    /// </summary>
    int mancnt;
    bool ismantalk;
    bool isstandlight;
    bool ismanmove;
    bool iscorkget;
    bool isshootok;
    bool isremoconcase;
    bool isbattery;
    bool isclear;
    bool ismaskget;
    bool iscollecok;
    bool iscollecget;

    protected override IEnumerator Start()
    {
        // Runs the base start coroutine to completion before enabling tools, showing the intro
        // text and starting audio.
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ05セリフ",0);
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }

    protected override void StageUpdate()
    {
        
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d,obj2d);
        string str = string.Empty;
        string str2 = string.Empty;
        if(obj3d != null) { str = obj3d.name; }
        if(obj2d != null) { str2 = obj2d.name; }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
        // Each arrival at screen 4 after the talk swaps the man for the drum version and sets
        // ismanmove, which unlocks OnBenchSt05.
        if(screen_num == 4 && ismantalk)
        {
            manobj.SetActive(false);
            mandrummove.SetActive(true);
            drumman.SetActive(true);
            mancnt ++;
            ismanmove = true;
        }
    }

    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // Grants the cork on the close that follows the first talk. Incrementing to 2 stops a
        // repeat.
        if(mancnt == 1)
        {
            ItemGet("item_cork");
            UpscreenShow("item_cork","upscreen");
            TextShow("アイテムゲット時St05",0);
            iscorkget = true;
            mancnt ++;
        }
        // Two-step ending. The first close after the mask is found shows the final line. Later
        // closes first close the open up-screens with the true flag, then start StageClear.
        if(ismaskget && !isclear)
        {
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ05セリフ",37);
            isclear = true;
        }
        else if(isclear)
        {
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }
    }

    public void OnBenchSt05()
    {
        if(ismanmove)
        {
            UpscreenShow("Up_Bench","upscreen",true);
        }
    }

    public void OnItemBattery()
    {
        ItemGet("item_battery");
        itembattery.SetActive(false);
        up_itembattery.SetActive(false);
        UpscreenShow("item_battery","upscreen");
        TextShow("アイテムゲット時St05",2);
    }

    public void OnItemBlecelet()
    {
        ItemGet("item_bracelet");
        up_itemblecelet.SetActive(false);
        UpscreenShow("item_bracelet","upscreen");
        TextShow("アイテムゲット時St05",4);
    }

    public void OnMan()
    {
        if(!ismantalk)
        {
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ05セリフ",5);
            ismantalk = true;
            mancnt ++;
        }
        else
        {
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ05セリフ",16);
        }
    }

    public void OnDrumManSt05()
    {
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ05セリフ",18);
    }

    public void OnShootAreaSt05()
    {
        // The cork graphic appears only once the cork has been granted. The shooter is
        // reinitialised on every entry.
        if(iscorkget)
        {
            up_corkshoot.SetActive(true);
        }
        shoot.ShootInit();
        UpscreenShow("Up_Shooting","upscreen",true);
    }

    public void ShootAfter()
    {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(IShootAfter());
    }

    /// <summary>
    /// Waits 0.3 s, plays the prize fall animation, and after 1.5 s more removes the prize and
    /// grants the rc item.
    /// </summary>
    IEnumerator IShootAfter()
    {
        yield return new WaitForSeconds(0.3f);
        prizeget.Play("fall");
        yield return new WaitForSeconds(1.5f);
        prizeget.gameObject.SetActive(false);
        ItemGet("item_rc");
        UpscreenShow("item_rc","upscreen");
        TextShow("ステージ05セリフ",24);
        // The collectible is offered only while its PlayerPrefs key is missing. In that case the
        // shooter is re-armed, the collectible target is shown and the cork graphic is hidden.
        if(!PlayerPrefs.HasKey("男面03"))
        {
            shoot.ShootInit();
            up_collec.SetActive(true);
            up_corkshoot.SetActive(false);
        }
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    public void ShootMiss()
    {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(IShootMiss());
    }

    /// <summary>
    /// After 0.8 s the shooting view is closed and the miss line is shown before input is restored.
    /// </summary>
    IEnumerator IShootMiss()
    {
        yield return new WaitForSeconds(0.8f);
        ShootMissBackChange();
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    void ShootMissBackChange()
    {
        UpscreenClose();
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ05セリフ",22);
    }

    public void OnUpItemRemocon()
    {
        // The controller view only opens until the battery is fitted, and each opening starts with
        // the case closed.
        if(!isbattery)
        {
            UpscreenClose();
            isremoconcase = false;
            up_remoconcase.SetActive(true);
            UpscreenShow("Up_Controller","upscreen",true);
        }
    }

    /// <summary>
    /// The first tap opens the case. With the case open, a selected battery is fitted and isbattery
    /// is set. Otherwise the tap closes the case again.
    /// </summary>
    public void OnRemoconBack()
    {
        if(!isremoconcase)
        {
            AudioController.Play("swish");
            isremoconcase = true;
            up_remoconcase.SetActive(false);
        }
        else
        {
            if(item.item_state.Contains("item_battery_u"))
            {
                AudioController.Play("ton");
                ItemUse("item_battery");
                up_batteryuse.SetActive(true);
                isbattery = true;
                TextShow("ステージ05セリフ",26);
            }
            else
            {
                AudioController.Play("swish");
                isremoconcase = false;
                up_remoconcase.SetActive(true);
            }
        }
    }

    public void OnStandBottomSt05()
    {
        UpscreenShow("Up_StandBottom","upscreen",true);
        // The line shown depends on whether the stand is lit yet.
        if(!isstandlight) { TextShow("ステージ05セリフ",28); }
        else { TextShow("ステージ05セリフ",31); }
    }

    public void OnUpStandBottom()
    {
        // Before the stand is lit, only a selected bracelet does anything. After it is lit, the rc
        // is placed only if the battery is already fitted.
        if(!isstandlight)
        {
            if(item.item_state.Contains("item_bracelet_u"))
            {
                ItemUse("item_bracelet");
                up_standlight.SetActive(true);
                isstandlight = true;
                TextShow("ステージ05セリフ",31);
            }
        }
        else
        {
            if(isbattery && item.item_state.Contains("item_rc"))
            {
                ItemUse("item_rc");
                up_standrc.SetActive(true);
                ui.tool.top.obj.SetActive(false);
                ui.tool.action.obj.SetActive(false);
                up_screen.blocker.SetActive(true);
                StartCoroutine(IRcMove());
            }
        }
    }

    /// <summary>
    /// Timeline: 0.8 s, rc sound and front rc with two wheels; 3.5 s, swap to the returning rc and
    /// the other wheels; 1.5 s, parent the mask to backrc so it travels with it; 2 s, hide it, show
    /// the mask view and set ismaskget. Total 7.8 s.
    /// </summary>
    IEnumerator IRcMove()
    {
        yield return new WaitForSeconds(0.8f);
        AudioController.Play("rc");
        up_standrc.GetComponent<TweenPosition>().PlayForward();
        wheel01.PlayForward();
        wheel02.PlayForward();
        yield return new WaitForSeconds(3.5f);
        up_standrc.SetActive(false);
        up_bleceobj.SetActive(true);
        backrc.PlayForward();
        wheel03.PlayForward();
        wheel04.PlayForward();
        yield return new WaitForSeconds(1.5f);
        up_clearmask.transform.parent = backrc.gameObject.transform;
        yield return new WaitForSeconds(2);
        up_clearmask.SetActive(false);
        AudioController.Stop("rc");
        UpscreenShow("Up_ClearMaskSt05","upscreen");
        TextShow("ステージ05セリフ",35);
        ismaskget = true;
    }

    public void OnScr06St05()
    {
        UpscreenShow("Up_DoorSt06","upscreen",true);
        TextShow("ステージ05セリフ",43);
    }

    public void CollecShootOk()
    {
        iscollecok = true;
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(ICollecAfter());
    }

    /// <summary>
    /// After 0.3 s the collectible plays its fall animation, and after 1.5 s more it is removed.
    /// Writing the key stops the collectible from being offered again in IShootAfter.
    /// </summary>
    IEnumerator ICollecAfter()
    {
        yield return new WaitForSeconds(0.3f);
        up_collec.GetComponent<Animator>().Play("fall");
        yield return new WaitForSeconds(1.5f);
        up_collec.SetActive(false);
        UpscreenShow("Up_Collec03","upscreen",true);
        TextShow("ステージ05セリフ",46);
        PlayerPrefs.SetString("男面03", "Get");
        up_corkshoot.SetActive(false);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }
}
