/*
 * Fades a tutorial panel out over half a second, then tells the injected game manager to end the
 * cinematic.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class TutorialScreen : MonoBehaviour
{
    [Inject]
    TutorialGameManager _gameManager;

    private CanvasGroup _canvasGroup;

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Hide()
    {
        _canvasGroup.DOFade(0, 0.5f).OnComplete(OnHideCompleted);
        // Input is cut at once, not after the fade, so the fading panel stops catching clicks.
        _canvasGroup.blocksRaycasts = false;
    }

    public void NextText()
    {
    }

    public void PreviousText()
    {
    }

    private void OnHideCompleted()
    {
        _gameManager.EndCinematic();
    }
}
