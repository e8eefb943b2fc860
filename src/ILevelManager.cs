/// <summary>
/// Loads the main menu; LevelManager does it through its loading screen.
/// </summary>
public interface ILevelManager
{
    void LoadMenu();
}
