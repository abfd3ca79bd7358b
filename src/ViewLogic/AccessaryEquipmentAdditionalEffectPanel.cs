/*
 * Shows which accessory sits in each slot and a table of the combined additional effects. Init
 * narrows the given accessories to the equipped ones, clears the effect rows, then sets the slot
 * icons. It then fills one pre-placed row for each effect type in the effect master data. A last
 * pass reads each row's per-slot labels back to compute its total, so those labels must be filled
 * before that pass. Slots and rows are reached by child index, so the scene hierarchy must match
 * that layout.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
	public class AccessaryEquipmentAdditionalEffectPanel : SingletonMonoBehaviourFast<AccessaryEquipmentAdditionalEffectPanel>
	{
		[SerializeField] Transform _accesaryTexture;
		[SerializeField] Transform _addEffectParent;

		/// <summary>
		/// Number of accessory slots; each effect row holds its per-slot count labels at child
		/// indices 1 through this value, and its total at child 6.
		/// </summary>
		int maxEquipment = 5;

		// 追加効果String
		private class AddEffectInfo{
			public int add_effect_count;
			public string param_type_id = "0";
			public string param_name = string.Empty;
			public string total_add_effect = "0";
			public string param_cl_id = "2";
			public string param = "0";
			/// <summary>
			/// Records which slots contributed to this effect type, so each slot's label in the row
			/// can be filled separately.
			/// </summary>
			public List<ShapeInfo> shape_list = new List<ShapeInfo>();
		}

		/// <summary>
		/// One slot's contribution to an effect type; the count stays a string because it is
		/// written straight into a label.
		/// </summary>
		private class ShapeInfo{

			public string shape_id;
			public string add_effect_count;

		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(List<Api.UserStatusEntity.AccessoryInfo> acInfo, string shapeId)
		{
			//装備しているアクセサリーのみに絞り込み
			var acisInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.EquipmentSetedAccesaries(acInfo);

			//パーティアイコンの各アクセサリー装着状況表示
			List<string> Box = new List<string>();
			List<AddEffectInfo> total_add_effect_list = new List<AddEffectInfo>();
			if (_accesaryTexture != null) {
				ChildDataCleanInit ();
				int tmp = 0;
				foreach (var accessary in acisInfo)
				{
						// Shows an icon only for a set accessory outside the selected shapeId;
						// shape_id is a 1-based slot number, so shape_id "3" maps to slot child 2.
						if (shapeId != accessary.shape_id && accessary.set_accessory_id == accessary.user_accessory_id) {
							int type = 362;
							var tex = Helper.ContentsHandler.UnitTextueMaterial (accessary.accessory_id, type.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, accessary.image_id);
							_accesaryTexture.GetChild (int.Parse (accessary.shape_id) - 1).GetChild (0).GetComponent<UITexture> ().mainTexture = tex;
						}else{
							_accesaryTexture.GetChild (int.Parse (accessary.shape_id) - 1).GetChild (0).GetComponent<UITexture> ().mainTexture = null;
						}
						// Finds the selected slot by that slot child's name, so slot children must
						// be named with their shape ids. On a match, the texture the branch above
						// cleared is set again, and the icon child takes the accessory's user id.
						if (maxEquipment > tmp && accessary.shape_id == _accesaryTexture.GetChild(int.Parse(shapeId) - 1).name)
						{
							_accesaryTexture.GetChild(int.Parse(shapeId) - 1).GetChild(0).name = accessary.user_accessory_id;
							int type = 362;
							var tex = Helper.ContentsHandler.UnitTextueMaterial(accessary.accessory_id,type.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, accessary.image_id);
							_accesaryTexture.GetChild(int.Parse(shapeId) - 1).GetChild(0).GetComponent<UITexture>().mainTexture = tex;
						}
				}

				if (_addEffectParent != null) {
					//データを格納
					foreach (var data in UserStatusViewManager.UserStatusLocalData.mst_effect_param) {
						if (Box.Contains (data.param_type_id) == false) {
							Box.Add (data.param_type_id);
						}
					}
					//String値を予め、ソートを掛けておく
					Box.Sort ();

					// The list was sorted as strings, so "10" comes before "2"; that order fixes
					// which row index each type occupies.
					foreach (var str in Box) {
						var add = new AddEffectInfo ();
						add.param_type_id = str;
						total_add_effect_list.Add (add);
					}
					// count indexes both this list and the pre-placed rows under _addEffectParent,
					// so there must be at least as many rows as distinct types.
					int count = 0;
					//設定したスロット情報を格納
					foreach (var add_effect in total_add_effect_list) {
						foreach (var accessary in acisInfo)
						{
							foreach (var effect_list in accessary.add_effect_list) {
								if (add_effect.param_type_id == effect_list.param_type_id) {
									total_add_effect_list [count].param_name = effect_list.param_name;
									// Sums the counts of every equipped accessory that carries
									// this type; counts "2" and "3" give 5, the value used for the
									// master lookup below.
									total_add_effect_list [count].add_effect_count += int.Parse (effect_list.add_effect_count);
									var tmp_shape = new ShapeInfo ();
									tmp_shape.shape_id = accessary.shape_id;
									tmp_shape.add_effect_count = effect_list.add_effect_count;
									total_add_effect_list [count].shape_list.Add (tmp_shape);
								}
							}
						}

						//Effect_paramから検索
						Api.UserStatusEntity.MstEffectParam mep = SingletonMonoBehaviourFast<AccessaryModel>.Instance.MstEffectParamByParamTypeId (add_effect.param_type_id, add_effect.add_effect_count.ToString(), false);

						if (mep != null) {
							//追加効果一覧
							total_add_effect_list [count].param_cl_id = mep.param_cl_id;
							total_add_effect_list [count].total_add_effect = mep.total_add_effect;
							total_add_effect_list [count].param = mep.param;

							_addEffectParent.GetChild(count).gameObject.SetActive(true);

							_addEffectParent.GetChild(count).name = add_effect.param_type_id;
							_addEffectParent.GetChild (count).GetChild(0).GetComponent<UILabel> ().text = add_effect.param_name + " " + add_effect.param;
							foreach (var shape_info in add_effect.shape_list) {
								// The child index equals the shape id, so slot 1's count goes to
								// child 1, while child 0 holds the name and parameter.
								_addEffectParent.GetChild (count).GetChild(int.Parse(shape_info.shape_id)).GetComponent<UILabel> ().text = shape_info.add_effect_count;
							}

						} else {
							//上限が一致したら、最大値を表示
							mep = SingletonMonoBehaviourFast<AccessaryModel>.Instance.MstEffectParamByParamTypeId (add_effect.param_type_id, "5", false);

							// With no entry for the summed count, the entry found with "5"
							// supplies the name and parameter, since param_name stays empty when
							// no equipped accessory has this type.
							_addEffectParent.GetChild(count).gameObject.SetActive(true);
							_addEffectParent.GetChild(count).name = mep.param_type_id;
							_addEffectParent.GetChild (count).GetChild(0).GetComponent<UILabel> ().text = mep.param_name + " " + mep.param;
							foreach (var shape_info in add_effect.shape_list) {
								_addEffectParent.GetChild (count).GetChild(int.Parse(shape_info.shape_id)).GetComponent<UILabel> ().text = shape_info.add_effect_count;
							}

						}

						count++;
					}
				}

				// Totals each visible row from its slot labels, skipping "0" and empty ones:
				// labels "2", "", "3", "0", "" give 5, written to child 6.
				for (int i = 0; i < _addEffectParent.childCount; i++) {
					if (_addEffectParent.GetChild (i).gameObject.activeSelf) {
						int wk = 0;
						for (int j = 1; j <= maxEquipment; j++) {
							if (_addEffectParent.GetChild (i).GetChild (j).GetComponent<UILabel> ().text != "0" && _addEffectParent.GetChild (i).GetChild (j).GetComponent<UILabel> ().text != string.Empty) {
								wk += int.Parse (_addEffectParent.GetChild (i).GetChild (j).GetComponent<UILabel> ().text);
							}
						}
						_addEffectParent.GetChild (i).GetChild (6).GetComponent<UILabel> ().text = wk.ToString ();
						// The total is gray while it is below the type's minimum from the model,
						// and white otherwise.
						if (SingletonMonoBehaviourFast<AccessaryModel>.Instance.GetMstMinByParamTypeId (_addEffectParent.GetChild (i).name) > wk) {
							_addEffectParent.GetChild (i).GetChild (6).GetComponent<UILabel> ().color = Color.gray;
						}else {
							_addEffectParent.GetChild (i).GetChild (6).GetComponent<UILabel> ().color = Color.white;
						}
					}
				}
			}
		}

		/// <summary>
		/// Empties slot labels 1 through maxEquipment and hides every row, so rows that Init does
		/// not refill stay hidden and stale counts never reach the totals.
		/// </summary>
		private void ChildDataCleanInit(){
			//前セット点情報をクリア
			for (int i = 0; i < _addEffectParent.childCount; i++) {
				for (int j = 1; j <= maxEquipment; j++) {
					_addEffectParent.GetChild(i).GetChild(j).GetComponent<UILabel> ().text = string.Empty;
				}
				_addEffectParent.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
