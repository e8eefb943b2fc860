/*
 * Shop panel where coins buy power-ups and coin packs add coins, with labels kept current by
 * IUpdatePowerup and IUpdateCoins events. Show makes it interactive at once while the background
 * dims to 0.9 and the panel slides up to y 0; Hide slides it back to y -267 and turns off alpha
 * and raycasts after the background fade.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ShopScreen : GUIScreen
{
    [Inject] private PlayerInfo _playerInfo;

    [SerializeField] private Text playerCoins;
    [SerializeField] private Image background;
    [SerializeField] private Image shopBackground;
    /// <summary>
    /// Indexed by (int)PowerupType in OnUpdatePowerup, so entries follow the enum order.
    /// </summary>
    [SerializeField] private Powerup[] powerups;
    
    private CanvasGroup _canvasGroup;
    
    private void Awake()
    {
        base.Awake();
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        EventsManager.AddListener<IUpdatePowerup>(OnUpdatePowerup);
        EventsManager.AddListener<IUpdateCoins>(OnUpdateCoins);
    }

    private void OnDisable()
    {
        EventsManager.RemoveListener<IUpdatePowerup>(OnUpdatePowerup);
        EventsManager.RemoveListener<IUpdateCoins>(OnUpdateCoins);
    }
    
    public void BuyPowerup(Powerup powerup)
    {
        // RemoveCoins reports whether the price was taken; only then is a power-up added, so a
        // short balance changes nothing.
        if (_playerInfo.RemoveCoins(powerup.GetPrice()))
        {
            _playerInfo.AddPowerupQnty(powerup.GetPowerupType());
        }
    }
    
    public void BuyCoin(Coins coin)
    {
        // Stays 0 for any pack not listed, so an unknown pack adds no coins.
        int coefficient = 0;
        
        switch (coin.GetCoinPack())
        {
            case Coin.Small:
                coefficient = 100;
                break;
            case Coin.Medium:
                coefficient = 500;
                break;
            case Coin.Big:
                coefficient = 1000;
                break;
            case Coin.Extra:
                coefficient = 5000;
                break;
        }
        
        _playerInfo.AddCoins(coefficient);
    }

    public override void Hide()
    {
        background.DOFade(0f, 0.5f)
            .OnComplete(HideCompleted);
        shopBackground.rectTransform.DOAnchorPosY(-267f, 0.5f);
    }

    public override void Show()
    {
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
        
        background.DOFade(0.9f, 0.5f)   
            .OnComplete(ShowCompleted);

        shopBackground.rectTransform.DOAnchorPosY(0f, 0.5f);
    }

    private void HideCompleted()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    private void ShowCompleted()
    {
        
    }
    
    #region Events

    private void OnUpdatePowerup(object sender, object args)
    {
        // Payload is an object[] of {PowerupType, int count}.
        object[] param = (object[]) args;
        
        PowerupType type = (PowerupType) param[0];
        int qnty = (int) param[1];
        
        powerups[(int) type].SetPowerupQnty(qnty);
    }

    private void OnUpdateCoins(object sender, object args)
    {
        int coins = (int) args;
        playerCoins.text = coins.ToString();
    }
    #endregion
}
