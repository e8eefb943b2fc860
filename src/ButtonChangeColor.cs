/*
 * Tints the child Text of a UI element to toColor while a pointer is held down, and restores the
 * original colour on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonChangeColor : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    [SerializeField] private Color toColor;

    private Color _fromColor;
    private Text _text;
    
    private void Awake()
    {
        _text = GetComponentInChildren<Text>();
        // The colour is read only once, so pointer up always goes back to this Awake colour.
        _fromColor = _text.color;
    }

    private void ChangeColor()
    {
        _text.color = toColor;
    }

    private void ResetColor()
    {
        _text.color = _fromColor;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ChangeColor();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ResetColor();
    }
}
