/*
 * Base for interactable items: subclasses test proximity against _minDistance (0.5 units) and act
 * in Interact.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour
{
    [SerializeField] private ItemType itemType;

    protected float _minDistance = 0.5f;

    public ItemType GetItemType()
    {
        return itemType;
    }

    public abstract void Interact();
    public abstract bool IsOver(Vector3 pos);
}
