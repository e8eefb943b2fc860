/*
 * Grid cell spawned by a Zenject factory; Construct applies the given position, rotation and
 * parent to its transform.
 */
using UnityEngine;
using Zenject;

public class Cell : MonoBehaviour
{
    public class Factory : Factory<Vector3, Quaternion, Transform, Cell>
    {
    }

    private Transform _transform;

    [Inject]
    public void Construct(Vector3 pos, Quaternion quaternion, Transform parent)
    {
        _transform = transform;

        _transform.position = pos;
        _transform.rotation = quaternion;
        _transform.parent = parent;
    }
}
