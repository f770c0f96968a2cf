/*
 * Runs four takoyaki slots as small state machines. In takocnt, 0 means empty, 1 cooking, 2 picked
 * while good, and 3 picked while burnt. Update advances the timers of cooking slots and swaps
 * their visuals. OnTako starts a slot or picks it with the pick. After the fourth pick, TakoCheck
 * compares every slot with 2 and either calls Manager04.TakoyakiOk or resets through ITakoMiss.
 * Manager04 drives this component through OnInit, PickWash and OkAfter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TakoyakiSt04 : MonoBehaviour
{
    public Manager04 mana;
    public List<GameObject> picks;
    public List<GameObject> takostart;
    public List<GameObject> takogood;
    public List<GameObject> takokoge;
    public List<GameObject> takook;
    public List<GameObject> takomiss;
    List<int> takocnt = new List<int>{0,0,0,0};
    List<int> takoanswer = new List<int>{2,2,2,2};
    /// <summary>
    /// Seconds spent cooking, per slot, added to only while that slot's takocnt is 1.
    /// </summary>
    List<float> takotimes = new List<float>{0,0,0,0};
    int pickcnt;
    bool pickwash;

    /// <summary>
    /// Each slot follows the same timing. Under 3 s it shows the start visual, from 3 to 5 s the
    /// good visual, and past 5 s the burnt one. At 4.2 s the good visual is on; at 5.3 s it is
    /// replaced by the burnt one.
    /// </summary>
    void Update()
    {
        if(takocnt[0] == 1)
        {
            takotimes[0] += Time.deltaTime;
            if(takotimes[0] >= 3 && takotimes[0] <= 5)
            {
                takostart[0].SetActive(false);
                takogood[0].SetActive(true);
            }
            else if(takotimes[0] >= 5)
            {
                takogood[0].SetActive(false);
                takokoge[0].SetActive(true);
            }
        }
        if(takocnt[1] == 1)
        {
            takotimes[1] += Time.deltaTime;
            if(takotimes[1] >= 3 && takotimes[1] <= 5)
            {
                takostart[1].SetActive(false);
                takogood[1].SetActive(true);
            }
            else if(takotimes[1] >= 5)
            {
                takogood[1].SetActive(false);
                takokoge[1].SetActive(true);
            }
        }
        if(takocnt[2] == 1)
        {
            takotimes[2] += Time.deltaTime;
            if(takotimes[2] >= 3 && takotimes[2] <= 5)
            {
                takostart[2].SetActive(false);
                takogood[2].SetActive(true);
            }
            else if(takotimes[2] >= 5)
            {
                takogood[2].SetActive(false);
                takokoge[2].SetActive(true);
            }
        }
        if(takocnt[3] == 1)
        {
            takotimes[3] += Time.deltaTime;
            if(takotimes[3] >= 3 && takotimes[3] <= 5)
            {
                takostart[3].SetActive(false);
                takogood[3].SetActive(true);
            }
            else if(takotimes[3] >= 5)
            {
                takogood[3].SetActive(false);
                takokoge[3].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Clears all four slots and timers but leaves pickwash as it is, so a wash done earlier still
    /// counts.
    /// </summary>
    public void OnInit()
    {
        pickcnt = 0;
        for (int i = 0;i < takocnt.Count;i++)
        {
            takocnt[i] = 0;
            takostart[i].SetActive(false);
            takogood[i].SetActive(false);
            takokoge[i].SetActive(false);
            takomiss[i].SetActive(false);
            takook[i].SetActive(false);
            takotimes[i] = 0.0f;
        }
    }

    public void PickWash()
    {
        pickwash = true;
    }

    public void OnTako(int num)
    {
        // An empty slot starts only if the pick was washed and the bowl is selected. tako_limiter
        // is set on the manager while cooking runs. Without the wash, a hint line is shown
        // instead.
        if(takocnt[num] == 0)
        {
            if(pickwash)
            {
                if(mana.item.item_state.Contains("item_takoyaki_bowl_u"))
                {
                    if(!AudioController.IsPlaying("juuu"))
                    {
                        AudioController.Play("juuu");
                    }
                    takostart[num].SetActive(true);
                    takocnt[num] ++;
                    mana.ui.tool.action.obj.SetActive(false);
                    mana.tako_limiter = true;
                }
            }
            else
            {
                mana.TextShow("ステージ04セリフ",64);
            }
        }
        else if(takocnt[num] == 1)
        {
            // A pick during cooking acts only when the good or burnt visual is up, so a tap before
            // 3 s does nothing. Good gives state 2 and burnt gives state 3, and both count toward
            // the four picks.
            if(mana.item.item_state.Contains("item_pick_u"))
            {
                if(takogood[num].activeSelf) 
                {
                    takogood[num].SetActive(false);
                    takook[num].SetActive(true);
                    takocnt[num] ++;
                    pickcnt ++;
                    TakoCheck();
                    picks[num].SetActive(true);
                    StartCoroutine(ITakoPick(num));
                }
                if(takokoge[num].activeSelf) 
                {
                    takokoge[num].SetActive(false);
                    takomiss[num].SetActive(true);
                    takocnt[num] = 3;
                    pickcnt ++;
                    TakoCheck();
                    picks[num].SetActive(true);
                    StartCoroutine(ITakoPick(num));
                }
            }
        }
    }

    IEnumerator ITakoPick(int num)
    {
        yield return new WaitForSeconds(0.5f);
        picks[num].SetActive(false);
    }

    /// <summary>
    /// Judges only after four picks. For example {2,2,3,2} fails the all-2 answer and runs
    /// ITakoMiss.
    /// </summary>
    void TakoCheck()
    {
        if(pickcnt == 4)
        {
            AudioController.Stop("juuu",1);
            if(MyExtention.ListEqual(takocnt,takoanswer))
            {
                mana.tako_limiter = false;
                mana.TakoyakiOk();
            }
            else
            {
                mana.ui.tool.top.obj.SetActive(false);
                mana.ui.tool.action.obj.SetActive(false);
                mana.up_screen.blocker.SetActive(true);
                StartCoroutine(ITakoMiss());
            }
        }
    }

    /// <summary>
    /// Clears the slots after 0.5 s and re-enables input after 0.5 s more, then shows the retry
    /// line.
    /// </summary>
    IEnumerator ITakoMiss()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0;i < takocnt.Count;i++)
        {
            takocnt[i] = 0;
            takomiss[i].SetActive(false);
            takook[i].SetActive(false);
            takotimes[i] = 0.0f;
        }
        yield return new WaitForSeconds(0.5f);
        pickcnt = 0;
        mana.tako_limiter = false;
        mana.ui.tool.top.obj.SetActive(true);
        mana.ui.tool.action.obj.SetActive(true);
        mana.up_screen.blocker.SetActive(false);
        mana.UpscreenShow("Up_Text","upscreen");
        mana.TextShow("ステージ04セリフ",31);
    }

    /// <summary>
    /// Hides the finished balls after a successful batch. It is called from Manager04.ITakoyakiOk.
    /// </summary>
    public void OkAfter()
    {
        for (int i = 0;i < takook.Count;i++)
        {
            takook[i].SetActive(false);
        }
    }
}
