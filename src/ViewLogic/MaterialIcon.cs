/*
 * Shows one material's icon and count. Init releases the previous texture, loads a 40 by 40 icon
 * through ContentsHandler.UnitTextueMaterial and writes GetCount to the label.
 */
using Api;
using Helper;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
	public class MaterialIcon : MonoBehaviour
	{
		[SerializeField] 
		UITexture _iconTexture;

		[SerializeField] 
		UILabel _GetNum;
		
		public void Init(string id, string GetCount , List<ContentsEntity.Contents>contentsList )
		{
			if( _iconTexture != null ){
				// Destroying the old texture assumes this icon owns it; a texture shared with
				// other UI would be destroyed too.
				Object.Destroy( _iconTexture.mainTexture );
			}
			
			//マテリアル画像の初期化
			Texture2D materialIcon = ContentsHandler.UnitTextueMaterial(id , "363" , contentsList , 40 , 40 );
			
			//ないときは消す
			if( materialIcon != null ){
				_iconTexture.mainTexture = materialIcon;
			}
			else{
				_iconTexture.mainTexture = null;
			}
			
			_GetNum.text = GetCount ;
		}
	}
}
