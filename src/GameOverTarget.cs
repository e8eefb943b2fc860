/*
 * Goal item: reaching it reports a won game over and then starts the game-over cinematic.
 */
using UnityEngine;
using Zenject;

public class GameOverTarget : Item
{
    [Inject] private IGameManager _gameManager;
    
    public override void Interact()
    {
        _gameManager.GameOver(true);
        _gameManager.StartGameOverCinematic();
    }

    public override bool IsOver(Vector3 pos)
    {
        return Vector3.Distance(pos, transform.position) < _minDistance;
    }
}
