/*
 * Runs the event chain for one stage: tap handlers set private flags and open up-screen views, and
 * BackBtnAction, run when the player closes a view, reads those flags and fires whichever
 * follow-up is pending. Cooking is handed to TakoyakiSt04, which is primed by PickWash and reports
 * back through TakoyakiOk. Code entry is handed to SpeakerSt04, which reports back through
 * SpeakerAfter. Timed coroutines hide the tool UI and raise blockers during transitions, then
 * restore them and set the flag that the next close consumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager04 : GameManager
{
    public GameObject backpick;
    public GameObject girlstart;
    public GameObject girlpick;
    public GameObject up_itemsandpick;
    public GameObject up_hoseon;
    public GameObject up_hoseoff;
    public GameObject flagdirt;
    public GameObject up_itembowl;
    public GameObject up_takoyakiscrew;
    public GameObject up_takoyakiplate;
    public GameObject up_takopick;
    public GameObject up_bucketcol;
    public GameObject up_fishcol;
    public GameObject up_flagdirt;

    /// <summary>
    /// Tweens played forward at two story points: takoman when the driver is handed over, kids when
    /// the clear sequence starts.
    /// </summary>
    public TweenAlpha takoman;
    public TweenAlpha kids;

    public TakoyakiSt04 takost04;
    
    /// <summary>
    /// Progress flags start false. Most are set by a tap handler or coroutine and read later in
    /// BackBtnAction, so the order in which views are opened and closed decides when each follow-up
    /// runs.
    /// </summary>
    bool ishoseon;
    bool isscrewout;
    bool isplateout;
    bool ismantakogive;
    bool isstartgirl;
    bool isgirlpick;
    bool ishoseupst04;
    bool isdriveerget;
    bool istakook;
    bool ispickgive;
    bool isclear;
    bool iskidstalk;
    bool istakomantalk;
    bool isspeaker;

    protected override IEnumerator Start()
    {
        // Runs the base start coroutine to completion before this stage enables its tools, plays
        // audio and shows its intro text.
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);
        yield return new WaitForSeconds(0.01f);
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ04セリフ",0);
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }

    protected override void StageUpdate()
    {
        
    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        // Beyond the base handling, this override only logs the name of the tapped 2D object.
        // Stage interactions go through the public On* handlers.
        base.Gimmic(obj3d,obj2d);
        string str = string.Empty;
        string str2 = string.Empty;
        if(obj3d != null) { str = obj3d.name; }
        if(obj2d != null) 
        { 
            str2 = obj2d.name; 
            Debug.Log(str2);
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    public override void BackBtnAction()
    {
        // The checks below run in order after the base back action, and more than one can fire on
        // the same close.
        base.BackBtnAction();
        // Fires once. After OnTakoyakiBoy has taken the takoyaki, the next close gives the driver
        // and starts the takoman tween. isdriveerget blocks a repeat and unlocks OnSpeakerMachine.
        if (ismantakogive && !isdriveerget)
        {
            ItemGet("item_driver");
            UpscreenShow("item_driver","upscreen");
            TextShow("アイテムゲット時St04",6);
            isdriveerget = true;
            takoman.PlayForward();
        }
        // Set at the end of ITakoyakiOk. The next close swaps the starting girl for the pick girl,
        // enables the bucket and fish colliders and hides the flag dirt. The move tool stays off
        // and the screen blocker stays on until ITakoPickGive lowers it.
        if (istakook)
        {
            UpscreenClose();
            ui.tool.move.obj.SetActive(false);
            screen.blocker.SetActive(true);
            girlstart.SetActive(false);
            girlpick.SetActive(true);
            up_bucketcol.SetActive(true);
            up_fishcol.SetActive(true);
            flagdirt.SetActive(false);
            up_flagdirt.SetActive(false);
            istakook = false;
        }
        // Set by PickGirlFinish. The flag is cleared before the coroutine starts, so a second
        // close during its 0.5 s wait cannot start it again.
        if(ispickgive)
        {
            ispickgive = false;
            UpscreenShow("item_takoyaki","upscreen",true);
            ui.tool.action.obj.SetActive(false);
            StartCoroutine(ITakoPickGive());
        }
        // Two-step ending. The first close after ISpeakerAfter plays the kids tween and the
        // closing line and sets isclear. Every later close takes the else branch and starts
        // StageClear.
        if(isspeaker && !isclear)
        {
            kids.PlayForward();
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ04セリフ",60);
            isclear = true;
        }
        else if(isclear)
        {
            StartCoroutine(StageClear());
        }
        // Keeps the water sound tied to the hose view. If Up_Hose is no longer among the open
        // up-screens, the loop stops and the flag clears. If Up_Hose is still open and the water
        // is on, the sound is played again.
        if(ishoseupst04 && !up_screen.now_up.Contains("Up_Hose"))
        {
            ishoseupst04 = false;
            AudioController.Stop("water");
        }
        else if(ishoseupst04 && ishoseon)
        {
            AudioController.Play("water");
        }
    }

    /// <summary>
    /// Waits 0.5 s, then removes the pick, re-enables the action tool and the screen blocker path,
    /// and sets isgirlpick, which unlocks OnUpBucketSt04.
    /// </summary>
    IEnumerator ITakoPickGive()
    {
        yield return new WaitForSeconds(0.5f);
        up_takopick.SetActive(false);
        TextShow("ステージ04セリフ",44);
        ui.tool.action.obj.SetActive(true);
        screen.blocker.SetActive(false);
        isgirlpick = true;
    }

    public void TakomanFinish()
    {
        takoman.gameObject.SetActive(false);
    }

    public void PickGirlFinish()
    {
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ04セリフ",36);
        ispickgive = true;
    }

    public void OnItemSandPick()
    {
        ItemGet("item_pick_sand");
        up_itemsandpick.SetActive(false);
        backpick.SetActive(false);
        UpscreenShow("item_pick_sand","upscreen");
        TextShow("アイテムゲット時St04",0);
    }

    /// <summary>
    /// Entering the hose view always resets it to the off state, so the water starts only through
    /// OnUpHoseSt04.
    /// </summary>
    public void OnHoseSt04()
    {
        ishoseupst04 = true;
        ishoseon = false;
        up_hoseon.SetActive(false);
        up_hoseoff.SetActive(true);
        UpscreenShow("Up_Hose","upscreen",true);
    }

    /// <summary>
    /// First tap turns the water on. While it is on, a tap with the sandy pick selected washes it
    /// instead of turning the water off. The wash branch leaves ishoseon true.
    /// </summary>
    public void OnUpHoseSt04()
    {
        if(!ishoseon)
        {
            AudioController.Play("water");
            ishoseon = true;
            up_hoseon.SetActive(ishoseon);
            up_hoseoff.SetActive(!ishoseon);
        }
        else
        {
            if(item.item_state.Contains("item_pick_sand_u"))
            {
                AudioController.Stop("water");
                AudioController.Play("wash");
                // Tells the cooking component the pick is washed. TakoyakiSt04.OnTako refuses to
                // start cooking until this call has been made.
                takost04.PickWash();
                ItemUse("item_pick_sand");
                ItemGet("item_pick", true, false);
                UpscreenShow("item_pick","upscreen");
                TextShow("アイテムゲット時St04",2);
            }
            else
            {
                AudioController.Stop("water");
                ishoseon = false;
                up_hoseon.SetActive(ishoseon);
                up_hoseoff.SetActive(!ishoseon);
            }
        }
    }

    public void OnItemBowl()
    {
        ItemGet("item_takoyaki_bowl");
        up_itembowl.SetActive(false);
        UpscreenShow("item_takoyaki_bowl","upscreen");
        TextShow("アイテムゲット時St04",4);
    }

    public void OnUpTakoyakiRecipe()
    {
        UpscreenShow("Up_TakoyakiRecipe","upscreen",true);
    }

    public void OnTakoyakiAreaSt04()
    {
        // The plate stays hidden after it has been lifted out in OnUpTakoyakiPlate, so reopening
        // the area shows it gone.
        up_takoyakiplate.SetActive(!isplateout);
        UpscreenShow("Up_TakoyakiPlate","upscreen",true);
    }

    public void OnUpTakoyakiPlate()
    {
        // The selected driver is checked first, so it is used even after the screw is out. With
        // the screw out, the first tap lifts the plate and later taps open the underside view.
        // Before that, the tap resets TakoyakiSt04 and opens the cooking frame.
        if(item.item_state.Contains("item_driver_u"))
        {
            ItemUse("item_driver");
            AudioController.Play("gata");
            up_takoyakiscrew.SetActive(false);
            isscrewout = true;
        }
        else if(isscrewout)
        {
            if(!isplateout)
            {
                up_takoyakiplate.SetActive(false);
                isplateout = true;
            }
            else
            {
                UpscreenShow("Up_TakoyakiPlateUnder","upscreen",true);
            }
        }
        else
        {
            takost04.OnInit();
            UpscreenShow("Up_TakoyakiFrame","upscreen",true);
        }
    }

    /// <summary>
    /// Called from TakoyakiSt04.TakoCheck when all four balls were picked in the good window. It
    /// consumes the pick and the bowl and locks input while ITakoyakiOk runs.
    /// </summary>
    public void TakoyakiOk()
    {
        ItemUse("item_pick");
        ItemUse("item_takoyaki_bowl");
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(ITakoyakiOk());
    }

    /// <summary>
    /// After 0.8 s the takoyaki is granted and the finished balls are cleared. After 0.3 s more the
    /// UI is unlocked and istakook is set, 1.1 s in total.
    /// </summary>
    IEnumerator ITakoyakiOk()
    {
        yield return new WaitForSeconds(0.8f);
        ItemGet("item_takoyaki");
        UpscreenShow("item_takoyaki","upscreen");
        TextShow("ステージ04セリフ",33);
        takost04.OkAfter();
        yield return new WaitForSeconds(0.3f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        istakook = true;
    }

    public void OnTakoyakiBoy()
    {
        // The first tap only shows the intro line. Later taps with the takoyaki selected hand it
        // over and set ismantakogive for the driver handover on the next close. Without it, a
        // reminder line is shown.
        if(!istakomantalk)
        {
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ04セリフ",21);
            istakomantalk = true;
        }
        else
        {
            if(item.item_state.Contains("item_takoyaki_u"))
            {
                ItemUse("item_takoyaki");
                UpscreenShow("Up_Text","upscreen");
                TextShow("ステージ04セリフ",48);
                ismantakogive = true;
            }
            else
            {
                UpscreenShow("Up_Text","upscreen");
                TextShow("ステージ04セリフ",29);
            }
        }
    }

    public void OnSpeakerMachine()
    {
        // The speaker keypad stays locked until the driver has been received.
        if(isdriveerget)
        {
            UpscreenShow("Up_SpeakerTenkey","upscreen",true);
        }
    }

    public void OnKids()
    {
        // The kids and the starting girl each show one line on the first tap and another line on
        // every later tap.
        if(!iskidstalk)
        {
            iskidstalk = true;
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ04セリフ",12);
        }
        else
        {
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ04セリフ",17);
        }
    }

    public void OnGirlStart()
    {
        if(!isstartgirl)
        {
            isstartgirl = true;
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ04セリフ",3);
        }
        else
        {
            UpscreenShow("Up_Text","upscreen");
            TextShow("ステージ04セリフ",9);
        }
    }

    public void OnGirlPick()
    {
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ04セリフ",46);
    }

    /// <summary>
    /// Called by SpeakerSt04 once the code matches. It locks the tools and the up-screen blocker
    /// before the timed sequence runs.
    /// </summary>
    public void SpeakerAfter()
    {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(ISpeakerAfter());
    }

    /// <summary>
    /// Timeline: 0.8 s, close the view and hide the move tool; 0.2 s, speaker sound and text; 0.1
    /// s, speaker sound again. isspeaker then lets the next close start the ending.
    /// </summary>
    IEnumerator ISpeakerAfter()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenClose();
        ui.tool.move.obj.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        AudioController.Play("speaker");
        UpscreenShow("Up_Text","upscreen");
        TextShow("ステージ04セリフ",56);
        yield return new WaitForSeconds(0.1f);
        AudioController.Play("speaker");
        isspeaker = true;
    }

    public void OnUpBucketSt04()
    {
        // The bucket responds only after ITakoPickGive has set isgirlpick.
        if(isgirlpick)
        {
            OnUpBucket();
        }
    }
}
