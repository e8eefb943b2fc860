/*
 * Entry for one powerup type that shows its quantity and price, and reads the price back by
 * parsing the price text.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class Powerup : MonoBehaviour {

    [SerializeField] private PowerupType powerupType;
    [SerializeField] private Text powerupQntyText;
    [SerializeField] private Text powerupPrice;

    public void SetPowerupQnty(int amount)
    {
        powerupQntyText.text = amount.ToString();
    }

    public void SetPowerupPrice(int price)
    {
        // Entries with no price label are skipped.
        if (powerupPrice == null) return;
        powerupPrice.text = price.ToString();
    }

    public PowerupType GetPowerupType()
    {
        return this.powerupType;
    }    

    public int GetPrice()
    {
        // int.Parse throws a FormatException unless the text holds an integer, such as the one
        // SetPowerupPrice writes.
        return int.Parse(powerupPrice.text);
    }
}
