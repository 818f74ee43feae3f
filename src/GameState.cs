/// <summary>
/// Round phase; Enemy and Item recycle themselves by distance only while Playing.
/// </summary>
public enum GameState
{
    Ready,
    Playing,
    GameOver,
}
