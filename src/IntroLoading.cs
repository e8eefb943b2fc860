/*
 * Fills the loading bar linearly to full over two seconds, then calls the caller's callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class IntroLoading : MonoBehaviour {

    [SerializeField] private Image loadingBar;

    public void StartLoading(TweenCallback callback)
    {
        loadingBar.DOFillAmount(1f, 2f).SetEase(Ease.Linear).OnComplete(callback);
    }
}
