/*
 * Replays stage 4 commands, built around a timed takoyaki grill. Pouring all four spots and
 * picking after 3.5 s makes takoyaki. Waiting 5.5 s burns the batch and resets it, and picking too
 * early does nothing. The rest of the path covers the screw, the plate underside and the speaker
 * code.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage04Tests
{
    /// <summary>
    /// Gets the pick out of the sand with the hose and takes the bowl, then opens the grill with
    /// the bowl selected, ready to pour.
    /// </summary>
    const string ToTheGrill =
        "OnItemSandPick / BackBtnAction / OnHoseSt04 / OnUpHoseSt04 / ItemSelect item_pick_sand / OnUpHoseSt04 / BackBtnAction / BackBtnAction"
        + " / OnItemBowl / BackBtnAction / OnTakoyakiAreaSt04 / OnUpTakoyakiPlate / ItemSelect item_takoyaki_bowl";
    const string PourAll = "TakoyakiSt04.OnTako 0 / TakoyakiSt04.OnTako 1 / TakoyakiSt04.OnTako 2 / TakoyakiSt04.OnTako 3";

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(4);
        var m = (Manager04)s.M;
        Assert.Contains("up: Up_TakoyakiPlate ", s.Do("OnItemSandPick / BackBtnAction / OnTakoyakiAreaSt04"));
        Assert.True(m.up_takoyakiplate.activeSelf);
        Assert.Contains("text: ステージ04セリフ 64", s.Do("OnUpTakoyakiPlate / TakoyakiSt04.OnTako 0"));
        s.Do("BackBtnAction / BackBtnAction / OnHoseSt04 / OnUpHoseSt04 / ItemSelect item_pick_sand / OnUpHoseSt04");
        Assert.Equal(new[] { "item_pick", "item_pick_u" }, m.item.item_state);
        s.Do("BackBtnAction / BackBtnAction / OnItemBowl / BackBtnAction / OnTakoyakiAreaSt04 / OnUpTakoyakiPlate / ItemSelect item_takoyaki_bowl");
        Assert.Contains("up: item_takoyaki | text: ステージ04セリフ 33 | items: item_takoyaki |",
            s.Do(PourAll, "wait 3.5 / ItemSelect item_pick", PourAll, "wait 2"));
        s.Do("BackBtnAction");
        Assert.Equal("", s.Up);
        Assert.Contains("text: ステージ04セリフ 36", s.Do("PickGirlFinish"));
        s.Do("BackBtnAction / wait 1");
        Assert.False(m.screen.blocker.activeSelf);
        s.Do("BackBtnAction / OnTakoyakiBoy / BackBtnAction / ItemSelect item_takoyaki / OnTakoyakiBoy");
        Assert.Contains("up: item_driver ", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / OnTakoyakiAreaSt04 / ItemSelect item_driver / OnUpTakoyakiPlate");
        Assert.False(m.up_takoyakiscrew.activeSelf);
        s.Do("OnUpTakoyakiPlate / BackBtnAction / OnTakoyakiAreaSt04");
        Assert.False(m.up_takoyakiplate.activeSelf);
        Assert.Contains("up: Up_TakoyakiPlateUnder ", s.Do("OnUpTakoyakiPlate"));
        // Speaker buttons are pressed 4, 7, 8 and 3 times, with 0.2 s between presses.
        Assert.Contains("text: ステージ04セリフ 56", s.Do("BackBtnAction / OnSpeakerMachine", Session.Presses("SpeakerSt04.OnBtn {0} / wait 0.2", 4, 7, 8, 3), "wait 1.5"));
        Assert.True(AudioController.IsPlaying("speaker"));
        Assert.Contains("text: ステージ04セリフ 60", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(4);
    }

    [Fact]
    public void BurntBallFailsTheWholeBatch()
    {
        var s = new Session(4);
        var tako = ((Manager04)s.M).takost04;
        // With 5.5 s instead of 3.5 s the balls burn. 1.1 s after picking, the batch is cleared
        // and tako_limiter drops, while the pick and bowl stay held so the player can pour again.
        s.Do(ToTheGrill, PourAll, "wait 5.5 / ItemSelect item_pick", PourAll);
        Assert.True(tako.takomiss[0].activeSelf);
        Assert.Contains("text: ステージ04セリフ 31", s.Do("wait 1.1"));
        Assert.False(s.M.tako_limiter);
        Assert.False(tako.takomiss.Any(t => t.activeSelf) || tako.takook.Any(t => t.activeSelf));
        Assert.True(s.Holds("item_pick") && s.Holds("item_takoyaki_bowl"));
        s.Do("ItemSelect item_takoyaki_bowl / TakoyakiSt04.OnTako 0");
        Assert.True(s.M.tako_limiter);
    }

    [Fact]
    public void EarlyPickDoesNothingAndBackWaitsForTheBatch()
    {
        var s = new Session(4);
        var tako = ((Manager04)s.M).takost04;
        // A pick 1 s after pouring changes nothing, and Back cannot leave the grill mid-batch.
        // Once 3.5 s have passed in all, the same spot can be picked.
        s.Do(ToTheGrill, "TakoyakiSt04.OnTako 0 / wait 1 / ItemSelect item_pick / TakoyakiSt04.OnTako 0");
        Assert.False(tako.takook[0].activeSelf || tako.picks[0].activeSelf);
        s.Do("BackBtnAction");
        Assert.Equal("Up_TakoyakiFrame", s.Up);
        s.Do("wait 2.5 / TakoyakiSt04.OnTako 0");
        Assert.True(tako.takook[0].activeSelf);
    }
}
