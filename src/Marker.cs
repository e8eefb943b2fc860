/*
 * Places a marker from a Zenject factory's position, rotation and parent, then shows either its
 * arrow sprite or its target sprite.
 */
using UnityEngine;
using Zenject;

public class Marker : MonoBehaviour {

    [SerializeField] private SpriteRenderer arrow;
    [SerializeField] private SpriteRenderer target;

    private Transform _transform; 

    [Inject]
    public void Constructor(Vector3 pos, Quaternion quaternion, Transform parent) {
        _transform = transform;
        _transform.position = pos;
        _transform.rotation = quaternion;
        _transform.parent = parent;
    }

    /// <summary>
    /// Only one of the two sprite objects stays active: the target when isTarget is true, and the
    /// arrow otherwise.
    /// </summary>
    public void SetMarkerType(bool isTarget) {
        if(isTarget) {
            arrow.gameObject.SetActive(false);
            target.gameObject.SetActive(true);
        } else {
            arrow.gameObject.SetActive(true);
            target.gameObject.SetActive(false);
        }
    }

    public class Factory : Factory<Vector3, Quaternion, Transform, Marker> { }
}
