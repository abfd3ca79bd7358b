/*
 * Fills the two unit panels shown during a possession swap and, once the swap animation ends,
 * returns the battle screen to command selection. Init draws the unit being set and the unit being
 * released into their textures and hides the sequence description while the animation plays.
 * EndPossesionAnimation then restores the command UI through the other battle singletons and frees
 * both textures.
 */
using Api;
using ViewLogic;
using UnityEngine;
using Helper;

// NGUI
public class BattleCharaPossessionSwapSpriteManager : SingletonMonoBehaviourFast<BattleCharaPossessionSwapSpriteManager> {

	[SerializeField]
	private GameObject _setSprite		= null;
	[SerializeField]
	private GameObject _releaseSprite	= null;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="setUnitInfo">Set unit info.</param>
	/// <param name="releaseUnitInfo">Release unit info.</param>
	public void Init(QuestDungeonEntity.UnitInfo setUnitInfo, QuestDungeonEntity.UnitInfo releaseUnitInfo) {

		// テキスト描画
		_setSprite.GetComponent<BattleUnitDetailTexture>().Init( setUnitInfo, QuestDungeonApplication._localData.contents_list, string.Empty );
		// Both panels get the same contents list and an empty string; only the unit info differs.
		_releaseSprite.GetComponent<BattleUnitDetailTexture>().Init( releaseUnitInfo, QuestDungeonApplication._localData.contents_list, string.Empty );

		// 属性表示は非アクティブにしておく
		SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive( false );
	}

	/// <summary>
	/// アニメーションが終了したときに呼ばれる
	/// </summary>
	public void EndPossesionAnimation() {
		// グレーアウトを消す
		SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive( false );	
		// The state icons play their open animation here, and their collisions are turned back on
		// below, so they can be tapped again once the command phase resumes.
		SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<Animator>().Play( "BattlePossesionStateIconAnimationOpen" );
		SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive( true );

		SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive( true );
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ResetAllButton();

		// Init deactivated this object, so it has to be reactivated before its attribute display,
		// fade and text can be set for the command phase.
		SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive( true );
		SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive( false );
		SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut( false );
		SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");

		// 大本のスプライトを破棄
		Destroy( _setSprite.GetComponent<UITexture>().mainTexture );
		// The field is cleared right after Destroy so the UITexture does not keep pointing at a
		// destroyed texture.
		_setSprite.GetComponent<UITexture>().mainTexture = null;
		Destroy( _releaseSprite.GetComponent<UITexture>().mainTexture );
		_releaseSprite.GetComponent<UITexture>().mainTexture = null;
	}
}
