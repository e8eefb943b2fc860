/*
 * Pause overlay: PauseGame and UnpauseGame call the game manager's PauseGame and then show or hide
 * the panel, while RestartLevel and BackToMainMenu forward to the manager. Show fades the
 * background and close button in over one second with the child Animator's Show bool; clicks are
 * accepted only after the background fade ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

public class PauseScreen : GUIScreen
{
    [Inject] private IGameManager _gameManager;

    [SerializeField] private Image backgroundImage;
    [SerializeField] private Button closeButton;

    private Animator _animator;
    private CanvasGroup _canvasGroup;

    private void Awake()
    {
        base.Awake();

        _animator = GetComponentInChildren<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();
    }
    
    /// <summary>
    /// Background and close button start transparent so the first Show fades them up from zero.
    /// </summary>
    private void Start()
    {
        backgroundImage.color = new Color(0, 0, 0, 0);
        closeButton.image.color = new Color(1, 1, 1, 0);
    }

    public override void Hide()
    {
        // Only the background tween clears alpha and raycasts; the close button fades alongside
        // it.
        backgroundImage.DOFade(0f, 0.9f)
            .OnComplete(OnCompleteHide)
            .SetEase(Ease.InCubic);

        closeButton.image.DOFade(0f, 0.9f)
            .SetEase(Ease.InCubic);
        
        _animator.SetBool("Show", false);
    }

    public override void Show()
    {
        _canvasGroup.alpha = 1f;
        
        backgroundImage.DOFade(1f, 1f)
            .OnComplete(OnCompleteShow);

        closeButton.image.DOFade(1f, 1f);
        
        _animator.SetBool("Show", true);
    }

    public void PauseGame()
    {
        _gameManager.PauseGame();
        Show();
    }
    
    public void UnpauseGame()
    {
        _gameManager.PauseGame();
        Hide();
    }

    public void RestartLevel()
    {
        _gameManager.RestartLevel();
    }

    public void BackToMainMenu()
    {
        _gameManager.BackToMainMenu();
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
}
