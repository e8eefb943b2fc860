using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the intro's loading bar and loads the main menu when it is full.
/// </summary>
public class IntroStarter : MonoBehaviour
{
    private void Start()
    {
        GetComponent<IntroLoading>().StartLoading(() => SceneManager.LoadScene("MainMenu"));
    }
}
