/*
 * Replays stage 5 commands, mainly the shooting gallery. One order of prize shots wins the remote
 * and five shots at prize 10 win a collectible. A wrong order misses but lets the player retry.
 * Moving away before a talk closes skips its reward.
 */
using UnityEngine;
using Xunit;

public class Stage05Tests
{
    /// <summary>
    /// Each prize shot is followed by 2.2 s, so Shots(3, 8) becomes OnPrize 3, wait 2.2, OnPrize 8,
    /// wait 2.2.
    /// </summary>
    static string Shots(params int[] prizes) => string.Join(" / ", System.Array.ConvertAll(prizes, p => $"ShootSt05.OnPrize {p} / wait 2.2"));

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(5);
        var m = (Manager05)s.M;
        Assert.Contains("text: ステージ05セリフ 20", s.Do("OnShootAreaSt05 / ShootSt05.OnPrize 3"));
        Assert.Contains("up: item_cork ", s.Do("BackBtnAction / OnMan / BackBtnAction"));
        s.Do("BackBtnAction / ScreenMove 4");
        Assert.True(m.drumman.activeSelf && !m.manobj.activeSelf);
        s.Do("OnBenchSt05");
        Assert.Equal("Up_Bench", s.Up);
        s.Do("OnItemBattery / BackBtnAction / OnItemBlecelet / BackBtnAction / BackBtnAction");
        // Order 3, 8, 7, 1, 5 wins the remote; afterwards five shots at prize 10 win the "男面03"
        // save.
        Assert.Contains("up: item_rc | text: ステージ05セリフ 24", s.Do("OnShootAreaSt05", Shots(3, 8, 7, 1, 5), "wait 2"));
        Assert.True(m.up_collec.activeSelf);
        Assert.Contains("up: Up_Collec03 ", s.Do("BackBtnAction / OnShootAreaSt05", Shots(10, 10, 10, 10, 10), "wait 2"));
        Assert.Equal("Get", PlayerPrefs.GetString("男面03"));
        Assert.Contains("text: ステージ05セリフ 26", s.Do("BackBtnAction / OnUpItemRemocon / OnRemoconBack / ItemSelect item_battery / OnRemoconBack"));
        Assert.Contains("text: ステージ05セリフ 31", s.Do("BackBtnAction / OnStandBottomSt05 / ItemSelect item_bracelet / OnUpStandBottom"));
        Assert.Contains("up: Up_ClearMaskSt05 | text: ステージ05セリフ 35", s.Do("OnUpStandBottom / wait 8.5"));
        Assert.False(s.Holds("item_rc"));
        Assert.Contains("text: ステージ05セリフ 37", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(5);
    }

    [Fact]
    public void ShotsInAnotherOrderMissAndTheGalleryOpensAgain()
    {
        var s = new Session(5);
        s.Do("OnMan / BackBtnAction / BackBtnAction");
        Assert.Contains("up: Up_Text | text: ステージ05セリフ 22", s.Do("OnShootAreaSt05", Shots(8, 3, 7, 1, 5), "wait 1"));
        Assert.False(s.Holds("item_rc"));
        s.Do("BackBtnAction / OnShootAreaSt05", Shots(3, 8, 7, 1, 5), "wait 2");
        Assert.True(s.Holds("item_rc"));
    }

    [Fact]
    public void MovingBeforeTheTalkIsClosedGivesNoCork()
    {
        var s = new Session(5);
        var m = (Manager05)s.M;
        // Moving to screen 4 before Back closes the man's talk swaps him for the drummer without
        // giving the cork.
        s.Do("OnMan / ScreenMove 4 / BackBtnAction");
        Assert.True(m.drumman.activeSelf && !m.manobj.activeSelf);
        Assert.Equal("", s.Up);
        Assert.False(s.Holds("item_cork"));
    }
}
