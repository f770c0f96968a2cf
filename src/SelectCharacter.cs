//テキストのキャラクター・表情・状況 (データはNoneのみ使用)
public enum SelectCharacter
{
    /// <summary>
    /// TextPage shows the name frame for any value except None.
    /// </summary>
    None,
}

public enum SelectCharaFace
{
    None,
}

public enum SelectSituation
{
    None,
}
