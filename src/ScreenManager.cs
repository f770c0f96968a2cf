/*
 * Holds the up-screen state that GameManager's show, back and close methods keep in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    /// <summary>
    /// Activated by StageClear.
    /// </summary>
    public GameObject blocker;
    //表示中の画面名、なければ""
    public string now_up = "";
    //開いているアップ画面の履歴
    public List<string> history = new List<string>();
    //アップ画面の上のポップアップ、なければ""
    public string popup = "";
}
