/*
 * Fills the strengthening screen's shared header from StrengtheningUser data: level, name, gold,
 * orb, experience text and bar, and an active boost banner. Each serialized reference is optional
 * except _itemSprite and _lastDate, which are used whenever the banner is shown. A null argument
 * changes nothing.
 */
using UnityEngine;
using static Api.StrengtheningEntity;

namespace ViewLogic {
    public class StrengtheningCommonHeaderView : SingletonMonoBehaviourFast<StrengtheningCommonHeaderView> {

        #region Unity Inspector Configureables
        [SerializeField]
        GameObject _userLv;

        [SerializeField]
        GameObject _nickName;

        [SerializeField]
        GameObject _gold;

        [SerializeField]
        GameObject _orb;

        [SerializeField]
        GameObject _currentExp;

        [SerializeField]
        UISlider _expProgress;

        [SerializeField]
        GameObject _useItem;

        [SerializeField]
        GameObject _itemSprite;

        [SerializeField]
        GameObject _lastDate;
        #endregion Unity Inspector Configureables


        public void Init(StrengtheningUser strengtheningLocalData) {
            if (strengtheningLocalData != null) {

                // Each user_info entry overwrites the same labels, so with several entries the
                // last one is shown, and the banner block repeats for every entry. With no entries
                // nothing changes.
                foreach (var user in strengtheningLocalData.user_info) {
                    if (_userLv != null) {
                        _userLv.GetComponent<UILabel>().text = user.lv;
                    }
                    if (_nickName != null) {
                        _nickName.GetComponent<UILabel>().text = user.user_name;
                    }
                    if (_gold != null) {
                        _gold.GetComponent<UILabel>().text = user.gold;
                    }
                    if (_orb != null) {
                        _orb.GetComponent<UILabel>().text = user.orb;
                    }
                    if (_currentExp != null) {
                        _currentExp.GetComponent<UILabel>().text = user.exp;
                    }
                    if (_expProgress != null) {
                        // exp is parsed before exp_sum is checked, so it must be numeric text. The
                        // bar fill is exp / exp_sum, e.g. "250" of "1000" gives 0.25; a null
                        // exp_sum empties the bar.
                        var currentExp = float.Parse(user.exp);
                        if (user.exp_sum != null) {
                            var expSum = float.Parse(user.exp_sum);
                            var progress = currentExp / expSum;
                            _expProgress.value = progress;
                        }

                        else {
                            _expProgress.value = 0;
                        }
                    }
                    // Only the first use_item is examined, and only when it has a last_date.
                    if (_useItem != null && strengtheningLocalData.use_item != null && strengtheningLocalData.use_item.Count > 0 && strengtheningLocalData.use_item[0].last_date != null) {
                        _useItem.SetActive(true);
                        // Item type ids take precedence over param: 1001, 1002 and 1003 pick fixed
                        // banners, otherwise param "2" or "3" picks double or triple. With no
                        // match the sprite keeps its previous name, but the date is still written.
                        if (strengtheningLocalData.use_item[0].item_type_id == "1001") {
                            _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_exp";
                        }
                        else if (strengtheningLocalData.use_item[0].item_type_id == "1002") {
                            _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_gold";
                        }
                        else if (strengtheningLocalData.use_item[0].item_type_id == "1003") {
                            _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_material";
                        }
                        else if (strengtheningLocalData.use_item[0].param == "2") {
                            _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_double";
                        }
                        else if (strengtheningLocalData.use_item[0].param == "3") {
                            _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_triple";
                        }
                        _lastDate.GetComponent<UILabel>().text = strengtheningLocalData.use_item[0].last_date;
                    }
                }
            }
        }
    }
}
