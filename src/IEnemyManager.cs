/// <summary>
/// Hands out the level's enemy and releases it when play unlocks.
/// </summary>
public interface IEnemyManager
{
    Enemy GetEnemy();
    void UnlockEnemy();
}
