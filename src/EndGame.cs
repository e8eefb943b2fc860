/*
 * End-of-game screen that fades its CanvasGroup in or out over 0.5 s and can send the player back
 * to the menu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class EndGame : GUIScreen
{
    [Inject] private ILevelManager _levelManager;

    private CanvasGroup _canvasGroup;

    private void Start()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    public override void Hide()
    {
        _canvasGroup.DOFade(0f, 0.5f);
        // Raycast blocking changes at once, not after the fade ends.
        _canvasGroup.blocksRaycasts = false;
    }

    public override void Show()
    {
        _canvasGroup.DOFade(1f, 0.5f);
        _canvasGroup.blocksRaycasts = true;
    }

    public void LoadMenu()
    {
        _levelManager.LoadMenu();
    }
}
