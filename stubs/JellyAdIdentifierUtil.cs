// Stand-in for the device's advertising identifier (there is no such device here): one id a run.
using System;

namespace JellyTools.JellyAdIdentifier
{
    public static class JellyAdIdentifierUtil
    {
        private static readonly string AdvertisingIdentifier = Guid.NewGuid().ToString();

        public static string GetAdvertisingIdentifier()
        {
            return AdvertisingIdentifier;
        }
    }
}
