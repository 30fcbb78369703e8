/*
 * Reads commands from standard input, one per line, and turns each into one DSSDK call, printing
 * whatever the call returns and every callback DSSDKEvents raises. Main first marks the platform
 * as Android, then subscribes a console printer to each of the seven DSSDKEvents events, and only
 * then starts reading, so no callback raised by a command goes unprinted. The first word of a line
 * picks the call and the next two, if present, are its arguments. Parse turns enum arguments into
 * values, and any line it cannot match prints the command list.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part: what a game's scripts do on an Android player. It listens to every event of
/// DSSDKEvents and calls DSSDK with one typed command a line.
/// </summary>
public static class Program
{
    private const string Commands = "commands: init <serviceId> <secretKey> | clientinfo <NoPay|SeldomPay|RegularlyPay> | cluster <clusterId> | firststart <clusterId> <true|false> | seen <clusterId> | activate <offerId> | offer <offerId> | opencluster <clusterId> | locale <language> <country> | server <Production|Development> | installed | opendscards | install";

    public static void Main()
    {
        // Set ahead of every DSSDK call, because the tests show that off Android the calls return
        // fallback values and raise no events.
        Application.platform = RuntimePlatform.Android;
        DSSDKEvents.OnDsInitEvent += result => Console.WriteLine($"OnDsInitEvent: {result}");
        DSSDKEvents.OnGetClusterDataSuccessEvent += json => Console.WriteLine($"OnGetClusterDataSuccessEvent: {json}");
        DSSDKEvents.OnGetClusterDataSuccessParsedEvent += cluster =>
        {
            Console.WriteLine($"OnGetClusterDataSuccessParsedEvent: widget {cluster.widget}");
            foreach (DSSDKEvents.DSSDKOffer offer in cluster.offers)
            {
                Console.WriteLine($"  offer {offer.offer_id} {offer.name}");
            }
        };
        DSSDKEvents.OnGetClusterDataFailedEvent += error => Console.WriteLine($"OnGetClusterDataFailedEvent: {error}");
        DSSDKEvents.OnActivateOfferFailedEvent += error => Console.WriteLine($"OnActivateOfferFailedEvent: {error}");
        DSSDKEvents.OnOpenOfferFailedEvent += error => Console.WriteLine($"OnOpenOfferFailedEvent: {error}");
        DSSDKEvents.OnOpenClusterFailedEvent += error => Console.WriteLine($"OnOpenClusterFailedEvent: {error}");

        string line;
        // ReadLine gives null only at the end of input, such as a closed pipe or the end of a
        // redirected file, and that ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // Only spaces split words, and a run of them counts as one, so "cluster   shop" gives
            // two words; a tab stays inside a word.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Missing words become empty strings instead of throwing, so "cluster" alone calls
            // GetClusterData("") and leaves the empty id to the SDK's own checks; an empty line
            // gives command "" and falls to the default case.
            string command = words.Length > 0 ? words[0] : "";
            string first = words.Length > 1 ? words[1] : "";
            string second = words.Length > 2 ? words[2] : "";
            switch (command)
            {
                case "init":
                    Console.WriteLine(DSSDK.Init(first, second));
                    break;
                case "clientinfo":
                    Console.WriteLine(DSSDK.SetClientInfo(Parse<DSSDK.DSCardsUserSolvencyInfo>(first)));
                    break;
                case "cluster":
                    DSSDK.GetClusterData(first);
                    break;
                case "firststart":
                    // Only the exact word "true" counts; "True" or "yes" passes false.
                    DSSDK.GetClusterDataWithFirstStart(first, second == "true");
                    break;
                case "seen":
                    DSSDK.UserSeeDSOffers(first);
                    break;
                case "activate":
                    DSSDK.ActivateOffer(first);
                    break;
                case "offer":
                    DSSDK.OpenOffer(first);
                    break;
                case "opencluster":
                    DSSDK.OpenCluster(first);
                    break;
                case "locale":
                    DSSDK.SetLocale(first, second);
                    break;
                case "server":
                    DSSDK.SetServer(Parse<DSSDK.ServerType>(first));
                    break;
                case "installed":
                    Console.WriteLine(DSSDK.CheckInstalledDSCards());
                    break;
                case "opendscards":
                    DSSDK.OpenDSCards();
                    break;
                case "install":
                    DSSDK.InstallDSCards();
                    break;
                // Any unknown first word, and any empty line, prints the help text and goes on
                // reading.
                default:
                    Console.WriteLine(Commands);
                    break;
            }
        }
    }

    /// <summary>
    /// The named value, else -1, which no value of T has, so the SDK's own checks answer it.
    /// </summary>
    private static T Parse<T>(string name) where T : struct, Enum
    {
        // This TryParse overload is case-sensitive and also accepts digits, so "Development"
        // parses while "development" gives -1, and "7" becomes the value 7 whether or not a member
        // has it. The unboxing cast needs T's underlying type to be int.
        return Enum.TryParse(name, out T value) ? value : (T)(object)(-1);
    }
}
