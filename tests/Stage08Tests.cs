/*
 * Replays stage 8 commands: the paper from the door bell, scissors, the candle and fireworks, and
 * a door keypad. The keypad counts presses per button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage08Tests
{
    /// <summary>
    /// Keypad(9, 3, 3, 1, 3) presses button 0 nine times, buttons 1 and 2 three times, button 3
    /// once and button 4 three times.
    /// </summary>
    static string Keypad(params int[] digits) => Session.Presses("InputSt08.OnBtn {0}", digits);

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(8);
        var m = (Manager08)s.M;
        s.Do("OnMaingirl / BackBtnAction / OnItemMatch / BackBtnAction / OnDoor / OnDoorBell / wait 3");
        Assert.Equal("move", m.itempaper.GetComponent<Animator>().state);
        // Forcing the paper animator to "wait" shows that a second ring does not start it moving
        // again.
        m.itempaper.GetComponent<Animator>().Play("wait");
        s.Do("OnDoorBell / wait 3");
        Assert.Equal("wait", m.itempaper.GetComponent<Animator>().state);
        Assert.Contains("up: item_paper1 ", s.Do("PaperAnimaEnd / OnItemPaper"));
        s.Do("BackBtnAction / OnStepSt08 / OnScissorsSt08 / wait 1");
        // Scissors without the paper selected leave it uncut.
        Assert.True(s.Holds("item_paper1"));
        Assert.Contains("up: item_paper2 ", s.Do("ItemSelect item_paper1 / OnScissorsSt08 / wait 1"));
        Assert.Contains("up: item_paper3 | text:  | items: item_match item_paper3 item_paper3_u |", s.Do("BackBtnAction / OnUpItemPaper02"));
        Assert.Contains("text: ステージ08セリフ 18", s.Do("BackBtnAction / OnCandle / ItemSelect item_match / OnUpCandle / wait 1.5"));
        s.Do("BackBtnAction / wait 1.5");
        Assert.True(m.hanabiafter.activeSelf && !m.hanabibefore.activeSelf);
        s.Do("OnHanabiGirlAfter");
        Assert.True(m.tako_limiter);
        s.Do("BackBtnAction");
        Assert.Equal("Up_FireWorks", s.Up);
        s.Do("HanabiFinished");
        Assert.Equal("", s.Up);
        Assert.Contains("text: ステージ08セリフ 21", s.Do("OnDoor / OnDoorTenkey", Keypad(9, 3, 3, 1, 3)));
        Assert.Contains("text: ステージ08セリフ 23", s.Do("BackBtnAction / wait 1"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(8);
    }

    [Fact]
    public void KeypadAcceptsOnly93313()
    {
        var s = new Session(8);
        s.Do("OnDoor / OnDoorTenkey", Keypad(9, 3, 3, 1, 2));
        Assert.DoesNotContain("ステージ08セリフ 21", s.All);
        Assert.Contains("text: ステージ08セリフ 21", s.Do(Keypad(0, 0, 0, 0, 1)));
    }
}
