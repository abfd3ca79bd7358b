/*
 * Shows one kind of aura material with its remaining count and exp value, and moves single pieces
 * into UnitAuraConfirmView. Init loads and caches the icon. OnClick offers one piece and lowers
 * the count only when the confirm view accepts it, while SetMaterial adds one back and restores
 * the normal colour. The count lives only in the label text, which both handlers parse.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using ViewLogic;

namespace ViewLogic
{
	public class UnitAuraMaterialListPanel : MonoBehaviour
	{
		#region SerializeField
		/// <summary>
		/// オブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _materialObj;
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
		/// <summary>
		/// マテリアル枚数
		/// </summary>
		[SerializeField]
		private GameObject _materialCount;
		#endregion

		private Texture2D _icon;

		public GameObject MaterialObj
		{
			get { return _materialObj; }
		}

		public void Init(string materialId, string materialCount, string exp, List<Api.ContentsEntity.Contents> contentsList)
		{
			_material.name = materialId;
			// Cleared first, so a failed texture lookup shows no earlier image, though _icon keeps
			// its previous value.
			_material.GetComponent<UITexture>().mainTexture = null;
			_materialCount.GetComponent<UILabel>().text = materialCount;
			_exp.GetComponent<UILabel>().text = exp;

			int type;
			type = 363;

			Texture2D texture = ContentsHandler.UnitTextueMaterial(materialId, type.ToString(), contentsList, 40, 40);
			if (texture != null)
			{
				_icon = texture;
				_material.GetComponent<UITexture>().mainTexture = texture;
			}
		}

		/// <summary>
		/// マテリアルセット時
		/// </summary>
		public void SetMaterial()
		{
			_material.GetComponent<UITexture>().color = Color.white;
			int count = int.Parse(_materialCount.GetComponent<UILabel>().text);
			_materialCount.GetComponent<UILabel>().text = (count + 1).ToString();
		}

		private void OnClick()
		{
			int count = int.Parse(_materialCount.GetComponent<UILabel>().text);
			// Same as count > 0. For example, with count 1 an accepted piece drops the label to 0
			// and greys the image.
			if (count > (0 + 1) - 1)
			{
				bool result = SingletonMonoBehaviourFast<UnitAuraConfirmView>.Instance.SetMaterial(_materialObj, _material.name, _exp.GetComponent<UILabel>().text, _icon);
				if (result == true)
				{
					_materialCount.GetComponent<UILabel>().text = (count - 1).ToString();
					if (count - 1 == 0)
					{
						_material.GetComponent<UITexture>().color = Color.grey;
					}
				}
			}
		}
	}
}
