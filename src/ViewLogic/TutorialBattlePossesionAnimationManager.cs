/*
 * Runs the possession and status pages of the battle tutorial. Init brings the possession icons,
 * and the swap sprites when friend data exists, under this object's parent and opens them. Update
 * then advances one page per tap. DESCRIPTION_4 swaps the icons for the battle header, and
 * STATUS_DESCRIPTION_2 plays the close clip and parks in NONE. PossesionDescriptionAnimationEnd
 * asks TutorialBattleViewManager to start the limit-break description.
 */
using UnityEngine;

namespace ViewLogic
{
	public class TutorialBattlePossesionAnimationManager : SingletonMonoBehaviourFast<TutorialBattlePossesionAnimationManager> 
	{
		private enum ANIMATION_STATE 
		{
		        START,
				DESCRIPTION_1,
				DESCRIPTION_2,
				DESCRIPTION_3,
				DESCRIPTION_4,
				STATUS_DESCRIPTION_1,
				STATUS_DESCRIPTION_2,
				NONE,
		}

		[SerializeField]
		private UILabel		_descriptionText;
		
		[SerializeField]
		private UILabel		_titleText;

		private int				_nowStep;

		/// <summary>
		/// Hands control to the limit-break page through TutorialBattleViewManager and leaves
		/// _nowStep unchanged.
		/// </summary>
		private void  PossesionDescriptionAnimationEnd()
		{
			SingletonMonoBehaviourFast<TutorialBattleViewManager>.Instance.StartLimitBreakDescription();
		}
		
		public void Init()
		{
			// The icon manager is reparented under this object's parent before it is enabled and
			// initialised. Icon collision is then turned off for the duration of the text pages.
			SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.transform.parent = this.gameObject.transform.parent;
			SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.gameObject.SetActive(true);
			SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.Init();
			SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationOpen");
			SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.SetAllIconCollisionActive(false);
			
			// The swap sprites are set up only when friend_info is not null. They pair the first
			// deck unit with the first friend's first unit.
			if ( QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null ) {
				SingletonMonoBehaviourFast< BattleCharaPossessionSwapSpriteManager >.Instance.transform.parent = this.gameObject.transform.parent;

				SingletonMonoBehaviourFast< BattleCharaPossessionSwapSpriteManager >.Instance.Init( Api.QuestDungeonApplication._localData.deck_info[0].deck_detail[0].unit_info[0] , Api.QuestDungeonApplication._localData.friend_info[0].unit_info[0] );
				SingletonMonoBehaviourFast< BattleCharaPossessionSwapSpriteManager >.Instance.GetComponent<Animator>().Play("BattlePossesionSwapAnimation");
			}
			
			
			this._nowStep = (int)ANIMATION_STATE.START;
			this.gameObject.GetComponent<Animator>().Play("BattlePossesionOpen");
			_titleText.text = "憑依について";
			_descriptionText.text = "憑依するディズを変更する事ができます。";
			
		}

		void Update()
		{
			// Reapplied every frame, so icon collision stays off for as long as this component
			// updates, even if it is switched on elsewhere.
			SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.SetAllIconCollisionActive(false);
			switch( this._nowStep )
			{
				case (int)ANIMATION_STATE.START:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "憑依しているディズは少し大きく、フレンドのディズは一番下に緑色で表示されます。";
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_1;
				}
				break;
					
				case (int)ANIMATION_STATE.DESCRIPTION_1:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "憑依する事で、主人公はディズのチカラを上乗せした状態で戦う事ができます。ただし、HPやSPは上乗せされないので注意が必要です。";
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_2;
				}
				break;
					
				case (int)ANIMATION_STATE.DESCRIPTION_2:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "憑依は無制限に交代できますので、敵に合わせたディズを憑依させ、戦闘を優位に運びましょう。";
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_3;
				}
				break;
					
				case (int)ANIMATION_STATE.DESCRIPTION_3:
				if( Input.GetMouseButtonDown(0) )
				{
					_descriptionText.text = "憑依時のボイスをひたすら楽しむというのもひとつの楽しみ方かも知れません。";
					this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_4;
				}
				break;
					
				case (int)ANIMATION_STATE.DESCRIPTION_4:
				if( Input.GetMouseButtonDown(0) )
				{
					// A tap here closes the icon animation and brings in the header. The header is
					// activated through BattleView, reparented, initialised and given
					// ForTutorialHeal before the status text appears.
					SingletonMonoBehaviourFast< BattlePossesionStateIconsManager >.Instance.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationClose");
					_titleText.text = "ステータスについて";
					_descriptionText.text = "キャラクターのHPやSP、選択した行動が簡易的に表示されます。";
					SingletonMonoBehaviourFast< BattleView >.Instance.GetHeaderManager().gameObject.SetActive(true);
					SingletonMonoBehaviourFast< BattleHeaderManager >.Instance.transform.parent = this.gameObject.transform.parent;
					SingletonMonoBehaviourFast< BattleHeaderManager >.Instance.Init();
					SingletonMonoBehaviourFast< BattleHeaderManager >.Instance.ForTutorialHeal();
					this._nowStep = (int)ANIMATION_STATE.STATUS_DESCRIPTION_1;
				}
				break;
					
				case (int)ANIMATION_STATE.STATUS_DESCRIPTION_1:
				if( Input.GetMouseButtonDown(0) )
				{
					this._nowStep = (int)ANIMATION_STATE.STATUS_DESCRIPTION_2;
                    this._titleText.text = "リミットブレイクゲージについて";
					this._descriptionText.text = "ゲージが5つ貯まると「リミットブレイク」が発動します。";
				}
				break;	
				
				case (int)ANIMATION_STATE.STATUS_DESCRIPTION_2:
					if( Input.GetMouseButtonDown(0) )
				    {
				    	// NONE has no case, so later taps are ignored.
				    	this._nowStep = (int)ANIMATION_STATE.NONE;
				  	    this.gameObject.GetComponent<Animator>().Play("BattlePossesionClose");
				    }
				break;
			}
			
		}
	}
}
