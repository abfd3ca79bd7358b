/*
 * Shows a required material's icon, the needed count and the owned count, and greys the owned
 * count when isGrey is true.
 */
using System.Collections.Generic;
using Api;
using UnityEngine;
using Helper;

namespace ViewLogic
{
	public class MaterialPanelView : MonoBehaviour
	{
		[SerializeField]
		GameObject _materialTexture;

		[SerializeField]
		UILabel _needNumber;
		
		[SerializeField]
		UILabel _StockNumber;
		
		public void Init(MaterialListEntity.MaterialList materialList,List<ContentsEntity.Contents>contentsList , bool isGrey = false)
		{
			int eventMaterial = 363;
			
			Texture2D materialTex = ContentsHandler.UnitTextueMaterial( materialList.material_id , eventMaterial.ToString(), contentsList , 40 , 40 );
			//テクスチャ変更、マテリアルの種類判断
			if(materialTex != null){
				// Unlike MaterialIcon, a null texture here leaves the previous texture in place.
				_materialTexture.GetComponent<UITexture>().mainTexture = materialTex;
			}
			
			//オンのときのみ
			if( _needNumber )
			{
				// Both labels are optional; Unity's null check skips a missing one.
				_needNumber.text = materialList.need_count;
			}

			//オンのときのみ
			if( _StockNumber )
			{
				_StockNumber.text = materialList.material_count;
				
				//持ち数不足はグレーアウトで表示する必要あり
				if( isGrey == true ){
					_StockNumber.color = Color.gray;
				}
				else{
					_StockNumber.color = Color.white;
				}
			}
		}
	}
}
