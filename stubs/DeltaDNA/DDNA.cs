// Stand-in for the DeltaDNA analytics SDK: accepts and logs.
using UnityEngine;

namespace DeltaDNA
{
    public class DDNA
    {
        private static readonly DDNA instance = new DDNA();

        public static DDNA Instance
        {
            get { return instance; }
        }

        public string ClientVersion { get; set; }

        public void StartSDK(string envKey, string collectURL, string engageURL)
        {
            // Only logs, where the DeltaDNA SDK starts collecting events.
            Debug.Log("DeltaDNA: StartSDK " + envKey + " (client version " + ClientVersion + ")");
        }
    }
}
