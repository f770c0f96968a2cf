/*
 * Records a stage clear in two ways. StageSave writes a PlayerPrefs flag keyed by the two-digit
 * stage number. ServerSend, run as a coroutine, posts the number as a form field to the configured
 * URL and checks the task once a frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class ClearManager : MonoBehaviour
{
    /// <summary>
    /// クリアをサーバーに送信 (失敗してもゲームは続ける)
    /// </summary>
    public IEnumerator ServerSend()
    {
        // For stage 4 the form body is "stage=4".
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "stage", GameEngine.stage_num.ToString() } });
        Task<HttpResponseMessage> send = new HttpClient().PostAsync(Act.ActData.GetString("server_url"), form);
        // Yielding null each frame lets the game go on while the post is in flight.
        while (!send.IsCompleted)
        {
            yield return null;
        }
        // A faulted or cancelled task is logged and not retried.
        if (!send.IsCompletedSuccessfully)
        {
            Debug.Log("ServerSend: " + send.Exception.GetBaseException().Message);
        }
        else if (!send.Result.IsSuccessStatusCode)
        {
            // A non-success reply logs only its numeric status, such as 500.
            Debug.Log("ServerSend: " + (int)send.Result.StatusCode);
        }
    }

    /// <summary>
    /// クリアを保存
    /// </summary>
    public void StageSave()
    {
        // Stage 4 gives the key "ステージ04".
        PlayerPrefs.SetString("ステージ" + GameEngine.stage_num.ToString("00"), "Clear");
    }
}
