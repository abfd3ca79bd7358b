/*
 * Handles a tap on one material icon in the weapon or unit awakening screen. It stamps the icon,
 * plays a sound, and then enables or greys out the awakening button depending on whether that
 * material can pay for an awakening. Whichever confirm view is active picks the branch. The tapped
 * GameObject's name serves as the material id, and the _weaponOrUnitId object's name serves as the
 * target id; IsArousalOk looks both up in StrengtheningViewManager's shared user data. On success
 * the id is written both to the static _materialId here and to the matching view's static field.
 */
using Api;
using UnityEngine;
using ViewLogic;

#pragma warning disable 618

namespace ButtonManager
{
    /// <summary>
    /// 武器覚醒の素材決定ボタン
    /// </summary>
    public class ArousalMaterialSelectButton : MonoBehaviour
    {
        /// <summary>
        /// 武器と兵士が違う為用意
        /// </summary>
        private enum ArousalType
        {
            /// <summary>
            /// Selects which list IsArousalOk searches: weapon_list for Weapon, unit_list for Unit.
            /// </summary>
            Weapon = 1,
            Unit = 2
        }
        /// <summary>
        /// Only the view whose GameObject is active decides the branch in OnClick; the weapon view
        /// is checked first, so if both were active the weapon branch would run.
        /// </summary>
        [SerializeField]
        private WeaponArousalConfirmView _weaponArousalConfirmView;//武器・LT

        [SerializeField]
        private UnitArousalConfirmView _unitArousalConfirmView;    //兵士

        //覚醒ボタン
        [SerializeField]
        private GameObject _arousalButton;

        //武器ID格納
        [SerializeField]
        private GameObject _weaponOrUnitId;

        //素材チェック用
        public static string _materialId;

        /// <summary>
        /// Receives the tap on this icon. If neither view is set and active it only logs an error.
        /// If the button or id object is unset, it still stamps the icon and plays the sound but
        /// leaves the button unchanged.
        /// </summary>
        void OnClick()
        {
            //武器・LT
            if (_weaponArousalConfirmView != null && _weaponArousalConfirmView.gameObject.activeSelf)
            {
                //判子を付ける
                this.transform.GetChild(3).gameObject.SetActive(true);
                //サウンド
                CriSoundManager.sePlayCue(9105);



                //押せる 押せないの状態を変える
                if (_arousalButton != null && _weaponOrUnitId != null)
                {
                    //素材ID
                    var tmp = gameObject.name;
                    //オブジェクト名＝IDを取る
                    //押せるかを確認
                    var isPush = IsArousalOk(_weaponOrUnitId.name, tmp, ArousalType.Weapon);
                    if (isPush)
                    {
                        // The id is stored only on success, so after a failed check both static
                        // fields still hold the last material that passed.
                        _materialId = WeaponArousalConfirmView._materialId = tmp;
                        // An enabled collider and a white tint make the awakening button tappable;
                        // the else branch turns the collider off and tints it gray so it can't be
                        // pressed.
                        _arousalButton.GetComponent<BoxCollider2D>().enabled = true;
                        _arousalButton.GetComponent<UISprite>().color = Color.white;
                    }
                    else
                    {
                        _arousalButton.GetComponent<BoxCollider2D>().enabled = false;
                        _arousalButton.GetComponent<UISprite>().color = Color.gray;
                    }
                }
                else
                {
                    Debug.LogError("コンポーネントが外れていまっせ");
                }
            }
            //兵士
            else if (_unitArousalConfirmView != null && _unitArousalConfirmView.gameObject.activeSelf)
            {
                //判子を付ける
                this.transform.GetChild(3).gameObject.SetActive(true);
                //サウンド
                CriSoundManager.sePlayCue(9105);


                //押せる 押せないの状態を変える
                if (_arousalButton != null && _weaponOrUnitId != null)
                {
                    //素材ID
                    var tmp = gameObject.name;
                    //オブジェクト名＝IDを取る
                    //押せるかを確認
                    var isPush = IsArousalOk(_weaponOrUnitId.name, tmp, ArousalType.Unit);
                    if (isPush)
                    {
                        // Same as the weapon branch, but the id is written to
                        // UnitArousalConfirmView instead.
                        _materialId = UnitArousalConfirmView._materialId = tmp;
                        _arousalButton.GetComponent<BoxCollider2D>().enabled = true;
                        _arousalButton.GetComponent<UISprite>().color = Color.white;
                    }
                    else
                    {
                        _arousalButton.GetComponent<BoxCollider2D>().enabled = false;
                        _arousalButton.GetComponent<UISprite>().color = Color.gray;
                    }
                }
                else
                {
                    Debug.LogError("コンポーネントが外れていまっせ");
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れていまっせ");
                return;
            }

        }

        /// <summary>
        /// 覚醒可能かを調べる
        /// </summary>
        /// <returns></returns>
        private bool IsArousalOk(string weaponOrUnitId, string materialId, ArousalType type = ArousalType.Weapon)
        {
            //確認用フラグ
            var flag = false;
            //武器が覚醒可能かどうかを調べる
            if (type == ArousalType.Weapon)
            {
                // Entries are matched on weapon_id; if none matches, flag stays false. Every rank,
                // gold and count here is a string read with int.Parse, which throws on text that
                // isn't a whole number.
                foreach (var weapon in StrengtheningViewManager._strengtheningLocalUserData.weapon_list)
                {
                    if (weapon.weapon_id == weaponOrUnitId)
                    {
                        //武器の現在のランク
                        int arousalRank = int.Parse(weapon.weapon_awake_rank);
                        //武器の限界ランク
                        int limitRank = int.Parse(weapon.weapon_max_awake_rank);

                        //限界に達していないかチェック
                        if (limitRank <= arousalRank)
                        {
                            // At or past the cap, e.g. rank 5 with max 5, the result is false and
                            // the search over weapons stops.
                            flag = false;
                            break;
                        }

                        //覚醒情報がnullでなければチェック
                        if (weapon.wakeup_info != null)
                        {
                            //値式
                            int needGoldValue = int.Parse(weapon.wakeup_info[0].gold);
                            // Gold compares the first wakeup_info entry's cost with the first
                            // user_info entry. For example, a cost of 500 with 300 held fails this
                            // check, skips the material scan and leaves false.
                            int userGoldValue = int.Parse(StrengtheningViewManager._strengtheningLocalUserData.user_info[0].gold);
                            //素材の有りようをチェック
                            if (needGoldValue <= userGoldValue)
                            {
                                // Only an entry whose material_id equals the tapped one counts. A
                                // matching entry with too few items, e.g. need 3 and hold 2,
                                // leaves flag false and the scan moves on to later entries.
                                for (int i = 0; i < weapon.wakeup_info[0].material_list.Count; i++)
                                {
                                    //武器素材のリストと原石のIDが一致した場合
                                    if (weapon.wakeup_info[0].material_list[i].material_id == materialId)
                                    {
                                        //1回の覚醒にかかってくる素材
                                        int needItemNum = int.Parse(weapon.wakeup_info[0].material_list[i].need_count);
                                        //ユーザーが持ってる素材個数
                                        int userItemNum = int.Parse(weapon.wakeup_info[0].material_list[i].material_count);
                                        //確認
                                        if (needItemNum <= userItemNum)
                                        {
                                            flag = true;
                                            // This break leaves only the material loop; the
                                            // foreach over weapons carries on through the rest of
                                            // the list.
                                            break;
                                        }

                                    }
                                    else
                                    {
                                        //ループ続行
                                    }
                                }

                            }


                        }
                        else
                        {
                            // A weapon with no wakeup_info is treated as not awakenable, so the
                            // result is false and the search stops.
                            flag = false;
                            break;
                        }

                    }
                }
            }
            //兵士が覚醒可能かどうかを調べる
            else if (type == ArousalType.Unit)
            {
                // Units keep their current and max rank inside wakeup_info[0], whereas weapons
                // carry them on the weapon entry itself.
                foreach (var unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
                {
                    if (unit.unit_id == weaponOrUnitId)
                    {
                        //兵士の現在のランク
                        int arousalRank = int.Parse(unit.wakeup_info[0].awake_rank);
                        //兵士の限界ランク
                        int limitRank = int.Parse(unit.wakeup_info[0].max_awake_rank);

                        //限界に達していないかチェック
                        if (limitRank <= arousalRank)
                        {
                            flag = false;
                            break;
                        }

                        //値式
                        int needGoldValue = int.Parse(unit.wakeup_info[0].gold);
                        int userGoldValue = int.Parse(StrengtheningViewManager._strengtheningLocalUserData.user_info[0].gold);
                        //素材の有りようをチェック
                        if (needGoldValue <= userGoldValue)
                        {
                            // As with weapons, the first material entry with the tapped id and
                            // enough stock sets true. There is no break on a unit id match, so the
                            // foreach keeps scanning the remaining units.
                            for (int i = 0; i < unit.wakeup_info[0].material_list.Count; i++)
                            {
                                //素材のリストと原石のIDが一致した場合
                                if (unit.wakeup_info[0].material_list[i].material_id == materialId)
                                {
                                    //1回の覚醒にかかってくる素材
                                    int needItemNum = int.Parse(unit.wakeup_info[0].material_list[i].need_count);
                                    //ユーザーが持ってる素材個数
                                    int userItemNum = int.Parse(unit.wakeup_info[0].material_list[i].material_count);
                                    
                                    //確認
                                    if (needItemNum <= userItemNum)
                                    {
                                        flag = true;
                                        break;
                                    } 
                                }
                                else
                                {
                                    //ループ続行
                                }
                            }

                           

                        }


                    }
                }
            }


            // False is the default for an unknown id, a capped rank, too little gold, or no
            // matching material with enough stock.
            return flag;
        }
    }
}
