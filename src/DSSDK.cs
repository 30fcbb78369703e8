using UnityEngine;

/// <summary>
/// Public facade that forwards every call to DSSDKAndroid. Init must be called first because it
/// creates the object that receives native callbacks.
/// </summary>
public class DSSDK
{
    // MARK: - Enums

    public enum DSCardsUserSolvencyInfo
    {
        /// <summary>
        /// Sent to the native side as an int by position. Reordering these values changes what is
        /// reported.
        /// </summary>
        NoPay,
        SeldomPay,
        RegularlyPay
    }

    // DSClientInfoType
    public enum DSClientInfoType
    {
        /// <summary>
        /// Decoded from native ints by position, so the order here must stay aligned with the
        /// native codes.
        /// </summary>
        CI_FinishedSuccessfully,
        InvalidAccountID,
        InvalidAccountType,
        InvalidUserSolvency,
        InvalidInit,
        InternetConnectionError
    }

    // DSClusterDataType
    public enum DSClusterDataType
    {
        /// <summary>
        /// Failures arrive as numeric strings in DSSDKEvents.OnGetClusterDataFailed and are cast by
        /// position. For example, "1" becomes InvalidClusterID.
        /// </summary>
        CD_FinishedSuccessfully,
        InvalidClusterID,
        InvalidInit,
        InternetConnectionError,
        EmptyClusterData,
        CD_MethodHasAlreadyBeenCalled
    }

    // DSInitType
    public enum DSInitType
    {
        /// <summary>
        /// Cast by position from Init's native return value.
        /// </summary>
        IT_FinishedSuccessfully,
        InvalidServiceID,
        InvalidServiceSecretKey,
        InvalidContext
    }

    // DSOpenClusterOrOfferType
    public enum DSOpenClusterOrOfferType
    {
        /// <summary>
        /// Shared by both the open offer and open cluster failure callbacks.
        /// </summary>
        InvalidOfferID,
        EmptyOfferID,
        InvalidClusterID,
        EmptyClusterID,
        NotAddedURLSchemeActivateOffer
    }

    // DSActivateOffer
    public enum DSActivateOffer
    {
        InvalidOfferID,
        EmptyOfferID,
        NotAddedURLSchemeActivateOffer
    }

    public enum DSAccountType
    {
        AdvertisingID = 0
    }

    public enum ServerType
    {
        /// <summary>
        /// Sent as an int, so the explicit 0 for Production must stay.
        /// </summary>
        Production = 0,
        Development
    }

    // MARK: - Functions

    /// <summary>
    /// Set your serviceId and serviceSecretKey in Init to use DSCards-SDK
    /// </summary>
    /// <param name="serviceId">Your service id</param>
    /// <param name="serviceSecretKey">Your secret key</param>
    public static DSInitType Init(string serviceId, string serviceSecretKey)
    {
        // The name is the same one Awake enforces. A repeated Init creates another object, which
        // Awake then destroys, so only one receiver survives.
        var gameObject = new GameObject("DSSDKEvents");
        gameObject.AddComponent<DSSDKEvents>();

        // The receiver exists before the native Init runs, so callbacks raised from then on have a
        // target.
        return DSSDKAndroid.Init(serviceId, serviceSecretKey);
    }

    /// <summary>
    /// The method allows you to transmit information about the user's solvency.
    /// The method takes information about the user's solvency as its argument.
    /// Depending on the argument passed, DSCards can display more offers corresponding to the behavior of the user.
    /// </summary>
    /// <param name="info">User solvency info</param>
    public static DSClientInfoType SetClientInfo(DSCardsUserSolvencyInfo info)
    {
        return DSSDKAndroid.SetClientInfo(info);
    }

    // MARK: - Get Cluster Data

    /// <summary>
    /// Method allows you to get blocks and offers provided in a newly created cluster
    /// </summary>
    /// <param name="clusterId">Your cluster (widget) id</param>
    public static void GetClusterData(string clusterId)
    {
        DSSDKAndroid.GetClusterData(clusterId);
    }

    /// <summary>
    /// A separate name rather than an overload, passing isFirstStart straight through.
    /// </summary>
    public static void GetClusterDataWithFirstStart(string clusterId, bool isFirstStart)
    {
        DSSDKAndroid.GetClusterData(clusterId, isFirstStart);
    }

    // MARK: - User See Offers

    /// <summary>
    /// Method informs DSCards that user has seen the offer. This action is necessary to correctly track the statistics 
    /// of the displayed offers. Statistics are investigated to gain point with DSCards.
    /// </summary>
    /// <param name="clusterId">Your cluster (widget) id</param>
    public static void UserSeeDSOffers(string clusterId)
    {
        DSSDKAndroid.UserSeeDSOffers(clusterId);
    }

    // MARK: - Activate Offer

    /// <summary>
    /// Open the offer and count its activations
    /// </summary>
    /// <param name="offerId">Open offer id</param>
    public static void ActivateOffer(string offerId)
    {
        DSSDKAndroid.ActivateOffer(offerId);
    }

    // MARK: - Open Offer

    /// <summary>
    /// Method allows you to open the offer
    /// </summary>
    /// <param name="offerId">Open offer id</param>
    public static void OpenOffer(string offerId)
    {
        DSSDKAndroid.OpenOffer(offerId);
    }

    // MARK: - Open Cluster

    /// <summary>
    /// Method allows you to open the cluster in browser
    /// </summary>
    /// <param name="clusterId">Open cluster id</param>
    public static void OpenCluster(string clusterId)
    {
        DSSDKAndroid.OpenCluster(clusterId);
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
        DSSDKAndroid.SetLocale(language, country);
    }

    /// <summary>
    /// Sets the server with which the SDK will be active
    /// </summary>
    /// <param name="type">Server type</param>
    public static void SetServer(ServerType type)
    {
        DSSDKAndroid.SetServer(type);
    }

    // MARK: - Check DSCards installed

    /// <summary>
    /// A method to check if DSCards app is installed. Returns true if the application is installed and false if not
    /// </summary>
    public static bool CheckInstalledDSCards()
    {
        return DSSDKAndroid.CheckInstalledDSCards();
    }

    // MARK: - Open DSCards

    /// <summary>
    /// The method allows you to open DSCards application
    /// </summary>
    public static void OpenDSCards()
    {
        DSSDKAndroid.OpenDSCards();
    }

    // MARK: - Install DSCards

    /// <summary>
    /// A method open the App Store and proposes to user to download DSCARDS application
    /// </summary>
    public static void InstallDSCards()
    {
        DSSDKAndroid.InstallDSCards();
    }
}
