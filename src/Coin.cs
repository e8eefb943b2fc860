/// <summary>
/// Coin pack sizes; the main menu shop builds one Coins object per value.
/// </summary>
public enum Coin
{
    Small,
    Medium,
    Big,
    Extra
}
