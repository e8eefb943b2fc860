/// <summary>
/// Keeps the tutorial's current level across its scenes.
/// </summary>
public static class TutorialLevelManager
{
    private const string LevelPrefix = "TutorialLevel_";

    private static int _currentLevel = 1;

    public static void StartTutorial()
    {
        _currentLevel = 1;
    }

    /// <summary>
    /// Moves to the next tutorial level and returns its scene name.
    /// </summary>
    public static string NextLevel()
    {
        _currentLevel++;
        return LevelPrefix + _currentLevel;
    }
}
