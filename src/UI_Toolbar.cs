/*
 * Places the top and bottom toolbars using per-device offsets read from Act.ActData and hides
 * every bar and button group. Callers then switch between the move and action button groups and
 * pick which of their buttons are visible. Init changes the anchors once; the Change methods
 * afterward only toggle active states.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_Toolbar : MonoBehaviour
{

    [Serializable]
    public struct TopToolbar
    {
        public GameObject obj;//上部ツールバー自体のGameObject
        public GameObject menu;//メニューボタンのGameObject
    }

    [Serializable]
    public struct BottomToolbar
    {
        public GameObject obj;//下部ツールバー自体のGameObject
        public GameObject text_frame;//テキストフレームのGameObject
        public GameObject chara_frame;//キャラクター名フレームのGameObject
    }

    [Serializable]
    public struct BtnMove
    {
        public GameObject obj;//ボタン群のGameObject
        public GameObject btn_left, btn_right, btn_center;//移動ボタンのGameObject
    }

    [Serializable]
    public struct BtnAction
    {
        public GameObject obj;//ボタン群のGameObject
        public GameObject btn_tap, btn_back, btn_close;//アクションボタンのGameObject
    }

    public GameObject obj;
    public TopToolbar top;
    public BottomToolbar bottom;
    public BtnMove move;
    public BtnAction action;

    public void Init()
    {
        int tool_top = Act.ActData.GetInt("tool_top");
        int tool_bottom = Act.ActData.GetInt("tool_bottom");

        UI2DSprite top_ui = top.obj.GetComponent<UI2DSprite>();
        UI2DSprite bottom_ui = bottom.obj.GetComponent<UI2DSprite>();
        UI2DSprite move_ui = move.obj.GetComponent<UI2DSprite>();
        UI2DSprite action_ui = action.obj.GetComponent<UI2DSprite>();

        // Stage -1 is treated as the title screen and uses fixed anchors that ignore the device
        // offsets.
        if (GameEngine.stage_num == -1)
        {
            //Titleではイベントの上下を伸ばす
            top_ui.topAnchor.absolute = 0;//y
            top_ui.bottomAnchor.absolute = -1 * 92;//y-height

            // On the title the bottom bar is 180 units tall instead of 80.
            bottom_ui.topAnchor.absolute = 180;//y+180
            bottom_ui.bottomAnchor.absolute = 0;//y
        }
        else if (DeviceInfo.IsTablet == false)
        {
            //上部バーの対応
            top_ui.topAnchor.absolute = -1 * tool_top;//y
            // Both anchors shift down by tool_top, keeping the bar 92 tall; for tool_top 20 they
            // become -20 and -112.
            top_ui.bottomAnchor.absolute = (-1 * 92) + (-1 * tool_top);//y-height

            //下部バーの対応
            bottom_ui.topAnchor.absolute = 80 + tool_bottom;//y+80
            // The bottom bar rises by tool_bottom and stays 80 tall; tool_bottom 30 gives anchors
            // 30 and 110.
            bottom_ui.bottomAnchor.absolute = tool_bottom;//y
        }
        else if (DeviceInfo.IsTablet == true)
        {
            //タブレットのみ下部バーの対応
            tool_bottom = Act.ActData.GetInt("tool_bottom_ipad");

            //下部バーの対応
            bottom_ui.topAnchor.absolute = 80 + tool_bottom;//y+80
            // Tablets leave the top bar at its scene anchors and use the separate tool_bottom_ipad
            // offset for the bottom bar.
            bottom_ui.bottomAnchor.absolute = tool_bottom;//y
        }

        //ツールバーと各ボタンは起動時非表示に
        top.obj.SetActive(false);
        bottom.obj.SetActive(false);
        move.obj.SetActive(false);
        action.obj.SetActive(false);
    }

    public void ChangeBtnMode(string mode)
    {
        // Exactly one group is shown for each known mode; any other string leaves both groups as
        // they are.
        if (mode == "action")
        {
            move.obj.SetActive(false);
            action.obj.SetActive(true);
        }
        else if (mode == "move")
        {
            move.obj.SetActive(true);
            action.obj.SetActive(false);
        }
    }

    public void ChangeBtnAction(string btn_name)
    {
        // All three are hidden first so that at most one stays visible; an unknown name leaves
        // none shown.
        action.btn_tap.SetActive(false);
        action.btn_back.SetActive(false);
        action.btn_close.SetActive(false);

        if (btn_name == "tap")
        {
            action.btn_tap.SetActive(true);
        }
        else if (btn_name == "back")
        {
            action.btn_back.SetActive(true);
        }
        else if (btn_name == "close")
        {
            action.btn_close.SetActive(true);
        }
    }

    public void ChangeBtnMove(int screen_num, int stage_num)
    {
        //バグ防止のため各ボタンを一度非表示に
        move.btn_left.SetActive(false);
        move.btn_right.SetActive(false);
        move.btn_center.SetActive(false);

        // When stage_num is zero or negative, for example on the title, every move button stays
        // hidden.
        if (stage_num > 0)
        {
            //画面番号に応じてボタンの表示切り替え
            switch (screen_num)
            {
                // Screens 0 to 6 each show a fixed set of buttons, and a screen number outside
                // that range leaves all three hidden. Screen 1 shows center and right, while
                // screen 5 shows only left.
                case 0:
                    move.btn_center.SetActive(true);
                    break;
                case 1:
                    move.btn_center.SetActive(true);
                    move.btn_right.SetActive(true);
                    break;
                case 2:
                    move.btn_center.SetActive(true);
                    move.btn_left.SetActive(true);
                    break;
                case 3:
                    move.btn_center.SetActive(true);
                    break;
                case 4:
                    move.btn_right.SetActive(true);
                    move.btn_center.SetActive(true);
                    break;
                case 5:
                    move.btn_left.SetActive(true);
                    break;
                case 6:
                    move.btn_center.SetActive(true);
                    break;
            }
        }
    }

    public void ChangeLocationLabel(string name)
    {
    }

    public void ChangeLocationName(int locnum)
    {
    }
}
