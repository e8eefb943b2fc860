/*
 * Base for UI screens: Awake registers each instance with the injected UIManager, and subclasses
 * supply Show and Hide.
 */
using UnityEngine;
using Zenject;

public abstract class GUIScreen : MonoBehaviour
{
    [Inject] private UIManager _uiManager;
    
    [SerializeField] protected Screens screens;

    protected void Awake()
    {
        _uiManager.AddScreen(this);
    }

    public Screens GetScreen()
    {
        return screens;
    }

    public abstract void Show();
    public abstract void Hide();
}
