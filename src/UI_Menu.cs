/*
 * Shows the stage number on the sprite counter one second after Init, and lets callers show or
 * hide the menu root object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Menu : MonoBehaviour
{

    public GameObject obj;
    public SpriteController stnum;

    public void Init()
    {
        StartCoroutine(IInit());
    }

    /// <summary>
    /// ウィンドウ初期化
    /// </summary>
    private IEnumerator IInit()
    {
        yield return new WaitForSeconds(1f);

        // A stage number of zero or below, such as -1, shows nothing.
        if (GameEngine.stage_num > 0)
        {
            //メニューにステージ数を表示
            stnum.ChangeNum(GameEngine.stage_num);
        }
    }

    /// <summary>
    /// ウィンドウ表示切り替え
    /// </summary>
    public void MenuChange(bool enable)
    {
        obj.SetActive(enable);
    }
}
