/*
 * Treats five buttons as dials: each press advances that button's counter and sprite, wrapping to
 * zero at its sprite count. Once every counter equals the fixed answer, the buttons are disabled
 * and the manager's TenkeyAfter runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputSt08 : MonoBehaviour {

	public Manager08 mana;

	public List<GameObject> btns;

	private List<Collider> cols = new List<Collider>();
	private List<SpriteController> sprites = new List<SpriteController>();
	private List<int> pushes =new List<int>{0,0,0,0,0};
	private List<int> answers = new List<int>{9,3,3,1,3};

	void Awake(){
		for(int i = 0; i< btns.Count; i++){
			cols.Add(btns[i].GetComponent<Collider>());
			sprites.Add(btns[i].GetComponent<SpriteController>());
		}
	}

	public void OnBtn(int num){
		AudioController.Play("btn");
		pushes[num]++;
		// For example, with ten sprites a counter at 9 wraps to 0 on the next press.
		if(pushes[num]>=sprites[num].sprite.Count){
			pushes[num] = 0;
		}
		sprites[num].ChangeNum(pushes[num]);
		BtnCheck();
	}

	void BtnCheck(){
		if(MyExtention.ListEqual(pushes,answers)){
			for(int i = 0; i<btns.Count; i++){
				cols[i].enabled = false;
			}
			mana.TenkeyAfter();
		}
	}
}
