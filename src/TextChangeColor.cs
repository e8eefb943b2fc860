/*
 * Switches this Text between selectedColor and the color it had at Awake, as ChangeColor(bool) is
 * told.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextChangeColor : MonoBehaviour
{
    private Text _text;

    private Color _originalColor;
    [SerializeField] private Color selectedColor = Color.black;
    
    private void Awake()
    {
        _text = GetComponent<Text>();
        // Captured once, so ChangeColor(false) restores this color.
        _originalColor = _text.color;
    }

    public void ChangeColor(bool selected)
    {
        if (selected)
        {
            _text.color = selectedColor;
        }
        else
        {
            _text.color = _originalColor;
        }
    }
}
