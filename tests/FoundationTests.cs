using System.IO;
using System.Threading.Tasks;
using System.Net;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FoundationTests
{
    [Fact]
    public void Stage01StartsAndTakesTheFirstCommands()
    {
        var s = new Session(1);
        Assert.Contains("up: Up_Text | text: ステージ01セリフ 14", s.Last);
        Assert.Contains("text: ステージ01セリフ 2 ", s.Do("OnMan"));
        Assert.Contains("up: item_handle | text: アイテムゲット時St01 2 | items: item_handle |", s.Do("BackBtnAction"));
        Assert.Contains("items: item_handle item_handle_u |", s.Do("ItemSelect item_handle"));
        // Selecting an item that is not held must leave the list as it was.
        Assert.Contains("items: item_handle item_handle_u |", s.Do("ItemSelect item_nothing"));
        s.Do("UI_Menu.MenuChange true / ScreenMove 1");
        Assert.DoesNotContain("error", s.All);
        Assert.True(s.M.ui.menu.obj.activeSelf);
    }

    [Fact]
    public void UpScreenStacksCloseUpsUnderOnePopup()
    {
        var s = new Session(1);
        var m = s.M;
        // Starts from an empty stack, whatever Start left open.
        m.UpscreenClose();
        m.UpscreenShow("Up_A", "upscreen", true);
        m.UpscreenShow("Up_B", "upscreen", true);
        m.UpscreenShow("item_x");
        // A second popup replaces the first, and the history keeps only the two close-ups.
        m.UpscreenShow("Up_Text");
        Assert.Equal(new[] { "Up_A", "Up_B" }, m.up_screen.history);
        Assert.Equal("Up_Text", s.Up);
        // Close is shown because a popup lies on top.
        Assert.True(m.ui.tool.action.btn_close.activeSelf);
        // The first Back clears the popup and reveals the top close-up, Up_B.
        m.BackBtnAction();
        Assert.Equal("Up_B", s.Up);
        Assert.True(m.ui.tool.action.btn_back.activeSelf);
        m.BackBtnAction();
        Assert.Equal("Up_A", s.Up);
        m.UpscreenShow("Up_B", "upscreen", true);
        // Close empties everything at once and returns the toolbar to move mode.
        m.UpscreenClose();
        Assert.Equal("", s.Up);
        Assert.Empty(m.up_screen.history);
        Assert.False(m.up_screen.gameObject.activeSelf);
        Assert.True(m.ui.tool.move.obj.activeSelf);
        m.UpscreenShow("Up_A", "upscreen", true);
        m.BackBtnAction();
        // Back from a single close-up closes the up screen.
        Assert.False(m.up_screen.gameObject.activeSelf);
    }

    [Fact]
    public void TextRunsOnUntilAnEmptyPage()
    {
        var s = new Session(1);
        var m = s.M;
        m.UpscreenShow("Up_Text");
        m.TextShow("ステージ01セリフ", 2);
        Assert.True(m.ui.tool.action.btn_tap.activeSelf);
        // Seven taps from page 2 reach page 8; page 9 is empty or absent, so tap hides and close
        // shows over the Up_Text popup.
        for (int i = 0; i < 7; i++) m.TapBtnAction();
        Assert.Equal("ステージ01セリフ 8", s.Text);
        Assert.True(m.ui.tool.action.btn_close.activeSelf);
        Assert.False(m.ui.tool.action.btn_tap.activeSelf);
        // With is_next false, a tap must not leave page 2.
        m.TextShow("ステージ01セリフ", 2, false);
        m.TapBtnAction();
        Assert.Equal("ステージ01セリフ 2", s.Text);
        Assert.True(m.ui.tool.action.btn_close.activeSelf);
        m.BackBtnAction();
        // Back also hides the text bar.
        Assert.False(m.ui.tool.bottom.obj.activeSelf);
    }

    [Fact]
    public void ItemsAreGotSelectedAndUsed()
    {
        var s = new Session(1);
        var m = s.M;
        m.ItemGet("item_a");
        // is_select true adds the "_u" mark right after the item; the sound is off.
        m.ItemGet("item_b", true, false);
        Assert.Equal(new[] { "item_a", "item_b", "item_b_u" }, m.item.item_state);
        m.ItemSelect("item_a");
        // Selecting another item moves the single mark to the end.
        Assert.Equal(new[] { "item_a", "item_b", "item_a_u" }, m.item.item_state);
        m.ItemUse("item_a");
        // Using item_a removes both the item and its mark.
        Assert.Equal(new[] { "item_b" }, m.item.item_state);
    }

    [Fact]
    public void ToolbarInitSetsTheBarsForPhoneTabletAndTitle()
    {
        var s = new Session(1);
        var tool = s.M.ui.tool;
        UI2DSprite top = tool.top.obj.GetComponent<UI2DSprite>(), bottom = tool.bottom.obj.GetComponent<UI2DSprite>();
        // The default 1334×750 screen counts as a phone.
        Assert.Equal((-20, -112, 110, 30), (top.topAnchor.absolute, top.bottomAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute));

        Screen.width = 1024;
        Screen.height = 768;
        // Setting top's top anchor to 7 checks that Init on a tablet leaves it as it is.
        top.topAnchor.absolute = 7;
        tool.Init();
        Assert.Equal((7, 120, 40), (top.topAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute));

        // Stage -1 stands for the title, where Init hides all four bars.
        GameEngine.stage_num = -1;
        tool.Init();
        Assert.Equal((0, -92, 180, 0), (top.topAnchor.absolute, top.bottomAnchor.absolute, bottom.topAnchor.absolute, bottom.bottomAnchor.absolute));
        Assert.False(tool.top.obj.activeSelf || tool.bottom.obj.activeSelf || tool.move.obj.activeSelf || tool.action.obj.activeSelf);
    }

    [Fact]
    public void ToolbarButtonsFollowModeActionAndScreen()
    {
        var tool = new Session(1).M.ui.tool;
        tool.ChangeBtnMode("action");
        Assert.True(tool.action.obj.activeSelf && !tool.move.obj.activeSelf);
        tool.ChangeBtnMode("other");
        // An unknown mode is expected to behave like "action".
        Assert.True(tool.action.obj.activeSelf && !tool.move.obj.activeSelf);
        tool.ChangeBtnMode("move");
        Assert.True(!tool.action.obj.activeSelf && tool.move.obj.activeSelf);

        tool.ChangeBtnAction("tap");
        Assert.True(tool.action.btn_tap.activeSelf && !tool.action.btn_back.activeSelf);
        tool.ChangeBtnAction("none");
        Assert.False(tool.action.btn_tap.activeSelf || tool.action.btn_back.activeSelf || tool.action.btn_close.activeSelf);

        tool.ChangeBtnMove(2, 1);
        Assert.Equal((true, false, true), (tool.move.btn_left.activeSelf, tool.move.btn_right.activeSelf, tool.move.btn_center.activeSelf));
        tool.ChangeBtnMove(5, 1);
        Assert.Equal((true, false, false), (tool.move.btn_left.activeSelf, tool.move.btn_right.activeSelf, tool.move.btn_center.activeSelf));
        tool.ChangeBtnMove(1, -1);
        // Stage -1 hides every move button.
        Assert.False(tool.move.btn_left.activeSelf || tool.move.btn_right.activeSelf || tool.move.btn_center.activeSelf);
    }

    [Fact]
    public void MenuAndJointShowTheStageNumberAfterOneSecond()
    {
        var m = new Session(3).M;
        SpriteRenderer menu = m.ui.menu.stnum.GetComponent<SpriteRenderer>(), joint = m.ui.joint.stnum.GetComponent<SpriteRenderer>();
        // Before one second has passed, no stage number sprite is set.
        Assert.Null(menu.sprite);
        // Fifty frames of 0.02 s.
        Player.Step(1);
        // Stage 3 shows the sprite at index 3 of each list.
        Assert.Same(m.ui.menu.stnum.sprite[3], menu.sprite);
        Assert.Same(m.ui.joint.stnum.sprite[3], joint.sprite);
    }

    [Fact]
    public async Task StageClearSavesPostsAndLoadsTheNextStage()
    {
        var m = new Session(4).M;
        using var listener = new HttpListener();
        // The test passes only if ActData's server_url points at this prefix.
        listener.Prefixes.Add("http://127.0.0.1:18080/clear/");
        listener.Start();
        m.StartCoroutine(m.StageClear());
        // A clear posted by an earlier run may still arrive first: read until this stage's post.
        string body = null;
        while (body != "stage=4")
        {
            var request = listener.GetContextAsync();
            // Fails if no request arrives within ten seconds.
            Assert.Same(request, await Task.WhenAny(request, Task.Delay(10000)));
            var context = await request;
            Assert.Equal("POST", context.Request.HttpMethod);
            body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            context.Response.Close();
        }
        // 1.5 s covers the one-second wait in SceneMove.
        Player.Step(1.5f);
        Assert.Equal("Clear", PlayerPrefs.GetString("ステージ04"));
        Assert.Equal("Stage05", SceneManager.requested);
    }
}
