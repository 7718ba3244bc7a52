using System.Collections;
using UnityEngine;
using UnityEngine.Monetization;

public class RewardedAdsPlacement : MonoBehaviour
{
    // Update these with your iOS and/or Android game IDs
    public string GameId;

    private string placementId = "rewardedVideo";
    bool once;
    
    


    // Initialize the Ads listener and service:
    void Start()
    {
        // --- Monetization ---

        Monetization.Initialize(GameId, false);
    }

    // Show Ad when the user clicks the Show Ad button and ensure ads are ready before trying to show them:
    public void ShowAd()
    {
        once = true;
        // A press while still waiting restarts the wait, so one ad shows for any number of presses.
        StopAllCoroutines();
        StartCoroutine(WaitForAd() );
    }

    private IEnumerator WaitForAd()
    {
        // Waits with no timeout: the coroutine keeps polling every frame until the placement is
        // ready.
        while (!Monetization.IsReady(placementId))
        {
            // Each frame while once is set, the notice is shown again and another OffWaring is
            // scheduled. OffWaring cancels the queued repeats, so one notice shows per ShowAd
            // call.
            if (once)
            {   
                Vehicle_selection.instance.NotAvailable.SetActive(true);
              
                Invoke("OffWaring", 2);
            }

            yield return null;
        }

               //--- Monetization ---
               ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

               if (ad != null)
               {
                   ad.Show(AdFinished);
               }

    }

    // Reward the player when a rewarded video ad was watched to the end:
    void AdFinished(ShowResult result)
    {
        // Only a fully watched ad pays. Skipped or failed results add nothing.
        if (result == ShowResult.Finished)
        {
                PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins",0) + 500);
                    Vehicle_selection.instance.RewardPanel.SetActive(false);
        }
    }
    
    void OffWaring()
    {
        // Clears the extra invokes queued each frame during the wait before the flag is reset.
        CancelInvoke("OffWaring");
        Vehicle_selection.instance.NotAvailable.SetActive(false);
        once = false;
    }
}
