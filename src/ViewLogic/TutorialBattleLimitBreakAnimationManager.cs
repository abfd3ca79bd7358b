/*
 * Runs the limit-break and summary pages of the battle tutorial. Init shows
 * BattleLimitBreakManager with the first deck unit and enters DESCRIPTION_1, and each tap in
 * Update moves one page. At DESCRIPTION_4 a tap plays the close clip, and
 * LimitBreakDescriptionAnimationEnd then switches to the summary. SummaryDescriptionAnimationEnd
 * resets and ends the tutorial through TutorialBattleViewManager.
 */
using UnityEngine;

namespace ViewLogic
{
	public class TutorialBattleLimitBreakAnimationManager : SingletonMonoBehaviourFast<TutorialBattleLimitBreakAnimationManager> 
	{
		private enum ANIMATION_STATE 
		{
				START,
				DESCRIPTION_1,
				DESCRIPTION_2,
				DESCRIPTION_3,
				DESCRIPTION_4,
				SUMMARY_1,
				SUMMARY_2,
				NONE,

		}

		[SerializeField]
		private UILabel		_descriptionText;
		
		[SerializeField]
		private UILabel		_titleText;

		[SerializeField]
		private GameObject	_lili;

		private int			_nowStep;


		/// <summary>
		/// Hides the battle header and the limit-break texture, and re-enables the texture's
		/// BoxCollider2D that Init turned off. It then moves to SUMMARY_1 with the summary open
		/// clip.
		/// </summary>
		public void LimitBreakDescriptionAnimationEnd()
		{
			SingletonMonoBehaviourFast< BattleHeaderManager >.Instance.gameObject.SetActive(false);
			SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.GetLimitBreakCharaTexture().GetComponent<BattleUnitDetailTexture>().GetComponent<BoxCollider2D>().enabled = true; 
			SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.GetLimitBreakCharaTexture().GetComponent<BattleUnitDetailTexture>().gameObject.SetActive(false);
			_titleText.text = "まとめ";
			_descriptionText.text = "「憑依」でスタイルや属性を合わせ、\n「コマンド」で行動を選択し、\n「リミットブレイク」を決めながら勝利を掴みましょう。\n";
			this._nowStep = (int)ANIMATION_STATE.SUMMARY_1;
			this.gameObject.GetComponent<Animator>().Play("BattleTutorialSummaryOpen");
		}
		
		/// <summary>
		/// Hides _lili if assigned, then resets the tutorial objects before calling TutorialEnd.
		/// </summary>
		public void SummaryDescriptionAnimationEnd()
		{
			if(_lili != null){
				_lili.SetActive(false);
			}
			SingletonMonoBehaviourFast <TutorialBattleViewManager >.Instance.TutorialEndAndResetObject();
      // 終了しました
			SingletonMonoBehaviourFast<TutorialBattleViewManager>.Instance.TutorialEnd();
		}
		
		
		public void Init()
		{
			// START holds only briefly; the method ends on DESCRIPTION_1, which Update handles.
			this._nowStep = (int)ANIMATION_STATE.START;
			this.gameObject.GetComponent<Animator>().Play("BattleTutorialLimitBreakOpen");
			// The limit-break manager is moved under this object's parent and enabled before Init.
			// Its texture collider stays off while the pages are shown.
			SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.transform.parent = this.gameObject.transform.parent;
			SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.gameObject.SetActive(true);
			SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.Init(Api.QuestDungeonApplication._localData.deck_info[0].deck_detail[0].unit_info[0]);
			SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.GetLimitBreakCharaTexture().GetComponent<BattleUnitDetailTexture>().GetComponent<BoxCollider2D>().enabled = false;

			_titleText.text = "リミットブレイクゲージについて";
			_descriptionText.text = "リミットブレイクが発動したら画面をタップ連打しましょう。";
			this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_1;
		}
        
		void Update()
		{
			switch( this._nowStep )
			{
				case (int)ANIMATION_STATE.DESCRIPTION_1:
				if( Input.GetMouseButtonDown(0) )
				{	
					_descriptionText.text = "発動キャラクターの所有するスキルをSP消費なしで発動する事ができます。";
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_2;
				}
				break;
					
				case (int)ANIMATION_STATE.DESCRIPTION_2:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "リミットブレイクゲージは以下の条件で自動的に貯まっていきます。\n・通常攻撃でクリティカルが発生した時\n・防御中のキャラクターがダメージを受けた時\n";
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_3;
				}
				break;
				case (int)ANIMATION_STATE.DESCRIPTION_3:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "狙って発動させる事は難しいですが、発動のチャンスを見逃さずリミットブレイクを決めて敵を殲滅しましょう。";
					// Clears the texture's _TapFailed flag when this page is shown.
					SingletonMonoBehaviourFast< BattleLimitBreakManager >.Instance.GetLimitBreakCharaTexture().GetComponent<BattleUnitDetailTexture>()._TapFailed = false;
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_4;
				}
				break;
				
				case (int)ANIMATION_STATE.DESCRIPTION_4:
				if( Input.GetMouseButtonDown(0) )
				{
					// Plays the close clip but keeps the step, so further taps replay it until
					// LimitBreakDescriptionAnimationEnd switches to SUMMARY_1.
					this.gameObject.GetComponent<Animator>().Play("BattleTutorialLimitBreakClose");
					
				}
				break;
				case (int)ANIMATION_STATE.SUMMARY_1:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "※各項目の詳細は「ヘルプ」をご覧ください";
					this._nowStep = (int)ANIMATION_STATE.SUMMARY_2;
				}
				break;
				
				case (int)ANIMATION_STATE.SUMMARY_2:
				if( Input.GetMouseButtonDown(0) )
				{
					this.gameObject.GetComponent<Animator>().Play("BattleTutorialSummaryClose");
					// NONE has no case, so Update does nothing after this.
					this._nowStep = (int)ANIMATION_STATE.NONE;
				}
				break;
			}
			
		}
	}
}
