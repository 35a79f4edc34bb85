/// <summary>
/// Unity serializes enum fields by number, so reordering these can change stored values.
/// </summary>
public enum GameManagerState
{
    Opening,
    Complate,
    GameOver
}
