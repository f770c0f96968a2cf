/*
 * Replays stage 3 commands to the clear, checking the order gates along the way. The fish
 * animation gates the key ring, closing the talk gives the towel, and closing the hose view starts
 * the water. Two short tests cover the clear mask without the ball and the staff leaving screen 1.
 */
using UnityEngine;
using Xunit;

public class Stage03Tests
{
    const string ToTheTowel =
        "OnFishWaterSt03 / wait 1 / FishAnimaFinish / OnItemKeyRing / BackBtnAction / BackBtnAction"
        + " / OnMobScr01 / BackBtnAction / ItemSelect item_keyring / OnMobScr01";

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(3);
        var m = (Manager03)s.M;
        // The key ring can't be taken until FishAnimaFinish reports the animation done.
        s.Do("OnFishWaterSt03 / wait 1 / OnItemKeyRing");
        Assert.False(s.Holds("item_keyring"));
        s.Do("FishAnimaFinish / OnItemKeyRing / BackBtnAction / BackBtnAction");
        Assert.True(m.up_collec02.activeSelf);
        s.Do("OnCollection02 / BackBtnAction");
        Assert.Equal("Get", PlayerPrefs.GetString("男面02"));
        s.Do("OnMobScr01 / BackBtnAction / ItemSelect item_keyring / OnMobScr01");
        Assert.False(s.Holds("item_towel1"));
        // The towel is given only when Back closes the talk, which shows it as the up view.
        Assert.Contains("up: item_towel1 ", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / ScreenMove 1 / OnHoseSt03 / OnUpHoseSt03 / ItemSelect item_towel1 / OnUpHoseSt03");
        Assert.Equal(new[] { "item_towel2", "item_towel2_u" }, m.item.item_state);
        // The water sound starts only once the hose view is closed.
        Assert.False(AudioController.IsPlaying("water"));
        s.Do("BackBtnAction");
        Assert.True(AudioController.IsPlaying("water"));
        s.Do("BackBtnAction / OnBoardDirt / wait 2 / BackBtnAction / OnbucketSt03 / OnUpBucketTopSt03");
        // Bucket buttons are pressed 6, 2, 6 and 5 times; after 3 s the bucket view is still open.
        s.Do(Session.Presses("InputSt03.OnBtn {0}", 6, 2, 6, 5), "wait 3");
        Assert.Equal("Up_Bucket", s.Up);
        s.Do("OnItemBalloon / BackBtnAction / BackBtnAction / OnBoySt03 / BackBtnAction");
        Assert.True(s.Holds("item_toothpick"));
        s.Do("BackBtnAction / ItemSelect item_toothpick / OnUpItemBalloon");
        Assert.Equal(new[] { "item_ball", "item_ball_u" }, m.item.item_state);
        Assert.Contains("up: Up_ClearMask | text: ステージ03セリフ 44", s.Do("BackBtnAction / OnClearMask / wait 2 / BallAnimaFinished"));
        Assert.Contains("text: ステージ03セリフ 46", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(3);
    }

    [Fact]
    public void ClearMaskWithoutTheBallOnlyTalks()
    {
        var s = new Session(3);
        s.M.ItemGet("item_balloon", true);
        Assert.Contains("text: ステージ03セリフ 42", s.Do("OnClearMask"));
        Assert.Equal(new[] { "item_balloon", "item_balloon_u" }, s.M.item.item_state);
    }

    [Fact]
    public void StaffLeavesScreenOneOnlyAfterTheTowel()
    {
        var s = new Session(3);
        var staff = ((Manager03)s.M).mobobj;
        staff.SetActive(true);
        // Moving to screen 1 while the towel view is open leaves the staff in place; after both
        // views are closed, the same move hides it.
        s.Do(ToTheTowel + " / ScreenMove 1");
        Assert.True(staff.activeSelf);
        s.Do("BackBtnAction / BackBtnAction / ScreenMove 1");
        Assert.False(staff.activeSelf);
    }
}
