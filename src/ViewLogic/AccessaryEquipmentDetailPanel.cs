/*
 * Shows the equipped accessories in their slots, the summed base stats they grant, and a
 * scrollable list of their combined additional effects. Init first resets the stat labels and
 * destroys previously created effect rows. It then walks the equipped accessories once to set slot
 * icons and add up stats. Last, it builds one row for each effect type that has a master entry.
 * Stat totals live in a dictionary shared across the accessory loop, so each call to
 * TotalSetParameter adds to the earlier sums. After the rows are built, the scroll view returns to
 * its origin.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
	public class AccessaryEquipmentDetailPanel : SingletonMonoBehaviourFast<AccessaryEquipmentDetailPanel>
	{
		[SerializeField] Transform _accesaryTexture;
		[SerializeField] GameObject _scrollViewPanel;
		[SerializeField] Transform _addEffectParent;

		//-------------獲得ステータス
		[SerializeField] GameObject _plusHp;
		[SerializeField] GameObject _plusAtk;
		[SerializeField] GameObject _plusDef;
		[SerializeField] GameObject _plusSpd;
		[SerializeField] GameObject _cri;
		[SerializeField] GameObject _criDmg;

		/// <summary>
		/// String holders for the six summed stats; TotalSetParameter fills them from the running
		/// totals keyed by stat type id.
		/// </summary>
		[System.Serializable]
		class TotalAddParameter{
			public string plusHp;
			public string plusAtk;
			public string plusDef;
			public string plusAgi;
			public string plusCri;
			public string plusCriDmg;
		}

		/// <summary>
		/// Number of accessory slots.
		/// </summary>
		int maxEquipment = 5;

		// 追加効果String
		private class AddEffectInfo{
			/// <summary>
			/// Add-effect count for one type, summed over all equipped accessories and used as the
			/// key for the master lookup.
			/// </summary>
			public int add_effect_count;
			public string param_type_id = "0";
			public string param_name = string.Empty;
			public string total_add_effect = "0";
			public string param_cl_id = "2";
			public string param = "0";
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(List<Api.UserStatusEntity.AccessoryInfo> acInfo, string shapeId)
		{
			//装備しているアクセサリーのみに絞り込み
			var acisInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.EquipmentSetedAccesaries(acInfo);

			//獲得AP
			Dictionary<string, string> tmpApList = new Dictionary<string, string>() {
				{ "1", "0" }, { "3", "0" }, { "4", "0" }, { "5", "0" }, { "61", "0" }, { "62", "0" }
			};

			//パーティアイコンの各アクセサリー装着状況表示
			List<string> Box = new List<string>();
			List<AddEffectInfo> total_add_effect_list = new List<AddEffectInfo>();
			if (_accesaryTexture != null) {
				ChildDataCleanInit ();
				int tmp = 0;
				// tmp2 counts only the rows actually created, so rows stack without gaps when some
				// types are skipped.
				int tmp2 = 0;
				//リスト生成前に子を削除
				//ここからスクロールビューのメモリ確保している場合は、解放にしないとエラー起きる
				if (_addEffectParent != null) {
					// Unity's Destroy is deferred until the end of the frame, so childCount stays
					// fixed and removal by index reaches every child; the old rows still exist
					// while the new ones are added.
					if (_addEffectParent.childCount > 0) {
						for (int i = 0; i < _addEffectParent.childCount; i++) {
							Destroy (_addEffectParent.GetChild (i).gameObject);
						}
					}
				}
				foreach (var accessary in acisInfo)
				{
						// Shows an icon only for a set accessory outside the selected shapeId;
						// shape_id is a 1-based slot number, so "3" maps to slot child 2, whose
						// icon child is renamed to the accessory's user id.
						if (shapeId != accessary.shape_id && accessary.set_accessory_id == accessary.user_accessory_id) {
							_accesaryTexture.GetChild (int.Parse (accessary.shape_id) - 1).GetChild (0).name = accessary.user_accessory_id;
							int type = 362;
							var tex = Helper.ContentsHandler.UnitTextueMaterial (accessary.accessory_id, type.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, accessary.image_id);
							_accesaryTexture.GetChild (int.Parse (accessary.shape_id) - 1).GetChild (0).GetComponent<UITexture> ().mainTexture = tex;
						}else{
							_accesaryTexture.GetChild (int.Parse (accessary.shape_id) - 1).GetChild (0).GetComponent<UITexture> ().mainTexture = null;
						}
						// Finds the selected slot by that slot child's name, so slot children must
						// be named with their shape ids; on a match, the texture cleared above is
						// set again.
						if (maxEquipment > tmp && accessary.shape_id == _accesaryTexture.GetChild(int.Parse(shapeId) - 1).name)
						{
							_accesaryTexture.GetChild(int.Parse(shapeId) - 1).GetChild(0).name = accessary.user_accessory_id;
							int type = 362;
							var tex = Helper.ContentsHandler.UnitTextueMaterial(accessary.accessory_id, type.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, accessary.image_id);
							_accesaryTexture.GetChild(int.Parse(shapeId) - 1).GetChild(0).GetComponent<UITexture>().mainTexture = tex;
						}
					// Totals build up in tmpApList across iterations, so the labels are rewritten
					// on each pass and hold the full sums only after the last accessory. With no
					// accessories, they keep the "0" set by ChildDataCleanInit.
					TotalAddParameter total_add = TotalSetParameter(accessary.param_list, tmpApList);
					if(_plusHp != null){
						_plusHp.GetComponent<UILabel>().text = total_add.plusHp;
					}
					if(_plusAtk != null){
						_plusAtk.GetComponent<UILabel>().text = total_add.plusAtk;
					}
					if(_plusDef != null){
						_plusDef.GetComponent<UILabel>().text = total_add.plusDef;
					}
					if(_plusSpd != null){
						_plusSpd.GetComponent<UILabel>().text = total_add.plusAgi;
					}
					if(_criDmg != null){
						_criDmg.GetComponent<UILabel>().text = total_add.plusCriDmg;
					}
					if(_cri != null){
						_cri.GetComponent<UILabel>().text = total_add.plusCri;
					}
				}

				if (_scrollViewPanel != null) {
					//データを格納
					foreach (var accessary in acisInfo) {
						// Collects only the types that equipped accessories carry, with no
						// duplicates; the string sort that follows puts "10" before "2".
						foreach (var data in accessary.add_effect_list) {
							if (Box.Contains (data.param_type_id) == false) {
								Box.Add (data.param_type_id);
							}
						}
					}

					//String値を予め、ソートを掛けておく
					Box.Sort ();

					foreach (var str in Box) {
						var add = new AddEffectInfo ();
						add.param_type_id = str;
						total_add_effect_list.Add (add);
					}
					int count = 0;
					//設定したスロット情報を格納
					foreach (var add_effect in total_add_effect_list) {
						foreach (var accessary in acisInfo)
						{
							foreach (var effect_list in accessary.add_effect_list) {
								if (add_effect.param_type_id == effect_list.param_type_id) {
									total_add_effect_list [count].param_name = effect_list.param_name;
									// Counts "1" and "4" from two accessories sum to 5, the value
									// used for the master lookup below.
									total_add_effect_list [count].add_effect_count += int.Parse (effect_list.add_effect_count);
								}
							}
						}

						//Effect_paramから検索
						Api.UserStatusEntity.MstEffectParam mep = SingletonMonoBehaviourFast<AccessaryModel>.Instance.MstEffectParamByParamTypeId (add_effect.param_type_id, add_effect.add_effect_count.ToString(), false);

						// A type with no master entry for its summed count gets no row at all.
						if (mep != null) {
							//追加効果一覧
							total_add_effect_list [count].param_cl_id = mep.param_cl_id;
							total_add_effect_list [count].total_add_effect = mep.total_add_effect;
							total_add_effect_list [count].param = mep.param;
							GameObject g =  Instantiate (Resources.Load ("Prefab/ScrollView/44_AddEffectPanel")) as GameObject;
							g.name = add_effect.param_type_id;
							Transform t = g.transform;
							t.parent = _addEffectParent;
							t.localScale = new Vector3 (1f, 1f, 1f);
							// Rows stack 25 units apart going down, so the third row created sits
							// at y = -50.
							t.localPosition = new Vector3 (0f, tmp2 * -25, 0f);

							g.transform.GetChild (0).GetComponent<UILabel>().text = add_effect.param_name;
							g.transform.GetChild (1).GetComponent<UILabel>().text = add_effect.param;
							g.transform.GetChild (2).GetComponent<UILabel>().text = add_effect.add_effect_count.ToString();
							tmp2++;
						}
						count++;
					}

					// Resets the drag position and springs the panel back to the origin, so the
					// new list shows from its start.
					_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount (0, 0, false);
					_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
					_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;
				}
			}
		}

		/// <summary>
		/// Clears and hides every existing row and sets each stat label to "0", so a stat stays at
		/// zero when no accessory adds to it.
		/// </summary>
		private void ChildDataCleanInit(){
			//前セット点情報をクリア
			for (int i = 0; i < _addEffectParent.childCount; i++) {
				_addEffectParent.GetChild(i).name = string.Empty;
				_addEffectParent.GetChild(i).gameObject.SetActive(false);
				_addEffectParent.GetChild(i).GetChild(0).GetComponent<UILabel>().text = string.Empty;
				_addEffectParent.GetChild(i).GetChild(1).GetComponent<UILabel>().text = string.Empty;
				_addEffectParent.GetChild(i).GetChild(2).GetComponent<UILabel>().text = string.Empty;
			}
			if(_plusHp != null){
				_plusHp.GetComponent<UILabel>().text = "0";
			}
			if(_plusAtk != null){
				_plusAtk.GetComponent<UILabel>().text = "0";
			}
			if(_plusDef != null){
				_plusDef.GetComponent<UILabel>().text = "0";
			}
			if(_plusSpd != null){
				_plusSpd.GetComponent<UILabel>().text = "0";
			}
			if (_cri != null) {
				_cri.GetComponent<UILabel> ().text = "0";
			}
			if(_criDmg != null){
				_criDmg.GetComponent<UILabel>().text = "0";
			}

			if(_cri != null){
				_cri.GetComponent<UILabel>().text = "0";
			}
		}

		/// <summary>
		/// Adds each param_value to the running total for its param_type_id, then returns the
		/// totals by key: "1" HP, "3" attack, "4" defense, "5" agility, "61" critical damage, "62"
		/// critical rate.
		/// </summary>
		private TotalAddParameter TotalSetParameter(List<Api.UserStatusEntity.AccesaryParamList> accessaryParamList, Dictionary<string, string> tmpApList){

			TotalAddParameter total = new TotalAddParameter ();
			foreach(var param in accessaryParamList){
				// The type id must be one of the six keys seeded in Init, because the dictionary
				// indexer throws KeyNotFoundException for any other id; a total of "10" plus a
				// value of "5" stores "15".
				tmpApList[param.param_type_id] = (int.Parse(tmpApList[param.param_type_id]) + int.Parse(param.param_value)).ToString();
			}
			if(tmpApList != null){
				foreach(var tmp in tmpApList){
					if (tmp.Key == "1") {
						total.plusHp = tmp.Value;
					} else if (tmp.Key == "3") {
						total.plusAtk = tmp.Value;
					} else if (tmp.Key == "4") {
						total.plusDef = tmp.Value;
					} else if (tmp.Key == "5") {
						total.plusAgi = tmp.Value;
					} else if (tmp.Key == "61") {
						total.plusCriDmg = tmp.Value;
					} else if (tmp.Key == "62") {
						total.plusCri = tmp.Value;
					}
				}
			}
			return total;
		}
	}
}
