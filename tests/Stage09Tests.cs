/*
 * Replays stage 9, the last stage, to both endings. The normal ending ends the host run. The true
 * ending needs all four collectibles saved beforehand. The mask wall is checked to return placed
 * masks when left unsolved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage09Tests
{
    /// <summary>
    /// Collects masks A and B, gets C from the man and D from wall slot 3, then places B, D, A and
    /// C in slots 0 to 3.
    /// </summary>
    const string ToTheMaskEvent =
        "OnItemMaskA / BackBtnAction / OnItemMaskB / BackBtnAction / OnMainManStart / BackBtnAction / BackBtnAction"
        + " / OnDoorSt09 / OnInDoorWall / OnUpWall 3 / BackBtnAction"
        + " / ItemSelect item_mask_B / OnUpWall 0 / ItemSelect item_mask_D / OnUpWall 1 / ItemSelect item_mask_A / OnUpWall 2"
        + " / ItemSelect item_mask_C / OnUpWall 3 / BackBtnAction";

    /// <summary>
    /// Dial buttons are pressed 3, 8 and 1 times.
    /// </summary>
    static readonly string Dials = Session.Presses("InputSt09.OnBtn {0}", 3, 8, 1);

    [Fact]
    public void PlaysThroughToTheNormalEnding()
    {
        var s = new Session(9);
        var m = (Manager09)s.M;
        s.Do("OnFesOut");
        Assert.True(m.wave.activeSelf);
        s.Do("OnItemMaskA / BackBtnAction / OnItemMaskB / BackBtnAction / OnMainManStart");
        Assert.Contains("up: item_mask_C ", s.Do("BackBtnAction"));
        Assert.Contains("up: item_mask_D ", s.Do("BackBtnAction / OnDoorSt09 / OnInDoorWall / OnUpWall 3"));
        Assert.Contains("text: ステージ09セリフ 29",
            s.Do("BackBtnAction / ItemSelect item_mask_B / OnUpWall 0 / ItemSelect item_mask_D / OnUpWall 1 / ItemSelect item_mask_A / OnUpWall 2 / ItemSelect item_mask_C / OnUpWall 3"));
        Assert.Contains("text: ステージ09セリフ 31", s.Do("BackBtnAction / OnInDoorBox / OnUpInDoorBoxTop", Dials));
        s.Do("BackBtnAction / wait 1.5");
        Assert.False(m.up_boxtop.activeSelf);
        Assert.Contains("up: Up_GirlMask | text: ステージ09セリフ 35", s.Do("OnItemGirlMask / BackBtnAction / wait 6"));
        Assert.Contains("text: ステージ09セリフ 37", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / wait 2");
        Assert.True(m.fesoutman.activeSelf && !m.indoorman.activeSelf);
        Assert.Contains("text: ステージ09セリフ 43", s.Do("OnLastMan"));
        Assert.Contains("text: ステージ09セリフ 45", s.Do("BackBtnAction / OnFesOut"));
        // The last printed line is NormalEnd, and Host.Run returning false sets Ended.
        Assert.Equal("NormalEnd", s.Do("BackBtnAction / wait 2"));
        Assert.True(s.Ended);
        Assert.Equal("Clear", PlayerPrefs.GetString("ステージ09"));
        Assert.Equal("True", PlayerPrefs.GetString("ノーマルエンド"));
    }

    [Fact]
    public void TheFourCollectiblesOpenTheTrueEnding()
    {
        // Prefs are cleared first and Session is told to keep them, so only the four collectible
        // saves are present at load.
        PlayerPrefs.DeleteAll();
        foreach (var key in new[] { "男面01", "男面02", "男面03", "男面04" }) PlayerPrefs.SetString(key, "Get");
        var s = new Session(9, keepPrefs: true);
        s.Do(ToTheMaskEvent, "OnInDoorBox / OnUpInDoorBoxTop", Dials, "BackBtnAction / wait 1.5 / OnItemGirlMask / BackBtnAction / wait 6 / BackBtnAction");
        Assert.Contains("up: item_collection_piece | text: ステージ09セリフ 48", s.Do("BackBtnAction / wait 2"));
        Assert.False(s.M.screen.blocker.activeSelf);
        // The collection piece used on OnSanpo becomes the full collection after 6 s.
        Assert.Contains("up: item_collection | text: ステージ09セリフ 58", s.Do("ItemSelect item_collection_piece / OnSanpo / wait 6"));
        Assert.Contains("text: ステージ09セリフ 52", s.Do("BackBtnAction / ItemSelect item_collection / OnLastMan"));
        Assert.Equal("TrueEnd", s.Do("BackBtnAction / wait 2"));
        Assert.Equal("True", PlayerPrefs.GetString("トゥルーエンド"));
    }

    [Fact]
    public void LeavingTheWallUnsolvedGivesTheMasksBack()
    {
        var s = new Session(9);
        var m = (Manager09)s.M;
        s.Do("OnItemMaskA / BackBtnAction / OnDoorSt09 / OnInDoorWall / ItemSelect item_mask_A / OnUpWall 0 / BackBtnAction");
        // Leaving the wall after placing mask A returns it and empties slot 0.
        Assert.True(s.Holds("item_mask_A") && !m.masks01[0].activeSelf);
        Assert.Contains("up: item_mask_D ", s.Do("OnInDoorWall / OnUpWall 3"));
        s.Do("BackBtnAction / ItemSelect item_mask_D / OnUpWall 1 / ItemSelect item_mask_A / OnUpWall 0 / BackBtnAction");
        Assert.True(s.Holds("item_mask_A") && s.Holds("item_mask_D"));
        // As the assertions pair them, masks0N[i] shows mask i in wall slot N-1, with A as 0 and D
        // as 3; Back cleared both placed masks.
        Assert.False(m.masks02[3].activeSelf || m.masks01[0].activeSelf);
        s.Do("OnInDoorWall / ItemSelect item_mask_A / OnUpWall 3");
        // Placing A in slot 3 fills that slot and uses up the mask.
        Assert.True(m.masks04[0].activeSelf);
        Assert.False(s.Holds("item_mask_A"));
    }
}
