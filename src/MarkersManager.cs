using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The path's markers, in path order.
/// </summary>
public class MarkersManager
{
    private readonly Marker.Factory _markerFactory;
    private readonly List<Marker> _markers = new List<Marker>();
    private Transform _markersContainer;

    public MarkersManager(Marker.Factory markerFactory)
    {
        _markerFactory = markerFactory;
        _markersContainer = new GameObject("Markers Container").transform;
    }

    public void CreateMarker(Vector3 pos, Quaternion rotation, bool isTarget)
    {
        var marker = _markerFactory.Create(pos, rotation, _markersContainer);
        marker.SetMarkerType(isTarget);
        _markers.Add(marker);
    }

    /// <summary>
    /// An index past the end does nothing: the last cell of a path has no marker.
    /// </summary>
    public void DestroyMarker(int index)
    {
        if (index >= _markers.Count) return;

        Object.Destroy(_markers[index].gameObject);
        _markers.RemoveAt(index);
    }

    public void DestroyAllMarkers()
    {
        foreach (var marker in _markers)
        {
            Object.Destroy(marker.gameObject);
        }

        _markers.Clear();
    }

    public void ClearMarkers()
    {
        DestroyAllMarkers();
    }
}
