/// <summary>
/// Raised when the game ends; args: bool win.
/// </summary>
public interface IGameOver
{
}
