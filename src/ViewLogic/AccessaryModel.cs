/*
 * Reads and edits accessory data held by UserStatusViewManager: it looks up effect-parameter tiers
 * by parameter type, filters and toggles equipped accessories, builds the equipment send payload,
 * and tracks favorite and ignore state. Effect lookups scan UserStatusLocalData.mst_effect_param
 * for one param_type_id and treat list order as tier order, so the first match serves as the
 * minimum and the last as the maximum. An accessory counts as equipped when its set_accessory_id
 * equals its user_accessory_id. SetEquipmentByUserAccessoryId writes that state, and
 * EquipmentSetedAccesaries and MakeEquipmentApiParam read it. FavoriteListSetCache rebuilds two
 * string-keyed maps on UserStatusViewManager, FavoriteListSet edits them, and HandOffApiParam
 * flattens them into this class's static strings.
 */
namespace ViewLogic
{
    using static Api.UserStatusEntity;
    using Helper;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A singleton with no state of its own beyond the static hand-off strings and the slot count;
    /// every lookup reads the shared data on UserStatusViewManager.
    /// </summary>
    public class AccessaryModel : SingletonMonoBehaviourFast<AccessaryModel>
    {
        public static bool _chengeFavorite;
        /// <summary>
        /// Filled by HandOffApiParam with the comma-joined user_accessory_ids whose favorite map
        /// value is "1".
        /// </summary>
        public static string _favoriteAccessoryIds;
        /// <summary>
        /// Filled by HandOffApiParam with the comma-joined user_accessory_ids whose ignore map
        /// value is "1".
        /// </summary>
        public static string _ignoreAccessoryIds;

        /// <summary>
        /// 送信可能な装備の数
        /// </summary>
        private readonly int _accessoryMaxSendEquipmentCount = 5;

        public AccessaryModel()
        {
        }

        /// <summary>
        /// パッシブスキル情報を返す（パッシブスキルの種類と累計効果量に基づく）
        /// </summary>
        /// <returns>The mst effect param by parm type identifier.</returns>
        /// <param name="paramTypeId">Parm type identifier.</param>
        /// <param name="totalAddEffectPoint">Total add effect point.</param>
        /// <param name="ignoreMin">If set to <c>true</c> the minimum check is skipped.</param>
        public MstEffectParam MstEffectParamByParamTypeId(string paramTypeId, string totalAddEffectPoint, bool ignoreMin = false)
        {
            // Default result: when paramTypeId is null or has no matching entries, the caller gets
            // this empty object, not null.
            MstEffectParam rEffParamater = new MstEffectParam();
            List<MstEffectParam> ret = new List<MstEffectParam>();

            if (paramTypeId != null)
            {
                //スキルの最小値
                int minSkillPoint = GetMstMinByParamTypeId(paramTypeId);

                //パラメータタイプが一致するものを集める
                foreach (MstEffectParam param in UserStatusViewManager.UserStatusLocalData.mst_effect_param)
                {
                    // String equality, so a null paramTypeId never reaches here and only exact id
                    // matches are kept, in master list order.
                    if (param.param_type_id == paramTypeId)
                    {
                        ret.Add(param);
                    }
                }

                foreach (MstEffectParam mpt in ret)
                {
                    //最小値以上で無ければnull
                    if (!ignoreMin && int.Parse(totalAddEffectPoint) < minSkillPoint)
                    {
                        rEffParamater = null;
                        break;
                    }

                    //累計効果量以下であれば候補にする
                    if (int.Parse(mpt.total_add_effect) <= int.Parse(totalAddEffectPoint))
                    {
                        rEffParamater = mpt;
                    }
                }
            }
            //返す
            return rEffParamater;
        }

        /// <summary>
        /// 送って来たパラメータタイプの最低値を返す
        /// </summary>
        /// <returns>The equal index value.</returns>
        /// <param name="paramTypeId">Param type identifier.</param>
        public int GetMstMinByParamTypeId(string paramTypeId)
        {
            // Stays 0 when paramTypeId or the local data is null, or when no entry matches.
            int minPoint = 0;



            if (paramTypeId != null)
            {
                if (UserStatusViewManager.UserStatusLocalData != null)
                {
                    foreach (MstEffectParam param in UserStatusViewManager.UserStatusLocalData.mst_effect_param)
                    {
                        // Takes the first matching entry's total_add_effect and stops; this is the
                        // minimum only because entries of one type are treated as ascending.
                        if (paramTypeId == param.param_type_id)
                        {
                            minPoint = int.Parse(param.total_add_effect);
                            break;
                        }
                    }
                }
            }

            return minPoint;
        }

        /// <summary>
        /// 送って来たパラメータタイプの最高値を返す
        /// </summary>
        /// <returns>The mst max by parm type identifier.</returns>
        /// <param name="paramTypeId">Param type identifier.</param>
        public int GetMstMaxByParamTypeId(string paramTypeId)
        {
            int maxPoint = 0;

            // A null id returns 0 here, before any scan.
            if (paramTypeId == null)
            {
                return maxPoint;
            }

            List<MstEffectParam> effectParams = new List<MstEffectParam>();

            if (UserStatusViewManager.UserStatusLocalData != null)
            {
                foreach (MstEffectParam mEffPara in UserStatusViewManager.UserStatusLocalData.mst_effect_param)
                {
                    if (mEffPara.param_type_id == paramTypeId)
                    {
                        effectParams.Add(mEffPara);
                    }
                }

                if (effectParams.Count > 0)
                {
                    // The last matching entry in list order is taken as the maximum, mirroring the
                    // first-entry rule in GetMstMinByParamTypeId.
                    maxPoint = int.Parse(effectParams[effectParams.Count - 1].total_add_effect);
                }
            }

            return maxPoint;
        }

        /// <summary>
        /// 送って来たパラメータタイプに対応するマスタ情報を全て取り出す
        /// </summary>
        /// <returns>The mst by parm type identifier.</returns>
        /// <param name="paramTypeId">Param type identifier.</param>
        public List<MstEffectParam> GetMstByParamTypeId(string paramTypeId)
        {
            // Returns an empty list, never null, when local data is missing or nothing matches.
            List<MstEffectParam> effectParams = new List<MstEffectParam>();

            if (UserStatusViewManager.UserStatusLocalData != null)
            {
                foreach (MstEffectParam mEffPara in UserStatusViewManager.UserStatusLocalData.mst_effect_param)
                {
                    // Uses string ==, so a null paramTypeId collects the entries whose
                    // param_type_id is also null.
                    if (mEffPara.param_type_id == paramTypeId)
                    {
                        effectParams.Add(mEffPara);
                    }
                }
            }

            return effectParams;
        }

        /// <summary>
        /// 指定shapeIdの装備情報リストを返す
        /// </summary>
        /// <returns>The info by shape identifier.</returns>
        /// <param name="shapeId">Shape identifier.</param>
        public List<AccessoryInfo> AccesaryInfoByShapeId(string shapeId)
        {
            List<AccessoryInfo> ret = new List<AccessoryInfo>();

            // Reads the instance-level _cacheAcInfo, not UserStatusLocalData.accessory_info as the
            // other accessory methods do.
            foreach (AccessoryInfo ac in SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo)
            {
                if (ac.shape_id == shapeId)
                {
                    ret.Add(ac);
                }
            }

            return ret;
        }

        /// <summary>
        /// セットされている装備集のみを返す
        /// </summary>
        /// <returns>The accesaries.</returns>
        /// <param name="acInfos">Ac infos.</param>
        public List<AccessoryInfo> EquipmentSetedAccesaries(List<AccessoryInfo> acInfos)
        {
            List<AccessoryInfo> ret = new List<AccessoryInfo>();

            foreach (AccessoryInfo ac in acInfos)
            {
                // The same equipped test used by MakeEquipmentApiParam; an entry whose
                // set_accessory_id was set to "0" drops out.
                if (ac.set_accessory_id == ac.user_accessory_id)
                {
                    ret.Add(ac);
                }
            }

            return ret;
        }

        /// <summary>
        /// User_acount_idと対応するshape_idに装備をセットするかはずす
        /// </summary>
        /// <param name="userAccessoryId">User accessory identifier.</param>
        /// <param name="shapeId">Shape identifier.</param>
        /// <param name="setOn">If set to <c>true</c> is set on.</param>
        public List<AccessoryInfo> SetEquipmentByUserAccessoryId(string userAccessoryId, string shapeId, bool setOn = true)
        {
            List<AccessoryInfo> ret = new List<AccessoryInfo>();

            // Edits entries of the shared accessory_info in place and also returns a new list
            // holding every entry in the same order.
            foreach (AccessoryInfo acInfo in UserStatusViewManager.UserStatusLocalData.accessory_info)
            {
                //装備idが同じでshapeidがあっていたら
                if (userAccessoryId == acInfo.user_accessory_id && shapeId == acInfo.shape_id)
                {
                    // Unequipping writes "0", which breaks the set_accessory_id ==
                    // user_accessory_id test used elsewhere.
                    if (setOn)
                    {
                        //装備する
                        acInfo.set_accessory_id = acInfo.user_accessory_id;
                    }
                    else if (!setOn)
                    {
                        //装備しない
                        acInfo.set_accessory_id = "0";
                    }

                    //返す
                    ret.Add(acInfo);
                }
                else
                {
                    // Non-matching entries are still copied so the returned list stays complete.
                    ret.Add(acInfo);
                }
            }

            return ret;
        }

        /// <summary>
        /// User_accessory_idに対応したshape_Idを教えてくれる
        /// </summary>
        /// <returns>The shape identifier by user accessory identifier.</returns>
       public string GetShapeIdByUserAccessoryId(string userAccessoryId, AccessoryInfo acInfo)
        {
            string shapeId = string.Empty;

            // Checks only the one entry passed in and does no search; on a mismatch the caller
            // gets string.Empty.
            if (acInfo.user_accessory_id == userAccessoryId)
            {
                shapeId = acInfo.shape_id;
            }

            return shapeId;
        }

        /// <summary>
        /// user_accessory_idいたら。accessory_info全部送るわ
        /// </summary>
        /// <returns>The accessory info.</returns>
        /// <param name="userAccessoryId">User accessory identifier.</param>
       public AccessoryInfo GetAccssoryInfoByUserAccessoryId(string userAccessoryId)
        {
            // On no match this fresh AccessoryInfo is returned, so callers never get null from
            // this method.
            AccessoryInfo ret = new AccessoryInfo();

            //AccessoryInfoの数分ループ
            foreach (AccessoryInfo aci in UserStatusViewManager.UserStatusLocalData.accessory_info)
            {
                // The first entry with this id wins; later duplicates are ignored.
                if (aci.user_accessory_id == userAccessoryId)
                {
                    ret = aci;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// セットされている装備を送信用のJSONにする
        /// </summary>
        /// <returns>The equipment API parameterization.</returns>
       public string MakeEquipmentApiParam(List<AccessoryInfo> acInfo)
        {
            string param = string.Empty;

            // Holds one entry per slot; slot n sits at index n - 1 and carries shape_id n.
            List<SetList> setedAccessories = new List<SetList>();

            //送信用のデータを5個分用意
            for (int i = 1; i <= _accessoryMaxSendEquipmentCount; i++)
            {
                // Unfilled slots keep an empty user_accessory_id, so the payload always has
                // exactly _accessoryMaxSendEquipmentCount entries.
                SetList dummySet = new SetList();
                dummySet.shape_id = i.ToString();
                dummySet.user_accessory_id = string.Empty;
                setedAccessories.Add(dummySet);
            }

            //accessory_infoの中からセットされている装備をSetListに追加する
            foreach (AccessoryInfo set in acInfo)
            {
                if (set.set_accessory_id == set.user_accessory_id)
                {
                    // shape_id must parse to a number from 1 to _accessoryMaxSendEquipmentCount,
                    // or int.Parse or the list indexer throws. Example: shape_id "3" fills index
                    // 2. If two equipped entries share a shape, the later one overwrites the
                    // earlier.
                    int i = int.Parse(set.shape_id) - 1;

                    setedAccessories[i].user_accessory_id = set.user_accessory_id;
                }
            }

            // The slot list is serialized whole, placeholders included.
            param = StringLib.ObjectToJson(setedAccessories);

            return param;
        }


        /// <summary>
        /// 装備が持つお気に入りの数だけプロパティにお気に入り状態を持つ
        /// </summary>
       public void FavoriteListSetCache()
        {
            // Clears both maps first so the rebuild reflects only the current accessory_info.
            if (UserStatusViewManager._ignoreAccessoryIds != null)
                UserStatusViewManager._ignoreAccessoryIds.Clear();

            if (UserStatusViewManager._favoriteAccessoryIds != null)
                UserStatusViewManager._favoriteAccessoryIds.Clear();

            foreach (AccessoryInfo ac in UserStatusViewManager.UserStatusLocalData.accessory_info)
            {
                // Each id is inserted with Add, so each user_accessory_id is expected once in
                // accessory_info. A favorite_flag other than "0" or "1" leaves the id in neither
                // map.
                if (ac.favorite_flag == "0") //お気に入りじゃない
                {
                    UserStatusViewManager._ignoreAccessoryIds.Add(ac.user_accessory_id, "1");
                }
                else if (ac.favorite_flag == "1") //お気に入り
                {
                    UserStatusViewManager._favoriteAccessoryIds.Add(ac.user_accessory_id, "1");
                }
            }
        }

        /// <summary>
        /// お気に入りリストのセット0:ignore 1:favolite
        /// </summary>
        /// <param name="userAccessoryId">User accessory identifier.</param>
        /// <param name="isFavorite">If set to <c>true</c> is favolite.</param>
       public void FavoriteListSet(string userAccessoryId, bool isFavorite)
        {

            // Keeps the two maps as mirror images: a favorite gets "1" in the favorite map and "0"
            // in the ignore map, and an unfavorite gets the reverse. Entries are never removed;
            // "0" marks an id that is out of a list.
            if (isFavorite)//お気に入りをつける
            {
                // Adds the key when absent and overwrites it otherwise, so repeated calls for one
                // id are allowed.
                if (!UserStatusViewManager._favoriteAccessoryIds.ContainsKey(userAccessoryId))
                {
                    UserStatusViewManager._favoriteAccessoryIds.Add(userAccessoryId, "1");
                }
                else
                {
                    UserStatusViewManager._favoriteAccessoryIds[userAccessoryId] = "1";
                }

                //無視リストからはずす
                if (!UserStatusViewManager._ignoreAccessoryIds.ContainsKey(userAccessoryId))
                {
                    UserStatusViewManager._ignoreAccessoryIds.Add(userAccessoryId, "0");
                }
                else
                {
                    UserStatusViewManager._ignoreAccessoryIds[userAccessoryId] = "0";
                }
            }
            else if (!isFavorite)//お気に入りをはずす
            {
                // Unfavoriting still records the id, with "0", so HandOffApiParam drops it from
                // the favorite string.
                if (!UserStatusViewManager._favoriteAccessoryIds.ContainsKey(userAccessoryId))
                {
                    UserStatusViewManager._favoriteAccessoryIds.Add(userAccessoryId, "0");
                }
                else
                {
                    UserStatusViewManager._favoriteAccessoryIds[userAccessoryId] = "0";
                }
                //無視リストにつける
                if (!UserStatusViewManager._ignoreAccessoryIds.ContainsKey(userAccessoryId))
                {
                    UserStatusViewManager._ignoreAccessoryIds.Add(userAccessoryId, "1");
                }
                else
                {
                    UserStatusViewManager._ignoreAccessoryIds[userAccessoryId] = "1"; ;
                }
            }
        }

        /// <summary>
        /// 編成画面から抜ける時とかに”_favoriteAccessoryIds”とか”_ignoreAccessoryIds”に”user_accessory_id”を”,”で区切って投げる
        /// </summary>
       public void HandOffApiParam()
        {
            // Only ids with value "1" are kept. Example: an ignore map
            // {"12":"1","15":"0","20":"1"} becomes "12,20", in the map's enumeration order.
            List<string> ignores = new List<string>();
            List<string> favolites = new List<string>();

            //無視リスト
            if (UserStatusViewManager._ignoreAccessoryIds.Count > 0)
            {
                foreach (KeyValuePair<string, string> data in UserStatusViewManager._ignoreAccessoryIds)
                {
                    if (data.Value == "1")
                    {
                        ignores.Add(data.Key);
                    }
                }

                _ignoreAccessoryIds = string.Join(",", ignores.ToArray());
            }

            //お気に入りリスト
            if (UserStatusViewManager._favoriteAccessoryIds.Count > 0)
            {
                foreach (KeyValuePair<string, string> data in UserStatusViewManager._favoriteAccessoryIds)
                {
                    if (data.Value == "1")
                    {
                        favolites.Add(data.Key);
                    }
                }

                _favoriteAccessoryIds = string.Join(",", favolites.ToArray());
            }
        }

    }
    
}
