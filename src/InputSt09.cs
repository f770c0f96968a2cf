/*
 * Runs a three-button dial lock. Each press steps that button's counter through its sprite frames
 * and wraps back to 0. Once ListEqual reports the counters equal to 3, 8, 1, it disables every
 * button collider and calls the Manager09 InputAfter handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputSt09 : MonoBehaviour {
    public Manager09 mana;                                  //マネージャー
    public List<GameObject> btns;                           //0～2

    List<Collider> cols = new List<Collider>();             //0～2
    List<SpriteController> sprites = new List<SpriteController>();      //0～2

    List<int> pushes = new List<int> { 0, 0, 0 };           //0～2
    List<int> answers = new List<int> { 3, 8, 1 };          //0～2

    void Awake () {
        for(int i = 0 ; i < btns.Count ; i++) {
            cols.Add(btns[i].GetComponent<Collider>());
            sprites.Add(btns[i].GetComponent<SpriteController>());
        }
    }

    public void OnBtn (int num) {
        AudioController.Play("btn");
        pushes[num]++;
        // With 10 sprites, for example, a counter at 9 becomes 10 on the line above and wraps to 0
        // here.
        if (pushes[num] >= sprites[num].sprite.Count) pushes[num] = 0;
        sprites[num].ChangeNum(pushes[num]);
        BtnCheck();
    }

    void BtnCheck () {
        if (pushes.ListEqual(answers)) {
            for (int i = 0 ; i < btns.Count ; i++) {
                cols[i].enabled = false;
            }
            mana.InputAfter();
        }
    }
}
