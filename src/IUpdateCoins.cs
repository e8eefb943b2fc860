/// <summary>
/// Raised when the coins change; args: int coins.
/// </summary>
public interface IUpdateCoins
{
}
