/*
 * Replays player commands for stage 1 through a Session and checks the printed host state, saved
 * prefs, held items and open views. One test walks the whole stage to the saved clear. The other
 * checks the syrup frame on its own: a wrong arrangement keeps it closed, and Back returns all
 * three syrups.
 */
using UnityEngine;
using Xunit;

public class Stage01Tests
{
    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(1);
        Assert.Contains("text: ステージ01セリフ 32", s.Do("OnWaveSt01 / wait 1.5 / OnWaveSt01 / wait 1.5 / OnWaveSt01 / wait 1.5 / OnWaveSt01"));
        Assert.Contains("up: Up_Collection01 | text: ステージ01セリフ 34", s.Do("BackBtnAction"));
        Assert.Equal("Get", PlayerPrefs.GetString("男面01"));
        Assert.Contains("text: ステージ01セリフ 28", s.Do("BackBtnAction / OnMan / BackBtnAction / BackBtnAction / OnIceUp / BackBtnAction / OnIceAreaSt01 / OnHandleSet"));
        s.Do("ItemSelect item_handle / OnHandleSet / wait 1 / OnIceUp / ItemSelect item_syrup / OnIceCup01 / BackBtnAction");
        s.Do("OnBottleFrame / OnFrame01 / ItemSelect item_syrup3 / OnFrame02 / ItemSelect item_syrup2 / OnFrame04 / wait 2");
        Assert.Equal("Up_IceMachine", s.Up);
        Assert.Contains("up: item_keySt01 ", s.Do("OnBottleFrame"));
        s.Do("BackBtnAction / ItemSelect item_keySt01 / OnUpLanternSt01 / wait 1.2 / OnUpLanternSt01");
        Assert.Contains("up: Up_ClearFace | text: ステージ01セリフ 21", s.Do("OnMaskSt01"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(1);
    }

    [Fact]
    public void SyrupFrameOpensOnlyOnTheRightArrangementAndGivesBackItsSyrups()
    {
        var s = new Session(1);
        var m = (Manager01)s.M;
        // The syrups go into frames 1, 2 and 4 in an arrangement unlike the full run. After 2 s
        // the frame view is still up, the ice box stays hidden and all three syrups are out of the
        // inventory until Back.
        s.Do("OnIceUp / BackBtnAction / OnIceAreaSt01 / OnBottleFrame / ItemSelect item_syrup2 / OnFrame01 / ItemSelect item_syrup / OnFrame02 / ItemSelect item_syrup3 / OnFrame04 / wait 2");
        Assert.Equal("Up_SyrupFlame", s.Up);
        Assert.False(m.up_icebox.activeSelf);
        Assert.False(s.Holds("item_syrup") || s.Holds("item_syrup2") || s.Holds("item_syrup3"));
        s.Do("BackBtnAction");
        Assert.Equal("Up_IceMachine", s.Up);
        Assert.True(s.Holds("item_syrup") && s.Holds("item_syrup2") && s.Holds("item_syrup3"));
    }
}
