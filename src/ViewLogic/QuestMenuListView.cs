/*
 * Shows or hides the present badge from the user's gift info, writing the gift count into the
 * badge's first child label when it is above zero.
 */
using UnityEngine;
using Helper;
using static Api.QuestInfoEntity;

namespace ViewLogic
{
    //QuestMenuListView背景
	//QuestMenuListViewManager班のView管理クラス
	public class QuestMenuListView : SingletonMonoBehaviourFast<QuestMenuListView>
    {
        [SerializeField]
		private GameObject _presentBadge;
		
		public void Init(UserQuest _userQuestLocalData)
		{
				if(_userQuestLocalData != null)
				{
				if(_userQuestLocalData.gift_info != null)
				{
					foreach(var _giftInfo in _userQuestLocalData.gift_info)
					{
						if(int.Parse(_giftInfo.all_count) > 0)
						{
							if(_presentBadge != null)
							{
								//プレゼントバッジをつける（ユーザプレゼント個数計算性）
								_presentBadge.SetActive(true);
								_presentBadge.transform.GetChild(0).GetComponent<UILabel>().text	= _giftInfo.all_count;
							}
						}
						else
						{
							if(_presentBadge != null)
							{
								//プレゼントバッジを解除
								_presentBadge.SetActive(false);
							}
						}
						
						// Only the first gift_info entry is examined; the loop exits after it.
						break;
					}
				}

			}
			else
			{
					Debug.LogError(this.GetType().FullName + "データ[_userQuestLocalData]がない！場合の異常系");
			}
		}
	}
}
