using UnityEngine;

public class ItemsManager
{
    private readonly Item[] _items;

    public ItemsManager()
    {
        _items = Object.FindObjectsOfType<Item>();
    }

    /// <summary>
    /// Interacts with the item at the position and returns true, or returns false when there is none.
    /// </summary>
    public bool CheckItems(Vector3 pos)
    {
        foreach (var item in _items)
        {
            if (item.IsOver(pos))
            {
                item.Interact();
                return true;
            }
        }

        return false;
    }
}
