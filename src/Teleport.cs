/*
 * Two-ended teleporter item: IsOver records which end the position is near, and Interact sends the
 * player to the other end.
 */
using UnityEngine;
using Zenject;

public class Teleport : Item
{
    [Inject] private PlayerManager _playerManager;

    [SerializeField] private Transform _teleport01;
    [SerializeField] private Transform _teleport02;

    private int _teleportIndex;

    private void Awake()
    {
        _teleportIndex = 0;
    }

    public override void Interact()
    {
        // Index 1 means the player is at the first end, so they go to the second end; 0 and 2 both
        // send them to the first end.
        if (_teleportIndex == 1)
        {
            _playerManager.GetPlayer().StartTeleport(_teleport02.position);
        }
        else
        {
            _playerManager.GetPlayer().StartTeleport(_teleport01.position);
        }
    }

    public override bool IsOver(Vector3 pos)
    {
        // The ends are checked in order, so a position near both ends counts as the first end.
        if (Vector3.Distance(pos, _teleport01.position) < _minDistance)
        {
            _teleportIndex = 1;
            return true;
        }

        if (Vector3.Distance(pos, _teleport02.position) < _minDistance)
        {
            _teleportIndex = 2;
            return true;
        }

        return false;
    }
}
