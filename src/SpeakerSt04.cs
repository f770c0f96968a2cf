/*
 * Reads a four-button code pad in which each button steps its own digit mark, wrapping at that
 * mark's sprite count. After a 0.1 s press delay, all four counts are compared with the answer
 * list. A match locks the pad and calls Manager04.SpeakerAfter. btns, marks, pushes and answers
 * share the same index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeakerSt04 : MonoBehaviour
{
    public Manager04 mana;
    public List<GameObject> btns;
    public List<SpriteController> marks = new List<SpriteController>();
    /// <summary>
    /// Current step for each button. It has four entries, so btns and marks need at least four.
    /// </summary>
    List<int> pushes = new List<int>{0,0,0,0};
    List<int> answers = new List<int>{4,7,8,3};
    
    public void OnBtn(int num)
    {
        AudioController.Play("btn");
        btns[num].SetActive(false);
        // Wraps through the mark's sprites. With 10 sprites, the count runs 0 to 9 and a press at
        // 9 returns it to 0.
        pushes[num]++;
        if (pushes[num] >= marks[num].sprite.Count)
        {
            pushes[num] = 0;
        }
        marks[num].ChangeNum(pushes[num]);
        // All colliders stay disabled until IBtnPush finishes, so no second press can land within
        // the 0.1 s.
        ColDisable();
        StartCoroutine(IBtnPush(num));
    }

    IEnumerator IBtnPush(int num)
    {
        yield return new WaitForSeconds(0.1f);
        btns[num].SetActive(true);
        BtnCheck();
    }

    void ColDisable()
    {
        for (int i = 0;i < btns.Count;i++)
        {
            btns[i].GetComponent<Collider>().enabled = false;
        }
    }

    void BtnCheck()
    {
        // On a match the colliders stay disabled so the code can no longer change. Otherwise they
        // are re-enabled for the next press.
        if(MyExtention.ListEqual(pushes,answers))
        {
            for (int i = 0;i < btns.Count;i++)
            {
                btns[i].GetComponent<Collider>().enabled = false;
            }
            mana.SpeakerAfter();
        }
        else
        {
            for (int i = 0;i < btns.Count;i++)
            {
                btns[i].GetComponent<Collider>().enabled = true;
            }
        }
    }
}
