/// <summary>
/// Kinds of level item; the example level places one object of each.
/// </summary>
public enum ItemType
{
    Vault,
    DoorButton,
    BridgeButton,
    Teleport,
    GameOverTarget
}
