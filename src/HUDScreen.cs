/*
 * In-game HUD showing coins, a slide-up bag of power-ups and a draining timer bar for the power-up
 * in use. Coin and power-up counts arrive through IUpdateCoins and IUpdatePowerup events; choosing
 * a power-up in the bag asks PowerupsManager to use it and, on success, closes the bag and runs
 * the timer, whose end calls DeativatePowerup. Opening the bag pauses player input until it is
 * closed. Show and Hide are empty, so the HUD's visibility is not driven through them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class HUDScreen : GUIScreen
{
    [Inject] private PlayerInfo _playerInfo;
    [Inject] private PowerupsManager _powerupsManager;
    [Inject] private PlayerManager _playerManager;

    [Header("New Power-up")]
    [SerializeField] private CanvasGroup newPowerupWarning;
    [SerializeField] private Text newPowerupQnty;

    [Header("Power-ups")]
    [SerializeField] private CanvasGroup powerupContainer;
    [SerializeField] private Image powerupBar;
    [SerializeField] private Image powerupIcon;
    /// <summary>
    /// Indexed by (int)PowerupType, so the array order must follow the enum.
    /// </summary>
    [SerializeField] private Sprite[] powerupSprites;
    
    [Header("Player Data")]
    [SerializeField] private Text playerCoins;
    
    [Header("HUD")]
    [SerializeField] private Image background;
    [SerializeField] private Image bag;
    /// <summary>
    /// Also indexed by (int)PowerupType, one entry per power-up kind in enum order.
    /// </summary>
    [SerializeField] private Powerup[] powerupsContainer;
    [SerializeField] private GameObject bagDownButton;
    [SerializeField] private GameObject bagUpButton;

    private void OnEnable()
    {
        EventsManager.AddListener<IUpdateCoins>(OnUpdateCoins);
        EventsManager.AddListener<IUpdatePowerup>(OnUpdatePowerups);
    }

    private void OnDisable()
    {
        EventsManager.RemoveListener<IUpdateCoins>(OnUpdateCoins);
        EventsManager.RemoveListener<IUpdatePowerup>(OnUpdatePowerups);
    }

    public void SetPlayerCoins(int coins)
    {
        playerCoins.text = coins.ToString();
    }

    public void ShowNewPowerupWarning()
    {
        newPowerupWarning.alpha = 1f;
    }

    public void HideNewPowerupWarning()
    {
        // Clearing the stored flag keeps OnUpdatePowerups from showing the warning again until new
        // power-ups are recorded.
        PlayerPrefsManager.ClearNewPowerups();
        
        newPowerupWarning.alpha = 0f;
    }

    private void SetNewPowerupQnty(int amount)
    {        
        newPowerupQnty.text = amount.ToString();
    }

    public void ShowPowerup()
    {
        powerupContainer.DOFade(1f, 0.25f);
    }

    public void HidePowerup()
    {
        powerupContainer.DOFade(0f, 0.25f);
    }
    
    public void SetPowerupIcon(PowerupType type)
    {
        powerupIcon.sprite = powerupSprites[(int) type];
    }

    public void SetPowerupBar(float progression)
    {
        powerupBar.fillAmount = progression;
    }

    /// <summary>
    /// Pauses input so taps on the bag do not reach the player, dims the background to 0.9 alpha
    /// and slides the bag to y 0 over half a second; CloseBag reverses each step, sliding it back
    /// to y -267.
    /// </summary>
    public void OpenBag()
    {
        _playerManager.GetPlayer().PauseInput();

        background.DOFade(0.9f, 0.5f);   
        bag.rectTransform.DOAnchorPosY(0f, 0.5f);
        
        bagDownButton.SetActive(true);
        bagUpButton.SetActive(false);
    }

    public void CloseBag()
    {
        _playerManager.GetPlayer().UnpauseInput();

        background.DOFade(0f, 0.5f);   
        bag.rectTransform.DOAnchorPosY(-267f, 0.5f);
        
        bagDownButton.SetActive(false);
        bagUpButton.SetActive(true);
    }

    public void SelectShield()
    {
        UsePowerup(PowerupType.Shield);
    }

    public void SelectSprint()
    {
        UsePowerup(PowerupType.Sprint);
    }

    public void SelectEMP()
    {        
        UsePowerup(PowerupType.EMP);
    }
    
    public void IncreasePowerup(PowerupType powerupType)
    {
        _playerInfo.AddPowerupQnty(powerupType);
    }
    
    public void DecreasePowerup(PowerupType powerupType)
    {
        _playerInfo.RemovePowerupQnty(powerupType);
    }

    private void UsePowerup(PowerupType type)
    {
        // On false the bag stays open and no timer starts.
        if (_powerupsManager.UsePowerup(type))
        {
            CloseBag();

            SetupPowerup(type);
        }
    }

    private void SetupPowerup(PowerupType type)
    {
        powerupIcon.sprite = powerupSprites[(int) type];

        // The bar starts full and the container shows immediately, without the 0.25 s fade of
        // ShowPowerup.
        powerupBar.fillAmount = 1f;
        powerupContainer.alpha = 1f;
        
        StartPowerupTimer();
    }

    private void StartPowerupTimer()
    {
        // Linear drain from 1 to 0 over GetPowerupDuration seconds; for example a 10 s duration
        // lowers fillAmount by 0.1 each second.
        powerupBar.DOFillAmount(0f, _playerInfo.GetPowerupDuration())
            .SetEase(Ease.Linear)
            .OnComplete(StopPowerupTimer);
    }

    private void StopPowerupTimer()
    {
        powerupContainer.alpha = 0f;

        _powerupsManager.DeativatePowerup();
    }

    #region Events

    private void OnUpdateCoins(object sender, object args)
    {
        int coins = (int) args;
        playerCoins.text = coins.ToString();
    }

    private void OnUpdatePowerups(object sender, object args)
    {
        // Payload is an object[] of {PowerupType, int count}; a different shape fails the casts.
        object[] param = (object[]) args;
        PowerupType type = (PowerupType) param[0];
        int qnty = (int) param[1];

        if (PlayerPrefsManager.HasNewPowerupQnty())
        {
            SetNewPowerupQnty(PlayerPrefsManager.GetNewPowerupQnty());
            ShowNewPowerupWarning();
        }
            
        powerupsContainer[(int) type].SetPowerupQnty(qnty);

        // A count of zero or less hides that power-up's slot in the bag; any positive count shows
        // it again.
        if (qnty <= 0)
        {
            powerupsContainer[(int) type].gameObject.SetActive(false);
        }
        else
        {
            powerupsContainer[(int) type].gameObject.SetActive(true);
        }
    }
    #endregion

    public override void Hide(){}

    public override void Show(){}
}
