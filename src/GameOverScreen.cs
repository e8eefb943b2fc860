/*
 * Game-over panel driven by two events: IGameOver delivers a bool win flag that picks the button
 * label and what LevelAction does, and IGameOverCinematic makes the panel appear. Show and Hide
 * pair a background fade with the child Animator's Show bool, and the CanvasGroup only takes
 * clicks once the fade-in finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class GameOverScreen : GUIScreen
{
    [Inject] private IGameManager _gameManager;
    [SerializeField] private Image background;
    [SerializeField] private Text levelText;

    private Animator _animator;
    private CanvasGroup _canvasGroup;

    private bool _win;

    /// <summary>
    /// This Awake hides the base one, so base.Awake() is what registers the screen with UIManager.
    /// </summary>
    private void Awake()
    {
        base.Awake();

        _animator = GetComponentInChildren<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();

        _win = false;
    }

    private void Start()
    {
        // Starts fully transparent so the first Show fades the background in from alpha 0.
        background.color = new Color(0, 0, 0, 0);
    }

    private void OnEnable()
    {
        EventsManager.AddListener<IGameOver>(OnGameOver);
        EventsManager.AddListener<IGameOverCinematic>(OnGameOverCinematic);
    }

    private void OnDisable()
    {
        EventsManager.RemoveListener<IGameOver>(OnGameOver);
        EventsManager.RemoveListener<IGameOverCinematic>(OnGameOverCinematic);
    }

    public void LevelAction()
    {
        if (_win)
        { 
            _gameManager.NextLevel();
        }
        else
        {
            _gameManager.RestartLevel();
        }
    }

    public void BackToMainMenu()
    {
        _gameManager.BackToMainMenu();
    }

    public override void Hide()
    {
        // Raycasts stay on during the 0.9 s fade-out; alpha and raycasts drop only in
        // OnCompleteHide.
        background.DOFade(0f, 0.9f)
            .OnComplete(OnCompleteHide)
            .SetEase(Ease.InCubic);
        
        _animator.SetBool("Show", false);
    }

    public override void Show()
    {
        // The group becomes visible at once, but raycasts turn on only after the one-second
        // background fade, so buttons cannot be pressed mid-animation.
        _canvasGroup.alpha = 1f;
        
        background.DOFade(1f, 1f)
            .OnComplete(OnCompleteShow);
        
        _animator.SetBool("Show", true);
    }

    private void SetGameOverScreen()
    {
        if (_win)
        {
            levelText.text = "Next Level";
        }
        else
        {
            levelText.text = "Restart";
        }
    }

    private void OnCompleteShow()
    {
        _canvasGroup.blocksRaycasts = true;
    }
 
    private void OnCompleteHide()
    {
        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
    }

    #region Events

    private void OnGameOver(object sender, object args)
    {
        // args must be a boxed bool; any other payload fails the cast.
        _win = (bool) args;
        SetGameOverScreen();
    }
    
    private void OnGameOverCinematic(object sender, object args)
    {
        Show();
    }

    #endregion
}
