using System;
using UnityEngine;
using Zenject;

/// <summary>
/// Coins, power-up quantities and level progression, kept in PlayerPrefs. Every change is raised as
/// an event, and the stored values are raised when a scene starts so each screen shows them.
/// </summary>
public class PlayerInfo : IInitializable
{
    private const string Coins = "Coins";
    private const string LevelProgression = "LevelProgression";
    private const float PowerupDuration = 5f;

    #region Interfaces
    public void Initialize()
    {
        EventsManager.Raise<IUpdateCoins>(this, GetCoins());

        foreach (PowerupType type in Enum.GetValues(typeof(PowerupType)))
        {
            RaisePowerupQnty(type);
        }
    }
    #endregion

    public int GetCoins()
    {
        return PlayerPrefs.GetInt(Coins, 0);
    }

    public void AddCoins(int coins)
    {
        SetCoins(GetCoins() + coins);
    }

    /// <summary>
    /// Returns false and changes nothing when the coins are short.
    /// </summary>
    public bool RemoveCoins(int coins)
    {
        if (GetCoins() < coins) return false;

        SetCoins(GetCoins() - coins);
        return true;
    }

    public int GetPowerupQnty(PowerupType type)
    {
        return PlayerPrefs.GetInt(type.ToString(), 0);
    }

    public void AddPowerupQnty(PowerupType type)
    {
        SetPowerupQnty(type, GetPowerupQnty(type) + 1);
    }

    /// <summary>
    /// Returns false when none is left.
    /// </summary>
    public bool RemovePowerupQnty(PowerupType type)
    {
        if (GetPowerupQnty(type) <= 0) return false;

        SetPowerupQnty(type, GetPowerupQnty(type) - 1);
        return true;
    }

    /// <summary>
    /// Seconds a power-up stays active.
    /// </summary>
    public float GetPowerupDuration()
    {
        return PowerupDuration;
    }

    /// <summary>
    /// Number of levels open; the first one is open from the start.
    /// </summary>
    public int GetLevelProgression()
    {
        return PlayerPrefs.GetInt(LevelProgression, 1);
    }

    /// <summary>
    /// Opens the levels up to the given one; progression never goes down.
    /// </summary>
    public void RaiseLevelProgression(int level)
    {
        if (level > GetLevelProgression())
        {
            PlayerPrefs.SetInt(LevelProgression, level);
        }
    }

    private void SetCoins(int coins)
    {
        PlayerPrefs.SetInt(Coins, coins);
        EventsManager.Raise<IUpdateCoins>(this, coins);
    }

    private void SetPowerupQnty(PowerupType type, int qnty)
    {
        PlayerPrefs.SetInt(type.ToString(), qnty);
        RaisePowerupQnty(type);
    }

    private void RaisePowerupQnty(PowerupType type)
    {
        EventsManager.Raise<IUpdatePowerup>(this, new object[] { type, GetPowerupQnty(type) });
    }
}
