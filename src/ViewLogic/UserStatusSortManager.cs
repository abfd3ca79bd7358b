/*
 * Holds the sort and filter choices for the unit, weapon and recommended-unit lists, and reorders
 * the shared unit and weapon lists with LINQ. The selections live in static fields, so they
 * outlive any one manager instance. Several enums carry two sets of names over the same numbers:
 * an older set such as Lv, Atk and Asc, and an upper-case set matching the sort buttons. An int
 * selection is cast to the enum, and the key switches match only the upper-case names, so an older
 * name resolves to whichever new name shares its value. Each sort orders by one numeric key and
 * breaks ties by numeric id.
 */
using System.Collections.Generic;
using System.Linq;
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
        // ソートボタン名の値（0 Lv, 1 レア度, 2 攻撃, 3 入手日, 4 速度, 5 防御, 6 SP, 7 HP, 8 属性, 9 タイプ）
        LV = 0,
        /// <summary>
        /// These values overlap with the older members. Lv and RARITY are both 1, Cost and GET_DATE
        /// are 3, and Atk and DEFENCE are 5. LimitBreakLv and ATTRIBUTE are 8, Favo and STYLE are
        /// 9, and Chara and LV are 0. So a state written as Cost is matched by UnitSortKey as
        /// GET_DATE.
        /// </summary>
        RARITY = 1,
        ATTACK = 2,
        GET_DATE = 3,
        AGIRITY = 4,
        DEFENCE = 5,
        SP = 6,
        HP = 7,
        ATTRIBUTE = 8,
        STYLE = 9,
    }

    /// <summary>
    /// 並び順のタグ
    /// </summary>
    public enum ParameterSortOrder
    {
        /// <summary>
        /// Asc shares the value 1 with DESCENDING, and Desc has the value 2. The sort methods
        /// compare only against ASCENDING (0), and every other value takes the descending path.
        /// </summary>
        Asc = 1,
        Desc = 2,
        // SortChangesButtonの値（0 昇順, 1 降順）
        ASCENDING = 0,
        DESCENDING = 1,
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
        /// <summary>
        /// These reuse 0, 1 and 2, so LV equals Chara and RARITY equals AttachChara, while ATTACK
        /// has no older twin.
        /// </summary>
        LV = 0,
        RARITY = 1,
        ATTACK = 2,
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
        /// <summary>
        /// With RARITY at 1 and GET_DATE at 3, the members cover 0 to 7 without duplicates,
        /// matching the cases in WeaponSortKey.
        /// </summary>
        RARITY = 1,
        GET_DATE = 3,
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
    /// おすすめ編成の絞込みで使うタイプ（unit_style_type_id）
    /// </summary>
    public enum ParameterStyleType
    {
        KILL = 1,
        ATTACK = 2,
        DEF = 3,
    }

    /// <summary>
    /// おすすめ編成の絞込みで使う属性（attribute_id: BATTLE_UNIT_ATTRIBUTE の FIRE, WATER, WIND。絞込みビット 0x01, 0x02, 0x04）
    /// </summary>
    public enum ParameterAttribute
    {
        RED = 2,
        GREEN = 3,
        YELLOW = 4,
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
        public static SORT_WINDOW_ID _sortWindowID = SORT_WINDOW_ID.Unit;

        //【ユニット】お気に入りフィルター設定
        public static uint _unitIconFilter;
        public static uint _unitTmpIconFilter;

        //【ユニット】ソート保持用
        public static int _unitSortSelected = 1;
        /// <summary>
        /// Both selections start at 1, which in ParameterSortOrder is DESCENDING, so the first unit
        /// sort runs downward.
        /// </summary>
        public static int _unitAscDescSelected = 1;
        /// <summary>
        /// The initial selection of 1 maps to RARITY (and the older Lv) here, and to RARITY and
        /// AttachChara in the recommend enum.
        /// </summary>
        public ParameterUnitSortType _unitSortState = (ParameterUnitSortType)_unitSortSelected;
        /// <summary>
        /// The instance fields copy the statics once, when the component is created. Later changes
        /// to the statics reach these fields only if they are assigned again.
        /// </summary>
        public ParameterSortOrder _unitSortOrder = (ParameterSortOrder)_unitAscDescSelected;
        
        //【装備】お気に入りフィルター設定
        public static uint _weaponIconFilter;
        public static uint _weaponTmpIconFilter;

        //【推奨ユニット】ソート保持用
        public static int _unitRecommendSelected = 1;
        public static int _unitRecommendAscDescSelected = 1;
        public ParameterUnitRecommendSortType _unitRecommendState = (ParameterUnitRecommendSortType)_unitRecommendSelected;
        /// <summary>
        /// Starts from 1 as well, so the recommended list also begins in descending order.
        /// </summary>
        public ParameterSortOrder _unitRecommendOrder = (ParameterSortOrder)_unitRecommendAscDescSelected;
        
        //【推奨キャラ】お気に入りフィルター設定
        public static uint _recommendCharaFilter;
        public static uint _recommendTmpCharaFilter;

        //【装備】ソート保持用
        public static int _weaponSortSelected = 1;
        public static int _weaponAscDescSelected = 1;
        /// <summary>
        /// _weaponSortSelected starts at 1 (RARITY), so weapon icons show rarity until a sort is
        /// chosen.
        /// </summary>
        public ParameterWeaponSortType _weaponState = (ParameterWeaponSortType)_weaponSortSelected;
        /// <summary>
        /// _weaponAscDescSelected starts at 1, which is DESCENDING, so weapons also sort downward
        /// until the order is changed.
        /// </summary>
        public ParameterSortOrder _weaponSortOrder = (ParameterSortOrder)_weaponAscDescSelected;

        // 武器一覧がソート済みか（アイコンにソートした値を出す）
        public static bool isSortWeapon;

        // ユニット一覧がソート済みか（アイコンにソートした値を出す）
        public static bool isSortUnit;

        /// <summary>
        /// ユニット一覧を選んだソート方法と並び順で並べ替える（並び順0は昇順、それ以外は降順。同じ値はunit_id順）
        /// </summary>
        public void SortUnitList()
        {
            // The delegate reads _unitSortState when the query is enumerated, which happens in the
            // ToList call below.
            System.Func<Api.UnitInfoEntity.UnitInfo, long> key = a => UnitSortKey(a, _unitSortState);
            var list = UserStatusViewManager.UserStatusLocalData.unit_list;
            // Only ASCENDING (0) sorts upward; every other order value, including the starting
            // value 1, sorts downward.
            var sorted = _unitSortOrder == ParameterSortOrder.ASCENDING ? list.OrderBy(key) : list.OrderByDescending(key);
            // OrderBy and OrderByDescending are stable, and ThenBy adds a numeric unit_id
            // tie-break, so equal keys come out in id order. For example, ids "12" and "3" with
            // equal rarity put 3 first, where a string comparison would put "12" first. The result
            // replaces unit_list with a new list.
            UserStatusViewManager.UserStatusLocalData.unit_list = sorted.ThenBy(a => int.Parse(a.unit_id)).ToList();
        }

        /// <summary>
        /// Returns long so that date ticks fit alongside the int stats. Each branch parses a string
        /// field and throws if the text is not a number or a date. LV, and any value without its
        /// own case, falls back to unit_lv.
        /// </summary>
        private static long UnitSortKey(Api.UnitInfoEntity.UnitInfo a, ParameterUnitSortType state)
        {
            switch (state)
            {
                case ParameterUnitSortType.RARITY: return int.Parse(a.unit_rarity);
                case ParameterUnitSortType.ATTACK: return int.Parse(a.unit_atk);
                // Uses the ticks of the parsed registration date, so a later registration gives a
                // larger key. DateTime.Parse follows the current culture.
                case ParameterUnitSortType.GET_DATE: return System.DateTime.Parse(a.regist_date).Ticks;
                case ParameterUnitSortType.AGIRITY: return int.Parse(a.unit_agi);
                case ParameterUnitSortType.DEFENCE: return int.Parse(a.unit_def);
                case ParameterUnitSortType.SP: return int.Parse(a.unit_sp);
                case ParameterUnitSortType.HP: return int.Parse(a.unit_hp);
                case ParameterUnitSortType.ATTRIBUTE: return int.Parse(a.attribute_id);
                case ParameterUnitSortType.STYLE: return int.Parse(a.unit_style_type_id);
                default: return int.Parse(a.unit_lv);
            }
        }

        /// <summary>
        /// 武器一覧を選んだソート方法と並び順で並べ替える
        /// </summary>
        public void SortWeaponList()
        {
            // Replaces weapon_list with the sorted copy, using the instance's current _weaponState
            // and _weaponSortOrder.
            UserStatusViewManager.UserStatusLocalData.weapon_list = SortWeapons(UserStatusViewManager.UserStatusLocalData.weapon_list, _weaponState, _weaponSortOrder);
        }

        /// <summary>
        /// 並び順0は昇順、それ以外は降順。同じ値はweapon_id順。
        /// </summary>
        public static List<Api.WeaponInfoEntity.WepontList> SortWeapons(List<Api.WeaponInfoEntity.WepontList> list, ParameterWeaponSortType state, ParameterSortOrder order)
        {
            // Follows the same rules as SortUnitList: ascending only for ASCENDING, stable
            // ordering, and ties broken by numeric weapon_id. A new list is returned and the
            // passed list itself is not reordered.
            System.Func<Api.WeaponInfoEntity.WepontList, long> key = a => WeaponSortKey(a, state);
            var sorted = order == ParameterSortOrder.ASCENDING ? list.OrderBy(key) : list.OrderByDescending(key);
            return sorted.ThenBy(a => int.Parse(a.weapon_id)).ToList();
        }

        /// <summary>
        /// Lv (0), and any value without its own case, falls through to weapon_lv.
        /// </summary>
        private static long WeaponSortKey(Api.WeaponInfoEntity.WepontList a, ParameterWeaponSortType state)
        {
            switch (state)
            {
                case ParameterWeaponSortType.RARITY: return int.Parse(a.weapon_rarity);
                case ParameterWeaponSortType.Atk: return int.Parse(a.weapon_atk);
                case ParameterWeaponSortType.GET_DATE: return System.DateTime.Parse(a.regist_date).Ticks;
                case ParameterWeaponSortType.Agi: return int.Parse(a.weapon_agi);
                case ParameterWeaponSortType.Def: return int.Parse(a.weapon_def);
                case ParameterWeaponSortType.Sp: return int.Parse(a.weapon_sp);
                case ParameterWeaponSortType.Hp: return int.Parse(a.weapon_hp);
                default: return int.Parse(a.weapon_lv);
            }
        }

        // ソート方法（ParameterUnitSortTypeと同じ値）
        public enum Mode
        {
            LEVELS = 0,
            RARITY = 1,
            ATK = 2,
            DATE = 3,
            AGI = 4,
            DEF = 5,
            SP = 6,
            HP = 7,
            ATTRIBUTE_ID = 8,
            STYLE = 9,
        }

        // 並び順（ParameterSortOrderと同じ値）
        public enum Type
        {
            ASC = 0,
            DESC = 1,
        }

        // 武器のソート方法（ParameterWeaponSortTypeと同じ値）
        public enum ParameterState
        {
            Level = 0,
            Rarity = 1,
            Attack = 2,
            GetDate = 3,
        }

        // 武器の並び順（ParameterSortOrderと同じ値）
        public enum SortOrder
        {
            Forward = 0,
            Backward = 1,
        }

        // 絞込みのビット（FilterButton.FILTER_BITと同じ値）
        public static class Filter
        {
            public enum AttributeFilter
            {
                /// <summary>
                /// Each member is a separate bit, and the two enums never overlap, so choices
                /// combine with bitwise OR. For example, FIRE | WIND is 5 and SWORD | ROD is 40.
                /// </summary>
                FIRE = 1,
                WATER = 2,
                WIND = 4,
            }

            public enum StyleFilter
            {
                SWORD = 8,
                ARROW = 16,
                ROD = 32,
            }
        }
    }
}
