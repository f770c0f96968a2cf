/*
 * Plays a drum hit for each tap while the drumstick item is selected and shows that stick for 0.3
 * seconds. It then checks the taps so far against a fixed six-tap answer: a match calls the
 * manager's DrumAfter, and a wrong full sequence clears the taps and shows a line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrumInputSt06 : MonoBehaviour {

	public Manager06 mana;

	public List<GameObject> sticks;
	public List<Collider> cols;
	private List<int> taps = new List<int>();
	private List<int> answers = new List<int>{1,0,0,1,0,1};

	public void DrumInit(){
		if(taps!=null){taps.Clear();}
	}

	public void OnDrumInput(int num){
		if(mana.item.item_state.Contains("item_drumstick_u")){
			AudioController.Play("taiko");
			// Input stays off until DrumCheck runs, which turns it back on unless the answer
			// matched.
			for (int i = 0; i < cols.Count; i++) {
				cols[i].enabled = false;
			}
			taps.Add(num);
			sticks[num].SetActive(true);
			mana.ui.tool.action.obj.SetActive(false);
			StartCoroutine(IDrumAftrer(num));
		}
	}
		
	IEnumerator IDrumAftrer(int num){
		yield return new WaitForSeconds (0.3f);
		sticks[num].SetActive(false);
		mana.ui.tool.action.obj.SetActive(true);
		DrumCheck();
	}

	void DrumCheck(){
		if(taps.Count == answers.Count){
			if(MyExtention.ListEqual(taps,answers)){
				mana.DrumAfter();
			}else{
				taps.Clear();
				mana.UpscreenShow("Up_Text","upscreen",false);
				mana.TextShow("ステージ06セリフ",29,true);
				for (int i = 0; i < cols.Count; i++) {
					cols[i].enabled = true;
				}
			}
		}else{
			for (int i = 0; i < cols.Count; i++) {
				cols[i].enabled = true;
			}
		}
	}
}
