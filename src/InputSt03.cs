/*
 * Steps each keypad button through its sprite frames on tap and compares the current frames with a
 * fixed combination. On a match it plays a sound, disables every button collider so the
 * combination can no longer change, and passes control to Manager03.TenkeyAfter.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputSt03 : MonoBehaviour
{
    public Manager03 mana;
    public List<Collider> btncols;
    /// <summary>
    /// Filled in Awake in the same order as btncols, so index num refers to the same button here,
    /// in btncols and in pushes.
    /// </summary>
    List<SpriteController> btnmarks = new List<SpriteController>();
    private List<int> pushes = new List<int> { 0, 0, 0, 0 };
    private List<int> answers = new List<int> { 6, 2, 6, 5 };

    private void Awake()
    {
        for (int i = 0; i < btncols.Count; i++)
        {
            btnmarks.Add(btncols[i].GetComponent<SpriteController>());
        }
    }
    //スペードオン
    public void OnBtn(int num)
    {
        //ボタン音再生
        AudioController.Play("btn");
        // The frame index wraps to 0 after the last sprite. For example, with seven sprites a
        // button steps 0, 1, … 6 and then back to 0.
        pushes[num] += 1;
        if (pushes[num] >= btnmarks[num].sprite.Count)
        {
            pushes[num] = 0;
        }
        btnmarks[num].ChangeNum(pushes[num]);
        BtnCheck();
    }

    /// <summary>
    /// ボタン確認
    /// </summary>
    private void BtnCheck()
    {
        if (MyExtention.ListEqual(pushes, answers))
        {
            AudioController.Play("open");
            //正解なら押せないように
            for (int i = 0; i < btncols.Count; i++)
            {
                btncols[i].enabled = false;
            }
            mana.TenkeyAfter();
        }
    }
}
