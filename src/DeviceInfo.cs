/*
 * Decides from the aspect ratio alone whether the screen is a tablet, in either orientation.
 */
using System;
using UnityEngine;

public static class DeviceInfo
{
    //長辺が短辺の1.5倍未満ならタブレット
    public static bool IsTablet
    {
        get
        {
            // 1024×768 gives 1024 < 1152, a tablet; 1334×750 gives 1334 ≥ 1125, not a tablet.
            return Math.Max(Screen.width, Screen.height) < Math.Min(Screen.width, Screen.height) * 1.5f;
        }
    }
}
