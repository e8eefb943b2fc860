/// <summary>
/// The tutorial's game manager: the game starts once the tutorial screen ends the cinematic.
/// </summary>
public class TutorialGameManager : BaseGameManager
{
    private bool _isGameStarted;

    public bool IsGameStarted()
    {
        return _isGameStarted;
    }

    public void EndCinematic()
    {
        _isGameStarted = true;
        UnlockGame();
    }

    public override void NextLevel()
    {
        LoadNextLevel(TutorialLevelManager.NextLevel(), SkipTutorial);
    }

    public void SkipTutorial()
    {
        BackToMainMenu();
    }
}
