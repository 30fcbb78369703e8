/*
 * Drives DSSDK through its public calls and checks both returned values and the DSSDKEvents events
 * they cause, against cluster files the tests write themselves. The static constructor writes the
 * files once and points DSSDK_CLUSTERS at them. xUnit builds a new instance for each test, so each
 * test gets its own subscriptions, lists and captured console, and Dispose unsubscribes them. The
 * DSCardsUnity singleton behind the SDK is not reset, so its initialised flag, first-start set,
 * view counts, locale, server and installed flag carry from test to test, and the tests use
 * distinct ids to stay independent of order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Calls DSSDK as a game does, on the Android player unless a test says otherwise, and reads the
/// results from DSSDKEvents' events and from what the native SDK stand-in prints.
/// </summary>
public class DSSDKTests : IDisposable
{
    /// <summary>
    /// One temporary folder for the whole run, created when the class is first used.
    /// </summary>
    private static readonly string clusters = Directory.CreateTempSubdirectory("dssdk").FullName;
    /// <summary>
    /// offer_id is a JSON number; DSCardsUnity matches an offer by its text, so "7" finds it, and
    /// the parsed offer reads it back as 7.
    /// </summary>
    private const string ShopJson = "{\"widget\":\"shop\",\"offers\":[{\"offer_id\":7,\"name\":\"Tea\",\"bonus_amount\":[\"5%\"]}]}";

    /// <summary>
    /// Replaces the console in each test, so output holds only what that test caused to be printed.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// Each list records one event's arguments in arrival order, so a test can assert both the
    /// values and how many times each was raised.
    /// </summary>
    private readonly List<string> raw = new List<string>();
    private readonly List<DSSDKEvents.DSSDKClusterData> parsed = new List<DSSDKEvents.DSSDKClusterData>();
    private readonly List<DSSDK.DSClusterDataType> clusterFailed = new List<DSSDK.DSClusterDataType>();
    private readonly List<DSSDK.DSInitType> inits = new List<DSSDK.DSInitType>();
    private readonly List<DSSDK.DSActivateOffer> activateFailed = new List<DSSDK.DSActivateOffer>();
    private readonly List<DSSDK.DSOpenClusterOrOfferType> offerFailed = new List<DSSDK.DSOpenClusterOrOfferType>();
    private readonly List<DSSDK.DSOpenClusterOrOfferType> openClusterFailed = new List<DSSDK.DSOpenClusterOrOfferType>();

    static DSSDKTests()
    {
        File.WriteAllText(Path.Combine(clusters, "shop.json"), ShopJson);
        File.WriteAllText(Path.Combine(clusters, "empty.json"), "{\"widget\":\"empty\",\"offers\":[]}");
        // DSCardsUnity reads this variable on every lookup, so from here on every cluster and
        // offer comes from the temporary folder.
        Environment.SetEnvironmentVariable("DSSDK_CLUSTERS", clusters);
    }

    public DSSDKTests()
    {
        // DSSDKAndroid reads the platform once, at first use: it must first run as Android.
        Application.platform = RuntimePlatform.Android;
        // A class constructor runs at most once per process, so this call does nothing in every
        // test after the first.
        RuntimeHelpers.RunClassConstructor(typeof(DSSDKAndroid).TypeHandle);
        Console.SetOut(output);
        // Method groups are used so that Dispose, which builds equal delegates from the same list
        // instances, removes exactly these handlers.
        DSSDKEvents.OnGetClusterDataSuccessEvent += raw.Add;
        DSSDKEvents.OnGetClusterDataSuccessParsedEvent += parsed.Add;
        DSSDKEvents.OnGetClusterDataFailedEvent += clusterFailed.Add;
        DSSDKEvents.OnDsInitEvent += inits.Add;
        DSSDKEvents.OnActivateOfferFailedEvent += activateFailed.Add;
        DSSDKEvents.OnOpenOfferFailedEvent += offerFailed.Add;
        DSSDKEvents.OnOpenClusterFailedEvent += openClusterFailed.Add;
    }

    public void Dispose()
    {
        DSSDKEvents.OnGetClusterDataSuccessEvent -= raw.Add;
        DSSDKEvents.OnGetClusterDataSuccessParsedEvent -= parsed.Add;
        DSSDKEvents.OnGetClusterDataFailedEvent -= clusterFailed.Add;
        DSSDKEvents.OnDsInitEvent -= inits.Add;
        DSSDKEvents.OnActivateOfferFailedEvent -= activateFailed.Add;
        DSSDKEvents.OnOpenOfferFailedEvent -= offerFailed.Add;
        DSSDKEvents.OnOpenClusterFailedEvent -= openClusterFailed.Add;
    }

    [Fact]
    public void OffAndroid_CallsReturnFallbacksAndDoNothing()
    {
        // The next test's constructor sets Android again, so this change stays within this test.
        Application.platform = RuntimePlatform.LinuxEditor;

        Assert.Equal(DSSDK.DSInitType.InvalidServiceID, DSSDK.Init("service", "secret"));
        Assert.Equal(DSSDK.DSClientInfoType.InvalidAccountID, DSSDK.SetClientInfo(DSSDK.DSCardsUserSolvencyInfo.NoPay));
        Assert.False(DSSDK.CheckInstalledDSCards());
        DSSDK.GetClusterData("shop");
        DSSDK.GetClusterDataWithFirstStart("", true);
        DSSDK.UserSeeDSOffers("shop");
        DSSDK.ActivateOffer("");
        DSSDK.OpenOffer("");
        DSSDK.OpenCluster("");
        DSSDK.SetLocale("ru", "RU");
        DSSDK.SetServer(DSSDK.ServerType.Development);
        DSSDK.OpenDSCards();
        DSSDK.InstallDSCards();

        Assert.Empty(inits);
        Assert.Empty(raw);
        Assert.Empty(clusterFailed);
        Assert.Empty(activateFailed);
        Assert.Empty(offerFailed);
        Assert.Empty(openClusterFailed);
        // Empty output means nothing was printed, so none of the calls above printed a message of
        // their own.
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void Init_ReturnsItsResultAndRaisesOnDsInitEventWithIt()
    {
        // Expected codes: both ids give success, an empty service id gives InvalidServiceID, and
        // an empty secret key gives InvalidServiceSecretKey; the second assertion shows each event
        // carries the same value the call returned.
        var results = new[]
        {
            DSSDK.Init("service", "secret"),
            DSSDK.Init("", "secret"),
            DSSDK.Init("service", ""),
        };

        Assert.Equal(new[] { DSSDK.DSInitType.IT_FinishedSuccessfully, DSSDK.DSInitType.InvalidServiceID, DSSDK.DSInitType.InvalidServiceSecretKey }, results);
        Assert.Equal(results, inits);
    }

    [Fact]
    public void SetClientInfo_AcceptsASolvencyAndRefusesAnyOther()
    {
        DSSDK.Init("service", "secret");

        Assert.Equal(DSSDK.DSClientInfoType.CI_FinishedSuccessfully, DSSDK.SetClientInfo(DSSDK.DSCardsUserSolvencyInfo.RegularlyPay));
        // 3 lies outside the range 0 to 2 that the native side accepts, so it returns
        // InvalidUserSolvency.
        Assert.Equal(DSSDK.DSClientInfoType.InvalidUserSolvency, DSSDK.SetClientInfo((DSSDK.DSCardsUserSolvencyInfo)3));
    }

    [Fact]
    public void GetClusterData_SendsTheRawJsonAndItsParsedOffers()
    {
        DSSDK.Init("service", "secret");

        DSSDK.GetClusterData("shop");

        // The raw event must pass the file's text through unchanged, character for character.
        Assert.Equal(new[] { ShopJson }, raw);
        var cluster = Assert.Single(parsed);
        Assert.Equal("shop", cluster.widget);
        var offer = Assert.Single(cluster.offers);
        Assert.Equal(7, offer.offer_id);
        Assert.Equal("Tea", offer.name);
        Assert.Equal(new[] { "5%" }, offer.bonus_amount);
    }

    [Fact]
    public void GetClusterDataWithFirstStart_AnswersTheFirstRequestOnly()
    {
        DSSDK.Init("service", "secret");

        DSSDK.GetClusterDataWithFirstStart("shop", true);
        DSSDK.GetClusterDataWithFirstStart("shop", true);

        Assert.Single(raw);
        // The cluster id is remembered across tests, so no other test may ask "shop" for a first
        // start on Android.
        Assert.Equal(new[] { DSSDK.DSClusterDataType.CD_MethodHasAlreadyBeenCalled }, clusterFailed);
    }

    [Fact]
    public void Failures_ArriveAsTheirEnumValues()
    {
        DSSDK.Init("service", "secret");

        DSSDK.GetClusterData("");
        DSSDK.GetClusterData("missing");
        DSSDK.GetClusterData("empty");
        DSSDK.ActivateOffer("");
        DSSDK.ActivateOffer("8");
        DSSDK.OpenOffer("");
        DSSDK.OpenOffer("8");
        DSSDK.OpenCluster("");
        DSSDK.OpenCluster("missing");

        // Both the empty id and a missing file give InvalidClusterID, while a file whose offers
        // array is empty gives EmptyClusterData.
        Assert.Equal(new[] { DSSDK.DSClusterDataType.InvalidClusterID, DSSDK.DSClusterDataType.InvalidClusterID, DSSDK.DSClusterDataType.EmptyClusterData }, clusterFailed);
        Assert.Equal(new[] { DSSDK.DSActivateOffer.EmptyOfferID, DSSDK.DSActivateOffer.InvalidOfferID }, activateFailed);
        Assert.Equal(new[] { DSSDK.DSOpenClusterOrOfferType.EmptyOfferID, DSSDK.DSOpenClusterOrOfferType.InvalidOfferID }, offerFailed);
        Assert.Equal(new[] { DSSDK.DSOpenClusterOrOfferType.EmptyClusterID, DSSDK.DSOpenClusterOrOfferType.InvalidClusterID }, openClusterFailed);
        // If DSSDKEvents could not be found, each lost callback would print a line, so empty
        // output shows every failure reached it.
        Assert.Equal("", output.ToString());
    }

    [Fact]
    public void RepeatedInit_EachCallbackStillArrivesOnce()
    {
        DSSDK.Init("service", "secret");
        DSSDK.Init("service", "secret");

        DSSDK.GetClusterData("shop");

        // Two inits raise two events, yet one cluster request still yields one raw and one parsed
        // event.
        Assert.Equal(2, inits.Count);
        Assert.Single(raw);
        Assert.Single(parsed);
    }

    [Fact]
    public void UserSeeDSOffers_CountsTheViewsOfACluster()
    {
        // "viewed" is used by no other test, so the shared count starts at zero and reaches 2.
        DSSDK.UserSeeDSOffers("viewed");
        DSSDK.UserSeeDSOffers("viewed");

        Assert.Contains("cluster viewed seen 2 time(s)", output.ToString());
    }

    [Fact]
    public void ActivateOffer_ActivatesAListedOffer()
    {
        // No Init is needed, since the offer lookup on the native side does not check the
        // initialised flag.
        DSSDK.ActivateOffer("7");

        Assert.Contains("activates offer 7 \"Tea\"", output.ToString());
        Assert.Empty(activateFailed);
    }

    [Fact]
    public void OpenOffer_OpensAListedOfferWithTheLocaleAndServerSet()
    {
        // Locale and server persist after this test, so other assertions match only text that
        // comes before the locale part.
        DSSDK.SetLocale("ru", "RU");
        DSSDK.SetServer(DSSDK.ServerType.Development);

        DSSDK.OpenOffer("7");

        Assert.Contains("opens offer 7 \"Tea\", locale ru_RU, server Development", output.ToString());
        Assert.Empty(offerFailed);
    }

    [Fact]
    public void OpenCluster_OpensAClusterInTheBrowser()
    {
        DSSDK.OpenCluster("shop");

        Assert.Contains("opens cluster shop in the browser", output.ToString());
        Assert.Empty(openClusterFailed);
    }

    [Fact]
    public void InstallDSCards_InstallsTheAppThatOpenDSCardsThenOpens()
    {
        // Holds only if no earlier test installed the app on Android, because the installed flag
        // is never cleared.
        Assert.False(DSSDK.CheckInstalledDSCards());
        DSSDK.OpenDSCards();

        DSSDK.InstallDSCards();

        Assert.True(DSSDK.CheckInstalledDSCards());
        DSSDK.OpenDSCards();
        Assert.Equal(new[] { "DSCards: the DSCards app is not installed", "DSCards: opens the store page of the DSCards app", "DSCards: opens the DSCards app" },
            output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }
}
