/*
 * Reveals the Text on this object four seconds after Awake; Invoke finds ShowText by its name
 * string.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipText : MonoBehaviour
{
    private Text _skipText;

    private void Awake()
    {
        _skipText = GetComponent<Text>();
        Invoke("ShowText", 4.0f);
    }

    private void ShowText()
    {
        _skipText.enabled = true;
    }
}
