/*
 * Main menu whose button handlers forward to the injected auth, database, level and ads managers.
 * It slides its own Image horizontally between the start view at x 402 and the level-selection
 * view at x 0, and keeps its coin label in step with IUpdateCoins events.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class MainMenuScreen : GUIScreen
{
    [Inject] private AuthManager _authManager;
    [Inject] private DatabaseManager _databaseManager;
    [Inject] private LevelManager _levelManager;
    [Inject] private AdsManager _adsManager;
    
    [SerializeField] private Animator doorAnimator;
    [SerializeField] private Text playerCoins;

    private Image _mainMenu;

    private void Awake()
    {
        base.Awake();
        
        _mainMenu = GetComponent<Image>();
    }

    private void OnEnable()
    {
        EventsManager.AddListener<IUpdateCoins>(OnUpdateCoins);
    }

    private void OnDisable()
    {
        EventsManager.RemoveListener<IUpdateCoins>(OnUpdateCoins);
    }

    /// <summary>
    /// Empty: the menu's movement is driven by the button handlers below, not by Show and Hide.
    /// </summary>
    public override void Hide(){}

    public override void Show(){}

    public void MoveToLevelSelection()
    {
        _mainMenu.rectTransform.DOAnchorPosX(0, 0.75f);
    }
    
    public void MoveToStartScreen()
    {
        _mainMenu.rectTransform.DOAnchorPosX(402, 0.75f);
    }

    public void OpenDoor()
    {
        doorAnimator.SetTrigger("OpenDoor");
    }

    public void SignIn()
    {
        _authManager.SignUp();
    }
    
    public void Login()
    {
        _authManager.Login();
    }

    public void GetPlayerData()
    {
        _databaseManager.GetPlayerName();
    }

    public void PlayTutorial()
    {
        // The static tutorial setup runs before the level manager starts the tutorial.
        TutorialLevelManager.StartTutorial();
        _levelManager.PlayTutorial();
    }

    public void ShowAds()
    {
        _adsManager.ShowAd(string.Empty);
    }
    
    private void OnUpdateCoins(object sender, object args)
    {
        // The event payload must be a boxed int coin total.
        int coins = (int) args;
        playerCoins.text = coins.ToString();
    }
}
