/*
 * Fills the gacha result panel from one pull response. Init first sets up or hides the repeat
 * button. It then copies unit stats, icons and any obtained materials into the unit section, and
 * does the same for the weapon section. A section whose list is empty is hidden, and when only one
 * section has entries it is moved to y 50. Each loop overwrites the same labels and textures, so
 * with several entries the last one is what stays shown.
 */
using UnityEngine;
using ViewLogic;
using Extention;
using Api;

namespace ViewLogic
{
		public class GachaResultView : SingletonMonoBehaviourFast<GachaResultView>
		{
				[SerializeField]
				private GameObject _moreButton;
				[SerializeField]
				private GameObject _charactorInfo;

				[SerializeField]
				private UILabel
						_unitName,
						_unitHp,
						_unitSp,
						_unitAtk,
						_unitDef,
						_unitAgi,
						_unitCost,
						_skillName,
						_unitSoulName,
						_unitMaterialName,
						_weaponName,
						_weaponHp,
						_weaponSp,
						_weaponAtk,
						_weaponDef,
						_weaponAgi,
						_weaponSoulName;
				[SerializeField]
				private UITexture
						_unitIcon,
						_unitSoulIcon,
						_unitMaterialIcon,
						_unitMiniIcon,		
						_weaponIcon,
						_weaponSoulIcon,
						_weaponMiniIcon;
				[SerializeField]
				private UISprite _unitType;
				[SerializeField]
				private GameObject
						_unitSoul,
						_unitSoulBg,
						_unitSoulArrow,
						_weaponInfo,
						_weaponSoul;
	
				/// <summary>
				/// Set to the unit_id of each listed unit in turn, so after Init it holds the last
				/// one.
				/// </summary>
				private string _unitId;

				public void Init (Api.GachaPullEntity.GachaPull gachaResData)
				{
				
						// Only the string "1" shows the repeat button; any other value, including
						// null, hides it.
						if (gachaResData.more_button == "1") {
								string gacha_type = string.Empty;
								// The texture key comes from button_name when present. Otherwise
								// it defaults to "gacha_button" and is narrowed by gacha_type_id:
								// "1" with event_flag "1" gives "event_button", "2" gives
								// "unit_button" and "3" gives "weapon_button".
								foreach (var gacha_info in gachaResData.gacha_info) {
										if (gacha_info.button_name != null) {
												gacha_type = gacha_info.button_name;
										} else {
												gacha_type = "gacha_button";
											
												if (gacha_info.gacha_type_id == 1.ToString () && gacha_info.event_flag == "1") {
														gacha_type = "event_button";
												} else if (gacha_info.gacha_type_id == 2.ToString ()) {
														gacha_type = "unit_button";
												} else if (gacha_info.gacha_type_id == 3.ToString ()) {
														gacha_type = "weapon_button";
												}
										}
									
										Debug.Log (gacha_type);
									
										UITexture _moreButtonTexture = _moreButton.GetComponent<UITexture> ();
										Texture2D tex = Helper.ContentsHandler.UnitTextueMaterial (gacha_type, 341.ToString (), gachaResData.contents_list, 0, 0, 0, "");
										// When no texture is found, the button keeps its previous
										// texture and size. Otherwise button_size sets both the
										// texture width and the collider width; for example, "200"
										// gives a 200 by 50 collider.
										if (tex != null) {
												_moreButtonTexture.mainTexture = tex;
												if (gachaResData.button_size != null) {
														_moreButton.GetComponent<UITexture> ().width = int.Parse (gachaResData.button_size);
														_moreButton.GetComponent<BoxCollider2D> ().size = new Vector2 (int.Parse (gachaResData.button_size), 50);
												}
										}
								}
								_moreButton.SetActive (true);
						} else {
								_moreButton.SetActive (false);
						}

						if (gachaResData.unit_list.Count != 0) {
								foreach (var unit_list in gachaResData.unit_list) {
										_unitId = unit_list.unit_id;
										_unitName.text = unit_list.unit_name;
										// The element sprite is named from the style and attribute
										// ids, so style 2 with attribute 3 selects "Elements_2_3".
										_unitType.spriteName = "Elements_" + unit_list.style_type_id + "_" + unit_list.attribute_id;
										_unitHp.text = unit_list.unit_hp;
										_unitSp.text = unit_list.unit_sp;
										_unitAtk.text = unit_list.unit_atk;
										_unitDef.text = unit_list.unit_def;
										_unitAgi.text = unit_list.unit_agi;
										_unitCost.text = unit_list.cost;
										_skillName.text = unit_list.leader_skill_name;
									
										Texture2D tex = Helper.ContentsHandler.UnitTextueMaterial (unit_list.unit_id, 372.ToString (), gachaResData.contents_list, 80, 138, 0, unit_list.image_id + "_deck.png");
										_unitIcon.mainTexture = tex;
									
										// A material_id of null or "0" means no material was
										// obtained, and the soul block keeps whatever active state
										// it already had.
										if (unit_list.material_id != null && unit_list.material_id != "0") {
												_unitSoul.SetActive (true);
										
												Texture2D minitex = Helper.ContentsHandler.UnitTextueMaterial (unit_list.unit_id, 371.ToString (), gachaResData.contents_list, 60, 60, 0, unit_list.image_id);
												_unitMiniIcon.mainTexture = minitex;
											
												Texture2D soul_tex = Helper.ContentsHandler.UnitTextueMaterial (unit_list.material_id, 363.ToString (), gachaResData.contents_list, 40, 40, 0, "");
												_unitSoulIcon.mainTexture = soul_tex;
										
												if (unit_list.material_name != null && unit_list.material_name != string.Empty) {
														// The soul name label is left unchanged when
														// material_name is null or empty.
														_unitSoulName.text = unit_list.material_name + "を\n取得しました";
												}
											
												//所得アイテムが増えた場合の対応
												_unitSoulBg.GetComponent<UISprite> ().height = 40;
												// The single-material layout is applied first: a 40
												// high background, the mini icon at y -6, the arrow
												// at y -7 and the second material row hidden. The
												// branch below replaces this layout when a second
												// material exists.
												_unitMiniIcon.transform.localPosition = new Vector3 (_unitMiniIcon.transform.localPosition.x, -6, _unitMiniIcon.transform.localPosition.z);
												_unitSoulArrow.transform.localPosition = new Vector3 (_unitSoulArrow.transform.localPosition.x, -7, _unitSoulArrow.transform.localPosition.z);
												_unitSoul.transform.localPosition = new Vector3 (0, 0, 0);
												_unitMaterialIcon.gameObject.SetActive (false);
												_unitMaterialName.gameObject.SetActive (false);
										
												// A second material doubles the background height to
												// 80 and lowers the mini icon and arrow by 20. It
												// also raises the soul block by 20 and then shows
												// the second row.
												if (unit_list.unit_material_id != null && unit_list.unit_material_id != "0") {
														Texture2D unit_material_tex = Helper.ContentsHandler.UnitTextueMaterial (unit_list.unit_material_id, 363.ToString (), gachaResData.contents_list, 40, 40, 0, "");
														_unitMaterialIcon.mainTexture = unit_material_tex;
														_unitMaterialName.text = unit_list.unit_material_name + "を\n取得しました";
													
														//所得アイテムが増えた場合の対応
														_unitSoulBg.GetComponent<UISprite> ().height = 80;
														_unitMiniIcon.transform.localPosition = new Vector3 (_unitMiniIcon.transform.localPosition.x, -26, _unitMiniIcon.transform.localPosition.z);
														_unitSoulArrow.transform.localPosition = new Vector3 (_unitSoulArrow.transform.localPosition.x, -27, _unitSoulArrow.transform.localPosition.z);
														_unitSoul.transform.localPosition = new Vector3 (0, 20, 0);
														_unitMaterialIcon.gameObject.SetActive (true);
														_unitMaterialName.gameObject.SetActive (true);
												}
										}
								}

								if (gachaResData.weapon_list.Count == 0) {
										_charactorInfo.transform.localPosition = new Vector3 (_charactorInfo.transform.localPosition.x, 50, _charactorInfo.transform.localPosition.z);
								}
						} else {
								_charactorInfo.SetActive (false);
						}
						// The weapon section mirrors the unit section but has only one material
						// slot.
						if (gachaResData.weapon_list.Count != 0) {
								foreach (var weapon_list in gachaResData.weapon_list) {
										_weaponName.text = weapon_list.weapon_name;
										_weaponHp.text = weapon_list.weapon_hp;
										_weaponSp.text = weapon_list.weapon_sp;
										_weaponAtk.text = weapon_list.weapon_atk;
										_weaponDef.text = weapon_list.weapon_def;
										_weaponAgi.text = weapon_list.weapon_agi;
									
										// The weapon texture is requested at 170 by 170 and reused
										// below as the mini icon, so no separate mini texture is
										// loaded.
										Texture2D tex = Helper.ContentsHandler.UnitTextueMaterial (weapon_list.weapon_id, 361.ToString (), gachaResData.contents_list, 170, 170, 0, "S");
										_weaponIcon.mainTexture = tex;

										if (weapon_list.material_id != null && weapon_list.material_id != "0") {
												_weaponSoul.SetActive (true);
										
												_weaponMiniIcon.mainTexture = tex;
											
												Texture2D soul_tex = Helper.ContentsHandler.UnitTextueMaterial (weapon_list.material_id, 363.ToString (), gachaResData.contents_list, 40, 40, 0, "");
												_weaponSoulIcon.mainTexture = soul_tex;
										
												if (weapon_list.material_name != null && weapon_list.material_name != string.Empty) {
														_weaponSoulName.text = weapon_list.material_name + "を\n取得しました";
												}
										}
								}
								if (gachaResData.unit_list.Count == 0) {
										_weaponInfo.transform.localPosition = new Vector3 (_weaponInfo.transform.localPosition.x, 50, _weaponInfo.transform.localPosition.z);
								}
						} else {
								_weaponInfo.SetActive (false);
						}
				}

		}
}
