/// <summary>
/// Raised when the game is paused or resumed; args: bool paused.
/// </summary>
public interface IPauseGame
{
}
