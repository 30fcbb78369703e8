/*
 * Receives string callbacks on the GameObject that DSSDK.Init creates and turns each one into a
 * typed static event for game code. Numeric payloads are converted to the matching DSSDK enum.
 * Cluster data is raised twice: first as raw JSON, then parsed into DSSDKClusterData. A static
 * flag keeps a single receiver alive across scene loads.
 */
using System;
using UnityEngine;

public class DSSDKEvents : MonoBehaviour
{
    [Serializable]
    public struct DSSDKClusterData
    {
        public string widget;
        public DSSDKOffer[] offers;
    }

    [Serializable]
    public struct DSSDKOffer
    {
        public int[] activations;
        public int timeToActivate;
        public int offer_id;
        public string name;
        public string image;
        public int type;
        public int start_time;
        public int end_time;
        public string[] bonus_amount;
        public int activation_period;
    }

    public static event Action<string> OnGetClusterDataSuccessEvent;
    public static event Action<DSSDKClusterData> OnGetClusterDataSuccessParsedEvent;
    public static event Action<DSSDK.DSClusterDataType> OnGetClusterDataFailedEvent;
    public static event Action<DSSDK.DSInitType> OnDsInitEvent;
    public static event Action<DSSDK.DSActivateOffer> OnActivateOfferFailedEvent;
    public static event Action<DSSDK.DSOpenClusterOrOfferType> OnOpenOfferFailedEvent;
    public static event Action<DSSDK.DSOpenClusterOrOfferType> OnOpenClusterFailedEvent;

    /// <summary>
    /// Shared by all instances and never reset, so only the first instance ever registers.
    /// </summary>
    static bool awaked = false;

    private void Awake()
    {
        // The first instance survives scene loads; any later one, such as from a repeated Init,
        // destroys itself.
        if (!awaked)
        {
            gameObject.name = "DSSDKEvents";
            DontDestroyOnLoad(gameObject);
            awaked = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void OnGetClusterDataSuccess(string fullJson)
    {
        if (OnGetClusterDataSuccessEvent != null)
        {
            OnGetClusterDataSuccessEvent(fullJson);
        }

        // JsonUtility matches field names to JSON keys, so fields like offer_id must keep the JSON
        // spelling. The raw event above fires before this parse runs.
        DSSDKClusterData cluster = JsonUtility.FromJson<DSSDKClusterData>(fullJson);
        if (OnGetClusterDataSuccessParsedEvent != null)
        {
            OnGetClusterDataSuccessParsedEvent(cluster);
        }
    }

    public void OnGetClusterDataFailed(string error)
    {
        if (OnGetClusterDataFailedEvent != null)
        {
            // The payload must be an integer string: "2" becomes InvalidInit.
            OnGetClusterDataFailedEvent((DSSDK.DSClusterDataType)Convert.ToInt32(error));
        }
    }

    public void OnDsInit(string result)
    {
        if (OnDsInitEvent != null)
        {
            // "0" maps to IT_FinishedSuccessfully, so success also arrives through this event.
            OnDsInitEvent((DSSDK.DSInitType)Convert.ToInt32(result));
        }
    }

    public void OnActivateOfferFailed(string error)
    {
        if (OnActivateOfferFailedEvent != null)
        {
            OnActivateOfferFailedEvent((DSSDK.DSActivateOffer)Convert.ToInt32(error));
        }
    }

    public void OnOpenOfferFailed(string error)
    {
        if (OnOpenOfferFailedEvent != null)
        {
            OnOpenOfferFailedEvent((DSSDK.DSOpenClusterOrOfferType)Convert.ToInt32(error));
        }
    }

    public void OnOpenClusterFailed(string error)
    {
        if (OnOpenClusterFailedEvent != null)
        {
            // Uses the same enum as OnOpenOfferFailed, so its codes share one number range.
            OnOpenClusterFailedEvent((DSSDK.DSOpenClusterOrOfferType)Convert.ToInt32(error));
        }
    }

}
