/*
 * Fills one reward panel on the result screen with name, description and icon. There are two Init
 * overloads: one takes quest-dungeon-end rewards and one takes story-board rewards. Each passes
 * the contents list from its own local data into ItemTexture, which picks how to load the icon by
 * reward type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{  
	public class BattleResultGetItemPanel : MonoBehaviour 
	{
		[ SerializeField ]
		private UILabel _GetObjectName = null;
		[ SerializeField ]
		private UILabel _description = null;
		[ SerializeField ]
		private UITexture _objectTexture = null;
		
		/// <summary>
		/// 報酬を受け取る処理
		/// </summary>
		public void Init( Api.QuestDungeonEndEntity.RewardList rewardData )
		{
			_GetObjectName.text		  = rewardData.item_name;		 // アイテム名の取得
			_description.text 	 	  = rewardData.title; 			 // アイテムの説明を設定
			// int.Parse throws if reward_type_id is not an integer string, after the labels are
			// already set.
			ItemTexture( int.Parse(rewardData.reward_type_id), rewardData.reward_value, Api.QuestDungeonEndApplication._localData.contents_list ); // アイテムテクスチャを貼り付ける
		}
		/// <summary>
		/// 報酬を受け取る処理
		/// </summary>
		public void Init( Api.StoryBoardEntity.RewardList rewardData )
		{
			_GetObjectName.text		  = rewardData.item_name;		 // アイテム名の取得
			_description.text 	 	  = rewardData.title; 			 // アイテムの説明を設定
			ItemTexture( int.Parse(rewardData.reward_type_id), rewardData.reward_value, ScenarioManager.StoryBoardLocalData.contents_list  ); // アイテムテクスチャを貼り付ける
		}
		
		/// <summary>
		/// テクスチャをロード
		/// </summary>
		private void ItemTexture( int rewardType, string rewardValue, List<Api.ContentsEntity.Contents> contentsList )
		{
			// Without the texture component only an error is logged; the labels set by Init
			// remain.
			if (_objectTexture != null)
			{
				Debug.Log( "rewardtype = " + rewardType ); 
				Debug.Log( "rewardValue = " + rewardValue ); 
				
				int type = 0;
				Texture2D _tex = null;
				switch( rewardType )
				{
				case 1:
					type = 363; 
					// Types 1 and 2 pass the reward type itself as the first argument, not
					// rewardValue.
					_tex = Helper.ContentsHandler.UnitTextueMaterial( rewardType.ToString(), type.ToString() , contentsList, 40, 40, 5, string.Empty);
					// Texture-building types assign the result at once, so it is in place when
					// ItemTexture returns.
					_objectTexture.mainTexture = _tex;
					break;
				case 2:	
					type = 363; 
					_tex = Helper.ContentsHandler.UnitTextueMaterial( rewardType.ToString(), type.ToString() , contentsList, 40, 40, 5, string.Empty);
					_objectTexture.mainTexture = _tex;
					break;
				case 3:
					type = 363; 
					_tex = Helper.ContentsHandler.UnitTextueMaterial( rewardValue, type.ToString() , contentsList, 40, 40, 5, string.Empty);
					_objectTexture.mainTexture = _tex;
					break;
				case 4:
					type = 371; 
					// Types 4 and 5 hand the texture's GameObject to the ContentDownloadEngine
					// found by tag, which loads the icon itself rather than returning a texture.
					GameObject.FindGameObjectWithTag("ContentDownloadEngine").GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet( rewardValue, type, contentsList,_objectTexture.gameObject, string.Empty );
					break;
				case 5:
					type = 361; 
					GameObject.FindGameObjectWithTag("ContentDownloadEngine").GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet( rewardValue, type, contentsList,_objectTexture.gameObject, "S" );
					break;
				case 6:
					type = 362; 
					// Types 6 to 8 also pass rewardValue as the last argument; an unlisted type
					// leaves the texture unchanged.
					_tex = Helper.ContentsHandler.UnitTextueMaterial( rewardValue, type.ToString() , contentsList, 40, 40, 5, rewardValue );
					_objectTexture.mainTexture = _tex;
					break;
				case 7:
					type = 363; 
					_tex = Helper.ContentsHandler.UnitTextueMaterial( rewardValue, type.ToString() , contentsList, 40, 40, 5, rewardValue );
					_objectTexture.mainTexture = _tex;
					break;
				case 8:
					type = 363; 
					_tex = Helper.ContentsHandler.UnitTextueMaterial( rewardValue, type.ToString() , contentsList, 40, 40, 5, rewardValue );
					_objectTexture.mainTexture = _tex;
					break;
				}
			}
			else
			{
				Debug.LogError( " コンポーネントが外れています！ " );
			}

		}

	}
}
