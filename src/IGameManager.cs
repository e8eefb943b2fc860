public interface IGameManager
{
    void NextLevel();
    void RestartLevel();
    void BackToMainMenu();
    void GameOver(bool win);
    void StartGameOverCinematic();

    /// <summary>
    /// A toggle: pauses a running game and resumes a paused one.
    /// </summary>
    void PauseGame();
}
