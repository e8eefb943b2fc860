/// <summary>
/// Raised when the game over screen should show; no args.
/// </summary>
public interface IGameOverCinematic
{
}
