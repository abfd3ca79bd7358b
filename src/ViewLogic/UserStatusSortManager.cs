using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// ステータスへのタグ
    /// </summary>
    public enum ParameterUnitSortType
    {
        /// <summary>
        /// ステータス
        /// </summary>
        Lv = 1,
        /// <summary>
        /// ユニットコスト
        /// </summary>
        Cost = 3,
        /// <summary>
        /// 攻撃
        /// </summary>
        Atk = 5,
        /// <summary>
        /// HP
        /// </summary>
        Hp = 7,
        /// <summary>
        /// 覚醒度
        /// </summary>
        LimitBreakLv = 8,
        /// <summary>
        /// おすすめ度
        /// </summary>
        Favo = 9,
        /// <summary>
        /// キャラごと
        /// </summary>
        Chara = 0,
    }

    /// <summary>
    /// 並び順のタグ
    /// </summary>
    public enum ParameterSortOrder
    {
        Asc = 1,
        Desc = 2,
    }

    /// <summary>
    /// ステータスへのタグ
    /// </summary>
    public enum ParameterUnitRecommendSortType
    {
        /// <summary>
        /// 設定元キャラ
        /// </summary>
        AttachChara = 1,
        /// <summary>
        /// 設定先ユニット
        /// </summary>
        AttachUnit = 2,
        /// <summary>
        /// ステータス
        /// </summary>
        Lv = 3,
        /// <summary>
        /// 攻撃
        /// </summary>
        Atk = 5,
        /// <summary>
        /// HP
        /// </summary>
        Hp = 7,
        /// <summary>
        /// 覚醒度
        /// </summary>
        LimitBreakLv = 8,
        /// <summary>
        /// おすすめ度
        /// </summary>
        Favo = 9,
        /// <summary>
        /// キャラごと
        /// </summary>
        Chara = 0,
    }

    /// <summary>
    /// 並び順のタグ
    /// </summary>
    public enum ParameterUnitRecommendSortOrder
    {
        Asc = 1,
        Desc = 2,
    }

    /// <summary>
    /// ステータスへのタグ
    /// </summary>
    public enum ParameterWeaponSortType
    {
        /// <summary>
        /// ステータス
        /// </summary>
        Lv = 0,
        /// <summary>
        /// 攻撃
        /// </summary>
        Atk = 2,
        /// <summary>
        /// きようさ
        /// </summary>
        Agi = 4,
        /// <summary>
        /// 計略
        /// </summary>
        Sp = 6,
        /// <summary>
        /// 魔攻
        /// </summary>
        Hp = 7,
        /// <summary>
        /// 防御
        /// </summary>
        Def = 5,
    }

    /// <summary>
    /// 並び順のタグ
    /// </summary>
    public enum ParameterWeaponSortOrder
    {
        Asc = 1,
        Desc = 2,
    }

    /// <summary>
    /// 複数ソート管理
    /// </summary>
    public class UserStatusSortManager : SingletonMonoBehaviourFast<UserStatusSortManager>
    {
        //現在開いているWindow
        public enum SORT_WINDOW_ID
        {
            Unit,
            Weapon,
            Recommend
        }
        /// <summary>
        /// The static selections outlive scene reloads, while the instance state fields below are
        /// copied from them only when this component is created.
        /// </summary>
        public static SORT_WINDOW_ID _sortWindowID = SORT_WINDOW_ID.Unit;

        //【ユニット】お気に入りフィルター設定
        public static uint _unitIconFilter;
        public static uint _unitTmpIconFilter;

        //【ユニット】ソート保持用
        public static int _unitSortSelected = 1;
        public static int _unitAscDescSelected = 1;
        /// <summary>
        /// The initial selection of 1 maps to Lv here but to AttachChara in the recommend enum.
        /// </summary>
        public ParameterUnitSortType _unitSortState = (ParameterUnitSortType)_unitSortSelected;
        public ParameterSortOrder _unitSortOrder = (ParameterSortOrder)_unitAscDescSelected;
        
        //【装備】お気に入りフィルター設定
        public static uint _weaponIconFilter;
        public static uint _weaponTmpIconFilter;

        //【推奨ユニット】ソート保持用
        public static int _unitRecommendSelected = 1;
        public static int _unitRecommendAscDescSelected = 1;
        public ParameterUnitRecommendSortType _unitRecommendState = (ParameterUnitRecommendSortType)_unitRecommendSelected;
        public ParameterSortOrder _unitRecommendOrder = (ParameterSortOrder)_unitRecommendAscDescSelected;
        
        //【推奨キャラ】お気に入りフィルター設定
        public static uint _recommendCharaFilter;
        public static uint _recommendTmpCharaFilter;

        //【装備】ソート保持用
        public static int _weaponSortSelected = 1;
        public static int _weaponAscDescSelected = 1;
        /// <summary>
        /// _weaponSortSelected starts at 1, which matches no ParameterWeaponSortType member, so
        /// weapon icons show rarity until a sort is chosen.
        /// </summary>
        public ParameterWeaponSortType _weaponState = (ParameterWeaponSortType)_weaponSortSelected;
        public ParameterSortOrder _weaponSortOrder = (ParameterSortOrder)_weaponAscDescSelected;
    }
}
