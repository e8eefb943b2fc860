using UnityEngine;

/// <summary>
/// Settings and flags kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefsManager
{
    private const string Music = "Music";
    private const string SFX = "SFX";
    private const string FirstPowerup = "FirstPowerup";
    private const string NewPowerups = "NewPowerups";

    public static void TurnOnMusic()
    {
        PlayerPrefs.SetInt(Music, 1);
    }

    public static void TurnOffMusic()
    {
        PlayerPrefs.SetInt(Music, 0);
    }

    public static void TurnOnSFX()
    {
        PlayerPrefs.SetInt(SFX, 1);
    }

    public static void TurnOffSFX()
    {
        PlayerPrefs.SetInt(SFX, 0);
    }

    /// <summary>
    /// True until the first vault power-up is saved.
    /// </summary>
    public static bool IsFirstPowerup()
    {
        return !PlayerPrefs.HasKey(FirstPowerup);
    }

    public static void SaveFirstPowerup()
    {
        PlayerPrefs.SetInt(FirstPowerup, 1);
    }

    /// <summary>
    /// Counts the power-ups found since the warning was last cleared.
    /// </summary>
    public static void AddNewPowerup()
    {
        PlayerPrefs.SetInt(NewPowerups, GetNewPowerupQnty() + 1);
    }

    public static bool HasNewPowerupQnty()
    {
        return GetNewPowerupQnty() > 0;
    }

    public static int GetNewPowerupQnty()
    {
        return PlayerPrefs.GetInt(NewPowerups, 0);
    }

    public static void ClearNewPowerups()
    {
        PlayerPrefs.SetInt(NewPowerups, 0);
    }
}
