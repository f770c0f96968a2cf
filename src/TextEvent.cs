/*
 * A ScriptableObject asset for one dialogue event: a name, a text_log switch that defaults to
 * true, and an ordered list of lines. Each line carries a character, face, situation, position
 * from 0 to 2, text, tags and a colour that defaults to white.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextEvent : ScriptableObject {
    public string event_name;
    public bool text_log = true;
    public List<TextParameter> parameters = new List<TextParameter>();
}

[System.Serializable]
public class TextParameter {
    public SelectCharacter character;
    public SelectCharaFace charaface;
    public SelectSituation situation;
    [Range(0,2)]
    public int text_position;
    [TextArea(3, 3)]
    public string text;
    public List<TextTag> tags;
    public Color text_color = Color.white;
}

[System.Serializable]
public class TextTag {
    public string target;
    [Tooltip("おぱんつ")]
    public string tag_code;
}
