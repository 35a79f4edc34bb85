/// <summary>
/// Only GameOver and Complate trigger work; Opening does nothing.
/// Unity serializes enum fields by number, so reordering these can change stored values.
/// </summary>
public enum GameManagerState
{
    Opening,
    Complate,
    GameOver
}
