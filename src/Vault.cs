/*
 * One-shot reward item: the first Interact plays a sound, adds 50 coins and grants one powerup.
 * The first powerup ever grants Sprint and shows the new-powerup screen; later vaults grant a
 * random type.
 */
using UnityEngine;
using Zenject;

public class Vault : Item
{
    [Inject] private PlayerInfo _playerInfo;
    [Inject] private UIManager _uiManager;

    private bool _wasCollected;
    private AudioSource _audioSource;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _wasCollected = false;
    }

    public override void Interact()
    {
        if (_wasCollected) return;

        _audioSource.Play();
        _wasCollected = true;

        _playerInfo.AddCoins(50);

        if (PlayerPrefsManager.IsFirstPowerup())
        {
            PlayerPrefsManager.SaveFirstPowerup();

            _uiManager.GetScreen<NewPowerupScreen>(Screens.NewPowerup).Show();
            _playerInfo.AddPowerupQnty(PowerupType.Sprint);
        }
        else
        {
            PlayerPrefsManager.AddNewPowerup();
            
            var randomPowerup = GetRandomPowerup();
            _playerInfo.AddPowerupQnty(randomPowerup);
        }
    }

    public override bool IsOver(Vector3 pos)
    {
        return Vector3.Distance(pos, transform.position) < _minDistance;
    }

    private PowerupType GetRandomPowerup()
    {
        // The integer Range excludes its upper bound, so only PowerupType values 0, 1 or 2 can be
        // chosen.
        var randomPowerupNumber = Random.Range(0, 3);
        return (PowerupType)randomPowerupNumber;
    }
}
