using UnityEngine;

/// <summary>
/// Thin wrapper over a single Java object. Off Android every method does nothing or returns a fixed
/// fallback, so the editor and other platforms run without the native library.
/// </summary>
public class DSSDKAndroid
{
    private static AndroidJavaObject m_DSCardsUnity = null;

    /// <summary>
    /// Runs once, before any member is first used. Off Android m_DSCardsUnity stays null, which is
    /// why every method below checks the platform before touching it.
    /// </summary>
    static DSSDKAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // Only the returned instance is kept; the class handle is disposed right after the lookup.
        using (AndroidJavaClass jc = new AndroidJavaClass("cards.digitalstar.digitalstarcardssdk.unity.DSCardsUnity"))
            m_DSCardsUnity = jc.CallStatic<AndroidJavaObject>("getDSCardsUnity");
    }
    // Init

    public static DSSDK.DSInitType Init(string serviceId, string serviceSecretKey)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The native int is cast by position, so 0 maps to IT_FinishedSuccessfully. The
            // DSInitType order must match the native codes.
            return (DSSDK.DSInitType)m_DSCardsUnity.Call<int>("Init", serviceId, serviceSecretKey);
        }
        // Off Android this reports a failure rather than success, so callers do not carry on as if
        // the service had started.
        return DSSDK.DSInitType.InvalidServiceID;
    }

    // Set Client Info

    public static DSSDK.DSClientInfoType SetClientInfo(DSSDK.DSCardsUserSolvencyInfo info)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sent by enum position: NoPay 0, SeldomPay 1, RegularlyPay 2.
            return (DSSDK.DSClientInfoType)m_DSCardsUnity.Call<int>("SetClientInfo", (int)info);
        }
        return DSSDK.DSClientInfoType.InvalidAccountID;
    }

    // MARK: - Get Cluster Data

    /// <summary>
    /// Method allows you to get blocks and offers provided in a newly created cluster
    /// </summary>
    /// <param name="clusterId">Your cluster (widget) id</param>
    public static void GetClusterData(string clusterId)
    {
        // No return value. The outcome comes back later through the DSSDKEvents callbacks.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("GetClusterData", clusterId);
        }
    }

    /// <summary>
    /// This overload adds a bool as a second Java argument. Results still arrive through
    /// DSSDKEvents.
    /// </summary>
    public static void GetClusterData(string clusterId, bool isFirstStart)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("GetClusterData", clusterId, isFirstStart);
        }
    }

    // MARK: - User See Offers

    /// <summary>
    /// Method informs DSCards that user has seen the offer. This action is necessary to correctly track the statistics 
    /// of the displayed offers. Statistics are investigated to gain point with DSCards.
    /// </summary>
    /// <param name="clusterId">Your cluster (widget) id</param>
    public static void UserSeeDSOffers(string clusterId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("UserSeeDSOffers", clusterId);
        }
    }

    // MARK: - Activate Offer

    /// <summary>
    /// Open the offer and count its activations
    /// </summary>
    /// <param name="offerId">Open offer id</param>
    public static void ActivateOffer(string offerId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("ActivateOffer", offerId);
        }
    }

    // MARK: - Open Offer

    /// <summary>
    /// Method allows you to open the offer
    /// </summary>
    /// <param name="offerId">Open offer id</param>
    public static void OpenOffer(string offerId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("OpenOffer", offerId);
        }
    }

    // MARK: - Open Cluster

    /// <summary>
    /// Method allows you to open the cluster in browser
    /// </summary>
    /// <param name="clusterId">Open cluster id</param>
    public static void OpenCluster(string clusterId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("OpenCluster", clusterId);
        }
    }

    // MARK: - Check DSCards installed

    /// <summary>
    /// A method to check if DSCards app is installed. Returns true if the application is installed and false if not
    /// </summary>
    public static bool CheckInstalledDSCards()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return m_DSCardsUnity.Call<bool>("CheckInstalledDSCards");
        }

        // Off Android this always reports the app as not installed.
        return false;
    }

    // MARK: - Open DSCards

    /// <summary>
    /// The method allows you to open DSCards application
    /// </summary>
    public static void OpenDSCards()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("OpenDSCards");
        }
    }

    // MARK: - Install DSCards

    /// <summary>
    /// A method open the App Store and proposes to user to download DSCARDS application
    /// </summary>
    public static void InstallDSCards()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("InstallDSCards");
        }
    }

    // MARK: - Set Locale

    /// <summary>
    /// A method for selecting the language and shows region when DSGetCheaper screen is displayed when the offer 
    /// is activated. When you open the offer, you will see the corresponding localizations.
    /// </summary>
    /// <param name="language">Language name. Example: ru</param>
    /// <param name="country">Country name. Example: RU</param>
    public static void SetLocale(string language, string country)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_DSCardsUnity.Call("SetLocale", language, country);
        }
    }

    /// <summary>
    /// Sets the server with which the SDK will be active
    /// </summary>
    /// <param name="type">Server type</param>
    public static void SetServer(DSSDK.ServerType type)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Sent by enum position: Production 0, Development 1.
            m_DSCardsUnity.Call("SetServer", (int)type);
        }
    }

}
