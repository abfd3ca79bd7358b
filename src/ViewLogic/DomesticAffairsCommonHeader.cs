/*
 * Fills the shared header from a DomesticAffairs record: the level, name, gold, orb and experience
 * labels, the experience bar, and a banner for an item in use. A field is skipped when its
 * reference is unassigned. Values come from the first user_info entry, and a null record only logs
 * an error.
 */
namespace ViewLogic{
using UnityEngine;
using static Api.DomesticAffairsEntity;

public class DomesticAffairsCommonHeader : SingletonMonoBehaviourFast<DomesticAffairsCommonHeader>  {
  
  [SerializeField] GameObject _userLv = null;
  [SerializeField] GameObject _nickName = null;
  [SerializeField] GameObject _gold = null;
  [SerializeField] GameObject _orb = null;
  
  [SerializeField] GameObject _currentExp = null;
  [SerializeField] UISlider _expProgress = null;

  [SerializeField] GameObject _useItem = null;
  [SerializeField] GameObject _itemSprite = null;
  [SerializeField] GameObject _lastDate = null;

  public void Init (Api.DomesticAffairsEntity.DomesticAffairs domesticAffairsData) {
    if (domesticAffairsData != null) {
        
      if (_userLv != null) {
        // user_info must hold at least one entry, or these lookups throw.
        _userLv.GetComponent<UILabel> ().text = domesticAffairsData.user_info[0].lv;
      }
      if (_nickName != null) {
        _nickName.GetComponent<UILabel> ().text = domesticAffairsData.user_info[0].user_name;
      }
      if (_gold != null) {
        _gold.GetComponent<UILabel> ().text = domesticAffairsData.user_info[0].gold;
      }
      if (_orb != null) {
        _orb.GetComponent<UILabel> ().text = domesticAffairsData.user_info[0].orb;
      }
      if (_currentExp != null) {
        _currentExp.GetComponent<UILabel> ().text = domesticAffairsData.user_info[0].exp;
      }
      if (_expProgress != null) {
        // The bar value is exp divided by exp_sum, so 250 of 1000 gives 0.25, and a null exp_sum
        // gives 0. Both strings must parse as floats.
        float current = float.Parse(domesticAffairsData.user_info[0].exp);
        if(domesticAffairsData.user_info[0].exp_sum != null) {
          float max = float.Parse(domesticAffairsData.user_info[0].exp_sum);

          float progress = current / max;
          _expProgress.value = progress;
        }
        else {
          _expProgress.value = 0.0f;
        }
      }

      // The banner is shown only when the first use_item entry has a last_date.
      if (_useItem != null && domesticAffairsData.use_item != null && domesticAffairsData.use_item.Count > 0 && domesticAffairsData.use_item[0] != null && domesticAffairsData.use_item[0].last_date != null) {
        _useItem.SetActive(true);
        // Type ids 1001 to 1003 are tested before param, so param picks a sprite only for other
        // types. With no match, the sprite keeps its current name.
        if(domesticAffairsData.use_item[0].item_type_id == "1001") {
          _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_exp";
        }
        else if(domesticAffairsData.use_item[0].item_type_id == "1002") {
          _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_gold";
        }
        else if (domesticAffairsData.use_item[0].item_type_id == "1003") {
          _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_material";
        }
        else if(domesticAffairsData.use_item[0].param == "2") {
          _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_double";
        }
        else if(domesticAffairsData.use_item[0].param == "3") {
          _itemSprite.GetComponent<UISprite>().spriteName = "headerbanner_triple";
        }
        _lastDate.GetComponent<UILabel>().text = domesticAffairsData.use_item[0].last_date;
      }
    }
    else {
      Debug.LogError(GetType().FullName + "データ[domesticAffairsData]がない！場合の異常系");
    }
  }
  
}
}
