/*
 * Fills the shared screen header from the first entry of the user info list and the first used
 * item, if there is one. CreateHeader writes the level, name, gold and orb labels, sets the
 * experience bar, and picks a banner sprite and expiry text for the item. GetOrbGameObject exposes
 * the orb label's object to other code.
 */
using Api;
using Helper;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
    public class CommonHeader : SingletonMonoBehaviourFast<CommonHeader>
    {
        [SerializeField]
        private GameObject _userLv;     //ユーザーレベル

        [SerializeField]
        private GameObject _nickName;   //ニックネーム

        [SerializeField]
        private GameObject _gold;       //ゴールド

        [SerializeField]
        private GameObject _orb;        //オーブ

        [SerializeField]
        private UISlider _expProgress;  //経験値

        [SerializeField]
        private GameObject _useItem;    //使用アイテム

        [SerializeField]
        private GameObject _itemSprite; //アイテム画像

        [SerializeField]
        private GameObject _lastDate;   //アイテム期限日付

        /// <summary>
        /// プレイヤーのオーブを取得
        /// </summary>
        public GameObject GetOrbGameObject()
        {
            return _orb;
        }

        //ヘッダー情報の作成
        public void CreateHeader(List<UserInfoEntity.UserInfo> userInfo, List<UseItemEntity.UseItem> useItem)
        {
            //UIに情報を入れる
            //プレイヤーLv
            //プレイヤー名
            _userLv.GetComponent<UILabel>().text = userInfo[0].lv;
            // userInfo must hold at least one entry; only index 0 is read.
            _nickName.GetComponent<UILabel>().text = userInfo[0].user_name;

            //ゴールド
            _gold.GetComponent<UILabel>().text = userInfo[0].gold;

            //オーブ
            _orb.GetComponent<UILabel>().text = userInfo[0].orb;

            //経験値
            float exp = float.Parse(userInfo[0].exp);

            if(userInfo[0].exp_sum != null)
            {
                // exp and exp_sum arrive as strings and go through float.Parse, which throws on
                // text that is not a number. For example, exp "250" with exp_sum "1000" gives a
                // bar value of 0.25.
                float exp_sum = float.Parse(userInfo[0].exp_sum);
                float exp_progress = exp / exp_sum;
                _expProgress.value = exp_progress;
            }
            else
            {
                // Without exp_sum, the bar shows as empty.
                _expProgress.value = 0;
            }

            // プレイヤー使用アイテムを表示
            // もしあるのならば
            if(useItem != null && useItem.Count > 0 && useItem[0] != null && useItem[0].last_date != null)
            {
                // The item block is shown only when the first entry has a last_date. Otherwise
                // this method leaves _useItem in whatever active state it already had.
                _useItem.SetActive(true);

                // Item type ids 1001 to 1003 take their own banner first. Only for other types
                // does param choose the double, triple or quintuple banner, and if none of these
                // match, the sprite name is left unchanged.
                if(useItem[0].item_type_id == "1001")
                {
                    _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_exp";
                }
                else if(useItem[0].item_type_id == "1002")
                {
                    _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_gold";
                }
                else if(useItem[0].item_type_id == "1003")
                {
                    _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_material";
                }
                else if(useItem[0].param == "2")
                {
                    _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_double";
                }
                else if(useItem[0].param == "3")
                {
                    _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_triple";
                }
                else if(useItem[0].param == "5")
                {
                    _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_quintuple";
                }

                _lastDate.GetComponent<UILabel>().text = useItem[0].last_date;
            }
        }
    }
}
