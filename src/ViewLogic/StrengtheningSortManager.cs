/*
 * Holds the sort and filter choices for the strengthening screen's unit and weapon lists, and
 * sorts the weapon list with them. The static fields keep the selected button indexes and filters
 * across instances. Each instance's sort type and order start as casts of those statics, and with
 * the defaults of 1 they start as enum value 1. Static initializers run before instance ones, so
 * these casts see the statics even though the statics are declared below them. Later changes to
 * the statics do not update existing instances. SortWeaponList reads _weaponState and
 * _weaponSortOrder, so set them before calling it.
 */
using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// 強化画面でユニットリストビューを操作するための管理クラス
    /// </summary>
    public class StrengtheningSortManager : SingletonMonoBehaviourFast<StrengtheningSortManager>
    {
        /// <summary>
        /// ユニットカードのソート方法
        /// </summary>
        public ParameterUnitSortType _unitSortState = (ParameterUnitSortType)_unitSortSelected;    //リストビューにセットされているソート方法の列挙値

        /// <summary>
        /// ユニットカードのソートウィンドウを開いた時に初期選択するソートボタン
        /// </summary>
        public static int _unitSortSelected = 1;

        /// <summary>
        /// ユニットカードの昇順降順ボタンの初期値
        /// </summary>
        public static int _unitAscDescSelected = 1;

        /// <summary>
        /// ユニットカードを昇順ソートか降順ソートか
        /// </summary>
        public ParameterSortOrder _unitSortOrder = (ParameterSortOrder)_unitAscDescSelected;

        /// <summary>
        /// 生成キャラクター一覧のフィルターに使うカード属性
        /// </summary>
        public static uint _unitIconFilter = 0;    //リストビューにセットされているアイコンのフィルターの値

        /// <summary>
        /// 絞込み窓にセットされたフィルター（Openしていないときはlistviewのが使われる）
        /// </summary>
        public static uint _unitTmpIconFilter = 0;    //Openするとき一時フィルターにセットする

        /// <summary>
        /// 武器カードのソート方法
        /// </summary>
        public ParameterWeaponSortType _weaponState = (ParameterWeaponSortType)_weaponSortSelected;    //リストビューにセットされているソート方法の列挙値

        /// <summary>
        /// 武器カードのソートウィンドウを開いた時に初期選択するソートボタン
        /// </summary>
        public static int _weaponSortSelected = 1;

        /// <summary>
        /// 武器カードの昇順降順ボタンの初期値
        /// </summary>
        public static int _weaponAscDescSelected = 1;

        /// <summary>
        /// 武器カードを昇順ソートか降順ソートか
        /// </summary>
        public ParameterSortOrder _weaponSortOrder = (ParameterSortOrder)_weaponAscDescSelected;

        /// <summary>
        /// 生成武器一覧のフィルターに使うカード属性
        /// </summary>
        public static uint _weaponIconFilter = 0;    //リストビューにセットされている属性のフィルターの値

        /// <summary>
        /// 絞込み窓の属性のフィルター（Openしていないときはlistviewのものが使われる）
        /// </summary>
        public static uint _weaponTmpIconFilter = 0;    //Openするとき一時フィルターにセットする


        [SerializeField]
        public GameObject SoulUnitListView;
        [SerializeField]
        public GameObject SoulWeaponListView;

        /// <summary>
        /// 武器一覧を選んだソート方法と並び順で並べ替える
        /// </summary>
        public void SortWeaponList()
        {
            // SortWeapons takes the current list, sort type and order. Its return value is written
            // back into StrengtheningViewManager's static local user data, so any later reader of
            // weapon_list gets the new order.
            StrengtheningViewManager._strengtheningLocalUserData.weapon_list = UserStatusSortManager.SortWeapons(StrengtheningViewManager._strengtheningLocalUserData.weapon_list, _weaponState, _weaponSortOrder);
        }
    }
}
