/*
 * Sets up one required-material icon: it loads the icon texture from the cached contents list and
 * fills the optional need and stock labels.
 */
using Api;
using UnityEngine;
using Helper;

namespace ViewLogic
{
	public class DomesticAffairsMaterialPanel : MonoBehaviour
	{
		[SerializeField] private UILabel _needNumber = null;
		[SerializeField] private UILabel _StockNumber = null;


		public void Init(MaterialListEntity.MaterialList materialList)
		{
			int CONTENS_MATERIAL_ID = 363;
			Texture2D tex = ContentsHandler.UnitTextueMaterial(materialList.material_id , CONTENS_MATERIAL_ID.ToString(), DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list,40,40,0,"");
			// Without a texture, the prefab keeps its current one.
			if(tex != null)
			{
				gameObject.GetComponent<UITexture>().mainTexture = tex;
			}
			if(_needNumber)
			{

				// A need_count of "5" is shown as "x5".
				_needNumber.text = "x" + materialList.need_count;
			}
			if(_StockNumber)
			{

				_StockNumber.text = materialList.material_count;
			}

		}
	}
}
