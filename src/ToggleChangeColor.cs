/*
 * Colors the child Text of a Toggle by its state, subscribing to onValueChanged in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleChangeColor : MonoBehaviour
{
    [SerializeField] private Color selectedColor;
    [SerializeField] private Color unselectedColor;
    
    private Toggle _toggle;
    private Text _name;

    private void Awake()
    {
        _toggle = GetComponent<Toggle>();
        _name = _toggle.GetComponentInChildren<Text>();
    }

    private void Start()
    {
        // Color only changes on a value change, so the label keeps its authored color until the
        // toggle first flips.
        _toggle.onValueChanged.AddListener(ChangeColor); 
    }

    private void ChangeColor(bool selected)
    {
        if(selected)
        {
            _name.color = selectedColor;
        }
        else
        {
            _name.color = unselectedColor;
        }
    }
}
