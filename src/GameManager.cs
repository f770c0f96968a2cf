/*
 * Base for each stage's manager. Start takes the stage number from the subclass name, sets up the
 * toolbar, menu and joint, and moves to screen 0; subclasses override StageUpdate, Gimmic and
 * LocationEvent. It keeps three pieces of shared state: the up-screen stack on up_screen (history,
 * popup, now_up), the conversation page being shown, and the item list. Each action switches the
 * toolbar buttons to match that state. BackBtnAction drops the popup first, then one close-up, and
 * closes everything once the history is empty. StageClear saves the clear, posts it, and after one
 * second requests the next stage's scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 各ステージのマネージャーの基本クラス
/// </summary>
public class GameManager : MonoBehaviour
{
    public UI_Manager ui;
    public ItemManager item;
    public ScreenManager screen;
    public ScreenManager up_screen;
    public ClearManager clear;
    public GameObject main_camera;
    public GameObject wave;
    /// <summary>
    /// While true, BackBtnAction does nothing.
    /// </summary>
    public bool tako_limiter;

    /// <summary>
    /// True while the wave is shown, so OnWave ignores repeated calls.
    /// </summary>
    protected bool iswave;

    //表示中の会話
    TextEvent text_event;
    /// <summary>
    /// Index into text_event.parameters of the page on screen.
    /// </summary>
    int text_num;
    /// <summary>
    /// When false, the conversation stops at its first page.
    /// </summary>
    bool text_next;

    protected virtual IEnumerator Start()
    {
        //クラス名からステージ番号 (Manager01 → 1)
        GameEngine.stage_num = int.Parse(GetType().Name.Substring("Manager".Length));
        ui.tool.Init();
        ui.menu.Init();
        ui.joint.Init();
        ui.tool.top.obj.SetActive(true);
        // Runs the subclass's LocationEvent(0) once the panels are initialized.
        ScreenMove(0);
        // Start ends on the next frame.
        yield return null;
    }

    void Update()
    {
        StageUpdate();
    }

    protected virtual void StageUpdate()
    {
    }

    protected virtual void Gimmic(Transform obj3d = null, Transform obj2d = null)
    {
    }

    public virtual void LocationEvent(int screen_num)
    {
    }

    /// <summary>
    /// 画面移動 (移動ボタンとエリアのタップから)
    /// </summary>
    public void ScreenMove(int screen_num)
    {
        // The move buttons depend on both the screen and the stage number.
        ui.tool.ChangeBtnMove(screen_num, GameEngine.stage_num);
        LocationEvent(screen_num);
    }

    #region アップ画面

    /// <summary>
    /// アップ画面表示 is_back=trueはアップ(履歴に積む)、falseはテキスト・アイテムのポップアップ
    /// </summary>
    public void UpscreenShow(string up_name, string se = "upscreen", bool is_back = false)
    {
        // The sound plays even when up_name is already shown.
        AudioController.Play(se);
        up_screen.gameObject.SetActive(true);
        up_screen.now_up = up_name;
        ui.tool.ChangeBtnMode("action");
        if (is_back)
        {
            // Pushing the same name twice leaves two entries, and each needs its own Back.
            up_screen.history.Add(up_name);
            // Clearing the popup makes the next Back pop this close-up.
            up_screen.popup = "";
            ui.tool.ChangeBtnAction("back");
        }
        else
        {
            // A new popup replaces any earlier one and leaves history alone, so closing it returns
            // to the last close-up.
            up_screen.popup = up_name;
            ui.tool.ChangeBtnAction("close");
        }
    }

    /// <summary>
    /// ポップアップを閉じる、なければアップを一つ戻る
    /// </summary>
    public void UpscreenBack()
    {
        // With history [A,B] under popup Up_Text, the first Back shows B, the second shows A, and
        // the third empties the history and closes.
        if (up_screen.popup != "")
        {
            up_screen.popup = "";
        }
        else if (up_screen.history.Count > 0)
        {
            up_screen.history.RemoveAt(up_screen.history.Count - 1);
        }
        // Any conversation ends on every Back, even when a close-up is still left.
        TextHide();
        // A popup opened with no close-up under it closes the whole up screen.
        if (up_screen.history.Count == 0)
        {
            UpscreenClose();
            return;
        }
        up_screen.now_up = up_screen.history[up_screen.history.Count - 1];
        ui.tool.ChangeBtnAction("back");
    }

    /// <summary>
    /// アップ画面を全て閉じる
    /// </summary>
    public void UpscreenClose(bool is_move = true)
    {
        up_screen.history.Clear();
        up_screen.popup = "";
        up_screen.now_up = "";
        up_screen.gameObject.SetActive(false);
        TextHide();
        // With false, the toolbar stays in action mode.
        if (is_move)
        {
            ui.tool.ChangeBtnMode("move");
        }
    }

    //戻る・閉じるボタン
    public virtual void BackBtnAction()
    {
        if (!tako_limiter)
        {
            UpscreenBack();
        }
    }

    #endregion

    #region テキスト

    /// <summary>
    /// テキスト表示 次のページが空になるまで会話が続く
    /// </summary>
    public void TextShow(string event_name, int num, bool is_next = true)
    {
        text_event = Resources.Load<TextEvent>("Text/" + event_name);
        text_next = is_next;
        TextPage(num);
    }

    void TextPage(int num)
    {
        text_num = num;
        TextParameter page = text_event.parameters[num];
        ui.tool.bottom.obj.SetActive(true);
        ui.tool.bottom.text_frame.SetActive(true);
        ui.tool.bottom.text_frame.GetComponent<UILabel>().text = page.text;
        // The name frame appears only for a character other than None.
        bool ischara = page.character != SelectCharacter.None;
        ui.tool.bottom.chara_frame.SetActive(ischara);
        if (ischara)
        {
            ui.tool.bottom.chara_frame.GetComponent<UILabel>().text = page.character.ToString();
        }
        // Tap shows when a non-empty page follows. Otherwise the button is close over a popup and
        // back over a close-up, the same button Back itself would need.
        if (IsTextNext())
        {
            ui.tool.ChangeBtnAction("tap");
        }
        else
        {
            ui.tool.ChangeBtnAction(up_screen.popup != "" ? "close" : "back");
        }
    }

    bool IsTextNext()
    {
        // An empty page, or the end of the list, ends the conversation; is_next false blocks
        // advancing at all.
        return text_next && text_event != null && text_num + 1 < text_event.parameters.Count && text_event.parameters[text_num + 1].text != "";
    }

    void TextHide()
    {
        // With the event cleared, IsTextNext is false, so a later tap does nothing.
        text_event = null;
        ui.tool.bottom.text_frame.GetComponent<UILabel>().text = "";
        ui.tool.bottom.text_frame.SetActive(false);
        ui.tool.bottom.obj.SetActive(false);
    }

    //タップボタン 会話の次のページ
    public virtual void TapBtnAction(string text_gimmic = "")
    {
        // A tap with no next page changes nothing.
        if (IsTextNext())
        {
            TextPage(text_num + 1);
        }
    }

    #endregion

    #region アイテム

    public void ItemGet(string item_name, bool is_select = false, bool is_se = true)
    {
        // An item already held is not added a second time, but the sound still plays.
        if (!item.item_state.Contains(item_name))
        {
            item.item_state.Add(item_name);
        }
        if (is_select)
        {
            ItemSelect(item_name);
        }
        if (is_se)
        {
            AudioController.Play("itemget");
        }
    }

    public void ItemUse(string item_name)
    {
        // Using an item also drops its "_u" mark, so a used item cannot stay selected.
        item.item_state.Remove(item_name);
        item.item_state.Remove(item_name + "_u");
    }

    /// <summary>
    /// アイテム欄のタップ 所持アイテムを選択中に
    /// </summary>
    public void ItemSelect(string item_name)
    {
        // A name that is not held leaves the list unchanged.
        if (item.item_state.Contains(item_name))
        {
            // At most one "_u" entry exists. Note that RemoveAll also drops any item whose own
            // name ends in "_u".
            item.item_state.RemoveAll(name => name.EndsWith("_u"));
            item.item_state.Add(item_name + "_u");
        }
    }

    #endregion

    #region クリア

    public IEnumerator StageClear()
    {
        // The blocker goes up and the move buttons are hidden before anything else.
        screen.blocker.SetActive(true);
        ui.tool.move.obj.SetActive(false);
        // The post runs as its own coroutine and is not waited for, so the scene change comes
        // after one second whether or not the post has finished.
        StartCoroutine(clear.ServerSend());
        clear.StageSave();
        // Stage 4 requests "Stage05".
        yield return StartCoroutine(SceneMove("Stage" + (GameEngine.stage_num + 1).ToString("00")));
    }

    public IEnumerator SceneMove(string scene_name)
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(scene_name);
    }

    #endregion

    #region 共通ギミック

    //波紋
    public void OnWave()
    {
        if (!iswave)
        {
            iswave = true;
            wave.SetActive(true);
            // The wave stays visible for one second, and taps during that time are ignored.
            StartCoroutine(IWave());
        }
    }

    IEnumerator IWave()
    {
        yield return new WaitForSeconds(1f);
        wave.SetActive(false);
        iswave = false;
    }

    public void OnUpLantern()
    {
        UpscreenShow("Up_Lantern", "upscreen", true);
    }

    public void OnUpBucket()
    {
        UpscreenShow("Up_Bucket", "upscreen", true);
    }

    #endregion
}
