/// <summary>
/// Raised when a power-up quantity changes; args: object[] { PowerupType, int qnty }.
/// </summary>
public interface IUpdatePowerup
{
}
