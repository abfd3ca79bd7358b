/*
 * Copies the player's level, name, gold, orbs and experience from a UserStatus into header
 * widgets, and shows or hides a banner for an item in use. Every stat widget is null-checked
 * before use, so the same Init serves headers that lack some of these objects. When the status
 * itself is null, Init does nothing.
 */
using UnityEngine;
using static Api.UserStatusEntity;

namespace ViewLogic
{
    public class UserStatusCommonHeader : SingletonMonoBehaviourFast<UserStatusCommonHeader>
    {
        /// <summary>
        /// ユーザーレベル
        /// </summary>
        [SerializeField]
        private GameObject _userLv;

        /// <summary>
        /// ニックネーム
        /// </summary>
        [SerializeField]
        private GameObject _nickName;

        /// <summary>
        /// 所持Gold
        /// </summary>
        [SerializeField]
        private GameObject _gold;

        /// <summary>
        /// 所持Orb
        /// </summary>
        [SerializeField]
        private GameObject _orb;

        /// <summary>
        /// 現在の経験値
        /// </summary>
        [SerializeField]
        private GameObject _currentExp;

        /// <summary>
        /// 経験値プログレスバー
        /// </summary>
        [SerializeField]
        private UISlider _expProgress;

        /// <summary>
        /// 使用中アイテムGroup
        /// </summary>
        [SerializeField]
        private GameObject _useItem;

        /// <summary>
        /// 使用中アイテムObject
        /// </summary>
        [SerializeField]
        private GameObject _itemSprite;

        /// <summary>
        /// 使用中アイテム有効期限
        /// </summary>
        [SerializeField]
        private GameObject _lastDate;


        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Init(UserStatus _userStatusLocalData)
        {
            // Every read takes user_info[0], so a non-null status must carry at least one
            // user_info entry.
            if (_userStatusLocalData != null)
            {
                if (this._userLv != null)
                {
                    this._userLv.GetComponent<UILabel>().text = _userStatusLocalData.user_info[0].lv;
                }
                if (this._nickName != null)
                {
                    this._nickName.GetComponent<UILabel>().text = _userStatusLocalData.user_info[0].user_name;
                }
                if (this._gold != null)
                {
                    // Gold and orbs are shown as the raw strings, without the thousands grouping
                    // the skill confirmation panel applies.
                    this._gold.GetComponent<UILabel>().text = _userStatusLocalData.user_info[0].gold;
                }
                if (this._orb != null)
                {
                    this._orb.GetComponent<UILabel>().text = _userStatusLocalData.user_info[0].orb;
                }
                if (this._currentExp != null)
                {
                    // The label shows only the current exp, not the exp_sum that the progress bar
                    // divides by.
                    this._currentExp.GetComponent<UILabel>().text = _userStatusLocalData.user_info[0].exp;
                }
                if (this._expProgress != null)
                {
                    // Progress is the current exp divided by exp_sum; for example, 300 over 1200
                    // gives 0.25. A null exp_sum empties the bar. Both strings go through
                    // float.Parse, which follows the current culture's number format.
                    float exp = float.Parse(_userStatusLocalData.user_info[0].exp);
                    if (_userStatusLocalData.user_info[0].exp_sum != null)
                    {
                        float expSum = float.Parse(_userStatusLocalData.user_info[0].exp_sum);
                        float progress = exp / expSum;
                        this._expProgress.value = progress;
                    }
                    else
                    {
                        this._expProgress.value = 0.0f;
                    }
                }
                // The banner only appears when the first use_item exists and has an expiry. Otherwise
                // it is hidden, so it does not stay visible from an earlier call.
                if (this._useItem != null && _userStatusLocalData.use_item != null && _userStatusLocalData.use_item.Count > 0 && _userStatusLocalData.use_item[0] != null && _userStatusLocalData.use_item[0].last_date != null)
                {
                    this._useItem.SetActive(true);

                    // The sprite is chosen by item_type_id first and only then by param, so a type
                    // id of "1001" wins over a param of "2". When nothing matches, the sprite
                    // keeps its previous name while the banner is still shown.
                    if (_userStatusLocalData.use_item[0].item_type_id == "1001")
                    {
                        this._itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_exp";
                    }
                    else if (_userStatusLocalData.use_item[0].item_type_id == "1002")
                    {
                        this._itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_gold";
                    }
                    else if (_userStatusLocalData.use_item[0].item_type_id == "1003")
                    {
                        this._itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_material";
                    }
                    else if (_userStatusLocalData.use_item[0].param == "2")
                    {
                        this._itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_double";
                    }
                    else if (_userStatusLocalData.use_item[0].param == "3")
                    {
                        this._itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_triple";
                    }
                    
                    // The expiry text is shown exactly as received, with no date parsing or
                    // formatting.
                    this._lastDate.GetComponent<UILabel>().text = _userStatusLocalData.use_item[0].last_date;
                }
                else if (this._useItem != null)
                {
                    this._useItem.SetActive(false);
                }
            }
        }
    }
}
