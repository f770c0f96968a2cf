/*
 * Shows the current stage number on the sprite counter one second after Init starts the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Joint : MonoBehaviour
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

        // A stage number of zero or below leaves the counter unchanged.
        if (GameEngine.stage_num > 0)
        {
            //メニューにステージ数を表示
            stnum.ChangeNum(GameEngine.stage_num);
        }
    }
}
