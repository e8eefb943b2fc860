/*
 * Spawns a single enemy at construction time, at the object tagged EnemyStartPosition, and keeps
 * it as the active enemy. GetEnemy returns it, and UnlockEnemy enables its movement and shooting.
 */
using UnityEngine;
using Zenject;

public class EnemyManager : IInitializable, IEnemyManager
{
    private readonly Enemy.Factory _enemyFactory;
    private Enemy _activeEnemy;
    private Transform _enemyStartPosition;

    public EnemyManager(Enemy.Factory enemyFactory)
    {
        _enemyFactory = enemyFactory;
        _enemyStartPosition = GameObject.FindGameObjectWithTag("EnemyStartPosition").transform;

        // Spawning in the constructor means GetEnemy returns an enemy as soon as this manager
        // exists.
        SpawnEnemy();
    }

    #region Interfaces
    public void Initialize()
    {
        
    }
    #endregion

    public Enemy GetEnemy()
    {
        return _activeEnemy;
    }

    private void SpawnEnemy()
    {
        // The enemy is parented to the start-position transform.
        _activeEnemy = _enemyFactory.Create(_enemyStartPosition.position, Quaternion.identity, _enemyStartPosition);
    }

    public void UnlockEnemy()
    {
        UnlockEnemyMovement();
        UnlockEnemyShooting();
    }

    private void UnlockEnemyMovement()
    {
        _activeEnemy.UnlockEnemyMovement();
    }

    private void UnlockEnemyShooting()
    {
        _activeEnemy.UnlockEnemyShooting();
    }
}
