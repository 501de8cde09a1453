// Stand-in for the Unity engine: facts about the device.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string uniqueIdentifier;

        /// <summary>Stable on one machine: a hash of the machine name and the user name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uniqueIdentifier == null)
                {
                    byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    uniqueIdentifier = Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
                }
                return uniqueIdentifier;
            }
        }

        public static string deviceModel
        {
            get { return "Stand-in device"; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }
}
