/*
 * Four lock buttons each cycle a sprite on press, wrapping at the sprite count. When all four
 * counters match the fixed answer, the colliders are disabled and the manager's LockAfter runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockInputSt06 : MonoBehaviour {

	public Manager06 mana;

	public List<Collider> btncols;
	private List<SpriteController> btnmarks = new List<SpriteController>();
	private List<int> pushes =new List<int>{0,0,0,0};
	/// <summary>
	/// A button can reach a value only if its sprite list is longer than that value.
	/// </summary>
	private List<int> answers = new List<int>{2,1,4,3};

	void Awake(){
		for(int i = 0; i< btncols.Count; i++){
			btnmarks.Add(btncols[i].GetComponent<SpriteController>());
		}
	}

	public void OnBtn(int num){
		AudioController.Play("btn");
		pushes[num]++;
		if(pushes[num]>=btnmarks[num].sprite.Count){
			pushes[num] = 0;
		}
		btnmarks[num].ChangeNum(pushes[num]);
		BtnCheck();
	}

	void BtnCheck(){
		if(MyExtention.ListEqual(pushes,answers)){
			for(int i = 0; i<btncols.Count; i++){
				btncols[i].enabled = false;
			}
			mana.LockAfter();
		}
	}
}
