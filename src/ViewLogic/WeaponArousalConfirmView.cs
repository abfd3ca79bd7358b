/*
 * Shows the confirmation screen for awakening a single weapon. Init looks the weapon up by id in
 * the shared strengthening data from StrengtheningViewManager and fills in its name, current and
 * next level cap, and gold owned and needed. It also lays out one to three material panels. Init
 * leaves the awaken button grey and unclickable; SetTrget, given a material id and its highlight
 * object, is the only method that enables it, and only if the two flags from Init allow it.
 */
using System.Collections.Generic;

using UnityEngine;
using Api;

using ViewLogic;
using Helper;

namespace ViewLogic
{
	/// <summary>
	/// Weapon arousal confirm view.
	/// </summary>
	public class WeaponArousalConfirmView : SingletonMonoBehaviourFast<WeaponArousalConfirmView> //シングルトン
	{
		#region インスペクタで設定
		[SerializeField]
		private GameObject _weaponName;
		[SerializeField]
		private GameObject _nowWeaponLv;
		[SerializeField]
		private GameObject _nextWeaponLv;
		[SerializeField]
		private GameObject _needGold;
		[SerializeField]
		private GameObject _userGold;
		[SerializeField]
		private GameObject _arousalButton;
		[SerializeField]
		private GameObject _awakeMaterialA;
		[SerializeField]
		private GameObject _awakeMaterialB;
		[SerializeField]
		private GameObject _awakeMaterialC;
		#endregion
		
		#region プロパティ
		/// <summary>
		/// 覚醒可能かどうか
		/// </summary>
		private bool _maxFlag;
		/// <summary>
		/// True when owned gold is below the cost or no cost exists; while set, SetTrget leaves the
		/// awaken button disabled.
		/// </summary>
		private bool _goldFlag;
		/// <summary>
		/// Id of the selected material; static, so it is shared across instances and readable
		/// without the singleton, and every Init resets it to null.
		/// </summary>
		public static string _materialId;
		/// <summary>
		/// Highlight object of the selected material panel, hidden when another material is chosen
		/// or on the next Init.
		/// </summary>
		private GameObject _focus;
		#endregion
		
		#region データの初期化
		/// <summary>
		/// 覚醒確認ビューを初期化
		/// </summary>
		/// <param name="weaponId">Weapon identifier.</param>
		public void Init(string weaponId)
		{
			// Clear state left by a previous weapon so the flags start false and the button starts
			// disabled; only SetTrget turns the button back on.
			_maxFlag = false;
			_goldFlag = false;
			_arousalButton.GetComponent<UISprite> ().color = Color.grey;
			_arousalButton.GetComponent<BoxCollider2D> ().enabled = false;
			_awakeMaterialA.SetActive (false);
			_awakeMaterialB.SetActive (false);
			_awakeMaterialC.SetActive (false);
			// Default x positions for the three-material layout; the two-material case moves A and
			// B, so these must be restored on every Init.
			_awakeMaterialA.transform.localPosition = new Vector3 (-50.0f, 45.0f, 0.0f);
			_awakeMaterialB.transform.localPosition = new Vector3 (0.0f, 45.0f, 0.0f);
			_awakeMaterialC.transform.localPosition = new Vector3 (50.0f, 45.0f, 0.0f);
			if (_materialId != null) {
				_materialId = null;
			}
			if(_focus != null){
				_focus.SetActive (false);
			}
			//データの格納
			List<UserInfoEntity.UserInfo> userInfo = StrengtheningViewManager._strengtheningLocalUserData.user_info;
			List<WeaponInfoEntity.WepontList> weaponList = StrengtheningViewManager._strengtheningLocalUserData.weapon_list;
			List<ContentsEntity.Contents> contentList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
            //検索
            foreach (var weapon in weaponList)
            {
                if (weapon.weapon_id == weaponId)
                {
                    _weaponName.GetComponent<UILabel>().text = weapon.weapon_name;
                    int maxLv = int.Parse(weapon.weapon_max_lv);
                    // The current level shown is the weapon's max level, because awakening raises
                    // that cap.
                    _nowWeaponLv.GetComponent<UILabel>().text = weapon.weapon_max_lv;
					// userInfo must hold at least one entry, since its first element supplies the
					// owned gold.
					int gold = int.Parse(userInfo[0].gold);
					int needgold = 0;
					// Uses a thousands separator, e.g. 12345 is shown as 12,345 G.
					_userGold.GetComponent<UILabel> ().text = string.Format ("{0:#,0} G", gold);

					// With several awakening entries, each one overwrites the labels and panels,
					// while the flags, once true, stay true for the rest of Init.
					foreach(var wakeup in weapon.wakeup_info){
						//レベル処理
						if(wakeup.add_lv != null){
							// The next cap is the current cap plus the increase, e.g. max level 50
							// with add_lv 10 shows 60.
							_nextWeaponLv.GetComponent<UILabel>().text = (int.Parse(wakeup.add_lv) + maxLv).ToString ();
						}else{
							// A null add_lv means no further awakening; _maxFlag then makes
							// SetTrget ignore every material selection.
							_nextWeaponLv.GetComponent<UILabel>().text = "-";
							_maxFlag = true;
						}

						//処理
						_needGold.GetComponent<UILabel> ().color = Color.white;
						if(wakeup.add_lv != null){
							needgold = int.Parse(wakeup.gold);
                            _needGold.GetComponent<UILabel>().text = string.Format ("{0:#,0} G", needgold);
							if(gold < needgold){
								_goldFlag = true;
								_needGold.GetComponent<UILabel> ().color = Color.red;
							}
						}else{
							// With no cost to show, gold is treated as insufficient so the button
							// stays off.
							_needGold.GetComponent<UILabel>().text = "-";
							_goldFlag = true;
						}

                        int materialNum = 1;
						// The count picks the layout: one material is centred in slot B, two go to
						// A and B at x -25 and 25, and three go to A, B and C at -50, 0 and 50.
						// Any other count shows no panels.
						int materialCount = wakeup.material_list.Count;
						bool materialFlag = false;
                        foreach (var material in wakeup.material_list)
                        {
                            // materialFlag marks a shortage (owned below needed); that panel's
                            // collider is disabled so it cannot be selected, and the flag is
                            // passed on to MaterialPanelView.
                            materialFlag = false;
							//演算
							if(materialCount == 1){
								//判別していく
								if(int.Parse(material.material_count) < int.Parse(material.need_count)){
									_awakeMaterialB.GetComponent<BoxCollider2D> ().enabled = false;
									materialFlag = true;
								}else{
									_awakeMaterialB.GetComponent<BoxCollider2D> ().enabled = true;
								}
								_awakeMaterialB.SetActive (true);//アクティブに
								_awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,contentList,materialFlag);
								_awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, 2);
							}else if(materialCount == 2){
								if(materialNum == 1){
									if(int.Parse(material.material_count) < int.Parse(material.need_count)){
										_awakeMaterialA.GetComponent<BoxCollider2D> ().enabled = false;
										materialFlag = true;
									}else{
										_awakeMaterialA.GetComponent<BoxCollider2D> ().enabled = true;
									}
									_awakeMaterialA.transform.localPosition = new Vector3 (-25.0f, 45.0f, 0.0f);
									_awakeMaterialA.SetActive (true);//アクティブに
									_awakeMaterialA.GetComponent<MaterialPanelView>().Init(material,contentList,materialFlag);
									_awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(material.material_id, 2);
								}else if(materialNum == 2){
									if(int.Parse(material.material_count) < int.Parse(material.need_count)){
										_awakeMaterialB.GetComponent<BoxCollider2D> ().enabled = false;
										materialFlag = true;
									}else{
										_awakeMaterialB.GetComponent<BoxCollider2D> ().enabled = true;
									}
									_awakeMaterialB.transform.localPosition = new Vector3 (25.0f, 45.0f, 0.0f);
									_awakeMaterialB.SetActive (true);//アクティブに
									_awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,contentList,materialFlag);
									_awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, 2);
								}
                            }else if(materialCount == 3){
								if(materialNum == 1){
									if(int.Parse(material.material_count) < int.Parse(material.need_count)){
										_awakeMaterialA.GetComponent<BoxCollider2D> ().enabled = false;
										materialFlag = true;
									}else{
										_awakeMaterialA.GetComponent<BoxCollider2D> ().enabled = true;
									}
									_awakeMaterialA.SetActive (true);//アクティブに
									_awakeMaterialA.GetComponent<MaterialPanelView>().Init(material,contentList,materialFlag);
									_awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(material.material_id, 2);
								}else if(materialNum == 2){
									if(int.Parse(material.material_count) < int.Parse(material.need_count)){
										_awakeMaterialB.GetComponent<BoxCollider2D> ().enabled = false;
										materialFlag = true;
									}else{
										_awakeMaterialB.GetComponent<BoxCollider2D> ().enabled = true;
									}
									_awakeMaterialB.SetActive (true);//アクティブに
									_awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,contentList,materialFlag);
									_awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, 2);
								}else if(materialNum == 3){
									if(int.Parse(material.material_count) < int.Parse(material.need_count)){
										_awakeMaterialC.GetComponent<BoxCollider2D> ().enabled = false;
										materialFlag = true;
									}else{
										_awakeMaterialC.GetComponent<BoxCollider2D> ().enabled = true;
									}
									_awakeMaterialC.SetActive (true);//アクティブに
									_awakeMaterialC.GetComponent<MaterialPanelView>().Init(material,contentList,materialFlag);
									_awakeMaterialC.GetComponent<FocusTarget>().SetUniqueId(material.material_id, 2);
								}
							}
							// materialNum starts at 1 so it matches the slot order A, B, C.
							++materialNum;
						}
					}
					// Stops at the first weapon with a matching id; if none matches, the labels
					// keep their earlier text and the button stays disabled.
					break;
                }
            }
        }
        #endregion


		#region 素材選択時
		/// <summary>
		/// ターゲットを設定
		/// </summary>
		public void SetTrget(string materialId, GameObject focus)
		{
			// Ignores a repeat selection of the current material, and every selection once the
			// weapon cannot be awakened further.
			if(_materialId != materialId && !_maxFlag){
				CriSoundManager.sePlayCue(9105);//SE
				// Only one material panel is highlighted at a time.
				if(_focus != null){
					_focus.SetActive (false);
				}
				focus.SetActive (true);
				_materialId = materialId;
				_focus = focus;
				// The button is never disabled here; it stays enabled for later selections until
				// the next Init.
				if(_goldFlag == false){
					_arousalButton.GetComponent<UISprite> ().color = Color.white;
					_arousalButton.GetComponent<BoxCollider2D> ().enabled = true;
				}
			}
		}
		#endregion
	}
}
