/*
 * Fills a caller's POST form with the fields every API request shares: name, key, format, app
 * version, platform and sub-platform IDs.
 */
using System.Collections.Generic;
using Helper;

namespace Api
{
    public class ApiSendValue
    {
        public ApiSendValue() { }

        public Dictionary<string, string> ApiPostSendValue(Dictionary<string, string> sendHttp, string apiName)
        {
            // Adds into and returns the passed dictionary; Add throws if any of these keys is
            // already present.
            sendHttp.Add("api_name", apiName);
            sendHttp.Add("api_key", "YOUR_API_KEY");
            sendHttp.Add("request_format", "json");
            sendHttp.Add("version", DeviceService.GetAppVersion());
            sendHttp.Add("platform_id", PlatformHelper.GetPlatformNumber().ToString());
            sendHttp.Add("sub_platform_id", ApiData._subPlatformId.ToString());

            return sendHttp;

        }
    }
}
