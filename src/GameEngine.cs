/// <summary>
/// ゲーム全体の状態
/// </summary>
public static class GameEngine
{
    //タイトルは-1、ステージ中はステージ番号
    public static int stage_num = -1;
}
