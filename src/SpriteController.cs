/*
 * Switches its object's SpriteRenderer to the sprite at the given index; an index outside the list
 * throws ArgumentOutOfRangeException.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteController : MonoBehaviour
{
    public List<Sprite> sprite;

    /// <summary>
    /// 番号の画像に切り替え
    /// </summary>
    public void ChangeNum(int num)
    {
        GetComponent<SpriteRenderer>().sprite = sprite[num];
    }
}
