/*
 * Loading overlay: StartLoading resets the bar and fades the screen in, the finished fade starts
 * an async scene load held before activation, and once progress reaches 0.9 activation is allowed.
 * In the next scene, Start on this screen fills the bar from 0.9 to 1 and then fades it out.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : GUIScreen
{
    [SerializeField] private Image loadingBar;
    
    private CanvasGroup _canvasGroup;
    private AsyncOperation _asyncOperation;

    private bool _isLoading;
    
    private string _levelName;

    private void Awake()
    {
        base.Awake();

        _canvasGroup = GetComponent<CanvasGroup>();
        _isLoading = false;        
    }

    private void Start()
    {
        CompleteLoading();
    }

    public void StartLoading(string levelName)
    {
        // Repeat calls are ignored while a load is underway; the flag is only set false in Awake.
        if (_isLoading) return;

        _isLoading = true;
        
        _levelName = levelName;

        loadingBar.fillAmount = 0f;
        
        Show();
    }

    private IEnumerator LoadLevelAsync()
    {
        _asyncOperation = SceneManager.LoadSceneAsync(_levelName);
        
        // Held so the new scene does not replace this one before the bar reaches the loaded point.
        _asyncOperation.allowSceneActivation = false;

        loadingBar.fillAmount = _asyncOperation.progress;
        
        // Progress stops at 0.9 while activation is held back, so that is where loading is done.
        while (_asyncOperation.progress < 0.9f)
        {
            yield return null;
            loadingBar.fillAmount = _asyncOperation.progress;
        }

        StopLoading();
    }

    private void StopLoading()
    {
        // Returns when no load has been started yet.
        if(_asyncOperation == null) return;

        _asyncOperation.allowSceneActivation = true;
    }
    
    public override void Hide()
    {
        _canvasGroup.DOFade(0, 0.5f);
        _canvasGroup.blocksRaycasts = false;
    }

    public override void Show()
    {
        _canvasGroup.DOFade(1, 0.5f)
            .OnComplete(ShowCompleted);
        _canvasGroup.blocksRaycasts = true;
    }
    
    private void ShowCompleted()
    {
        StartCoroutine(LoadLevelAsync());
    }
    
    private void CompleteLoading()
    {
        loadingBar.fillAmount = 0.9f;

        float percentage = loadingBar.fillAmount;
        float remainingPercentage = (1f - percentage); 
        // Fills at 0.5 per second: the remaining 0.1 takes 0.2 s before Hide runs.
        float remainingTime = remainingPercentage / 0.5f;

        loadingBar.DOFillAmount(1, remainingTime)
            .SetEase(Ease.Linear)
            .OnComplete(Hide);
    }
}
