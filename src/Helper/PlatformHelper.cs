/*
 * Reports the platform number, which this code sets to PlatformNumber.Other on every call.
 */
namespace Helper
{
    using UnityEngine;

    public class PlatformHelper
    {

        private static int _platformId;

        public static int GetPlatformNumber()
        {

            _platformId = (int)PlatformNumber.Other;

            return _platformId;
        }
    }
}
