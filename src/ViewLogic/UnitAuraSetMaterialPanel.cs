/*
 * Represents one slot that holds at most one chosen aura material. SetData fills the slot only
 * while setMaterial is false, so further calls are ignored until Init clears it.
 * GetSetMaterialInfo copies the slot's contents out, and clicking a filled slot asks
 * UnitAuraConfirmView to take the material back. The material id is stored as the slot object's
 * name.
 */
using UnityEngine;
using Helper;
using ViewLogic;

namespace ViewLogic
{
	public class UnitAuraSetMaterialPanel : MonoBehaviour
	{
		public bool setMaterial;

		#region SerializeField
		/// <summary>
		/// オブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _materialObj;
		/// <summary>
		/// なしの文字
		/// </summary>
		[SerializeField]
		private GameObject _noLabel;
		/// <summary>
		/// マテリアル画像
		/// </summary>
		[SerializeField]
		private GameObject _material;
		/// <summary>
		/// 経験値
		/// </summary>
		[SerializeField]
		private GameObject _exp;
		#endregion

		/// <summary>
		/// The GameObject given to SetData, returned through GetSetMaterialInfo and passed back on
		/// UnSetMaterial.
		/// </summary>
		private GameObject _selectMaterial;
		public string MaterialId
		{
			get { return _materialObj.name; }
		}
		private Texture2D _icon;	//テクスチャ保存用
		public int ExpInt
		{
			// After Init the label is empty, so this throws FormatException until SetData sets an
			// exp value.
			get { return int.Parse(_exp.GetComponent<UILabel>().text); }
		}

		public void Init()
		{
			// "material" is the id MaterialId reports for an empty slot.
			_materialObj.name = "material";
			_materialObj.GetComponent<UISprite>().spriteName = "auramaterial_blank";
			_material.GetComponent<UITexture>().mainTexture = null;
			_exp.GetComponent<UILabel>().text = string.Empty;
			_selectMaterial = null;
			_icon = null;
			_noLabel.SetActive(true);
			setMaterial = false;
		}

		public class SetMaterialInfo
		{
			public GameObject selectMaterial;
			public string materialId;
			public string exp;
			public Texture2D icon;
		}

		public SetMaterialInfo GetSetMaterialInfo()
		{
			SetMaterialInfo setMaterialInfo = new SetMaterialInfo();
			setMaterialInfo.selectMaterial = _selectMaterial;
			setMaterialInfo.materialId = _materialObj.name;
			setMaterialInfo.exp = _exp.GetComponent<UILabel>().text;
			setMaterialInfo.icon = _icon;
			return setMaterialInfo;
		}

		public void SetData(GameObject selectMaterial, string materialId, string exp, Texture2D icon)
		{
			if (setMaterial == false)
			{
				setMaterial = true;
				_noLabel.SetActive(false);
				_materialObj.name = materialId;
				_materialObj.GetComponent<UISprite>().spriteName = "auramaterial_set";
				_material.GetComponent<UITexture>().mainTexture = icon;
				_exp.GetComponent<UILabel>().text = exp;
				_selectMaterial = selectMaterial;
				_icon = icon;
			}
		}

		private void OnClick()
		{
			if (setMaterial == true)
			{
				CriSoundManager.sePlayCue(9105);
				SingletonMonoBehaviourFast<UnitAuraConfirmView>.Instance.UnSetMaterial(_selectMaterial, _materialObj.name, _exp.GetComponent<UILabel>().text, _noLabel.name);
			}
		}
	}
}
