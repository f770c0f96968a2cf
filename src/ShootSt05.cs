/*
 * Runs the cork-gun gallery: while the shoot view is open, each tap on a prize spends the next
 * cork, records the prize index and blocks input. It then plays a gun, aim and hit sequence before
 * checking. The first round must hit a fixed five-prize order to call ShootAfter. After that,
 * until the collection is got, a second round must hit index 10 five times to call CollecShootOk,
 * and a wrong full round calls ShootMiss. ShootInit resets corks and lists for a new round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootSt05 : MonoBehaviour {

	public Manager05 mana;

	public GameObject leftgun;
	public GameObject rightgun;

	public List<GameObject> corks;
	public List<Animator> prizes;
	public List<TweenPosition> aims;
	public List<GameObject> shootsefe;

	private List<int> shoots = new List<int>();
	private List<int> collecs = new List<int>();
	private List<int> answers = new List<int>{3,8,7,1,5};
	private List<int> collecans = new List<int>{10,10,10,10,10};

	private int shootcnt;

	private bool shoflg;
	private bool isclear;
	private bool iscollec;

	//私が使用する追加関数-------------------------------

	public void ShootInit(){
		// A saved collection key skips the collection round.
		if(PlayerPrefs.HasKey("男面03")){iscollec = true;}
		for (int i = 0; i < corks.Count; i++) {
			corks[i].SetActive(true);
		}
		shootcnt = 0;
		shoots.Clear();
		collecs.Clear();
	}

	public void OnPrize(int num){
		if(mana.up_corkshoot.activeSelf){
			if(!isclear){
				// shootcnt indexes the next cork, counting shots since ShootInit in either round.
				corks[shootcnt].SetActive(false);
				shootcnt++;
				shoots.Add(num);
				mana.ui.tool.top.obj.SetActive(false);
				mana.ui.tool.action.obj.SetActive(false);
				mana.up_screen.blocker.SetActive(true);
				StartCoroutine(IPrizeShoot(num));
			}else if(!iscollec){
				corks[shootcnt].SetActive(false);
				shootcnt++;
				collecs.Add(num);
				mana.ui.tool.top.obj.SetActive(false);
				mana.ui.tool.action.obj.SetActive(false);
				mana.up_screen.blocker.SetActive(true);
				StartCoroutine(IPrizeShoot(num));
			}
		}else{
			// Outside the shoot view, a hint shows only while the collection is not yet got.
			if(!iscollec){mana.TextShow("ステージ05セリフ",20,true);}
		}
	}

	IEnumerator IPrizeShoot(int num){
		yield return new WaitForSeconds(0.2f);
		// Indices 0, 1, 5, 6 and 10 use the left gun, the rest the right.
		if(num == 0 || num == 1 || num == 5 || num == 6 || num == 10){
			leftgun.SetActive(true);
		}else{
			rightgun.SetActive(true);
		}
		// Index 10 borrows aim and hit effect slot 5 but plays its own prize animator.
		if(num!=10){
			aims[num].gameObject.SetActive(true);
			aims[num].ResetToBeginning();
			aims[num].PlayForward();
		}else{
			aims[5].gameObject.SetActive(true);
			aims[5].ResetToBeginning();
			aims[5].PlayForward();
		}
		yield return new WaitForSeconds(1f);
		if(num!=10){
			AudioController.Play("shoot");
			shootsefe[num].SetActive(true);
		}else{
			AudioController.Play("shoot");
			shootsefe[5].SetActive(true);			
		}
		yield return new WaitForSeconds(0.3f);
		if(num!=10){
			shootsefe[num].SetActive(false);
			aims[num].gameObject.SetActive(false);
		}else{
			shootsefe[5].SetActive(false);
			aims[5].gameObject.SetActive(false);
		}
		prizes[num].Play("move");
		yield return new WaitForSeconds(0.5f);
		ShootCheck();
	}

	

	private void ShootCheck(){
		if(!isclear){
			// A round of fewer than five shots just hides the guns and returns input for the next
			// shot.
			if(shoots.Count == answers.Count){
				if(MyExtention.ListEqual(shoots,answers)){
					leftgun.SetActive(false);
					rightgun.SetActive(false);
					isclear = true;
					mana.ShootAfter();
				}else{
					leftgun.SetActive(false);
					rightgun.SetActive(false);
					mana.ShootMiss();
				}
			}else{
				leftgun.SetActive(false);
				rightgun.SetActive(false);
				mana.ui.tool.top.obj.SetActive(true);
				mana.ui.tool.action.obj.SetActive(true);
				mana.up_screen.blocker.SetActive(false);
			}
		}else{
			// For example, shots 10,10,10,10,10 match; any other index among five shots is a miss.
			if(collecs.Count == collecans.Count){
				if(MyExtention.ListEqual(collecs,collecans)){
					leftgun.SetActive(false);
					rightgun.SetActive(false);
					iscollec = true;
					mana.CollecShootOk();
				}else{
					leftgun.SetActive(false);
					rightgun.SetActive(false);
					mana.ShootMiss();
				}
			}else{
				leftgun.SetActive(false);
				rightgun.SetActive(false);
				mana.ui.tool.top.obj.SetActive(true);
				mana.ui.tool.action.obj.SetActive(true);
				mana.up_screen.blocker.SetActive(false);
			}
		}
	}

	//-------------------------------
}
