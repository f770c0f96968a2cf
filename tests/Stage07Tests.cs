/*
 * Replays stage 7 commands: three bell rings for the collectible, the ramune input, the glass ball
 * and the battle. A second test shows the rings do nothing once the collectible is already saved.
 */
using UnityEngine;
using Xunit;

public class Stage07Tests
{
    /// <summary>
    /// Opens the door and rings the bell three times, 2.5 s apart.
    /// </summary>
    const string ThreeRings = "OnDoor / OnDoorBell / wait 2.5 / OnDoorBell / wait 2.5 / OnDoorBell / wait 2.5";

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(7);
        var m = (Manager07)s.M;
        Assert.Contains("text: ステージ07セリフ 70", s.Do(ThreeRings));
        Assert.Contains("up: Up_Collection04 | text: ステージ07セリフ 72", s.Do("BackBtnAction"));
        Assert.Equal("Get", PlayerPrefs.GetString("男面04"));
        s.Do("BackBtnAction / OnRamuneStaff / BackBtnAction");
        Assert.True(m.input.activeSelf);
        Assert.Contains("text: ステージ07セリフ 24", s.Do("RamuneNG"));
        s.Do("BackBtnAction / OnRamuneStaff");
        Assert.True(m.input.activeSelf);
        Assert.Contains("text: ステージ07セリフ 26", s.Do("RamuneInputOK"));
        Assert.Contains("up: item_ramune ", s.Do("BackBtnAction"));
        Assert.Contains("text: ステージ07セリフ 50 | items:  |", s.Do("BackBtnAction / OnMainMan / BackBtnAction / OnRamuneWoman / BackBtnAction"));
        Assert.Contains("up: item_ramune | text:  | items: item_ramune |", s.Do("BackBtnAction"));
        Assert.Contains("up: item_glass_ball_ramune ", s.Do("BackBtnAction / OnUpRamune / wait 2"));
        Assert.Contains("up: Up_BattleBall ", s.Do("BackBtnAction / OnBBallBattler / BackBtnAction / ItemSelect item_glass_ball_ramune / OnBBallBattler / BackBtnAction / wait 1"));
        Assert.Contains("text: ステージ07セリフ 59", s.Do("BBallAnimaEnd"));
        Assert.Contains("up: Up_ClearMaskSt07 | text: ステージ07セリフ 63", s.Do("BackBtnAction"));
        Assert.Contains("text: ステージ07セリフ 65", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(7);
    }

    [Fact]
    public void RingsCountNothingOnceTheCollectibleIsSaved()
    {
        var s = new Session(7);
        PlayerPrefs.SetString("男面04", "Get");
        Assert.DoesNotContain("ステージ07セリフ 70", s.Do(ThreeRings));
        s.Do("BackBtnAction");
        Assert.Equal("", s.Up);
    }
}
