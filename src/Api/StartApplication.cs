/*
 * Wraps each game server API call in a small class whose constructor resolves the user id, builds
 * a dictionary of form fields and starts a DataSourceProxyRequest that posts them under a named
 * API action. Results arrive through a success callback and, in most classes, an error callback.
 * Both update a static flag that screens poll through isHttpFin or the static success field,
 * because no request object is kept. StartApplication registers the device and stores the returned
 * user id encrypted in CommonPlayerPrefs. Most later classes decrypt that stored value when
 * LoadingManager._userId is empty, and the strengthening calls share
 * UserStrengthApplication.GetSplitOfDataUser to refresh the local user data.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using Extention;
using Helper;
using static Api.UserDeviceEntity;
using Api;
using TORVATRA;
using static Api.ApiErrorEntity;
using static Api.InAppPurchaseEntity;


namespace Api
{
//--------------------------------------------------------------------------------
//ユーザーデバイス
//--------------------------------------------------------------------------------
    public class StartApplication
    {
        /// <summary>
        /// Static so callers can poll it without holding the instance. The constructor resets it to
        /// false, and the callbacks set it again once a reply or an error arrives.
        /// </summary>
        public static bool _success;
        private string _idfv;
        private string _udid;
        private string _uiid;
        private UserDeviceEntity.UserDevice _userDevice;
        private ApiSendValue _apiProperty;
        /// <summary>
        /// Holds the last server error. The constructor clears it, and only OnApiError sets it, and
        /// only with a non-null error object.
        /// </summary>
        public static ApiError _errorData;
        public static string _userId;
        public static string _apply;
        /// <summary>
        /// Optional static subscriber that receives the payment list after device data loads. It
        /// must be assigned before the reply arrives, and it stays assigned for later instances.
        /// </summary>
        public static IsDataCompleteDelegate dataCompleteDelegate;
        public delegate void IsDataCompleteDelegate(List<PaymentList> payment_list);

        /// <summary>
        /// Gathers device identifiers from UiidManager and sends them at once, so creating the
        /// object is what starts the device registration request.
        /// </summary>
        public StartApplication()
        {
            _success = false;
            _errorData = null;

            string _idfv = UiidManager.GetIdfv();

            string _uiid = UiidManager.GetUiid(ApiData._bundle);
            // When the sub-platform id is 6, the bundle-based uiid is replaced by a prefixed id
            // built from the SDK plugin's login info, so that login must already have finished.
            if(ApiData._subPlatformId == 6)
            {
                _uiid = "TORVATRA-" + TORVATRA.Unity.SdkPlugin.loginInfo.userId;
            }

            string _udid = UiidManager.GetUdid();

            string _uuid = UiidManager.GetUuid();

            string _macAddress = UiidManager.GetMacAddress();

            UserDeviceDataRequest(_uiid, _udid, _idfv, _uuid, _macAddress);
        }

        public void UserDeviceDataRequest(string uiid, string udid, string idfv, string uuid, string macAddress)
        {
            _apiProperty = new ApiSendValue();
            // Each key is a form field name for the server. A null identifier is still added, as a
            // key with a null value, since Dictionary accepts null values.
            var apiSendData = new Dictionary<string, string>(){
                {"uiid", uiid},
                {"udid", udid},
                {"idfv", idfv},
                {"uuid", uuid},
                {"mac_address", macAddress},
                {"device_model", SystemInfo.deviceModel},
            };

            // The stored registration date is sent only when an earlier run saved one under
            // registDate; otherwise the field is left out.
            if (CommonPlayerPrefs.CommonHasKey("registDate")){
                Debug.Log("mentainance check when send regist date");
                apiSendData.Add("regist_date", CommonPlayerPrefs.CommonGetString("registDate"));
            }

            // Posts the fields under the user_device action. The parsed UserDevice goes to the
            // success callback and a parsed error goes to OnApiError.
            var http = new DataSourceProxyRequest<UserDeviceEntity.UserDevice>(
                "API_DATA_REQUEST_URI",
                _apiProperty.ApiPostSendValue(apiSendData, "user_device"),
                UserDeviceDataRequestCallBack,
                OnApiError
            );
            http.DoRequest();
        }
        /// <summary>
        /// Returns the completion flag. It turns true on a non-null device reply or on a non-null
        /// API error, so callers must also check _errorData to tell the two apart.
        /// </summary>
        public static bool IsHttpFin()
        {
            return _success;
        }

        /// <summary>
        /// Saves the reply, then reads it back through CommonLoad, so DeviceLoaded works with the
        /// value as stored in preferences rather than the raw reply object.
        /// </summary>
        private void UserDeviceDataRequestCallBack(UserDeviceEntity.UserDevice res)
        {
            // Reset first so that a null reply leaves the flag false and only logs an error.
            _success = false;
            if (res != null)
            {
                _success = true;
                Debug.Log(res.user_id + " <- GET User ID  ");
                CommonPlayerPrefs.CommonSave<UserDeviceEntity.UserDevice>("user_device", res);
                _userDevice = CommonPlayerPrefs.CommonLoad<UserDeviceEntity.UserDevice>("user_device");
                DeviceLoaded(_userDevice);
            }
            else
            {
                Debug.LogError(" Do Not Get Use Uiid ");
            }
        }

        /// <summary>
        /// Final start-up step, in this order: it marks loading done, stores the encrypted user id,
        /// publishes the id and apply value statically, notifies the payment subscriber, and
        /// changes scene last so that all of that state is in place first.
        /// </summary>
        void DeviceLoaded(UserDeviceEntity.UserDevice _userDevice)
        {
            if (_userDevice != null)
            {
                //データの読み込みが終了したことを通知
                LoadingManager._startApplicationFixed = true;

                //ユーザーIDを暗号化して端末内に保持
                CommonPlayerPrefs.CommonSetString("531vvvf8z2d1dfd67d4ddg92470eg27d", new AES256Cipher().AES_encrypt(_userDevice.user_id, "531vvvf8z2d1dfd67d4ddg92470eg27d"));
                // Flushes so the encrypted id is written before the scene change, where the
                // user-id fallback in the other classes can read it back.
                CommonPlayerPrefs.CommonFlush();

                _userId = _userDevice.user_id;
                _apply = _userDevice.apply;

                // An apply value of "1" is only logged here; other code can still read it through
                // the static _apply.
                if (_apply == "1")
                {
                    Debug.Log("apply");
                }

                // The null check lets start-up go on when no screen has subscribed to the payment
                // data.
                if(dataCompleteDelegate != null)
                {
                    dataCompleteDelegate(_userDevice.payment_list);
                }

                SceneManager.NextSceneRedirect("01_Start");
            }
            else
            {
                Debug.LogError(" Do Not Get Use Uiid ");
            }
        }

        /// <summary>
        /// An error object counts as completion: _success becomes true and _errorData keeps the
        /// error. A null error sets _success to false and leaves _errorData unchanged.
        /// </summary>
        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            _success = !(errorRes == null);
            if(_success)
            {
                _errorData = errorRes;
            }
        }
    }

//--------------------------------------------------------------------------------
//能力解放
//--------------------------------------------------------------------------------
public class UnitArousalApplication
{
    public static bool _success;
    private ApiSendValue _apiProperty;
    private string _userId;
    public static ApiError _errorData;

    /// <summary>
    /// Resolves the user id and sends one awakening request for the given unit and material.
    /// </summary>
    public UnitArousalApplication(string unitId, string materialId)
    {
        _errorData = null;
        _success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            // Reached only when LoadingManager._userId equals the empty string, in which case the
            // encrypted id stored by StartApplication is decrypted instead. A null LoadingManager
            // id does not equal string.Empty, so it skips this branch and is sent as is.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // If no id can be recovered, no request is sent, so _success stays false and isHttpFin
            // never reports completion for this call.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        UnitArousalRequest(unitId, materialId);
    }

    public static bool isHttpFin()
    {
        return _success;
    }

    private void UnitArousalRequest(string unitId, string materialId)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
                {"unit_id", unitId},
                {"material_id", materialId}
        };

        // Uses the shared strengthening reply type under the user_unit_wakeup action, so the reply
        // refreshes the same local data as the other strengthening calls.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_unit_wakeup"),
            UnitArousalCallBack,
            OnApiError
        );
        http.DoRequest();
    }

    /// <summary>
    /// On a non-null reply it copies only the user-facing parts into StrengtheningViewManager; the
    /// weapon and aura level master lists keep their earlier values.
    /// </summary>
    private void UnitArousalCallBack(StrengtheningEntity.Strengthening res)
    {
        _success = false;
        if (res != null)
        {
            _success = true;
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = UserStrengthApplication.GetSplitOfDataUser(res);
        }
    }

    /// <summary>
    /// Same completion rule as the other error handlers: a non-null error marks the call finished
    /// and is kept in _errorData.
    /// </summary>
    private void OnApiError(ApiErrorEntity.ApiError errorRes){
        _success = !(errorRes == null);
        if(_success){
            _errorData = errorRes;
        }
    }
}

//--------------------------------------------------------------------------------
//オーラの強化
//--------------------------------------------------------------------------------
public class UnitAuraStrengthApplication {
//--------------------------------------------------------------------------------
// 呼ばれた直後の動作
//--------------------------------------------------------------------------------
    public static bool _success;
    private ApiSendValue _apiProperty;
    private string _userId;
    public static ApiError _errorData;

    /// <summary>
    /// Resolves the user id, with the same encrypted-id fallback as the awakening call, then sends
    /// the aura strengthening request.
    /// </summary>
    public UnitAuraStrengthApplication(string unitId, string materialIds)
    {
        _errorData = null;
        _success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            // Fallback taken only when the loading manager's id is the empty string: the stored
            // encrypted id is decrypted.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // With no recoverable id the request is skipped and _success stays false.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        // materialIds is passed through as a single string in the material_ids field, so any
        // joining of several ids happens in the caller.
        SetWeaponRequest(unitId, materialIds);
    }

//--------------------------------------------------------------------------------
// 下記メソッド前に処理終了判定メソッド（_successを返却するだけ）
//--------------------------------------------------------------------------------
    public static bool isHttpFin()
    {
        return _success;
    }

//--------------------------------------------------------------------------------
// オーラの強化のリクエスト
//--------------------------------------------------------------------------------
    private void SetWeaponRequest(string unitId, string materialIds)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
                {"unit_id", unitId},
                {"material_ids", materialIds}
        };

        // Posted under the user_aura_strength action with both a success callback and an error
        // callback.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_aura_strength"),
            UnitAuraStrengthCallBack,
            OnApiError
        );
        http.DoRequest();
    }

//--------------------------------------------------------------------------------
// オーラの強化のコールバック
//--------------------------------------------------------------------------------
    private void UnitAuraStrengthCallBack(StrengtheningEntity.Strengthening res)
    {
        // Reset first so that a null reply leaves the flag false; a non-null reply replaces the
        // local strengthening user data.
        _success = false;
        if (res != null)
        {
            _success = true;
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = UserStrengthApplication.GetSplitOfDataUser(res);
        }
    }

    /// <summary>
    /// A non-null error marks the call finished and stores the error for the caller to show.
    /// </summary>
    private void OnApiError(ApiErrorEntity.ApiError errorRes){
        _success = !(errorRes == null);
        if(_success){
            _errorData = errorRes;
        }
    }
}

//--------------------------------------------------------------------------------
//武器のセット
//--------------------------------------------------------------------------------
public class UnitSetWeaponApplication
{
    public static bool _success;
    private ApiSendValue _apiProperty;
    private string _userId;

    /// <summary>
    /// Resolves the user id and sends the weapon change. This class passes no error handler and has
    /// no _errorData, so only the success callback can change _success after the reset.
    /// </summary>
    public UnitSetWeaponApplication(string unitId, string weaponId, string sceneName)
    {
        _success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId==string.Empty)
        {
            // Fallback used only when the loading manager's id is the empty string.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }
            
            // Without a user id, no request is made.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        SetWeaponRequest(unitId, weaponId, sceneName);
    }

    public static bool isHttpFin()
    {
        return _success;
    }

    private void SetWeaponRequest(string unitId, string weaponId, string sceneName)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
                {"unit_id", unitId},
                { "weapon_id", weaponId},
                { "scene_name", sceneName}
        };

        // Posted under the user_weapon_change action with the caller's scene name included as a
        // field.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_weapon_change"),
            SetWeaponCallBack
        );
        http.DoRequest();
    }

    private void SetWeaponCallBack(StrengtheningEntity.Strengthening res)
    {
        // A non-null reply sets the flag and refreshes the local strengthening user data.
        _success = false;
        if (res != null)
        {
            _success = true;
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = UserStrengthApplication.GetSplitOfDataUser(res);
        }
    }
}

//--------------------------------------------------------------------------------
//スキルのレベルアップ
//--------------------------------------------------------------------------------
public class UnitSkillLvUpApplication {
//--------------------------------------------------------------------------------
// 呼ばれた直後の動作
//--------------------------------------------------------------------------------
    public static bool _success;
    private ApiSendValue _apiProperty;
    private string _userId;
    public static ApiError _errorData;

    /// <summary>
    /// Resolves the user id and sends a skill level-up for one unit and skill, with the level-up
    /// type and the calling scene name.
    /// </summary>
    public UnitSkillLvUpApplication(string unitId, string skillId, string lvUpTypeId, string sceneName)
    {
        _success = false;
        _userId = LoadingManager._userId;
        _errorData = null;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            // Fallback used only when the loading manager's id is the empty string.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // Without a user id, the request is skipped and _success stays false.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        UnitSkillLvUpRequest(unitId, skillId, lvUpTypeId, sceneName);
    }

//--------------------------------------------------------------------------------
// 下記メソッド前に処理終了判定メソッド（_successを返却するだけ）
//--------------------------------------------------------------------------------
    public static bool isHttpFin()
    {
        return _success;
    }

//--------------------------------------------------------------------------------
// スキルのレベルアップのリクエスト
//--------------------------------------------------------------------------------
    private void UnitSkillLvUpRequest(string unitId,  string skillId, string lvUpTypeId, string sceneName)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
                {"unit_id", unitId},
                {"skill_id", skillId},
                {"lvup_type_id", lvUpTypeId},
                {"scene_name", sceneName}
        };

        // Posted under the user_skill_lv action with both a success callback and an error
        // callback.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_skill_lv"),
            UnitSkillLvUpCallBack,
            OnApiError
        );
        http.DoRequest();
    }

//--------------------------------------------------------------------------------
// スキルのレベルアップのコールバック
//--------------------------------------------------------------------------------
    private void UnitSkillLvUpCallBack(StrengtheningEntity.Strengthening res)
    {
        // For a non-null argument of this parameter type the type test always holds, so _success
        // is true exactly when res is non-null.
        _success = res != null && res is StrengtheningEntity.Strengthening;
        // Unlike the other strengthening callbacks, this one also saves the refreshed user data
        // under user_strength through StrengtheningPlayerPrefs.
        if (_success)
        {
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = UserStrengthApplication.GetSplitOfDataUser(res);
            //PlayerPrefsに保存
			Extention.StrengtheningPlayerPrefs.StrengtheningSave<StrengtheningEntity.StrengtheningUser>("user_strength", ViewLogic.StrengtheningViewManager._strengtheningLocalUserData);
        }
    }

    /// <summary>
    /// A non-null error marks the call finished and keeps the error.
    /// </summary>
    private void OnApiError(ApiErrorEntity.ApiError errorRes){
        _success = !(errorRes == null);
        if(_success){
            _errorData = errorRes;
        }
    }
}

//--------------------------------------------------------------------------------
//ユーザー強化データ
//--------------------------------------------------------------------------------
public class UserStrengthApplication {
    /// <summary>
    /// Completion flag for the full strengthening load. This class has no isHttpFin, so callers
    /// read this field directly.
    /// </summary>
    public static bool success; 
    private ApiSendValue _apiProperty;
    private string _userId;

    /// <summary>
    /// Loads all strengthening data for the user. It logs an error as soon as the loading manager's
    /// id is empty, even when the fallback below then recovers an id.
    /// </summary>
    public UserStrengthApplication()
    {
        success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId==string.Empty)
        {
            Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }
            
            // Without a user id, the load is not requested and success stays false.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        UserStrengthRequest();
    }

    private void UserStrengthRequest()
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId}
        };

        // Posts only the user id under the user_strength action and passes no error handler.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_strength"),
            UserStrengthCallBack
        );
        http.DoRequest();
    }

    private void UserStrengthCallBack(StrengtheningEntity.Strengthening res)
    {
        // A non-null reply fills the user data and both master level lists, then sets
        // LoadingManager._strengtheningApplicationFixed last, after all three view fields hold the
        // new data.
        success = false;
        if (res != null)
        {
            success = true;
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = GetSplitOfDataUser(res);
            ViewLogic.StrengtheningViewManager._localWeaponLvMasterData = GetSplitOfWeaponLvMaster(res);
            ViewLogic.StrengtheningViewManager._localAuraLvMasterData = GetSplitOfAuraLvMaster(res);
            LoadingManager._strengtheningApplicationFixed = true;
        }
    }

    /// <summary>
    /// Copies the user-specific fields of a full reply into a new StrengtheningUser. Lists are
    /// assigned by reference, and the master level tables are not copied. A null res would throw on
    /// the first field access, and the callers here pass only non-null replies.
    /// </summary>
    public static StrengtheningEntity.StrengtheningUser GetSplitOfDataUser(StrengtheningEntity.Strengthening res)
    {
        var _showData = new StrengtheningEntity.StrengtheningUser();

        _showData.api_name = res.api_name;
        _showData.user_id = res.user_id;
        _showData.scroll_strength = res.scroll_strength;
        _showData.scroll_wakeup_weapon = res.scroll_wakeup_weapon;
        _showData.scroll_wakeup_unit = res.scroll_wakeup_unit;
        _showData.scroll_unit_detail = res.scroll_unit_detail;
        _showData.user_info = res.user_info;
        _showData.unit_list = res.unit_list;
        _showData.material_list = res.material_list;
        _showData.weapon_list = res.weapon_list;
        _showData.use_item = res.use_item;
        _showData.contents_list = res.contents_list;
        _showData.mst_aura_material_exp = res.mst_aura_material_exp;
        _showData.aura_material_list = res.aura_material_list;
        _showData.introduction_list = res.introduction_list;

        return _showData;
    }

    /// <summary>
    /// Returns the reply's mst_weapon_lv itself, so the view manager shares the same list instance
    /// as the reply.
    /// </summary>
    List<StrengtheningEntity.WepontLvList> GetSplitOfWeaponLvMaster(StrengtheningEntity.Strengthening res)
    {
        var _showData = new List<StrengtheningEntity.WepontLvList>();

        _showData = res.mst_weapon_lv;

        return _showData;
    }
    /// <summary>
    /// Returns the reply's mst_aura_lv itself, sharing the list instance with the reply.
    /// </summary>
    List<AuraEntity.AuraLvList> GetSplitOfAuraLvMaster(StrengtheningEntity.Strengthening res)
    {
        var _showData = new List<AuraEntity.AuraLvList>();

        _showData = res.mst_aura_lv;

        return _showData;
    }
}

//--------------------------------------------------------------------------------
//武器の解放
//--------------------------------------------------------------------------------
public class WeaponArousalApplication {
//--------------------------------------------------------------------------------
// 呼ばれた直後の動作
//--------------------------------------------------------------------------------
    public static bool _success;
    private ApiSendValue _apiProperty;
    private string _userId;
    public static ApiError _errorData;

    /// <summary>
    /// Resolves the user id and sends a weapon awakening request for one weapon and one material.
    /// </summary>
    public WeaponArousalApplication(string weaponId, string materialId)
    {
        _errorData = null;
        _success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            // Fallback used only when the loading manager's id is the empty string.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // Without a user id, no request is sent and isHttpFin stays false.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        WeaponArousalRequest(weaponId, materialId);
    }

//--------------------------------------------------------------------------------
// 下記メソッド前に処理終了判定メソッド（_successを返却するだけ）
//--------------------------------------------------------------------------------
    public static bool isHttpFin()
    {
        return _success;
    }

//--------------------------------------------------------------------------------
// 武器の解放のリクエスト
//--------------------------------------------------------------------------------
    private void WeaponArousalRequest(string weaponId, string materialId)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
                {"weapon_id", weaponId},
                {"material_id", materialId}
        };

        // Posted under the user_weapon_wakeup action with both a success callback and an error
        // callback.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_weapon_wakeup"),
            WeaponArousalCallBack,
            OnApiError
        );
        http.DoRequest();
    }

//--------------------------------------------------------------------------------
// 武器の解放のコールバック
//--------------------------------------------------------------------------------
    private void WeaponArousalCallBack(StrengtheningEntity.Strengthening res)
    {
        // A non-null reply sets the flag and refreshes only the local strengthening user data.
        _success = false;
        if (res != null)
        {
            _success = true;
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = UserStrengthApplication.GetSplitOfDataUser(res);
        }
    }

    /// <summary>
    /// A non-null error marks the call finished and keeps the error.
    /// </summary>
    private void OnApiError(ApiErrorEntity.ApiError errorRes){
        _success = !(errorRes == null);
        if(_success){
            _errorData = errorRes;
        }
    }
}

//--------------------------------------------------------------------------------
//武器の強化
//--------------------------------------------------------------------------------
public class WeaponStrengthApplication {
//--------------------------------------------------------------------------------
// 呼ばれた直後の動作
//--------------------------------------------------------------------------------
    public static bool _success;
    private ApiSendValue _apiProperty;
    private string _userId;
    public static ApiError _errorData;

    /// <summary>
    /// Resolves the user id and sends a weapon strengthening request with the target level as
    /// given.
    /// </summary>
    public WeaponStrengthApplication(string weaponId, string weaponLv)
    {
        _errorData = null;
        _success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            // Fallback used only when the loading manager's id is the empty string.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // Without a user id, no request is sent.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        WeaponStrengthRequest(weaponId, weaponLv);
    }

//--------------------------------------------------------------------------------
// 下記メソッド前に処理終了判定メソッド（_successを返却するだけ）
//--------------------------------------------------------------------------------
    public static bool isHttpFin()
    {
        return _success;
    }

//--------------------------------------------------------------------------------
// 武器の強化のリクエスト
//--------------------------------------------------------------------------------
    private void WeaponStrengthRequest(string weaponId, string weaponLv)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
                {"weapon_id", weaponId},
                {"weapon_lv", weaponLv}
        };

        // Posted under the user_weapon_strength action, with weapon_lv sent unchanged as a string.
        var http = new DataSourceProxyRequest<StrengtheningEntity.Strengthening>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_weapon_strength"),
            WeaponStrengthCallBack,
            OnApiError
        );
        http.DoRequest();
    }

//--------------------------------------------------------------------------------
// 武器の強化のコールバック
//--------------------------------------------------------------------------------
    private void WeaponStrengthCallBack(StrengtheningEntity.Strengthening res)
    {
        // A non-null reply sets the flag and refreshes the local strengthening user data.
        _success = false;
        if (res != null)
        {
            _success = true;
            // 返ってきたデータを保存する
            ViewLogic.StrengtheningViewManager._strengtheningLocalUserData = UserStrengthApplication.GetSplitOfDataUser(res);
        }
    }

    /// <summary>
    /// A non-null error marks the call finished and keeps the error.
    /// </summary>
    private void OnApiError(ApiErrorEntity.ApiError errorRes){
        _success = !(errorRes == null);
        if(_success){
            _errorData = errorRes;
        }
    }
}

//--------------------------------------------------------------------------------
//チュートリアル
//--------------------------------------------------------------------------------
public class TutorialApplication
{
    public static bool success;
    private ApiSendValue _apiProperty;
    private string _userId;
    /// <summary>
    /// Holds the last loaded tutorial state for other code to read once success turns true.
    /// </summary>
    public static TutorialEntity.UserTutorialLoad UserTutorialLoadData;

    /// <summary>
    /// Checks only for null, so an empty id still sends a request with an empty user_id, and there
    /// is no encrypted-id fallback here.
    /// </summary>
    public TutorialApplication()
    {
        success = false;
        _userId = LoadingManager._userId;

        if (_userId == null)
        {
            Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
        }
        else
        {
            TutorialLoadRequest();
        }
    }

    /// <summary>
    /// Loads the tutorial state under the user_tutorial_load action and passes no error handler.
    /// </summary>
    public void TutorialLoadRequest()
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId}
        };

        //通信要求
        var http = new DataSourceProxyRequest<TutorialEntity.UserTutorialLoad>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_tutorial_load"),
            UserTutorialLoadRequestCallBack
        );
        http.DoRequest();
    }

    private void UserTutorialLoadRequestCallBack(TutorialEntity.UserTutorialLoad res)
    {
        // A non-null reply is kept in UserTutorialLoadData; a null reply only logs.
        success = false;
        if (res != null)
        {
            success = true;
            UserTutorialLoadData = res;
        }
        else
        {
            Debug.LogError(" Do Not Get User Tutorial load data ");
        }
    }

    /// <summary>
    /// Always sends tutorial id 99, whatever the current progress; the callback then treats any
    /// non-null reply as the end of the tutorial.
    /// </summary>
    public void TutorialResultRequest()
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId},
        };
        int __step = 99;
        apiSendData.Add(
            "tutorial_id", (__step).ToString()
        );

        var http = new DataSourceProxyRequest<TutorialEntity.UserTutorialResult>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_tutorial_result"),
            UserTutorialResultRequestCallBack
        );
        http.DoRequest();
    }

    private void UserTutorialResultRequestCallBack(TutorialEntity.UserTutorialResult res)
    {
        // A non-null reply ends the tutorial whatever tutorial_flag holds, unlike
        // TutorialResultApplication, which checks the flag.
        success = false;

        if (res != null)
        {
            success = true;
            Debug.Log(res.tutorial_flag + "うぉぉぉぉぉｘ強制突破ーーーーーー");
            //データの読み込みが終了したことを通知
            LoadingManager._tutorialApplicationFixed = true;
            // The before and after scene keys are set before the redirect to 99_Loading, so they
            // are in place when that scene starts.
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "00_Tutorial");
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
            SceneManager.NextSceneRedirect("99_Loading");
                }
        else
        {
            Debug.LogError(" Do Not Tutorial update or insert error ");
        }
    }
} //TutorialApplication

//--------------------------------------------------------------------------------
//チュートリアル　リザルト
//--------------------------------------------------------------------------------
public class TutorialResultApplication
{
    public static bool success;
    private ApiSendValue _apiProperty;
    private string _userId;
    private string _step;
    public static ApiError _errorData;

    /// <summary>
    /// Stores the step and sends its result at once, provided the user id is not null.
    /// </summary>
    public TutorialResultApplication(string step)
    {
        success = false;
        _errorData = null;
        _userId = LoadingManager._userId;
        _step = step;//引数で取ってる

        // Only null is checked here; an empty id is sent as is.
        if (_userId == null)
        {
            Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
        }
        else
        {
            TutorialResultRequest();
        }
    }

    public void TutorialResultRequest()
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>();
        // The step is compared with 1.ToString(), which is "1". Step 1 sends the name and
        // character id from TutorialButtonManager only when both are set; otherwise the dictionary
        // stays empty.
        if (_step == 1.ToString())
        {
            if (ButtonManager.TutorialButtonManager.userName != null && ButtonManager.TutorialButtonManager.charaId != null)
            {
                apiSendData.Add("user_id", _userId);
                apiSendData.Add("tutorial_id", _step);
                apiSendData.Add("name", ButtonManager.TutorialButtonManager.userName);
                apiSendData.Add("chara_id", ButtonManager.TutorialButtonManager.charaId);
            }
        }
        else if (_step == 2.ToString())
        {
            // Step 2 sends an empty name and chara_id, plus the movie flag taken from
            // ContentsDownloadApplication._useTypeId.
            apiSendData.Add("user_id", _userId);
            apiSendData.Add("tutorial_id", _step);
            apiSendData.Add("name", string.Empty);
            apiSendData.Add("chara_id", string.Empty);
            apiSendData.Add("movie_flag", ContentsDownloadApplication._useTypeId);
        }
        else
        {
            // Any other step logs, sets 01_Start as the scene after loading, and redirects to
            // 99_Loading.
            Debug.Log("チュートリアルの処理おかしいかもー");
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "00_Tutorial");
            SceneManager.NextSceneRedirect("99_Loading");
        }

            // Built and sent for every step, including the branch above, with both a success
            // callback and an error callback.
            var http = new DataSourceProxyRequest<TutorialEntity.UserTutorialResult>(
                "API_DATA_REQUEST_URI", 
                _apiProperty.ApiPostSendValue(apiSendData, "user_tutorial_result"),
                UserTutorialResultRequestCallBack,
                OnApiError
            );
            http.DoRequest();
    }

    private void UserTutorialResultRequestCallBack(TutorialEntity.UserTutorialResult res)
    {
        // Reset so that a null reply leaves success false and only logs an error.
        success = false;

        if (res != null)
        {
            success = true;
            //_stepは状況のステップ
            if (res.tutorial_flag == "1")
            {
                Debug.Log(res.tutorial_flag + ":ちゃんとクリアしたぜ");
                //データの読み込みが終了したことを通知
            LoadingManager._tutorialApplicationFixed = true;
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "00_Tutorial");
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
                SceneManager.NextSceneRedirect("99_Loading");
            }
            else
            {
                Debug.Log(res.tutorial_flag + ":まだまだチュートリアルがあるよん");
            }
        }
        else
        {
            Debug.LogError(" Do Not Tutorial update or insert error ");
        }
    }

    /// <summary>
    /// A non-null error marks the call finished and keeps it in _errorData.
    /// </summary>
    private void OnApiError(ApiErrorEntity.ApiError errorRes){
        success = !(errorRes == null);
        if(success){
            _errorData = errorRes;
        }
    }
}

//--------------------------------------------------------------------------------
//ユーザーフレンドデータ
//--------------------------------------------------------------------------------
public class UserFriendApplication
{
    public static bool success;
    private ApiSendValue _apiProperty;
    private string _userId;

    /// <summary>
    /// Resolves the user id, with an error log whenever the loading manager's id is empty, then
    /// requests the friend data.
    /// </summary>
    public UserFriendApplication()
    {
        success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // Without a user id, the request is skipped and success stays false.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        UserFriendRequest();
    }

    private void UserFriendRequest()
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId}
        };

        // Posted under the user_friend action with no error handler.
        var http = new DataSourceProxyRequest<UserFriendEntity.UserFriend>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_friend"),
            UserFriendReqestCallBack
        );
        http.DoRequest();
    }

    private void UserFriendReqestCallBack(UserFriendEntity.UserFriend res)
    {
        // A non-null reply is stored for UserFriendViewManager, and
        // LoadingManager._UserFriendApplicationFixed is then raised.
        success = false;
        if (res != null)
        {
            success = true;
            ViewLogic.UserFriendViewManager.UserFriendLocalData = res;
            LoadingManager._UserFriendApplicationFixed = true;
        }
    }
}

//--------------------------------------------------------------------------------
//ユーザーフレンド検索
//--------------------------------------------------------------------------------
public class UserFriendSearchApplication
{
    public static bool _success;
    private ApiSendValue _apiProperty;
    /// <summary>
    /// Static here, so each new search overwrites the id shared by every instance.
    /// </summary>
    private static string _userId;

    /// <summary>
    /// Resolves the user id and sends a friend search by user name.
    /// </summary>
    public UserFriendSearchApplication(string searchUserName)
    {
        _success = false;
        _userId = LoadingManager._userId;

        //クッキー削除時にユーザーIDがなくなるのを回避
        if (LoadingManager._userId == string.Empty)
        {
            // Fallback used only when the loading manager's id is the empty string.
            string _userCode = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (_userCode != string.Empty)
            {
                _userId = new AES256Cipher().AES_decrypt(_userCode, "");
            }

            // Without a user id, no search is sent and isHttpFin stays false.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        ReciveFriendSearch(searchUserName);
    }

    public static bool isHttpFin()
    {
        return _success;
    }

    private void ReciveFriendSearch(string searchUserName)
    {
        _apiProperty = new ApiSendValue();
        var apiSendData = new Dictionary<string, string>(){
                {"user_id", _userId}
        };

        // The name is sent as given; an empty or null name is still added as the user_name field.
        apiSendData.Add("user_name", searchUserName);

        var http = new DataSourceProxyRequest<UserFriendEntity.UserSearch>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(apiSendData, "user_friend_search"),
            UserFriendSearchCallBack
        );
        http.DoRequest();
    }

    private void UserFriendSearchCallBack(UserFriendEntity.UserSearch res)
    {
        // A non-null result goes straight to FriendButtonManager.UserSearchLocalData, and no
        // loading flag is set.
        _success = false;
        if (res != null)
        {
            _success = true;
            ButtonManager.FriendButtonManager.UserSearchLocalData = res;
        }
    }
}
}
