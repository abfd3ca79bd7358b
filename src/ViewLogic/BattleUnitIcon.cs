/*
 * Fills one unit icon from unit data: portrait, attribute sprite, rarity stars and level label.
 * SetIsPossession switches between two marker objects, and SetDeathCharaIcon hides both and
 * half-fades the _leaderCharacter texture.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
    public class BattleUnitIcon : MonoBehaviour
    {
        [SerializeField]
        private UITexture _leaderCharacter;

        [SerializeField]
        private UITexture _iconTexture;

        [SerializeField]
        private UISprite _attributeStyle;

        [SerializeField]
        private GameObject _lv;
        
        [SerializeField]
        private List<GameObject> _rarityList;

        [SerializeField]
        private GameObject _Possession;

        [SerializeField]
        private GameObject _PossessionCan;

        //アイコン初期化
        public void Init(Api.QuestDungeonEntity.UnitInfo unit_info, List<Api.ContentsEntity.Contents> contentsList)
        {
            // Any texture already on the icon is destroyed before a new one is generated, so
            // repeated Init calls do not pile up textures; this includes a texture assigned some
            // other way.
            if (_iconTexture.mainTexture != null)
            {
                Destroy(_iconTexture.mainTexture);
            }

            int thumbnail_mode = 371;
            Texture2D texture = Helper.ContentsHandler.UnitTextueMaterial(unit_info.unit_id, thumbnail_mode.ToString(), contentsList, 538, 694, 0, unit_info.image_id);

            _iconTexture.mainTexture = texture;
            if (_attributeStyle != null)
            {
                // Sprite names combine style and attribute ids: style 2 and attribute 3 give
                // Elements_2_3.
                string spriteName = "Elements_" + unit_info.style_type_id + "_" + unit_info.attribute_id;
                _attributeStyle.spriteName = spriteName;
            }
            //今はレアリティ決め打ちっぽいので、そういう仕様みたい。
            for (int i = 0; i < _rarityList.Count; i++)
            {
                _rarityList[i].gameObject.SetActive(false);
                _rarityList[i].gameObject.GetComponent<UISprite>().spriteName = "Reality";
            }
            for (int i = 0; i < _rarityList.Count; i++)
            {
                //レベル120にしたらレアリティ色変更
                if (unit_info.unit_lv == "120")
                {
                    _rarityList[i].gameObject.GetComponent<UISprite>().spriteName = "Reality_r";
                }
                // Stars light from the middle outward: slot 2 always, slot 1 for any rarity other
                // than "1", slot 3 for 3 to 5, slot 0 for 4 and 5, and slot 4 for 5 only. Rarity 4
                // shows slots 0 to 3, and slots past index 4 always stay hidden.
                if (i == 0 )
                {
                    //リアリティ表示内容
                    //☆4以上
                    if (unit_info.rarity == "4" || unit_info.rarity == "5")
                    {
                        _rarityList[i].gameObject.SetActive(true);
                    }
                }
                else if (i == 1)
                {
                    //☆2以上
                    if (unit_info.rarity != "1")
                    {
                        _rarityList[i].gameObject.SetActive(true);
                    }
                }
                else if (i == 2)
                {
                    //☆1以上
                    _rarityList[i].gameObject.SetActive(true);
                }
                else if (i == 3)
                {
                    //☆3以上
                    if (unit_info.rarity == "3" || unit_info.rarity == "4" || unit_info.rarity == "5")
                    {
                        _rarityList[i].gameObject.SetActive(true);
                    }
                }
                else if (i == 4)
                {
                    //☆5以上
                    if (unit_info.rarity == "5")
                    {
                        _rarityList[i].gameObject.SetActive(true);
                    }
                }
            }

            if(_lv!=null)
            {
                _lv.GetComponent<UILabel>().text = "LV" + unit_info.unit_lv;
            }
        }

        //所持状態フラグ
        public void SetIsPossession(bool Flag)
        {
            // Exactly one of the two markers is shown for either flag, and either may be
            // unassigned.
            if (Flag)
            {
                if (_PossessionCan != null)
                {
                    _PossessionCan.SetActive(false);
                }

                if (_Possession != null)
                {
                    _Possession.SetActive(true);
                }
            }
            else
            {
                if (_PossessionCan != null)
                {
                    _PossessionCan.SetActive(true);
                }

                if (_Possession != null)
                {
                    _Possession.SetActive(false);
                }
            }
        }

        //死亡キャラ設定
        public void SetDeathCharaIcon()
        {
            // Both marker objects must be assigned here.
            _PossessionCan.SetActive(false);
            _Possession.SetActive(false);
            _leaderCharacter.alpha = 0.5f;
        }
    }
}
