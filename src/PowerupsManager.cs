/*
 * Spends one stored power-up through PlayerInfo and applies its effect to the player, or to the
 * enemy for EMP, with only one running at a time. UsePowerup records the active type, and
 * DeativatePowerup reads it back to undo the matching effect. A second use is refused until
 * DeativatePowerup has cleared the flag.
 */
using Zenject;

public class PowerupsManager
{
    [Inject] private PlayerInfo _playerInfo;
    [Inject] private PlayerManager _playerManager;
    [Inject] private IEnemyManager _enemyManager;

    /// <summary>
    /// Twice the player's default speed of 4 cells a second.
    /// </summary>
    private const float SprintSpeed = 8f;

    private bool _isPowerupActive;
    private PowerupType _activePowerup;

    /// <summary>
    /// Returns false while a power-up is active or when none of that type is left.
    /// </summary>
    public bool UsePowerup(PowerupType type)
    {
        // The flag is checked first, so a refused use spends nothing; RemovePowerupQnty both
        // checks the stock and takes one.
        if (_isPowerupActive || !_playerInfo.RemovePowerupQnty(type)) return false;

        _isPowerupActive = true;
        _activePowerup = type;

        var player = _playerManager.GetPlayer();

        switch (type)
        {
            case PowerupType.Shield:
                player.ActivateShield();
                player.PowerupAnimation(type);
                break;

            case PowerupType.Sprint:
                player.ActivateSprint(SprintSpeed);
                break;

            case PowerupType.EMP:
                player.PowerupAnimation(type);
                // The enemy is hit only when the player's EMP animation ends and calls ActivateEMP
                // back.
                player.WaitForEMPAnimation(ActivateEMP);
                break;
        }

        return true;
    }

    public void DeativatePowerup()
    {
        if (!_isPowerupActive) return;

        _isPowerupActive = false;

        switch (_activePowerup)
        {
            case PowerupType.Shield:
                _playerManager.GetPlayer().DeactivateShield();
                break;

            case PowerupType.Sprint:
                _playerManager.GetPlayer().DeactivateSprint();
                break;

            case PowerupType.EMP:
                _enemyManager.GetEnemy().DeactivateEMP();
                break;
        }
    }

    private void ActivateEMP()
    {
        var enemy = _enemyManager.GetEnemy();
        enemy.PowerupAnimation(PowerupType.EMP);
        enemy.ActivateEMP();
    }
}
