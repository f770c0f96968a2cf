using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Serialization;

public class Manager01 : GameManager
{
    public GameObject icehandle;
    public GameObject icebottle;
    public GameObject icecups;
    public GameObject up_icehandle, up_icebottle, up_icecup, up_icebox, up_itemkey, up_lanternopen, up_clearmask, up_lanternclose;

    //三段圧シロップ
    public List<GameObject> syrup01, syrup02, syrup03, syrup04, syrup05;
    List<int> bottlesin = new List<int>() { 0, 0, 0, 0, 0 }, bottlesanswer = new List<int>() { 1, 3, 0, 2, 0 };
    public List<GameObject> taste01, taste02, taste03;

    //初期設定
    int mantalkcnt, girlcnt, notouttap;

    bool isbottleget, isframe01, isframe02, isframe03, isframe04, isframe05, isbottle01, isbottle02, isbottle03, istaste01, istaste02, istaste03,
        ishandle, ishandleset, isbottleok, iskeyget, isclear, isframeup, isouttap, islanternkey;

    protected override IEnumerator Start()
    {
        yield return StartCoroutine(base.Start());
        ui.tool.action.obj.SetActive(true);
        ui.tool.move.obj.SetActive(true);

        yield return new WaitForSeconds(0.01f);
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ01セリフ", 14, true);
        AudioController.PlayMusic("bgm");
        AudioController.Play("bgm_insects");
    }

    protected override void StageUpdate()
    {

    }

    protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
        base.Gimmic(obj3d, obj2d);
        var name3d = string.Empty;
        var name2d = string.Empty;

        if (obj3d != null)
        {
            name3d = obj3d.name;
        }
        if (obj2d != null)
        {
            name2d = obj2d.name;
        }
    }

    public override void LocationEvent(int screen_num)
    {
        base.LocationEvent(screen_num);
    }

    public override void TapBtnAction(string text_gimmic = "")
    {
        base.TapBtnAction(text_gimmic);
    }

    public override void BackBtnAction()
    {
        base.BackBtnAction();

        if (isframeup == true && isbottleok == false && up_screen.now_up.Contains("Up_Sy") == false)
        {
            if (isbottle01 == true)
            {
                ItemGet("item_syrup", false, true);
                isbottle01 = false;
            }
            if (isbottle02 == true)
            {
                ItemGet("item_syrup2", false, true);
                isbottle02 = false;
            }
            if (isbottle03 == true)
            {
                ItemGet("item_syrup3", false, true);
                isbottle03 = false;
            }
            isframeup = false;
        }

        if (mantalkcnt == 1)
        {
            ItemGet("item_handle", false, true);
            UpscreenShow("item_handle", "upscreen", false);
            TextShow("アイテムゲット時St01", 2, true);
            ishandle = true;
            mantalkcnt++;
        }

        if (isclear == true)
        {
            UpscreenClose(true);
            StartCoroutine(StageClear());
        }

        if (notouttap == 3)
        {
            notouttap++;
            UpscreenShow("Up_Collection01", "upscreen", false);
            TextShow("ステージ01セリフ", 34, true);
            PlayerPrefs.SetString("男面01", "Get");
        }
    }

    //歌うおじさん下画面
    public void OnIceAreaSt01()
    {
        if (ishandleset == false)
        {
            UpscreenShow("Up_IceMachine", "upscreen", true);
        }
        else
        {
            UpscreenShow("Up_IceMachine", "upscreen", true);
        }
    }

    //歌うおじさん
    public void OnMan()
    {
        if (ishandle == false)
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ01セリフ", 2, true);
            mantalkcnt++;
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ01セリフ", 10, true);
        }
    }

    //かき氷上画面
    public void OnIceUp()
    {
        if (isbottleget == false)
        {
            ItemGet("item_syrup", false, true);
            ItemGet("item_syrup2", false, true);
            ItemGet("item_syrup3", false, true);
            icebottle.SetActive(false);
            up_icebottle.SetActive(false);
            UpscreenShow("Up_Bottles", "upscreen", false);
            TextShow("アイテムゲット時St01", 0, true);
            isbottleget = true;
        }
        else
        {
            if (ishandleset == true)
            {
                for (int i = 0; i < taste01.Count; i++)
                {
                    taste01[i].SetActive(false);
                    taste02[i].SetActive(false);
                    taste03[i].SetActive(false);
                }
                istaste01 = false;
                istaste02 = false;
                istaste03 = false;
                UpscreenShow("Up_Cup", "upscreen", true);
            }
        }
    }

    //ハンドル
    public void OnHandleSet()
    {
        if (isbottleget == true)
        {
            if (item.item_state.Contains("item_handle_u") == true)
            {
                AudioController.Play("gata");
                ItemUse("item_handle");
                icehandle.SetActive(true);
                up_icehandle.SetActive(true);
                ui.tool.top.obj.SetActive(false);
                ui.tool.action.obj.SetActive(false);
                up_screen.blocker.SetActive(true);
                StartCoroutine(IIceChange());
                ishandleset = true;
            }
            else if (ishandleset == false)
            {
                TextShow("ステージ01セリフ", 28, true);
            }
        }
        else
        {
            ItemGet("item_syrup", false, true);
            ItemGet("item_syrup2", false, true);
            ItemGet("item_syrup3", false, true);
            icebottle.SetActive(false);
            up_icebottle.SetActive(false);
            UpscreenShow("Up_Bottles", "upscreen", false);
            TextShow("アイテムゲット時St01", 0, true);
            isbottleget = true;
        }
    }

    IEnumerator IIceChange()
    {
        yield return new WaitForSeconds(0.5f);
        icecups.SetActive(true);
        up_icecup.SetActive(true);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
    }

    public void OnIceCup01()
    {
        if (istaste01 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true)
            {
                AudioController.Play("swish");
                taste01[0].SetActive(true);
                istaste01 = true;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true)
            {
                AudioController.Play("swish");
                taste01[1].SetActive(true);
                istaste01 = true;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true)
            {
                AudioController.Play("swish");
                taste01[2].SetActive(true);
                istaste01 = true;
            }
        }
    }

    public void OnIceCup02()
    {
        if (istaste02 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true)
            {
                AudioController.Play("swish");
                taste02[0].SetActive(true);
                istaste02 = true;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true)
            {
                AudioController.Play("swish");
                taste02[1].SetActive(true);
                istaste02 = true;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true)
            {
                AudioController.Play("swish");
                taste02[2].SetActive(true);
                istaste02 = true;
            }
        }
    }

    public void OnIceCup03()
    {
        if (istaste03 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true)
            {
                AudioController.Play("swish");
                taste03[0].SetActive(true);
                istaste03 = true;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true)
            {
                AudioController.Play("swish");
                taste03[1].SetActive(true);
                istaste03 = true;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true)
            {
                AudioController.Play("swish");
                taste03[2].SetActive(true);
                istaste03 = true;
            }
        }
    }

    //フレーム上下
    public void OnBottleFrame()
    {
        if (isbottleok == false)
        {
            for (int i = 0; i < syrup01.Count; i++)
            {
                syrup01[i].SetActive(false);
                syrup02[i].SetActive(false);
                syrup03[i].SetActive(false);
                syrup04[i].SetActive(false);
                syrup05[i].SetActive(false);
            }
            for (int i = 0; i < bottlesin.Count; i++)
            {
                bottlesin[i] = 0;
            }
            isframe01 = false;
            isframe02 = false;
            isframe03 = false;
            isframe04 = false;
            isframe05 = false;
            isframeup = true;
            UpscreenShow("Up_SyrupFlame", "upscreen", true);
        }
        else if (iskeyget == false)
        {
            ItemGet("item_keySt01", false, true);
            up_itemkey.SetActive(false);
            UpscreenShow("item_keySt01", "upscreen", false);
            TextShow("アイテムゲット時St01", 4, true);
            iskeyget = true;
        }
    }

    public void OnFrame01()
    {
        if (isframe01 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true && isframe01 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup");
                syrup01[0].SetActive(true);
                isbottle01 = true;
                isframe01 = true;
                bottlesin[0] = 1;
                if (MyExtention.ListEqual(bottlesin, bottlesanswer) == true)
                {
                    BottleOK();
                }
            }
            else if (item.item_state.Contains("item_syrup2_u") == true && isframe01 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup2");
                syrup01[1].SetActive(true);
                isbottle02 = true;
                isframe01 = true;
                bottlesin[0] = 2;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true && isframe01 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup3");
                syrup01[2].SetActive(true);
                isbottle03 = true;
                isframe01 = true;
                bottlesin[0] = 3;
            }
        }
        else
        {
            OnPutBottle(0);
        }
    }

    public void OnFrame02()
    {
        if (isframe02 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true && isframe02 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup");
                syrup02[0].SetActive(true);
                isbottle01 = true;
                isframe02 = true;
                bottlesin[1] = 1;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true && isframe02 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup2");
                syrup02[1].SetActive(true);
                isbottle02 = true;
                isframe02 = true;
                bottlesin[1] = 2;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true && isframe02 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup3");
                syrup02[2].SetActive(true);
                isbottle03 = true;
                isframe02 = true;
                bottlesin[1] = 3;
                if (MyExtention.ListEqual(bottlesin, bottlesanswer) == true)
                {
                    BottleOK();
                }
            }
        }
        else
        {
            OnPutBottle(1);
        }
    }

    public void OnFrame03()
    {
        if (isframe03 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true && isframe03 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup");
                syrup03[0].SetActive(true);
                isframe03 = true;
                isbottle01 = true;
                bottlesin[2] = 1;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true && isframe03 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup2");
                syrup03[1].SetActive(true);
                isframe03 = true;
                isbottle02 = true;
                bottlesin[2] = 2;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true && isframe03 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup3");
                syrup03[2].SetActive(true);
                isframe03 = true;
                isbottle03 = true;
                bottlesin[2] = 3;
            }
        }
        else
        {
            OnPutBottle(2);
        }
    }

    public void OnFrame04()
    {
        if (isframe04 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true && isframe04 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup");
                syrup04[0].SetActive(true);
                isframe04 = true;
                isbottle01 = true;
                bottlesin[3] = 1;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true && isframe04 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup2");
                syrup04[1].SetActive(true);
                isframe04 = true;
                isbottle02 = true;
                bottlesin[3] = 2;
                if (MyExtention.ListEqual(bottlesin, bottlesanswer) == true)
                {
                    BottleOK();
                }
            }
            else if (item.item_state.Contains("item_syrup3_u") == true && isframe04 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup3");
                syrup04[2].SetActive(true);
                isframe04 = true;
                isbottle03 = true;
                bottlesin[3] = 3;
            }
        }
        else
        {
            OnPutBottle(3);
        }
    }

    public void OnFrame05()
    {
        if (isframe05 == false)
        {
            if (item.item_state.Contains("item_syrup_u") == true && isframe05 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup");
                syrup05[0].SetActive(true);
                isframe05 = true;
                isbottle01 = true;
                bottlesin[4] = 1;
            }
            else if (item.item_state.Contains("item_syrup2_u") == true && isframe05 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup2");
                syrup05[1].SetActive(true);
                isframe05 = true;
                isbottle02 = true;
                bottlesin[4] = 2;
            }
            else if (item.item_state.Contains("item_syrup3_u") == true && isframe05 == false)
            {
                AudioController.Play("pon");
                ItemUse("item_syrup3");
                syrup05[2].SetActive(true);
                isframe05 = true;
                isbottle03 = true;
                bottlesin[4] = 3;
            }
        }
        else
        {
            OnPutBottle(4);
        }
    }

    void OnPutBottle(int framenum)
    {
        if (framenum == 0)
        {
            isframe01 = false;
            BottleGet(bottlesin[framenum]);
            bottlesin[0] = 0;
        }
        else if (framenum == 1)
        {
            isframe02 = false;
            BottleGet(bottlesin[framenum]);
            bottlesin[1] = 0;
        }
        else if (framenum == 2)
        {
            isframe03 = false;
            BottleGet(bottlesin[framenum]);
            bottlesin[2] = 0;
        }
        else if (framenum == 3)
        {
            isframe04 = false;
            BottleGet(bottlesin[framenum]);
            bottlesin[3] = 0;
        }
        else if (framenum == 4)
        {
            isframe05 = false;
            BottleGet(bottlesin[framenum]);
            bottlesin[4] = 0;
        }
    }

    void BottleGet(int framenum)
    {
        if (isbottle01 == true && framenum == 1)
        {
            ItemGet("item_syrup", false, true);
            isbottle01 = false;
            syrup01[0].SetActive(false);
            syrup02[0].SetActive(false);
            syrup03[0].SetActive(false);
            syrup04[0].SetActive(false);
            syrup05[0].SetActive(false);
        }
        else if (isbottle02 == true && framenum == 2)
        {
            ItemGet("item_syrup2", false, true);
            isbottle02 = false;
            syrup01[1].SetActive(false);
            syrup02[1].SetActive(false);
            syrup03[1].SetActive(false);
            syrup04[1].SetActive(false);
            syrup05[1].SetActive(false);
        }
        else if (isbottle03 == true && framenum == 3)
        {
            ItemGet("item_syrup3", false, true);
            isbottle03 = false;
            syrup01[2].SetActive(false);
            syrup02[2].SetActive(false);
            syrup03[2].SetActive(false);
            syrup04[2].SetActive(false);
            syrup05[2].SetActive(false);
        }
    }

    void BottleOK()
    {
        ui.tool.top.obj.SetActive(false);
        ui.tool.action.obj.SetActive(false);
        up_screen.blocker.SetActive(true);
        StartCoroutine(IBottleOK());
    }

    IEnumerator IBottleOK()
    {
        yield return new WaitForSeconds(0.8f);
        UpscreenBack();
        yield return new WaitForSeconds(0.8f);
        AudioController.Play("pon");
        up_icebox.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        ui.tool.top.obj.SetActive(true);
        ui.tool.action.obj.SetActive(true);
        up_screen.blocker.SetActive(false);
        isbottleok = true;
    }

    public void OnUpLanternSt01()
    {
        if (islanternkey == false)
        {
            if (item.item_state.Contains("item_keySt01_u") == true)
            {
                AudioController.Play("open");
                ItemUse("item_keySt01");
                ui.tool.action.obj.SetActive(false);
                StartCoroutine(ILanternAfter());
            }
        }
        else
        {
            OnUpLantern();
        }
    }

    IEnumerator ILanternAfter()
    {
        yield return new WaitForSeconds(0.8f);
        up_lanternclose.SetActive(false);
        up_lanternopen.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        ui.tool.action.obj.SetActive(true);
        islanternkey = true;
    }

    public void OnMaskSt01()
    {
        UpscreenShow("Up_ClearFace", "upscreen", true);
        up_clearmask.SetActive(false);
        TextShow("ステージ01セリフ", 21, true);
        isclear = true;
    }

    public void OnScre03St01()
    {
        if (girlcnt == 0)
        {
            girlcnt++;
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ01セリフ", 19, true);
        }
        else
        {
            UpscreenShow("Up_Text", "upscreen", false);
            TextShow("ステージ01セリフ", 30, true);
        }
    }

    public void OnWaveSt01()
    {
        if (iswave == false)
        {
            OnWave();
            if (isouttap == false)
            {
                isouttap = true;
                UpscreenShow("Up_Text", "upscreen", false);
                TextShow("ステージ01セリフ", 0, true);
            }
            else
            {
                if (notouttap <= 3)
                {
                    if (PlayerPrefs.HasKey("男面01") == false)
                    {
                        notouttap++;
                        if (notouttap == 3)
                        {
                            UpscreenShow("Up_Text", "upscreen", true);
                            TextShow("ステージ01セリフ", 32, true);
                        }
                    }
                }
            }
        }
    }

    public void OnMaskSt03()
    {
        UpscreenShow("Up_Text", "upscreen", false);
        TextShow("ステージ01セリフ", 36, true);
    }
}
