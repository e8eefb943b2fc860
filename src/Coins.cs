/*
 * UI entry for a coin pack: returns its serialized Coin pack and shows a float price as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coins : MonoBehaviour {

    [SerializeField] private Coin coins;
    [SerializeField] private Text coinsPriceCurrency;
    [SerializeField] private Text coinsPackPrice;

    public void SetCoinsPriceCurrency()
    {

    }

    public void SetCoinsPackPrice(float price)
    {
        coinsPackPrice.text = price.ToString();
    }

    public Coin GetCoinPack()
    {
        return coins;
    }
}
