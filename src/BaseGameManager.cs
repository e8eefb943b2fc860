using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// What the level and the tutorial game managers share.
/// </summary>
public abstract class BaseGameManager : IGameManager
{
    [Inject] private PlayerManager _playerManager;
    [Inject] private IEnemyManager _enemyManager;
    [Inject] private LevelManager _levelManager;

    private bool _isPaused;

    public abstract void NextLevel();

    public void RestartLevel()
    {
        _levelManager.LoadLevel(SceneManager.GetActiveScene().name);
    }

    public void BackToMainMenu()
    {
        _levelManager.LoadMenu();
    }

    public virtual void GameOver(bool win)
    {
        EventsManager.Raise<IGameOver>(this, win);
    }

    public void StartGameOverCinematic()
    {
        EventsManager.Raise<IGameOverCinematic>(this, null);
    }

    public void PauseGame()
    {
        _isPaused = !_isPaused;
        EventsManager.Raise<IPauseGame>(this, _isPaused);
    }

    protected void UnlockGame()
    {
        _playerManager.GetPlayer().UnlockMovement();
        _enemyManager.UnlockEnemy();
    }

    /// <summary>
    /// Loads the scene when the build holds it; after the last one, runs lastLevel instead.
    /// </summary>
    protected void LoadNextLevel(string sceneName, Action lastLevel)
    {
        if (Application.CanStreamedLevelBeLoaded(sceneName))
        {
            _levelManager.LoadLevel(sceneName);
        }
        else
        {
            lastLevel();
        }
    }
}
