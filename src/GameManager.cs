/*
 * Runs a numbered level. It reads the level number from the scene name, unlocks the player and
 * enemy once the intro cinematic has played, and raises level progression on a win. NextLevel
 * loads the next number, or shows the end-game screen when no scene follows.
 */
using UnityEngine.SceneManagement;
using Zenject;

public class GameManager : BaseGameManager, IInitializable
{
    [Inject] private CinematicManager _cinematicManager;
    [Inject] private PlayerInfo _playerInfo;
    [Inject] private UIManager _uiManager;

    private int _level;

    #region Interfaces
    /// <summary>
    /// The player and the enemy stay locked until the intro cinematic has played.
    /// </summary>
    public void Initialize()
    {
        // For example, "Level_7" gives 7; a name without digits after the prefix throws a
        // FormatException.
        _level = int.Parse(SceneManager.GetActiveScene().name.Substring(LevelManager.LevelPrefix.Length));

        _cinematicManager.StartIntroCinematic(UnlockGame);
    }
    #endregion

    public override void GameOver(bool win)
    {
        base.GameOver(win);

        if (win)
        {
            // Winning Level_7 raises progression to 8.
            _playerInfo.RaiseLevelProgression(_level + 1);
        }
    }

    public override void NextLevel()
    {
        LoadNextLevel(LevelManager.LevelPrefix + (_level + 1), ShowEndGame);
    }

    private void ShowEndGame()
    {
        _uiManager.GetScreen<EndGame>(Screens.EndGame).Show();
    }
}
