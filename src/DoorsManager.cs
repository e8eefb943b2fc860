/*
 * Finds all Door objects when constructed and opens one picked at random on request.
 */
using UnityEngine;

public class DoorsManager
{
    private Door[] _doors;

    public DoorsManager()
    {
        _doors = Object.FindObjectsOfType<Door>();
    }

    public void OpenRandomDoor()
    {
        // The integer Range excludes its upper bound, so any index is valid.
        int random = Random.Range(0, _doors.Length);
        _doors[random].Open();
    }
}
