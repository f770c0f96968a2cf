/*
 * Replays stage 2 commands, from the colour panel to the clear. Some tests drive component
 * callbacks and pointer frames directly, to check the candy growth rule, pointer following and the
 * panel code.
 */
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class Stage02Tests
{
    /// <summary>
    /// Shared setup that collects the stick and both candies, starts the cotton machine and fixes
    /// the stick in it, ending where the pointer drives the stick.
    /// </summary>
    const string ToTheStick =
        "OnItemStick / BackBtnAction / OnCandyAreaSt02 / OnUpCandyArea 1 / CandyTweenFinish / OnItemCandy / BackBtnAction / BackBtnAction / OnUpItemCandy / BackBtnAction"
        + " / OnCottonMachineSt02 / OnUpCottonMachine / OnUpCottonMachine / wait 1 / ItemSelect item_candy2 / OnUpCottonCandyIn / ItemSelect item_stick / OnMachineStick";

    /// <summary>
    /// Presses button b counts[b] times, each as a press then a release; Panel(2, 1, 2, 1) gives
    /// button 0 twice, button 1 once, button 2 twice and button 3 once.
    /// </summary>
    static string Panel(params int[] counts) => Session.Presses("InputSt02.OnBtn {0} / InputSt02.ReleaseBtn {0}", counts);

    [Fact]
    public void PlaysThroughToTheClear()
    {
        var s = new Session(2);
        s.Do(Panel(2, 1, 2, 1));
        Assert.True(AudioController.IsPlaying("Crear"));
        s.Do("OnItemStick / BackBtnAction / OnCandyAreaSt02 / OnItemCandy");
        Assert.False(s.Holds("item_candy1"));
        s.Do("OnUpCandyArea 1 / CandyTweenFinish / OnItemCandy / BackBtnAction / BackBtnAction");
        Assert.True(s.Holds("item_candy1"));
        s.Do("OnUpItemCandy");
        Assert.Equal(new[] { "item_stick", "item_candy2", "item_lever", "item_lever_u" }, s.M.item.item_state);
        s.Do("BackBtnAction / OnCottonMachineSt02 / OnUpCottonMachine / OnUpCottonMachine / wait 1");
        Assert.Equal("Up_CottonMachineIn", s.Up);
        Assert.True(AudioController.IsPlaying("machine"));
        Assert.Contains("text: ステージ02セリフ 21", s.Do("OnUpCottonCandyIn"));
        s.Do("ItemSelect item_candy2 / OnUpCottonCandyIn / ItemSelect item_stick / OnMachineStick");
        // Three full passes over the four zones grow the candy to its third size, candysizes[2].
        // After 1 s the stick and sugar have become the single cotton candy item.
        for (int round = 0; round < 3; round++)
            s.Do("CandyMake.OnTriggerExit Col01 / CandyMake.OnTriggerExit Col02 / CandyMake.OnTriggerExit Col03 / CandyMake.OnTriggerExit Col04");
        s.Do("wait 1");
        Assert.True(((Manager02)s.M).candysizes[2].activeSelf);
        Assert.Equal(new[] { "item_cottoncandy" }, s.M.item.item_state);
        Assert.Contains("text: ステージ02セリフ 23", s.Do("BackBtnAction / OnScr03MoveSt02 / BackBtnAction / ItemSelect item_cottoncandy / OnScr03MoveSt02"));
        Assert.Contains("text: ステージ02セリフ 26", s.Do("BackBtnAction"));
        s.Do("BackBtnAction / wait 2");
        s.AssertCleared(2);
    }

    [Fact]
    public void CandyMakeCountsAZoneOnceInARowAndGrowsEveryFourth()
    {
        var s = new Session(2);
        var sizes = ((Manager02)s.M).candysizes;
        // Col01 exited twice in a row counts once, so after Col02 and Col03 only three zones are
        // counted and no size shows yet.
        s.Do("CandyMake.OnTriggerExit Col01 / CandyMake.OnTriggerExit Col01 / CandyMake.OnTriggerExit Col02 / CandyMake.OnTriggerExit Col03");
        Assert.False(sizes[0].activeSelf);
        s.Do("CandyMake.OnTriggerExit Col04");
        Assert.True(sizes[0].activeSelf);
        // The second full pass shows size 1 and hides size 0, so only the latest size stays
        // visible.
        s.Do("CandyMake.OnTriggerExit Col01 / CandyMake.OnTriggerExit Col02 / CandyMake.OnTriggerExit Col03 / CandyMake.OnTriggerExit Col04");
        Assert.True(sizes[1].activeSelf && !sizes[0].activeSelf);
    }

    [Fact]
    public void StickAndDraggedCottonFollowThePointer()
    {
        var s = new Session(2);
        var m = (Manager02)s.M;
        s.Do(ToTheStick);
        // After one simulated frame, the stick sits at the camera's world point for the pointer at
        // depth -2.
        Input.mousePosition = new Vector3(900, 200, 0);
        Player.Frame();
        var camera = m.main_camera.GetComponent<Camera>();
        Assert.Equal(camera.ScreenToWorldPoint(new Vector3(900, 200, -2)), m.candystick.transform.position);

        var drag = new GameObject("drag").AddComponent<DragCotton>();
        // DragCotton keeps its camera and dragged object in private fields, so reflection reads
        // them; the object follows the pointer at depth 10.
        Camera dragCamera = (Camera)typeof(DragCotton).GetField("_camera", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drag);
        var obj = (GameObject)typeof(DragCotton).GetField("obj", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drag);
        Input.mousePosition = new Vector3(100, 600, 0);
        Player.Frame();
        Assert.Equal(dragCamera.ScreenToWorldPoint(new Vector3(100, 600, 10)), obj.transform.position);
    }

    [Fact]
    public void ColourPanelOpensOnlyAt2121()
    {
        var s = new Session(2);
        var panel = Player.Components.OfType<InputSt02>().Single();
        // Presses add up across calls: 1, 1, 2, 1 leaves the panel shut. One more press of button
        // 0 reaches 2, 1, 2, 1, which plays the sound and disables button 0's collider.
        s.Do(Panel(1, 1, 2, 1));
        Assert.False(AudioController.IsPlaying("Crear"));
        Assert.True(panel.btncols[0].enabled);
        s.Do(Panel(1));
        Assert.True(AudioController.IsPlaying("Crear"));
        Assert.False(panel.btncols[0].enabled);
    }
}
