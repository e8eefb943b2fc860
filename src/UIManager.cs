using System.Collections.Generic;

/// <summary>
/// The scene's screens, keyed by their Screens value.
/// </summary>
public class UIManager
{
    private readonly Dictionary<Screens, GUIScreen> _screens = new Dictionary<Screens, GUIScreen>();

    public void AddScreen(GUIScreen screen)
    {
        _screens[screen.GetScreen()] = screen;
    }

    public T GetScreen<T>(Screens screen) where T : GUIScreen
    {
        return (T) _screens[screen];
    }
}
