/*
 * Runs one stage's puzzle chain on top of GameManager. Tap handlers check and set private progress
 * flags, grant or consume items, and open upper-screen panels. Several steps finish only in
 * BackBtnAction, which reads counters and flags set earlier when the player presses back. The drum
 * path runs OnItemDrumStick, OnDrumSt06 and DrumAfter, then the fan is granted on a later back
 * press. The lock path runs LockAfter, then one back press opens the door and the next one starts
 * StageClear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Manager06 : GameManager
{
    public GameObject up_itemspatula;
    public GameObject up_onboxtop;
    public GameObject up_boxtopout;
    public GameObject up_boxtopback;
    public GameObject up_itemdrumstick;
    public GameObject up_doorlock;

    /// <summary>
    /// Reset with DrumInit each time just before the Up_Drum panel is shown, from either OnDrumSt06
    /// or BackBtnAction.
    /// </summary>
    public DrumInputSt06 drum;
    /// <summary>
    /// Incremented by every OnGirl tap before the towel is held; BackBtnAction grants the towel
    /// only when it equals exactly 1.
    /// </summary>
    private int girlcnt;
    /// <summary>
    /// A value of 1 makes the next back press open the drum panel, and 2 makes it grant the fan;
    /// either case resets it to 0.
    /// </summary>
    private int drummancnt;
    private bool istowelget;
    private bool isboxopen;
    private bool istenkey;
    private bool isclear;
    private bool isgetstick;
    private bool isnori;
    private bool isdrumman;
    private bool isdrumok;
    private bool isstickdrum;

    /// <summary>
    /// base.Start is awaited first so that ui exists before its tool objects are enabled.
    /// </summary>
    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());

        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        UpscreenShow("Up_Text", "upscreen");
        TextShow("ステージ06セリフ", 0);

        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");

    }

    //なにかする場合は、ここに
    protected override void StageUpdate()
    {
    }

    /// <summary>
    /// ギミックの定義はここに記載する
    /// </summary>
    /// <param name="obj3d"></param>
    /// <param name="obj2d"></param>
    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);

        string obj3d_name = string.Empty;
        string obj2d_name = string.Empty;

        if (obj3d != null)
        {
            obj3d_name = obj3d.name;
        }

        if (obj2d != null)
        {
            obj2d_name = obj2d.name;
        }


    }

    //スワイプなどがクリアした際に、表示したい
    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    //テキストを触り、表示する場合はここに追加
    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();
        // Raising girlcnt to 2 after the grant keeps this block from running again on later back
        // presses.
        if (girlcnt == 1)
        {
            ItemGet("item_towel2");
            UpscreenShow("item_towel2");
            TextShow("アイテムゲット時St06", 0);
            istowelget = true;
            girlcnt++;  //一回だけ

        }
        // Both drum cases reset drummancnt to 0, so a single back press fires at most one of them.
        if (drummancnt == 1)
        {
            drummancnt = 0;
            drum.DrumInit();
            UpscreenShow("Up_Drum", "upscreen", true);
        }
        if (drummancnt == 2)
        {
            drummancnt = 0;
            ItemGet("item_fan");
            UpscreenShow("item_fan");
            TextShow("アイテムゲット時St06", 6);
        }

        // After LockAfter sets istenkey, the first back press sets isclear and unlocks the door.
        // The second back press takes the else branch and clears the stage.
        if (istenkey && !isclear)
        {
            isclear = true;
            StartCoroutine(ILockAfter());
        }
        else if (isclear)
        {
            UpscreenClose();
            StartCoroutine(StageClear());
        }
    }


    public void OnGirl()
    {
        if (!istowelget)
        {
            UpscreenShow("Up_Text");
            TextShow("ステージ06セリフ", 5);
            girlcnt++;
        }
        else
        {
            UpscreenShow("Up_Text");
            TextShow("ステージ06セリフ", 11);
        }
    }

    public void OnItemSpatula()
    {
        // The spatula is taken only while item_state holds the towel entry with the _u suffix; the
        // towel is consumed in exchange.
        if (item.item_state.Contains("item_towel2_u"))
        {
            ItemUse("item_towel2");
            ItemGet("item_spatula");
            up_itemspatula.SetActive(false);
            UpscreenShow("item_spatula");
            TextShow("アイテムゲット時St06", 2);
        }
        else
        {
            TextShow("ステージ06セリフ", 13);
        }
    }

    public void OnBenchSt06()
    {
        // Restores the closed-box view on every bench visit. The lid renderer is re-enabled
        // because OnOutBoxTop may have turned it off.
        isboxopen = false;
        up_onboxtop.SetActive(true);
        up_boxtopout.SetActive(false);
        up_boxtopout.GetComponent<SpriteRenderer>().enabled = true;
        up_boxtopback.SetActive(false);
        UpscreenShow("Up_Bench", "upscreen", true);
    }

    public void OnBenchBox()
    {
        // The spatula has to be used once, which sets isnori; only a later tap opens the box, and
        // only once per bench visit.
        if (!isnori)
        {
            if (item.item_state.Contains("item_spatula_u"))
            {
                AudioController.Play("pon");
                ItemUse("item_spatula");
                TextShow("ステージ06セリフ", 24);
                isnori = true;
            }
            else
            {
                TextShow("ステージ06セリフ", 22);
            }
        }
        else
        {
            if (!isboxopen)
            {
                AudioController.Play("pon");
                isboxopen = true;
                up_onboxtop.SetActive(false);
                up_boxtopout.SetActive(true);
            }
        }
    }

    public void OnOutBoxTop()
    {
        AudioController.Play("pon");
        // Toggles the back view and shows the removed lid only while the back view is hidden. For
        // example, when the back view becomes active, the lid sprite is disabled.
        up_boxtopback.SetActive(!up_boxtopback.activeSelf);
        up_boxtopout.GetComponent<SpriteRenderer>().enabled = !up_boxtopback.activeSelf;
    }

    public void OnItemDrumStick()
    {
        ItemGet("item_drumstick");
        up_itemdrumstick.SetActive(false);
        UpscreenShow("item_drumstick");
        TextShow("アイテムゲット時St06", 4);
        isgetstick = true;
    }

    public void OnDrumSt06()
    {
        // Without a stick, the first tap sets isdrumman. Later taps pick their line by whether the
        // drum has already been played.
        if (!isgetstick)
        {
            if (!isdrumman)
            {
                isdrumman = true;
                UpscreenShow("Up_Text");
                TextShow("ステージ06セリフ", 15);
            }
            else if (isdrumok)
            {
                UpscreenShow("Up_Text");
                TextShow("ステージ06セリフ", 44);
            }
            else
            {
                UpscreenShow("Up_Text");
                TextShow("ステージ06セリフ", 42);
            }
        }
        else
        {
            // The first tap with the stick sets drummancnt to 1, so closing the text opens the
            // drum. Later taps open the drum directly.
            if (!isdrumok) {
                if (!isstickdrum)
                {
                    drummancnt++;
                    UpscreenShow("Up_Text");
                    TextShow("ステージ06セリフ", 26);
                    isstickdrum = true;
                }
                else
                {
                    drum.DrumInit();
                    UpscreenShow("Up_Drum", "upscreen", true);
                }
            }
        }
    }

    public void DrumAfter()
    {
        ItemUse("item_drumstick");
        isgetstick = false;
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(IDrumAfter());
    }

    IEnumerator IDrumAfter()
    {

        yield return new WaitForSeconds(0.8f);
        // Setting drummancnt to 2 makes the next back press grant the fan.
        drummancnt = 2;

        DrumUpChange();
        TextShow("ステージ06セリフ", 31);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);

        isdrumok = true;

    }

    void DrumUpChange()
    {
        UpscreenClose(false);

        UpscreenShow("Up_Text");
    }


    public void OnScr07MoveSt06()
    {
        UpscreenShow("Up_DoorSt06", "upscreen", true);
    }
    public void OnUpDoorLockSt06()
    {
        UpscreenShow("Up_LockTenkeySt06", "upscreen", true);
    }

    /// <summary>
    /// This only records that the keypad is solved; the door is opened later from BackBtnAction.
    /// </summary>
    public void LockAfter()
    {
        AudioController.Play("open");
        TextShow("ステージ06セリフ", 35);
        istenkey = true;
    }

    IEnumerator ILockAfter()
    {
        ui.tool.top.obj.SetActive(false);
        up_screen.blocker.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        AudioController.Play("open");
        up_doorlock.SetActive(false);
        TextShow("ステージ06セリフ", 37);

    }
}
