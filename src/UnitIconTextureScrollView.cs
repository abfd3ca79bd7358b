/*
 * Fills one scroll-list icon from a unit record. It builds the style-type sprite name from the
 * unit's style type and attribute. It shows rarity by switching on the first N children of the
 * rarity container. Both targets are optional, and either one is skipped when it is not assigned.
 */
using UnityEngine;
using Api;
using Helper;


public class UnitIconTextureScrollView : MonoBehaviour {
    // ------------------------ [ SerializeField ] ------------------------

    /// <summary>タイプ画像</summary>
    [SerializeField]
	private UISprite							_styleType;

    /// <summary>レアリティ</summary>
    [SerializeField]
	private Transform							_rairity;

	// ------------------------ [ Method ] ------------------------

	#region UserMethod
	#region スクロールアイコンの情報更新
	/// <summary>
	/// スクロールアイコンの情報更新
	/// </summary>
	public void Init(Api.UnitInfoEntity.UnitInfo unitList)
    {
        // ------------------------ [ ローカル変数定義 ] ------------------------

        string _spriteName;                           // ユニットスプライト名

        #region スタイルタイプ
        // 画像の適用
        if (_styleType != null)
        {
            // For example, style type "2" and attribute "3" give the sprite name "Elements_2_3".
            _spriteName = "Elements_" + unitList.unit_style_type_id + "_" + unitList.attribute_id;
            _styleType.spriteName = _spriteName;
        }
        #endregion

        #region レアリティの表示
        // レアリティの表示
        if (_rairity != null)
        {
            // An empty container is left alone, so a rarity container with no children shows
            // nothing.
            if (0 < _rairity.childCount)
            {
                for (int i = 0; i < _rairity.childCount; i++)
                {
                    // Every child is hidden first, so a lower rarity from an earlier call does not
                    // leave extra marks lit.
                    _rairity.GetChild(i).gameObject.SetActive(false);
                }

                // The rarity string is parsed and children 0 to rarity-1 are shown, so "3" lights
                // the first three; the rarity must be numeric and must not exceed the child count.
                for (int i = 0; i <= (int.Parse(unitList.unit_rarity) - 1); i++)
                {
                    _rairity.GetChild(i).gameObject.SetActive(true);
                }
            }
        }
        #endregion
    }
    #endregion
    #endregion
}
