/*
 * Runs the opening sequence. A video cutscene plays, and when it ends or a click or touch skips
 * it, a story panel fades in. After storyDuration seconds the loading screen starts
 * TutorialLevel_1. SkipStory can start the load at once. _isLoading makes sure only the first load
 * request takes effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;

public class CutsceneManager : MonoBehaviour
{
    [Inject]
    private PlayerInfo _playerInfo;

    [Inject]
    private LoadingScreen _loadingScreen;

    [SerializeField]
    private CanvasGroup _storyCanvasGroup;

    [SerializeField]
    private VideoPlayer cutscene;

    [SerializeField]
    private Text skipText;

    [SerializeField]
    private float storyDuration = 5f;

    private bool _isLoading;

    #region MonoBehaviour
    void Awake()
    {
        _isLoading = false;
        // Subscribing here routes the end of the video into ShowStory.
        cutscene.loopPointReached += CutsceneCompleted;
    }

    /// <summary>
    /// This runs every frame, so a later click or touch calls ShowStory again and schedules another
    /// load. The _isLoading guard absorbs the extra calls.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SkipCutscene();
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                SkipCutscene();
            }
        }       
    }
    #endregion

    public void SkipStory()
    {
        // Cancelling every pending Invoke keeps a scheduled load from firing after this immediate
        // one.
        CancelInvoke("LoadLoadingScene");
        LoadLoadingScene();
    }

    private void CutsceneCompleted(VideoPlayer vp)
    {
        Debug.Log("Cutscene Completed");

        ShowStory();
    }

    private void SkipCutscene()
    {
        cutscene.gameObject.SetActive(false);
        ShowStory();
    }

    private void ShowStory()
    {
        skipText.gameObject.SetActive(false);
        _storyCanvasGroup.DOFade(1, 0.5f);
        // Raycasts are blocked immediately, even while the 0.5 s fade is still running.
        _storyCanvasGroup.blocksRaycasts = true;
        // The string must match the method name exactly.
        Invoke("LoadLoadingScene", storyDuration);
    }

    private void LoadLoadingScene()
    {
        if (_isLoading)
        {
            return;
        }

        _isLoading = true;
        _loadingScreen.StartLoading("TutorialLevel_1");
    }
}
