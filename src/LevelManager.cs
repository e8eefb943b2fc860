using Zenject;

/// <summary>
/// Loads scenes through the scene's loading screen.
/// </summary>
public class LevelManager : ILevelManager
{
    public const string LevelPrefix = "Level_";

    [Inject] private UIManager _uiManager;

    /// <summary>
    /// The label is the level's number, as Level buttons show it.
    /// </summary>
    public void SetLevelToLoad(string level)
    {
        LoadLevel(LevelPrefix + level);
    }

    public void PlayTutorial()
    {
        LoadLevel("Cutscene");
    }

    public void LoadMenu()
    {
        LoadLevel("MainMenu");
    }

    public void LoadLevel(string sceneName)
    {
        _uiManager.GetScreen<LoadingScreen>(Screens.Loading).StartLoading(sceneName);
    }
}
