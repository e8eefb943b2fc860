/*
 * Level-select button: a click passes its child label's text to LevelManager as the level to load,
 * and UnlockLevel enables it.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class Level : MonoBehaviour {

    [Inject] private LevelManager _levelManager;

    private Button _levelButton;
    private Text _levelIndex;

    private void Awake()
    {
        // Passing true also finds an inactive label, which UnlockLevel later activates.
        _levelIndex = GetComponentInChildren<Text>(true);
        _levelButton = GetComponent<Button>();
        _levelButton.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        _levelManager.SetLevelToLoad(_levelIndex.text);
    }

    public void UnlockLevel()
    {
        _levelButton.interactable = true;
        _levelIndex.gameObject.SetActive(true);
    }

}
