/*
 * Fills one aura entry with its name, description, rank badge, aura icon, and the icon and count
 * of its first soul material, then stores the data in myAuraListdata. The aura icon and rank badge
 * are tinted gray unless eq_flag is "1".
 */
using System;
using UnityEngine;
using ViewLogic;

namespace ViewLogic
{
	public class BattleResultChangeAuraToSoulPanel : MonoBehaviour 
	{
		[SerializeField]
		private UILabel _GetObjectName;
		[SerializeField]
		private UILabel _description;
		[SerializeField]
		private GameObject _rankSprite;
		[SerializeField]
		private UITexture _objectAuraIconTexture;
		[SerializeField]
		private UITexture _objectSoulIconTexture;
		[SerializeField]
		private UILabel _soulCount;
		private bool _disableEquipment;//装備できない
		public Api.AuraEntity.AuraInfo myAuraListdata;
		public Api.AuraEntity.AuraInfo myEquipmentdata;
		// Use this for initialization
		public void Init (Api.AuraEntity.AuraInfo data) {
			_GetObjectName.text = data.aura_name;
			_description.text = data.description;
			int id;
			// rank is parsed as an int. A null rank, or a value outside the four AURA_RARITY
			// cases, hides the badge. Each known rank sets its own sprite size, for example 26x18
			// for rank 1 and 38x18 for rank 4.
			if(data.rank!=null)
			{id = int.Parse(data.rank);
				switch(id)
				{
				case (int)AURA_RARITY.RANK_1_AURA:
					_rankSprite.GetComponent<UISprite>().spriteName = "rank1";
					_rankSprite.GetComponent<UISprite>().width = 26;
					_rankSprite.GetComponent<UISprite>().height = 18;
					break;
				case (int)AURA_RARITY.RANK_2_AURA:
					_rankSprite.GetComponent<UISprite>().spriteName = "rank2";
					_rankSprite.GetComponent<UISprite>().width = 26;
					_rankSprite.GetComponent<UISprite>().height = 18;
					break;
				case (int)AURA_RARITY.RANK_3_AURA:
					_rankSprite.GetComponent<UISprite>().spriteName = "rank3";
					_rankSprite.GetComponent<UISprite>().width = 29;
					_rankSprite.GetComponent<UISprite>().height = 18;
					break;
				case (int)AURA_RARITY.RANK_4_AURA:
					_rankSprite.GetComponent<UISprite>().spriteName = "rank4";
					_rankSprite.GetComponent<UISprite>().width = 38;
					_rankSprite.GetComponent<UISprite>().height = 18;
					break;
				default:
					_rankSprite.SetActive(false);
					break;
				}
			}else{
				_rankSprite.SetActive(false);
			}

			Texture2D iconTexture2D = null;

			// When image_id is "0", no texture is loaded and child 0 of the icon is activated
			// instead.
			if (data.image_id != "0") {
				string id2 = data.image_id;
				id = 364;
				//アイコン変更
				iconTexture2D = Helper.ContentsHandler.UnitTextueMaterial (id2, id.ToString (), Api.QuestDungeonEndApplication._localData.contents_list,40,40,(int)ImageModelType.UnitButton, String.Empty);
				_objectAuraIconTexture.mainTexture = iconTexture2D;
				
			} else {
				_objectAuraIconTexture.transform.GetChild(0).gameObject.SetActive(true);
			}
			// Only eq_flag "1" keeps the icon and badge white, and any other value, including
			// null, tints them gray.
			if(data.eq_flag != "1"){
				_disableEquipment = true;
				_objectAuraIconTexture.color = Color.gray;
				_rankSprite.GetComponent<UISprite>().color = Color.gray;
			}else{
				_disableEquipment = true;
				_objectAuraIconTexture.color = Color.white;
				_rankSprite.GetComponent<UISprite>().color = Color.white;
			}
			//SOUL IMAGE
			Texture2D soulIconTexture2D = null;
			// Only material_list[0] is shown, so the list needs at least one entry. The count is
			// written as "x" plus the raw string even when it is "1", whereas
			// BattleResultAuraIconPanel hides counts of 1 or less.
			soulIconTexture2D = Helper.ContentsHandler.UnitTextueMaterial (data.material_list[0].material_id, ((int)Helper.ContentsHandler.CONTENTS_TYPE.MATERIAL_IMAGE_FILENAME).ToString(), Api.QuestDungeonEndApplication._localData.contents_list,40,40,(int)ImageModelType.UnitButton, String.Empty);
			_objectSoulIconTexture.mainTexture = soulIconTexture2D;
			_soulCount.text = "x"+data.material_list[0].material_count;
			myAuraListdata = data;
		}
	}
}
