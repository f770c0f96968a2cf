/*
 * Drives stage seven through talk handlers and the back button, which advances whichever step
 * counter or flag the last talk set. The ramune chain goes from staff talk and a yes/no input to
 * getting the ramune, handing it over in the woman's talk, and opening the bottle for the glass
 * ball. The ball then goes to the battler for a battle that reveals the mask and, two back presses
 * later, clears the stage. Three bell rings with the collection key unsaved queue a collection
 * reward for the next back press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Manager07 : GameManager {

	public GameObject ramunegirl;
	public GameObject up_ramunewater;
	public GameObject up_ramunecap;
	public GameObject input;
	public TweenRotation bottle;
	public TweenPosition bball;
	public TweenPosition bell;
	public Animator bballanima;

	/// <summary>
	/// ramunegirlcnt and battlercnt return to 0 when their chain ends, ramunestaffcnt stops at 3 so
	/// later back presses skip it, and bellcnt counts bell rings.
	/// </summary>
	private int ramunestaffcnt;
	private int ramunegirlcnt;
	private int battlercnt;
	private int bellcnt;

	private bool isramuneget;
	private bool isclear;
	private bool isramunedrink;
	private bool isinput;
	private bool isramunefirst;
	private bool iskidstalk;
	private bool ismainboy;
	private bool ismaskup;
	private bool iscolle04;
	private bool iscolleget;

	protected override IEnumerator Start () {
		yield return StartCoroutine (base.Start());
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(true);
		yield return new WaitForSeconds(0.01f);
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("ステージ07セリフ",0,true);
		AudioController.PlayMusic ("bgm");
		AudioController.Play("bgm_insects");
	}

	protected override void StageUpdate () {
	}

	protected override void Gimmic(Transform obj3d = null,Transform obj2d = null){
		base.Gimmic(obj3d,obj2d);
		string str3d = string.Empty;
		string str2d = string.Empty;
		if (obj3d != null) {
			str3d = obj3d.name;
		}
		if (obj2d != null) {
			str2d = obj2d.name;
		}
	}

	public override void LocationEvent (int screen_num){
		base.LocationEvent (screen_num);
	}

	public override void TapBtnAction(string text_gimmic = ""){
		base.TapBtnAction (text_gimmic);
	}

	/// <summary>
	/// Each chain below is checked on every back press, so one press can run steps from several
	/// chains.
	/// </summary>
	public override void BackBtnAction(){
		base.BackBtnAction ();
		// Staff count 1 (after the first talk) opens the answer input; 2 (after a correct answer)
		// gives the ramune and moves the count to 3.
		if(ramunestaffcnt == 1){
			screen.blocker.SetActive(true);
			input.SetActive(true);
		}else if(ramunestaffcnt == 2){
			ramunestaffcnt++;
			ItemGet("item_ramune",false,true);
			isramuneget = true;
			UpscreenShow("item_ramune","upscreen",false);
			TextShow("アイテムゲット時St07",0,true);
		}

		// Girl count 1 runs RamuneStart, which raises it to 2; the next press returns the ramune,
		// hides the water and marks it drunk.
		if(ramunegirlcnt==1){
			RamuneStart();
		}else if(ramunegirlcnt==2){
			ui.tool.top.obj.SetActive(true);
			ramunegirlcnt = 0;
			ItemGet("item_ramune",false,true);
			up_ramunewater.SetActive(false);
			UpscreenShow("item_ramune","upscreen",false);
			isramunedrink = true;
		}

		// Battle count 1 starts the battle and 2 shows the mask; the next press shows a line and
		// sets isclear, and the press after that clears the stage.
		if(battlercnt == 1){
			UpBBallBattle();
		}else if (battlercnt == 2){
			battlercnt = 0;
			UpscreenClose(false);
			UpscreenShow("Up_ClearMaskSt07","upscreen",true);
			TextShow("ステージ07セリフ",63,true);
			ismaskup = true;
		}else if(ismaskup && !isclear){
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",65,true);
			isclear = true;
		}else if(isclear){
			UpscreenClose(true);
			StartCoroutine (StageClear());
		}

		// Set by the third bell ring; the saved key stops it firing in later plays.
		if(iscolle04 && !iscolleget){
			UpscreenShow("Up_Collection04","upscreen",true);
			TextShow("ステージ07セリフ",72,true);
			iscolleget = true;
			PlayerPrefs.SetString("男面04",("Get"));
		}
	}

	public void OnRamuneStaff(){
		if(!isramuneget){
			// The first talk only raises the counter; later talks, until the ramune is got, open
			// the input directly.
			if(!isramunefirst){
				isramunefirst = true;
				ramunestaffcnt++;
				UpscreenShow("Up_Text","upscreen",false);
				TextShow("ステージ07セリフ",18,true);
			}else{
				screen.blocker.SetActive(true);
				input.SetActive(true);
			}
		}
	}

	public void OnRamuneFlag(){
		UpscreenShow("Up_FlagSt07","upscreen",true);
	}

	public void RamuneInputOK(){
		isinput = true;
		OnInputOkBtn();
	}

	public void RamuneNG(){
		isinput = false;
		OnInputOkBtn();
	}

	/// <summary>
	/// A correct answer sets the staff count to 2 so the next back press gives the ramune. A wrong
	/// one sets it to 0, so no back step runs and the next staff talk reopens the input.
	/// </summary>
	public void OnInputOkBtn(){
		if(isinput){
			ramunestaffcnt = 2;
			screen.blocker.SetActive(false);
			input.SetActive(false);
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",26,true);
		}else{
			ramunestaffcnt = 0;
			screen.blocker.SetActive(false);
			input.SetActive(false);
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",24,true);
		}
	}

	public void OnMainMan(){
		if(isramuneget){
			UpscreenShow("Up_Text","upscreen",false);
			if(!ismainboy){
				ramunegirl.SetActive(true);
				ismainboy = true;
				TextShow("ステージ07セリフ",33,true);
			}else{
				TextShow("ステージ07セリフ",44,true);
			}
		}else{
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",6,true);
		}
	}

	public void OnRamuneWoman(){
		if(!isramunedrink){
			// Only with the ramune and before drinking does this talk start the girl chain and
			// hide the top tool.
			if(isramuneget){
				ui.tool.top.obj.SetActive(false);
				ramunegirlcnt++;
				UpscreenShow("Up_Text","upscreen",false);
				TextShow("ステージ07セリフ",46,true);
			}else{
				UpscreenShow("Up_Text","upscreen",false);
				TextShow("ステージ07セリフ",55,true);
			}
		}else{
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",55,true);
		}
	}

	private void RamuneStart(){
		AudioController.Play("drink");
		ItemUse("item_ramune");
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("ステージ07セリフ",50,true);
		ramunegirlcnt++;
	}

	public void OnUpRamune(){
		// Needs isramunedrink from the girl chain; the blocker and hidden tools keep input out
		// during the bottle animation.
		if(isramunedrink){
			up_ramunecap.SetActive(false);
			ui.tool.top.obj.SetActive(false);
			ui.tool.action.obj.SetActive(false);
			up_screen.blocker.SetActive(true);
			StartCoroutine (IBottle());
		}
	}

	/// <summary>
	/// Tilts the bottle, moves the ball, then swaps the ramune item for the glass ball and restores
	/// input.
	/// </summary>
	IEnumerator IBottle(){
		yield return new WaitForSeconds (0.5f);
		bottle.PlayForward();
		yield return new WaitForSeconds (0.8f);
		bball.PlayForward();
		yield return new WaitForSeconds (0.5f);
		ItemUse("item_ramune");
		ItemGet("item_glass_ball_ramune",false,true);
		RamuneChange();
		TextShow("アイテムゲット時St07",3,true);
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
	}

	private void RamuneChange(){
		UpscreenClose(false);
		UpscreenShow("item_glass_ball_ramune","upscreen",false);
	}

	public void OnBBallBattler(){
		if(!iskidstalk){
			iskidstalk = true;
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",8,true);
		}else if(item.item_state.Contains("item_glass_ball_ramune_u")){
			ItemUse("item_glass_ball_ramune");
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",57,true);
			battlercnt++;
		}else{
			UpscreenShow("Up_Text","upscreen",false);
			TextShow("ステージ07セリフ",16,true);
		}
	}

	private void UpBBallBattle(){
		UpscreenShow("Up_BattleBall","upscreen",true);
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		StartCoroutine (IBBallBattle());
	}

	IEnumerator IBBallBattle(){
		yield return new WaitForSeconds (0.8f);
		AudioController.Play("ball");
		bballanima.Play("move");
	}

	/// <summary>
	/// Raises the battle count from 1 to 2 so the next back press shows the mask.
	/// </summary>
	public void BBallAnimaEnd(){
		battlercnt++;
		UpscreenClose(false);
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("ステージ07セリフ",59,true);
	}

	public void OnDoor(){
		UpscreenShow("Up_Door","upscreen",true);
	}

	public void OnDoorBell(){
		ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(false);
		up_screen.blocker.SetActive(true);
		StartCoroutine (IDoorBellAfter());
	}

	IEnumerator IDoorBellAfter(){
		yield return new WaitForSeconds(0.3f);
		AudioController.Play("bell");
		bell.enabled = true;
		yield return new WaitForSeconds(2f);
		bell.enabled = false;
		ui.tool.top.obj.SetActive(true);
		ui.tool.action.obj.SetActive(true);
		up_screen.blocker.SetActive(false);
		// Rings are counted only while the collection key is unsaved; the third ring sets
		// iscolle04, and later rings pass 3 without effect.
		if(!PlayerPrefs.HasKey("男面04")){
			bellcnt++;
			if(bellcnt == 3){
				iscolle04 = true;
				TextShow("ステージ07セリフ",70,true);
			}
		}
	}
}
