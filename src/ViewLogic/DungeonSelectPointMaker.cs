/*
 * Builds the dungeon map screen from a user quest record. One pointer prefab is placed under the
 * parent object for each quest that has a story id, and ActiveStatus switches that pointer's
 * status markers. The last placed pointer's story id and offset position are left in static
 * fields, and pointerLoad is set to true. It then picks the chapter saved under
 * CURRENT_CHAPTER_ID, falls back to chapter "1" and saves that choice, and stretches the chapter's
 * texture over the map base sprite. Both serialized objects must be assigned before Init runs.
 */
using System.Globalization;
using UnityEngine;
using Api;
using Helper;
using Extention;

namespace ViewLogic
{
	public class DungeonSelectPointMaker : SingletonMonoBehaviourFast<DungeonSelectPointMaker>
	{

		/// <summary>
		/// ポインターの親Transform
		/// </summary>
		[SerializeField] private GameObject _parentObj;
		[SerializeField] private GameObject _mapBase;

		//フレンドポインター位置
		public static float characterPointerX;
		public static float characterPointerY;
		public static bool pointerLoad = false;

		public static string storyId = string.Empty;


		/// <summary>
		/// データ初期化
		/// </summary>
		/// <param name="_userQuestLocalData">User quest local data.</param>
		public void Init(QuestInfoEntity.UserQuest _userQuestLocalData)
		{

			//クエスト生成
			if (_userQuestLocalData != null)
			{
				if (_userQuestLocalData.quest_info != null)
				{
					float _scale = 1.1f;

					string _chapterID = "1";
	
					foreach (var _quest in _userQuestLocalData.quest_info)
					{
						//クエスト情報を生成（1：情報あり）
						if (_quest.chapter_id != null)
						{
							_chapterID = _quest.chapter_id;
						}

						//クエスト情報を生成（1：情報あり）
						if (_quest.story_id != null && _parentObj != null)
						{
							
							var _pointObj = Instantiate(Resources.Load("Prefab/Map/MapPointer"), Vector3.zero, Quaternion.identity) as GameObject;

							_pointObj.name = _quest.story_id;
							var _pointTransform = _pointObj.transform;
							_pointTransform.parent = _parentObj.transform;
							// Positions arrive as strings and are parsed with the invariant
							// culture, so a dot is always the decimal separator. A non-numeric
							// string makes float.Parse throw, which ends the whole Init.
							_pointTransform.localPosition = new Vector3(float.Parse(_quest.x_position, CultureInfo.InvariantCulture), float.Parse(_quest.y_position, CultureInfo.InvariantCulture), 0f);
							_pointTransform.localScale = new Vector3(_scale, _scale, 1f);
							
							//調整
							storyId = _quest.story_id;
							// Worked example: x "2.5" and y "-1" give characterPointerX 3.1 and
							// characterPointerY 0.
							characterPointerX = float.Parse(_quest.x_position, CultureInfo.InvariantCulture) + 0.6f;
							characterPointerY = float.Parse(_quest.y_position, CultureInfo.InvariantCulture) + 1.0f;

							ActiveStatus(_pointObj, _quest.status);
						}
					}

					pointerLoad = true;

					string _ChapterId = CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID");

					QuestInfoEntity.ChapterInfo _ChapterInfoTemp = new QuestInfoEntity.ChapterInfo();
					bool ChapterFlag = false;

					//クエストデータ初期値「1」
					foreach(var _chapterInfo in _userQuestLocalData.chapter_info)
					{
						if(_chapterInfo.chapter_id == _ChapterId)
						{
							_ChapterInfoTemp = _chapterInfo;
							ChapterFlag = true;
							break;
						}
					}
						
					// Fallback: chapter "1" is written back to prefs and searched for again. If
					// even that is absent, the freshly constructed ChapterInfo is used as it is.
					if(!ChapterFlag)
					{
						_ChapterId = "1";
						CommonPlayerPrefs.CommonSetString("CURRENT_CHAPTER_ID",_ChapterId);
						foreach(var _chapterInfo in _userQuestLocalData.chapter_info)
						{
							if(_chapterInfo.chapter_id == _ChapterId)
							{
								_ChapterInfoTemp = _chapterInfo;
								ChapterFlag = true;
								break;
							}
						}
					}

					SpriteRenderer _mapSprite = _mapBase.GetComponent<SpriteRenderer>();
					Texture2D _MapIconTextue = ContentsHandler.UnitTextueMaterial(_ChapterInfoTemp.chapter_id, 321.ToString(), _userQuestLocalData.contents_list, 282, 501, 0, string.Empty);


					if(_MapIconTextue != null)
					{
						// A zero pivot puts the sprite's origin at its bottom-left corner.
						_mapSprite.sprite = Sprite.Create(_MapIconTextue, new Rect(0, 0, _MapIconTextue.width, _MapIconTextue.height), Vector2.zero);
						_mapSprite.sprite.name = _ChapterInfoTemp.chapter_id;
						_mapBase.transform.position = new Vector3(-1.12f, -2.0f, 1.0f);

						// This brings any texture to the same on-screen size. A 540 by 960 texture
						// gives factors of 2 and 2, so both axes become 0.418, while a 1080 by
						// 1920 texture stays at 0.209. When no texture is found, the map base
						// keeps its current sprite and scale.
						float _scaleX = ( 1080f / _MapIconTextue.width );
						float _scaleY = ( 1920f / _MapIconTextue.height );
						_mapBase.transform.localScale = new Vector3( 0.209f *  _scaleX,  0.209f * _scaleY, 0);
					}

				}
				else
				{
					Debug.LogError(GetType().FullName + "データ[_userQuestLocalData.quest_info]がない！場合の異常系");
				}
			}
			else
			{
				Debug.LogError(GetType().FullName + "データ[_userQuestLocalData]がない！場合の異常系");
			}
		}

		/// <summary>
		/// Finds the NewQuest, Cleared and Complete markers under the pointer and shows at most one
		/// of them. Status "1" shows NewQuest, "3" shows Cleared and "4" shows Complete, while any
		/// other value, including "2" or null, hides all three. A marker that is not found is
		/// skipped, and the pointer object is returned unchanged.
		/// </summary>
		private GameObject ActiveStatus(GameObject go, string status)
		{
			GameObject newQuest = null;
			GameObject clearedQuest = null;
			GameObject completeQuest = null;
			//各ステータスの画像取得
			foreach (Transform children in go.GetComponentsInChildren<Transform>())
			{
				if (children.gameObject.name == "NewQuest")
				{
					newQuest = children.gameObject;
				}
				else if (children.gameObject.name == "Cleared")
				{
					clearedQuest = children.gameObject;
				}
				else if (children.gameObject.name == "Complete")
				{
					completeQuest = children.gameObject;
				}
			}

			// 状態によって、クリア状態等マルクの表示制御 
			if (status == "1")
			{
				// 未クリア状態
				if (newQuest != null)
				{
					newQuest.SetActive(true);
				}
				if (clearedQuest != null)
				{
					clearedQuest.SetActive(false);
				}
				if (completeQuest != null)
				{
					completeQuest.SetActive(false);
				}
			}
			else if (status == "3")
			{
				// クリア状態
				if (newQuest != null)
				{
					newQuest.SetActive(false);
				}
				if (clearedQuest != null)
				{
					clearedQuest.SetActive(true);
				}
				if (completeQuest != null)
				{
					completeQuest.SetActive(false);
				}
			}
			else if (status == "4")
			{
				// 完了状態
				if (newQuest != null)
				{
					newQuest.SetActive(false);
				}
				if (clearedQuest != null)
				{
					clearedQuest.SetActive(false);
				}
				if (completeQuest != null)
				{
					completeQuest.SetActive(true);
				}
			}
			else
			{
				// 約束思うマルク不要  
				if (newQuest != null)
				{
					newQuest.SetActive(false);
				}
				if (clearedQuest != null)
				{
					clearedQuest.SetActive(false);
				}
				if (completeQuest != null)
				{
					completeQuest.SetActive(false);
				}
			}
			return go;
		}

	}


}
