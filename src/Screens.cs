/// <summary>
/// Identifies each GUI screen; UIManager keys its screens by these values.
/// </summary>
public enum Screens
{
    MainMenu,
    LevelSelection,
    Shop,
    Loading,
    HUD,
    Pause,
    GameOver,
    NewPowerup,
    EndGame
}
