/*
 * Drives one gacha result card by loading textures through
 * Helper.ContentsHandler.UnitTextueMaterial into a detail image, a material icon and, for units, a
 * second unit-material icon. GachaResultListView creates the card and calls SetBackground, then
 * calls one CreateImageSetting overload for the first face. On the Next screen it calls
 * CreatNextInit on every card, then CreatNextSetting rebuilds each card as a flipped weapon face.
 * The On* handlers report card progress to the GachaResultListView singleton, which advances its
 * reveal, flash and rotation sequences.
 */
using System.Collections.Generic;
using UnityEngine;
using static Api.GachaEntity;
using static Api.GachaPullEntity;


public class GachaResultPanel : MonoBehaviour {

	//背景を表示
	[SerializeField]
	private GameObject _background;

	//表側の画像
	[SerializeField]
	private GameObject _textureDetail;

	//2枚目を開けた時のSoul
	[SerializeField]
	private GameObject _soul;

	//2枚目の画像(unition....武器情報などなど)
	[SerializeField]
	private GameObject _materialIcon;

	//2枚目に合成するユニットのマーク
	[SerializeField]
	private GameObject _unitMaterialIcon;


	//unitの時の表示
	public void CreateImageSetting(UnitList unit, List<Api.ContentsEntity.Contents> contentsList){

        // The deck image is requested at 138 by 80, with a file name built from image_id plus
        // "_deck.png".
        Texture2D unitData = Helper.ContentsHandler.UnitTextueMaterial(unit.unit_id, 372.ToString(), contentsList, 138, 80, 0, unit.image_id + "_deck.png");
		_textureDetail.GetComponent<UITexture>().mainTexture = unitData;

		// A null or "0" material_id skips both icons, so the material icon keeps whatever texture
		// it already holds.
		if(unit.material_id != null && unit.material_id != "0"){
            Texture2D materialData = Helper.ContentsHandler.UnitTextueMaterial(unit.material_id, 363.ToString(), contentsList, 40, 40, 0, string.Empty);
            _materialIcon.GetComponent<UITexture>().mainTexture = materialData;

			// The unit-material icon is checked only inside the material branch, so a unit with a
			// unit_material_id but no material_id shows neither icon.
			if(unit.unit_material_id != null && unit.unit_material_id != "0"){
				Texture2D unitMaterialData = Helper.ContentsHandler.UnitTextueMaterial(unit.unit_material_id, 363.ToString(), contentsList, 40, 40, 0, string.Empty);
				_unitMaterialIcon.GetComponent<UITexture>().mainTexture = unitMaterialData;

				// With two icons they are pulled apart, material to (-8,-3) and unit material to
				// (8,6); with one icon the material icon keeps its prefab position.
				_materialIcon.transform.localPosition = new Vector3(-8,-3,0);
				_unitMaterialIcon.transform.localPosition = new Vector3(8,6,0);

				_unitMaterialIcon.SetActive(true);
			}

		}
	}


	//weaponの時
	public void CreateImageSetting(WeaponList weapon, List<Api.ContentsEntity.Contents> contentsList){
        Texture2D weaponData = Helper.ContentsHandler.UnitTextueMaterial(weapon.weapon_id, 361.ToString(), contentsList, 170, 170, 0, "L");
		UITexture texture = _textureDetail.GetComponent<UITexture>();

		texture.mainTexture = weaponData;
		// Height is copied from width so the weapon image stays square whatever height the prefab
		// gives it.
		texture.height = texture.width;

		if(weapon.material_id != null && weapon.material_id != "0"){
            Texture2D materialData = Helper.ContentsHandler.UnitTextueMaterial(weapon.material_id, 363.ToString(), contentsList, 40, 40, 0, string.Empty);
            _materialIcon.GetComponent<UITexture>().mainTexture = materialData;
		}

		
	}

	//Next画面に移動するときに呼ばれる
	//タップできるようにしたり画像削除などの見えないところを削除する。
	public void CreatNextInit(){
		// Hides and clears what the first face used so the card is blank while it turns; the
		// background and the material icon object stay active.
		_textureDetail.SetActive(false);

		_unitMaterialIcon.SetActive(false);
		_soul.SetActive(false);

		_textureDetail.GetComponent<UITexture>().mainTexture = null;
		_materialIcon.GetComponent<UITexture>().mainTexture = null;

		// Indexes 0 and 1 need at least two TweenScale components on the material icon, or these
		// lines throw.
		_materialIcon.GetComponents<TweenScale>()[0].enabled = false;
		_materialIcon.GetComponents<TweenScale>()[1].enabled = false;
	}



	//ウエポン表示Next画面表示する。
	//weaponの時
	public void CreatNextSetting(WeaponList weapon, List<Api.ContentsEntity.Contents> contentsList){

		//1枚目を裏返しにしておく
		_background.transform.localRotation = new Quaternion(_background.transform.localRotation.x,
		                                                     180,
		                                                     _background.transform.localRotation.z,
		                                                     _background.transform.localRotation.w);

		// Same load as the weapon first face; the background above and the detail image below both
		// get 180 written into the y component of their rotation quaternion, keeping x, z and w.
		Texture2D weaponData = Helper.ContentsHandler.UnitTextueMaterial(weapon.weapon_id, 361.ToString(), contentsList, 170, 170, 0, "L");
		UITexture texture = _textureDetail.GetComponent<UITexture>();

		texture.mainTexture = weaponData;
		texture.height = texture.width;

		_textureDetail.transform.localRotation = new Quaternion(_textureDetail.transform.localRotation.x,
		                                                     180,
		                                                     _textureDetail.transform.localRotation.z,
		                                                     _textureDetail.transform.localRotation.w);
		_textureDetail.SetActive(true);


		if(weapon.material_id != null && weapon.material_id != "0"){
            Texture2D materialData = Helper.ContentsHandler.UnitTextueMaterial(weapon.material_id, 363.ToString(), contentsList, 40, 40, 0, string.Empty);
            _materialIcon.GetComponent<UITexture>().mainTexture = materialData;

			//表示位置を変える。
			_materialIcon.transform.localPosition = new Vector3(0,0,0);

			_soul.transform.localRotation = new Quaternion(_soul.transform.localRotation.x,
			                                                        180,
			                                                        _soul.transform.localRotation.z,
			                                                        _soul.transform.localRotation.w);

			// The soul gets the same y rotation value as the background and detail before it is
			// activated.
			_soul.SetActive(true);

			//回転させた時にやらないように
			_materialIcon.GetComponents<TweenScale>()[0].enabled = false;
			_materialIcon.GetComponents<TweenScale>()[1].enabled = false;
		}
	}

	//背景のスプライトを設定
	public void SetBackground(string spriteName){
		// GachaResultListView passes "result_jacket_" followed by the result's rarity.
		_background.GetComponent<UISprite>().spriteName = spriteName;
	}

	public void OnActiveCount(){
		// Lets the list view set up the next card, or start flashing once every card is revealed.
		SingletonMonoBehaviourFast<ViewLogic.GachaResultListView>.Instance.AddActiveCount();
	}

	public void OnFlashCount(){
		// Advances the list view to flash the next card or open its new-result detail.
		SingletonMonoBehaviourFast<ViewLogic.GachaResultListView>.Instance.AddFlashCount();
	}

	public void OnFlashSound(){
		CriSoundEffectManager.seGachaPlayCue(9304);
	}

	/// <summary>
	/// Does nothing, so no sound plays through this handler.
	/// </summary>
	public void OnNewSound(){
	}

	public void OnRotationCount(){
		// The list view rebuilds cards in list order, so the card rebuilt is the next one in
		// sequence, not necessarily this card.
		SingletonMonoBehaviourFast<ViewLogic.GachaResultListView>.Instance.CreatNextSetting();
	}

}
