/*
 * One-shot pressable item: the first Interact shows the linked Bridge and sets the Pressed
 * animator flag, and later calls do nothing.
 */
using UnityEngine;

public class BridgeButton : Item
{
    private Animator _animator;

    public Bridge bridge;

    private bool _wasCollected;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _wasCollected = false;
    }

    public override void Interact()
    {
        if (_wasCollected) return;

        _wasCollected = true;

        // With no bridge assigned, the first Bridge found in the scene is used and a warning is
        // logged.
        if (bridge == null)
        {
            bridge = FindObjectOfType<Bridge>();
            Debug.LogWarning("{BridgeButton - There is no bridge attached to this button}");
        }

        bridge.ShowBridge();
        _animator.SetBool("Pressed", true);
    }

    public override bool IsOver(Vector3 pos)
    {
        return Vector3.Distance(pos, transform.position) < _minDistance;
    }
}
