/*
 * Runs a four-button puzzle: each press advances that button's state and shows it on two sprites,
 * and each release compares all states with a fixed answer. While one button is held, the other
 * colliders are off; a match plays a sound and keeps every collider off from then on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputSt02: MonoBehaviour {

	public Manager02 mana;
	public List<GameObject> btns = new List<GameObject>();
	public List<Collider> btncols = new List<Collider>();
	List<SpriteController> btnmarks = new List<SpriteController>();
	List<SpriteController> pushmarks = new List<SpriteController>();

	/// <summary>
	/// One state per button, index-aligned with btncols and btns; the puzzle is solved when
	/// ListEqual finds these equal to answers.
	/// </summary>
	List<int> btncnt = new List<int>{ 0, 0, 0, 0};
	List<int> answers = new List<int>{ 2, 1, 2, 1 };
	bool isclear = false;
	void Awake(){
		for (int i = 0; i < btncols.Count; i++) {
			btnmarks.Add (btncols [i].GetComponent<SpriteController> ());
			pushmarks.Add (btns [i].GetComponentInChildren<SpriteController> ());
		}
	}

	public void OnBtn(int num){
		AudioController.Play ("Tenkey");
		btns [num].SetActive (true);
		ColorChange (num);
		CollDisable (num);
	}

	public void ReleaseBtn(int num){
		btns [num].SetActive (false);
		BtnCheck ();
	}

	void ColorChange(int num){
		btncnt [num]++;

		// Wraps at the sprite count; with 3 sprites, presses from 0 give 1, 2, 0.
		if (btncnt[num]>=btnmarks[num].sprite.Count) {
			btncnt [num] = 0;
		}
		btnmarks [num].ChangeNum(btncnt[num]);
		pushmarks [num].ChangeNum(btncnt[num]);
	}

	void CollDisable(int num){
		for (int i = 0; i < btncols.Count; i++) {
			if (i != num) {
				btncols [i].enabled = false;
			}
		}
	}

	void BtnCheck(){
		if (!isclear) {
			if (MyExtention.ListEqual (btncnt, answers)) {
				AudioController.Play ("Crear");
				for (int i = 0; i < btncols.Count; i++) {
					btncols [i].enabled = false;
				}
				isclear = true;
			} else {
				// Turns back on the colliders that CollDisable switched off during the press.
				for (int i = 0; i < btncols.Count; i++) {
					btncols [i].enabled = true;
				}
			}
		}
	}
}
