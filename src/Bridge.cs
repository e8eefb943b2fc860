/*
 * Reveals the bridge by tweening its transform to local y 0 over 0.25 s and turning off this
 * object's blocking collider.
 */
using DG.Tweening;
using UnityEngine;

public class Bridge : MonoBehaviour
{
    [SerializeField] private Transform bridge;

    private BoxCollider2D _collider;

    private void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
    }

    public void ShowBridge()
    {
        bridge.DOLocalMoveY(0f, 0.25f);
        _collider.enabled = false;
    }
}
