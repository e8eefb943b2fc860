/// <summary>
/// Three power-ups; PlayerInfo uses their names as PlayerPrefs keys for quantities.
/// </summary>
public enum PowerupType
{
    Shield,
    Sprint,
    EMP
}
