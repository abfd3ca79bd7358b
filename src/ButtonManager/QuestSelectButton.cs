/*
 * Fills one quest entry button from API quest data and, when the button is tapped, hands that
 * quest to the quest panel's friend-select step. The GameObject's own name is used as the quest
 * ID, so it must be set before any click. Whichever Init overload ran last sets _eventFlag, and
 * that flag decides which FriendSelectInit call OnClick makes.
 */
using UnityEngine;

using Extention;
using Helper;
using ViewLogic;

// ==================
// ボタン: その他ボタン
// ==================
namespace ButtonManager
{
	public class QuestSelectButton : MonoBehaviour
	{
		[SerializeField]
		GameObject _panelBgFrame;	// 枠
		[SerializeField]
		UILabel _questNoLabel;			// 話数ラベル
		[SerializeField]
		UILabel _questNameLabel;		// クエスト名
		[SerializeField]
		UILabel _descriptionLabel;		// 説明
		[SerializeField]
		GameObject _cleared;	// クリア
		[SerializeField]
		GameObject _newQuest;	// 新規クエスト
		/// <summary>
		/// Each Init overload sets this: false for a normal quest and true for an event quest.
		/// OnClick reads it to choose between the two FriendSelectInit calls.
		/// </summary>
		private bool _eventFlag;    //　イベントかどうか

		private void OnClick()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			// The button's GameObject name is the only quest ID used here, so renaming the object
			// changes which quest is selected.
			string questID = gameObject.name;
			if (_eventFlag)
			{
				QuestPanelView.Instance.FriendSelectInit(questID,_eventFlag);
			}
			else
			{
				QuestPanelView.Instance.FriendSelectInit(questID);
			}
		}
	
		// 初期化
		public void Init(Api.QuestInfoEntity.QuestList questList)
		{
			_eventFlag = false;			//通常クエスト

			//常時
			if(questList != null)
			{
				_questNoLabel.text = questList.quest_no;
				_questNameLabel.text = questList.title;

				// BOXに余裕があるタイプはBOXのサイズ変更(追加分は必ず必要とは限らないから)
				if(questList.description != null && questList.description != string.Empty)
				{
					// A non-empty description switches the frame to the larger sprite and grows
					// the collider to 251x60, shifted 10 units down, so the extra description line
					// can still be tapped. With a null or empty description, the frame and
					// collider keep their existing settings.
					_panelBgFrame.GetComponent<UISprite>().spriteName = "QuestSelecSubTtitle_l";
					_panelBgFrame.GetComponent<UISprite>().width = 251;
					_panelBgFrame.GetComponent<UISprite>().height = 47;
					gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, -10);
					gameObject.GetComponent<BoxCollider2D>().size   = new Vector2(251, 60);

					_descriptionLabel.text = questList.description;
					_descriptionLabel.gameObject.SetActive(true);
				}
			}
			else
			{
				Debug.LogError(GetType().FullName + "データ[QuestInfoEntity.QuestList]がない！場合の異常系");
			}
		}


		// 初期化
		public void Init(Api.QuestInfoEntity.EventQuestList eventQuestList, string status)
		{
			_eventFlag = true;			//イベントクエスト

			//常時
			if(eventQuestList != null)
			{
				_questNoLabel.text = eventQuestList.quest_no;
				_questNameLabel.text = eventQuestList.title;

				// BOXに余裕があるタイプはBOXのサイズ変更(追加分は必ず必要とは限らないから)
				if(eventQuestList.description != null && eventQuestList.description != string.Empty)
				{
					_panelBgFrame.GetComponent<UISprite>().spriteName = "QuestSelecSubTtitle_l";
					_panelBgFrame.GetComponent<UISprite>().width = 251;
					_panelBgFrame.GetComponent<UISprite>().height = 47;
					gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(0, -10);
					gameObject.GetComponent<BoxCollider2D>().size   = new Vector2(251, 60);

					_descriptionLabel.text = eventQuestList.description;
					_descriptionLabel.gameObject.SetActive(true);
				}

				// The status string is compared literally. "3" shows only the cleared marker, "1"
				// shows only the new marker, and any other value, including null, hides both.
				if(status == 3.ToString())
				{
					_newQuest.SetActive(false);
					_cleared.SetActive(true);
				}
                else if(status == 1.ToString())
                {
                    _newQuest.SetActive(true);
					_cleared.SetActive(false);
                }
                else
                {
					_newQuest.SetActive(false);
					_cleared.SetActive(false);
                }
			}
			else
			{
				Debug.LogError(GetType().FullName + "データ[QuestInfoEntity.QuestList]がない！場合の異常系");
			}
		}
	}
}
