// A plain stand-in of the native Android SDK and the offers service behind it, under the Java class
// name that DSSDKAndroid looks up. It is not the SDK: the service is a folder of JSON files, one
// <clusterId>.json for each cluster, named by DSSDK_CLUSTERS, else stubs/clusters under the current
// directory. Results are return values, or callbacks sent at once to the GameObject "DSSDKEvents"
// by method name with one string; what would open a page or an app is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace cards.digitalstar.digitalstarcardssdk.unity
{
    public class DSCardsUnity
    {
        private static readonly DSCardsUnity instance = new DSCardsUnity();

        private bool initialised;
        private bool installed;
        private string locale = "en_US";
        private int server;
        private readonly HashSet<string> firstStarts = new HashSet<string>();
        private readonly Dictionary<string, int> views = new Dictionary<string, int>();

        public static DSCardsUnity getDSCardsUnity()
        {
            return instance;
        }

        public int Init(string serviceId, string serviceSecretKey)
        {
            int code = string.IsNullOrEmpty(serviceId) ? 1 : string.IsNullOrEmpty(serviceSecretKey) ? 2 : 0;
            if (code == 0)
            {
                initialised = true;
            }
            Send("OnDsInit", code);
            return code;
        }

        public int SetClientInfo(int info)
        {
            if (!initialised)
            {
                return 4;
            }
            return info < 0 || info > 2 ? 3 : 0;
        }

        public void GetClusterData(string clusterId)
        {
            GetClusterData(clusterId, false);
        }

        public void GetClusterData(string clusterId, bool isFirstStart)
        {
            if (!initialised)
            {
                Send("OnGetClusterDataFailed", 2);
                return;
            }
            if (string.IsNullOrEmpty(clusterId) || !File.Exists(ClusterPath(clusterId)))
            {
                Send("OnGetClusterDataFailed", 1);
                return;
            }
            string json = File.ReadAllText(ClusterPath(clusterId));
            if (Offers(json).Count == 0)
            {
                Send("OnGetClusterDataFailed", 4);
            }
            else if (isFirstStart && !firstStarts.Add(clusterId))
            {
                Send("OnGetClusterDataFailed", 5);
            }
            else
            {
                Send("OnGetClusterDataSuccess", json);
            }
        }

        public void UserSeeDSOffers(string clusterId)
        {
            views.TryGetValue(clusterId, out int count);
            views[clusterId] = ++count;
            Console.WriteLine($"DSCards: cluster {clusterId} seen {count} time(s)");
        }

        public void ActivateOffer(string offerId)
        {
            Offer("activates", offerId, "OnActivateOfferFailed");
        }

        public void OpenOffer(string offerId)
        {
            Offer("opens", offerId, "OnOpenOfferFailed");
        }

        public void OpenCluster(string clusterId)
        {
            if (string.IsNullOrEmpty(clusterId))
            {
                Send("OnOpenClusterFailed", 3);
            }
            else if (!File.Exists(ClusterPath(clusterId)))
            {
                Send("OnOpenClusterFailed", 2);
            }
            else
            {
                Console.WriteLine($"DSCards: opens cluster {clusterId} in the browser{Where()}");
            }
        }

        public bool CheckInstalledDSCards()
        {
            return installed;
        }

        public void OpenDSCards()
        {
            Console.WriteLine(installed ? "DSCards: opens the DSCards app" : "DSCards: the DSCards app is not installed");
        }

        public void InstallDSCards()
        {
            Console.WriteLine("DSCards: opens the store page of the DSCards app");
            installed = true;
        }

        public void SetLocale(string language, string country)
        {
            locale = language + "_" + country;
        }

        public void SetServer(int type)
        {
            server = type;
        }

        private void Offer(string verb, string offerId, string failedMethod)
        {
            if (string.IsNullOrEmpty(offerId))
            {
                Send(failedMethod, 1);
                return;
            }
            foreach (string file in Directory.GetFiles(Folder(), "*.json"))
            {
                foreach (JsonElement offer in Offers(File.ReadAllText(file)))
                {
                    if (offer.GetProperty("offer_id").ToString() == offerId)
                    {
                        Console.WriteLine($"DSCards: {verb} offer {offerId} \"{offer.GetProperty("name")}\"{Where()}");
                        return;
                    }
                }
            }
            Send(failedMethod, 0);
        }

        private string Where()
        {
            string name = server == 0 ? "Production" : server == 1 ? "Development" : server.ToString();
            return $", locale {locale}, server {name}";
        }

        private static List<JsonElement> Offers(string json)
        {
            JsonElement root = JsonDocument.Parse(json).RootElement;
            var offers = new List<JsonElement>();
            if (root.TryGetProperty("offers", out JsonElement array) && array.ValueKind == JsonValueKind.Array)
            {
                offers.AddRange(array.EnumerateArray());
            }
            return offers;
        }

        private static string ClusterPath(string clusterId)
        {
            return Path.Combine(Folder(), clusterId + ".json");
        }

        private static string Folder()
        {
            return Environment.GetEnvironmentVariable("DSSDK_CLUSTERS") ?? Path.Combine(Directory.GetCurrentDirectory(), "stubs", "clusters");
        }

        private static void Send(string methodName, object value)
        {
            GameObject receiver = GameObject.Find("DSSDKEvents");
            if (receiver != null)
            {
                receiver.SendMessage(methodName, value.ToString());
            }
            else
            {
                Console.WriteLine($"SendMessage: object DSSDKEvents not found, {methodName} is lost");
            }
        }
    }
}
