using UnityEngine;
using static Api.DomesticAffairsEntity;

/// <summary>
/// 家政婦はオーブ使って完成ウインドウ制御するクラス
/// </summary>
public class DomesticAffairsUseOrbView : SingletonMonoBehaviourFast<DomesticAffairsUseOrbView> {

	//必要なオーブ数を表示するラベル
	[SerializeField]
	private UILabel _needOrbNumLabel;
	
	//必要なオーブ数を表示するラベルクエスト版
	[SerializeField]
	private UILabel _needOrbNumForQuestLabel;
	
	//タイトル
	[SerializeField]
	private UILabel _TitleLabel;
	
	//説明
	[SerializeField]
	private UILabel _descriptionLabel;
	
	//オーブ使って建設完成ボタン
	[SerializeField]
	private GameObject _completeButton;
	
	//オーブ使って帰還ボタン
	[SerializeField]
	private GameObject _completeButtonForQuest;

	/// <summary>
	/// growID is written to the static field of both send buttons in every branch, so whichever
	/// button is active sends the same id; outside a quest the intelligence book send button gets it too.
	/// DomesticAffairsQuickCompleteShowButton calls this on each tap.
	/// </summary>
	public void Init(string needOrb, string growID, bool ForQuestFlag = false)
	{
		//必要なオーブ数
		if(_needOrbNumLabel)
		{
			_needOrbNumLabel.text = needOrb;
		}
		
		if(_descriptionLabel)
		{
			_descriptionLabel.text = "オーブ" + needOrb + "個を使っていますぐ完成しますか？";
		}
		
		//クエスト部分
		if(ForQuestFlag)
		{
			if(_needOrbNumForQuestLabel)
			{
				_needOrbNumForQuestLabel.text = needOrb;
			}
			
			// In quest mode this overwrites the completion wording set just above with the return
			// wording.
			if(_descriptionLabel)
			{
				_descriptionLabel.text = "オーブ" + needOrb + "個を使っていますぐ帰還しますか？";
			}
		}
		
		//ボタン切り替え
		if(ForQuestFlag)
		{
			if(_completeButtonForQuest)
			{
				_completeButtonForQuest.SetActive(true);
				ButtonManager.DomesticAffairsQuickQuestCompleteSendAPIButton._growID = growID;
			}
			
			if(_completeButton)
			{
				_completeButton.SetActive(false);
				ButtonManager.DomesticAffairsQuickCompleteSendAPIButton._growID = growID;
			}
		}
		else
		{
			if(_completeButtonForQuest)
			{
				_completeButtonForQuest.SetActive(false);
				ButtonManager.DomesticAffairsQuickQuestCompleteSendAPIButton._growID = growID;
			}
			
			if(_completeButton)
			{
				_completeButton.SetActive(true);
				ButtonManager.DomesticAffairsQuickCompleteSendAPIButton._growID = growID;
				ButtonManager.DomesticAffairsQuickIntelligenceBookCompleteSendAPIButton._growID = growID;
			}
		}
	}
}
