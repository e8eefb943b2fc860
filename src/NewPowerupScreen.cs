/*
 * Popup that fades in over half a second and takes clicks at once on Show, and vanishes instantly
 * on Hide.
 */
using DG.Tweening;
using UnityEngine;

public class NewPowerupScreen : GUIScreen
{
    private CanvasGroup _canvasGroup;

    private void Awake()
    {
        base.Awake();
        _canvasGroup = GetComponent<CanvasGroup>();
    }
    
    public override void Hide()
    {
        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
    }

    public override void Show()
    {
        _canvasGroup.DOFade(1f, 0.5f);
        _canvasGroup.blocksRaycasts = true;
    }
}
