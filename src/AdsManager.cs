/*
 * Shows an ad for the given placement through Unity's Advertisement API.
 */
using UnityEngine.Advertisements;

public class AdsManager
{
    public void ShowAd(string placementId)
    {
        Advertisement.Show(placementId);
    }
}
