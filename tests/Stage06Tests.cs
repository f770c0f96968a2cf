/*
 * Replays stage 6 commands: towel for spatula, the bench box, a drum rhythm and a lock code. A
 * wrong beat is checked to return the stick and allow another try.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage06Tests
{
    const string ToTheDrum =
        "OnGirl / BackBtnAction / BackBtnAction / ItemSelect item_towel2 / OnItemSpatula / BackBtnAction"
        + " / OnBenchSt06 / ItemSelect item_spatula / OnBenchBox / OnBenchBox / OnItemDrumStick / BackBtnAction / BackBtnAction"
        + " / OnDrumSt06 / BackBtnAction / ItemSelect item_drumstick";

    /// <summary>
    /// Each drum tap is followed by 0.4 s; the winning beat is 1, 0, 0, 1, 0, 1.
    /// </summary>
    static string Beat(params int[] taps) => string.Join(" / ", taps.Select(t => $"DrumInputSt06.OnDrumInput {t} / wait 0.4"));

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(6);
        var m = (Manager06)s.M;
        Assert.Contains("up: item_towel2 ", s.Do("OnGirl / BackBtnAction"));
        Assert.Contains("text: ステージ06セリフ 13", s.Do("BackBtnAction / OnItemSpatula"));
        s.Do("ItemSelect item_towel2 / OnItemSpatula");
        Assert.Equal(new[] { "item_spatula" }, m.item.item_state);
        Assert.Contains("text: ステージ06セリフ 22", s.Do("BackBtnAction / OnBenchSt06 / OnBenchBox"));
        Assert.Contains("text: ステージ06セリフ 24", s.Do("ItemSelect item_spatula / OnBenchBox"));
        s.Do("OnBenchBox");
        // The third bench box tap opens the box top out view and hides the on-box view.
        Assert.True(m.up_boxtopout.activeSelf && !m.up_onboxtop.activeSelf);
        s.Do("OnOutBoxTop / OnItemDrumStick / BackBtnAction / BackBtnAction / OnDrumSt06 / BackBtnAction");
        Assert.Equal("Up_Drum", s.Up);
        Assert.Contains("text: ステージ06セリフ 31", s.Do("ItemSelect item_drumstick", Beat(1, 0, 0, 1, 0, 1), "wait 1.5"));
        Assert.False(s.Holds("item_drumstick"));
        Assert.Contains("up: item_fan ", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / OnScr07MoveSt06 / OnUpDoorLockSt06");
        // Lock buttons are pressed 2, 1, 4 and 3 times.
        Assert.Contains("text: ステージ06セリフ 35", s.Do(Session.Presses("LockInputSt06.OnBtn {0}", 2, 1, 4, 3)));
        Assert.Contains("text: ステージ06セリフ 37", s.Do("BackBtnAction / wait 1"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(6);
    }

    [Fact]
    public void WrongBeatStartsTheDrumOver()
    {
        var s = new Session(6);
        Assert.Contains("up: Up_Text | text: ステージ06セリフ 29", s.Do(ToTheDrum, Beat(1, 0, 1, 1, 0, 1)));
        Assert.True(s.Holds("item_drumstick_u"));
        Assert.Contains("text: ステージ06セリフ 31", s.Do("BackBtnAction", Beat(1, 0, 0, 1, 0, 1), "wait 1.5"));
    }
}
