/*
 * Loads the ActData text resource on the first lookup into a key-to-value table, then answers
 * every later GetString and GetInt from that table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Act
{
    /// <summary>
    /// 設定値 (Resources/ActData のkey=value)
    /// </summary>
    public static class ActData
    {
        static Dictionary<string, string> data;

        public static int GetInt(string key)
        {
            // A value that is not a plain integer makes int.Parse throw a FormatException.
            return int.Parse(GetString(key));
        }

        public static string GetString(string key)
        {
            //初回のみ読み込み
            if (data == null)
            {
                data = new Dictionary<string, string>();
                foreach (string line in Resources.Load<TextAsset>("ActData").text.Split('\n'))
                {
                    int eq = line.IndexOf('=');
                    // Lines with no '=' and lines that start with '=' (an empty key) are skipped,
                    // and a repeated key keeps its last value.
                    if (eq > 0)
                    {
                        // Trim also strips a trailing '\r' left by Windows line ends, so "stage =
                        // 3\r" gives the key "stage" and the value "3".
                        data[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                }
            }
            // A key absent from the file throws KeyNotFoundException.
            return data[key];
        }
    }
}
