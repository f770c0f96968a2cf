/*
 * Drives stage 09. Handlers show up-screens, give and use items and run timed reveal coroutines,
 * while BackBtnAction advances each story line one step per back press using boxcnt, girlcnt,
 * mancnt and several flags. The main puzzle fits masks A to D (numbers 0 to 3) into four wall
 * holes: maskflgs marks a filled hole, maskin holds the mask in it, and MaskAfter compares maskin
 * with maskans. When the InputSt09 combination matches, it calls InputAfter, and the box opens on
 * the next back press. Once isclear is set, the next back press picks the ending: TrueEnd when
 * ismaskgive is set, otherwise NormalEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Manager09 : GameManager {
    public GameObject maskd;            //仮面背景
    public GameObject indoorman;        //入り口の男
    public GameObject fesoutman;        //フェスの男

    public GameObject maskokback;       //仮面解除

    public GameObject up_girlmask;      //仮面
    public GameObject up_itemmaska;     //アイテム
    public GameObject up_itemmaskb;     //アイテム
    public GameObject up_boxtop;        //アイテム

    public GameObject up_girlmasks;     //少女
    public GameObject up_manmasks;      //中年

    public TweenAlpha masklight;        //白
    public TweenAlpha girlmasklight;    //少女
    public TweenAlpha girlmask;         //仮面
    public TweenAlpha manmasklight;     //白
    public TweenAlpha manmaskslight;    //中年
    public TweenAlpha manmask;          //仮面

    /// <summary>
    /// Hole 3 starts filled with mask D, and the first tap on it hands that mask to the player.
    /// </summary>
    List<bool> maskflgs = new List<bool> { false, false, false, true };     //仮面穴フラグ
    /// <summary>
    /// -1 means an empty hole; any other value indexes the masksNN lists.
    /// </summary>
    List<int> maskin = new List<int> { -1, -1, -1, 3 };                     //つけているもの
    /// <summary>
    /// Solved layout: hole 0 holds B, hole 1 holds D, hole 2 holds A and hole 3 holds C.
    /// </summary>
    List<int> maskans = new List<int> { 1, 3, 0, 2 };                       //正解

    /// <summary>
    /// masks01 to masks04 belong to holes 0 to 3, with one object per mask in each list, so
    /// masks02[1] shows mask B in hole 1.
    /// </summary>
    public List<GameObject> masks01 = new List<GameObject>();   //0:A 1:B 2:C 3:D
    public List<GameObject> masks02 = new List<GameObject>();   //0:A 1:B 2:C 3:D
    public List<GameObject> masks03 = new List<GameObject>();   //0:A 1:B 2:C 3:D
    public List<GameObject> masks04 = new List<GameObject>();   //0:A 1:B 2:C 3:D

    int boxcnt = 0;                     //箱回数
    int girlcnt = 0;                    //少女回数
    int mancnt = 0;                     //おじさん回数

    /// <summary>
    /// Tells the first removal from hole 3, which grants mask D, apart from later removals, which
    /// return it through MaskOut.
    /// </summary>
    bool isfirstmask4 = false;          //初回仮面穴4

    bool ismaskok = false;              //仮面解除完了
    bool ismaskc = false;               //仮面Cある
    bool isclear = false;               //クリアした
    bool istrue = false;                //トゥルー

    bool ismaskgive = false;            //仮面渡す

    bool isgirlmask = false;            //少女仮面
    bool iswallup = false;              //大門をアップにした

    bool ismaskget01 = false;           //仮面A
    bool ismaskget02 = false;           //仮面B
    bool ismaskget03 = false;           //仮面C    
    bool ismaskget04 = false;           //仮面D

    bool ismask01set = false;           //仮面Aセット
    bool ismask02set = false;           //仮面Bセット
    bool ismask03set = false;           //仮面Cセット
    bool ismask04set = false;           //仮面Dセット

    protected override IEnumerator Start() {
        yield return StartCoroutine(base.Start());

        //トレースボタン
        ui.tool.action.obj.SetActive(true);

        //ときどき繋がらなくなる
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);

        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ09セリフ", 0);

        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");

        // istrue opens the collection-piece route in IManTween and requires all four listed
        // PlayerPrefs keys.
        if (PlayerPrefs.HasKey("男面01") && PlayerPrefs.HasKey("男面02") && PlayerPrefs.HasKey("男面03") && PlayerPrefs.HasKey("男面04")) {
            istrue = true;
        }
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

        // InputAfter sets boxcnt to 1. Raising it before IBoxOpen starts limits the box opening to
        // a single back press.
        if(boxcnt == 1) {
            boxcnt++;
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IBoxOpen());
        }

        //少女会話後
        if(girlcnt == 1) {
            // girlcnt is set to 1 by OnItemGirlMask, and each back press advances one else-if
            // branch. At 1 it runs the mask reveal, at 2 it shows text 37, at 3 it starts the
            // man's fade, and at 4 the chain ends.
            girlcnt++;
            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);
            StartCoroutine(IMaskEvent());
        } else if(girlcnt == 2) {
            girlcnt++;
            UpscreenClose();
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ09セリフ", 37);
        }else if(girlcnt == 3) {
            girlcnt++;
            indoorman.GetComponent<TweenAlpha>().PlayForward();

            screen.blocker.SetActive(true);
            ui.tool.move.obj.SetActive(false);
            StartCoroutine(IManTween());
        }

        //おじさん会話後
        if(mancnt == 1) {
            // mancnt is 1 after the first talk in OnMainManStart. Giving mask C here sets ismaskc,
            // so later talks show text 14 and stop counting.
            ismaskget03 = true;
            ismaskc = true;
            mancnt++;

            ItemGet("item_mask_C");

            UpscreenClose();
            UpscreenShow("item_mask_C", "upscreen", false);
            TextShow("アイテムゲット時", 0);
        }

        //仮面完成
        if(isclear) {
            //クリア
            if (ismaskgive) {
                // isclear is set by OnFesOut or OnLastMan, and only OnLastMan sets ismaskgive.
                // Both branches send, save, record their ending key in PlayerPrefs and change
                // scene.
                screen.blocker.SetActive(true);
                ui.tool.move.obj.SetActive(false);
                StartCoroutine(clear.ServerSend());
                clear.StageSave();

                PlayerPrefs.SetString("トゥルーエンド", "True");
                StartCoroutine(SceneMove("TrueEnd"));
            } else {
                screen.blocker.SetActive(true);
                ui.tool.move.obj.SetActive(false);
                StartCoroutine(clear.ServerSend());
                clear.StageSave();

                PlayerPrefs.SetString("ノーマルエンド", "True");
                StartCoroutine(SceneMove("NormalEnd"));
            }
        }

        // Runs once the wall view is left with the puzzle unsolved. Every mask in a hole goes back
        // to the inventory and the holes are emptied.
        if (iswallup && !ismaskok && !up_screen.now_up.Contains("Up_MaskWall")) {
            iswallup = false;

            // A mask is handed back only if it was obtained and its set flag is on. Mask D still
            // sitting in hole 3 before its first pickup is therefore not handed out.
            if (ismaskget01 && ismask01set) {
                ismask01set = false;
                ItemGet("item_mask_A");
            }

            if (ismaskget02 && ismask02set) {
                ismask02set = false;
                ItemGet("item_mask_B");
            }

            if (ismaskget03 && ismask03set) {
                ismask03set = false;
                ItemGet("item_mask_C");
            }

            if (ismaskget04 && ismask04set) {
                ismask04set = false;
                ItemGet("item_mask_D");
            }

            // If mask D was never taken, hole 3 is restored to holding it. On i = 3 the two lines
            // above clear the hole, then the else sets it back to filled with 3, and masks04[3]
            // stays visible. Earlier iterations simply repeat that assignment.
            for (int i = 0 ; i < maskflgs.Count ; i++) {
                maskflgs[i] = false;
                maskin[i] = -1;
                masks01[i].SetActive(false);
                masks02[i].SetActive(false);
                masks03[i].SetActive(false);

                if (ismaskget04) {
                    masks04[i].SetActive(false);
                } else {
                    maskflgs[3] = true;
                    maskin[3] = 3;
                }
            }
        }

    }

    /// <summary>
    /// Removes the box lid 0.8 s in, then restores the tools and up-screen input 0.2 s later.
    /// </summary>
    IEnumerator IBoxOpen() {
        yield return new WaitForSeconds(0.8f);

        AudioController.Play("pon");
        up_boxtop.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    /// <summary>
    /// Timed reveal of the girl's mask, about 5.3 s in all. isgirlmask is set last, so OnFesOut
    /// takes its clearing branch only after the sequence ends.
    /// </summary>
    IEnumerator IMaskEvent() {
        yield return new WaitForSeconds(0.8f);

        AudioController.Play("pon");
        up_girlmasks.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        masklight.PlayForward();

        yield return new WaitForSeconds(1f);

        AudioController.Play("recovery");
        up_girlmasks.GetComponent<TweenAlpha>().PlayForward();
        masklight.PlayReverse();
        girlmasklight.PlayForward();

        yield return new WaitForSeconds(1.5f);

        girlmask.PlayForward();
        girlmasklight.PlayReverse();

        yield return new WaitForSeconds(1.5f);

        girlmask.gameObject.SetActive(false);

        UpscreenShow("Up_GirlMask", "upscreen", true);
        TextShow("ステージ09セリフ", 35);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);

        isgirlmask = true;
    }

    /// <summary>
    /// Waits out the indoorman fade started in BackBtnAction, then swaps him for fesoutman.
    /// </summary>
    IEnumerator IManTween() {
        yield return new WaitForSeconds(1.2f);

        indoorman.SetActive(false);
        fesoutman.SetActive(true);

        // Control returns here. On the true route the collection piece is given as well, with its
        // dialogue.
        screen.blocker.SetActive(false);
        if (!istrue) {
            ui.tool.move.obj.SetActive(true);
        } else {
            //トゥルーエンドへの道

            ItemGet("item_collection_piece");

            UpscreenShow("item_collection_piece", "upscreen", false);
            TextShow("ステージ09セリフ", 48);
        }
    }

    /// <summary>
    /// Requires item_collection_piece_u, the item that IManTween gives on the istrue route. The
    /// piece is used up and IManMaskEvent yields item_collection.
    /// </summary>
    public void OnSanpo() {
        if (item.item_state.Contains("item_collection_piece_u")) {
            ItemUse("item_collection_piece");

            ui.tool.top.obj.SetActive(false);
            ui.tool.action.obj.SetActive(false);
            up_screen.blocker.SetActive(true);

            StartCoroutine(IManMaskEvent());
        }
    }

    /// <summary>
    /// Follows the same timing as IMaskEvent. The item_collection it grants is what OnLastMan needs
    /// for the true ending.
    /// </summary>
    IEnumerator IManMaskEvent() {
        yield return new WaitForSeconds(0.8f);

        AudioController.Play("pon");
        up_manmasks.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        manmaskslight.PlayForward();

        yield return new WaitForSeconds(1f);

        up_manmasks.GetComponent<TweenAlpha>().PlayForward();
        AudioController.Play("recovery");
        manmaskslight.PlayReverse();
        manmasklight.PlayForward();

        yield return new WaitForSeconds(1.5f);

        manmask.PlayForward();
        manmasklight.PlayReverse();

        yield return new WaitForSeconds(1.5f);

        manmask.gameObject.SetActive(false);

        ItemGet("item_collection");

        UpscreenShow("item_collection", "upscreen", false);
        TextShow("ステージ09セリフ", 58);

        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    public void OnRamuneFlag() {
        UpscreenShow("Up_FlagSt07", "upscreen", true);
    }

    //以下はメイン
    public void OnMaskAGirl() {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ09セリフ", 17);
    }

    public void OnMaskBWoman() {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ09セリフ", 20);
    }

    public void OnMaskCBoy() {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ09セリフ", 23);
    }

    public void OnMaskDGirl() {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ09セリフ", 26);
    }

    public void OnItemMaskA() {
        ismaskget01 = true;
        ItemGet("item_mask_A");
        up_itemmaska.SetActive(false);

        UpscreenShow("item_mask_A", "upscreen", false);
        TextShow("アイテムゲット時", 4);
    }

    public void OnItemMaskB() {
        ismaskget02 = true;
        ItemGet("item_mask_B");
        up_itemmaskb.SetActive(false);

        UpscreenShow("item_mask_B", "upscreen", false);
        TextShow("アイテムゲット時", 6);
    }

    /// <summary>
    /// The first talk raises mancnt so the next back press gives mask C. Once ismaskc is set, the
    /// man only repeats text 14.
    /// </summary>
    public void OnMainManStart() {
        if (!ismaskc) {
            mancnt++;
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ09セリフ", 10);
        } else {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ09セリフ", 14);
        }
    }

    //場面02

    public void OnDoorSt09() {
        UpscreenShow("Up_InDoor", "upscreen", true);
    }

    /// <summary>
    /// iswallup lets BackBtnAction reset the holes after this view is left.
    /// </summary>
    public void OnInDoorWall() {
        iswallup = true;
        UpscreenShow("Up_MaskWall", "upscreen", true);
    }

    public void OnUpWall(int num) {
        // Once the puzzle is solved, the wall ignores taps. An empty hole takes the first selected
        // mask, checked in the order A, B, C, D; a filled hole gives its mask back.
        if (!ismaskok) {
            if (!maskflgs[num]) {   //仮面穴に何もない

                if (item.item_state.Contains("item_mask_A_u")) {
                    AudioController.Play("pon");
                    ismask01set = true;
                    ItemUse("item_mask_A");
                    maskflgs[num] = true;
                    // MaskUse records the mask in maskin before MaskAfter compares, so the last
                    // placement can complete the answer.
                    MaskUse(num, 0);
                    MaskAfter();
                } else if (item.item_state.Contains("item_mask_B_u")) {
                    AudioController.Play("pon");
                    ismask02set = true;
                    ItemUse("item_mask_B");
                    maskflgs[num] = true;
                    MaskUse(num, 1);
                    MaskAfter();
                } else if (item.item_state.Contains("item_mask_C_u")) {
                    AudioController.Play("pon");
                    ismask03set = true;
                    ItemUse("item_mask_C");
                    maskflgs[num] = true;
                    MaskUse(num, 2);
                    MaskAfter();
                } else if (item.item_state.Contains("item_mask_D_u")) {
                    AudioController.Play("pon");
                    ismask04set = true;
                    ItemUse("item_mask_D");
                    maskflgs[num] = true;
                    MaskUse(num, 3);
                    MaskAfter();
                }

            } else  // 仮面穴に何かがある
              {
                if (num == 0) {
                    // MaskOut and the hide on the next line both read maskin[num], so the -1 reset
                    // has to come after them.
                    MaskOut(maskin[num]);
                    masks01[maskin[num]].SetActive(false);
                    maskflgs[num] = false;
                    maskin[num] = -1;
                } else if (num == 1) {
                    MaskOut(maskin[num]);
                    masks02[maskin[num]].SetActive(false);
                    maskflgs[num] = false;
                    maskin[num] = -1;
                } else if (num == 2) {
                    MaskOut(maskin[num]);
                    masks03[maskin[num]].SetActive(false);
                    maskflgs[num] = false;
                    maskin[num] = -1;
                } else if (num == 3) {
                    // The first removal from hole 3 grants mask D with its dialogue and hides
                    // maskd instead of calling MaskOut. ismaskget04 then lets later resets return
                    // the mask.
                    if (!isfirstmask4) {
                        ismaskget04 = true;
                        isfirstmask4 = true;
                        maskd.SetActive(false);

                        ItemGet("item_mask_D");

                        UpscreenShow("item_mask_D", "upscreen", false);
                        TextShow("アイテムゲット時", 2);

                        masks04[maskin[num]].SetActive(false);
                        maskflgs[num] = false;
                        maskin[num] = -1;
                    } else {
                        MaskOut(maskin[num]);
                        masks04[maskin[num]].SetActive(false);
                        maskflgs[num] = false;
                        maskin[num] = -1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// posnum picks the hole's object list and masknum the object within it. For example, (2, 0)
    /// shows masks03[0], mask A in hole 2, and writes 0 to maskin[2].
    /// </summary>
    void MaskUse (int posnum, int masknum) {
        if (posnum == 0) {
            masks01[masknum].SetActive(true);
            maskin[posnum] = masknum;
        } else if (posnum == 1) {
            masks02[masknum].SetActive(true);
            maskin[posnum] = masknum;
        } else if (posnum == 2) {
            masks03[masknum].SetActive(true);
            maskin[posnum] = masknum;
        } else if (posnum == 3) {
            masks04[masknum].SetActive(true);
            maskin[posnum] = masknum;
        }
    }

    /// <summary>
    /// Maps a mask number back to its item and clears that mask's set flag, so 3 returns
    /// item_mask_D.
    /// </summary>
    void MaskOut(int num) {
        if (num == 0) {
            ismask01set = false;
            ItemGet("item_mask_A");
        } else if (num == 1) {
            ismask02set = false;
            ItemGet("item_mask_B");
        } else if (num == 2) {
            ismask03set = false;
            ItemGet("item_mask_C");
        } else if (num == 3) {
            ismask04set = false;
            ItemGet("item_mask_D");
        }
    }

    void MaskAfter () {
        // Success is decided by ListEqual against maskans. ismaskok then freezes the wall and
        // blocks the reset in BackBtnAction.
        if (maskin.ListEqual(maskans)) {
            maskokback.SetActive(true);
            ismaskok = true;
            TextShow("ステージ09セリフ", 29);
        }
    }

    public void OnInDoorBox() {
        UpscreenShow("Up_InDoorBox", "upscreen", true);
    }

    public void OnUpInDoorBoxTop() {
        UpscreenShow("Up_tenkeySt09", "upscreen", true);
    }

    /// <summary>
    /// Called by InputSt09 once its combination matches; boxcnt at 1 makes the next back press open
    /// the box.
    /// </summary>
    public void InputAfter() {
        AudioController.Play("open");
        TextShow("ステージ09セリフ", 31);
        boxcnt++;
    }

    /// <summary>
    /// Raises girlcnt to 1 to start the girl chain in BackBtnAction.
    /// </summary>
    public void OnItemGirlMask() {
        ui.tool.top.obj.SetActive(false);
        up_girlmask.SetActive(false);
        girlcnt++;
        TextShow("ステージ09セリフ", 33);
    }

    /// <summary>
    /// Until IMaskEvent finishes, isgirlmask is false and the tap goes to OnWave. Afterwards the
    /// tap sets isclear for the normal ending.
    /// </summary>
    public void OnFesOut() {
        if (isgirlmask) {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ09セリフ", 45);
            isclear = true;
        } else {
            OnWave();
        }
    }

    public void OnLastMan() {
        if (item.item_state.Contains("item_collection_u")) {
            ItemUse("item_collection");
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ09セリフ", 52);
            isclear = true;
            ismaskgive = true;
        } else {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ09セリフ", 43);
        }
    }
}
