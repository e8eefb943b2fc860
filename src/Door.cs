using UnityEngine;

public class Door : MonoBehaviour
{
    private Animator _animator;
    private BoxCollider2D _collider;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _collider = GetComponent<BoxCollider2D>();
    }

    public void Open()
    {
        // Disables the collider that blocks the corridor, so a path can cross.
        _animator.SetTrigger("Open");
        _collider.enabled = false;
    }
}
