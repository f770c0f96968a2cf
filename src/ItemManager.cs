/*
 * Holds the item list that GameManager's item methods edit, kept in the order the items were got.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    //所持アイテム名、選択中のアイテムは名前+"_u"も入る
    public List<string> item_state = new List<string>();
}
