using UnityEngine;
using Zenject;

public class PlayerManager : IInitializable
{
    private readonly Player.Factory _playerFactory;
    private Player _activePlayer;
    private Transform _playerStartPosition;

    public PlayerManager(Player.Factory playerFactory)
    {
        _playerFactory = playerFactory;
        // An object tagged "PlayerStartPosition" must exist when this is constructed.
        _playerStartPosition = GameObject.FindGameObjectWithTag("PlayerStartPosition").transform;
    }

    #region Interfaces
    /// <summary>
    /// Spawns here rather than in the constructor: the player's injection reaches the game manager,
    /// whose cinematic needs this manager already built.
    /// </summary>
    public void Initialize()
    {
        SpawnPlayer();
    }
    #endregion

    public Player GetPlayer()
    {
        return _activePlayer;
    }

    private void SpawnPlayer()
    {
        _activePlayer = _playerFactory.Create(_playerStartPosition.position, Quaternion.identity, _playerStartPosition);
    }
}
