/*
 * Requests content download data for the current user and a usage type, keeping the response in
 * the static ContentsDownloadData for other code to read. The constructor resets the shared
 * success flag and sends at once; success turns true only when a non-null response arrives.
 */
using UnityEngine;
using Api;
using ViewLogic;
using System.Collections.Generic;

namespace Api
{
    /// <summary>
    /// コンテンツデータ取得API
    /// </summary>
    public class ContentsDownloadApplication
    {
        public static ContentsDownloadEntity.ContentsDownload ContentsDownloadData;
        private ApiSendValue _apiProperty;
        private string _userId;

        public static bool success;
        /// <summary>
        /// Static and kept between instances: it defaults to "3" only while null, so a value
        /// assigned earlier is reused by every later request.
        /// </summary>
        public static string _useTypeId;

        public ContentsDownloadApplication()
        {
            success = false;
            this._userId = LoadingManager._userId;
            if(_useTypeId == null)
            {
                _useTypeId = 3.ToString();
            }
            this.ContentsDownloadRequest();
        }
        public void ContentsDownloadRequest()
        {
            this._apiProperty = new ApiSendValue();
            Dictionary<string, string> parameter = new Dictionary<string, string>();

            parameter.Add("user_id", this._userId);
            parameter.Add("use_type_id", _useTypeId);

            Helper.DataSourceProxyRequest<ContentsDownloadEntity.ContentsDownload> req
                = new Helper.DataSourceProxyRequest<ContentsDownloadEntity.ContentsDownload>(
                    "API_DATA_REQUEST_URI",
                     this._apiProperty.ApiPostSendValue(parameter, "contents_download"),
                     ContentsDownloadRequestCallBack,
                     null);
            req.DoRequest();
        }

        private void ContentsDownloadRequestCallBack(ContentsDownloadEntity.ContentsDownload res)
        {
            success = res != null;
            if (success)
            {
                ContentsDownloadData = res;
                Debug.Log("ContentsDownloadApplication fin : " + ContentsDownloadData.api_name);
            }
        }
    }//class

}//namespace
