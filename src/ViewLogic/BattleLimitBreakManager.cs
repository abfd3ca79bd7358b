/*
 * Plays the limit-break cut-in. Init turns this object on, fills the character texture from the
 * unit info and contents list, optionally with a hero ID, and starts the animation.
 * GetLimitBreakCharaTexture exposes that texture object.
 */
using UnityEngine;
using Api;
/// <summary>
/// リミットブレイク表示マネージャー.
/// </summary>
namespace ViewLogic {
	public class BattleLimitBreakManager : SingletonMonoBehaviourFast<BattleLimitBreakManager> {

		/// <summary>
		/// リミットブレイク時キャラテクスチャ.
		/// </summary>
		[SerializeField]
		GameObject _limitBreakCharaTextureObject;

		/// <summary>
		/// リミットブレイクキャラテクスチャの取得.
		/// </summary>
		/// <returns>リミットブレイクキャラテクスチャ.</returns>
		public GameObject GetLimitBreakCharaTexture ()
		{
			return _limitBreakCharaTextureObject;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="unitInfo">ユニット情報.</param>
		/// <param name="heroID">ヒーローID.</param>
		public void Init (Api.QuestDungeonEntity.UnitInfo unitInfo, string heroID = "")
		{
			// The object is activated before Animator.Play, because an Animator on an inactive
			// object does not play.
			this.gameObject.SetActive (true);
			_limitBreakCharaTextureObject.GetComponent<BattleUnitDetailTexture> ().Init (unitInfo,QuestDungeonApplication._localData.contents_list, heroID);
			this.transform.GetComponent<Animator> ().Play ("BattleLimitBreakAnimation");	

        }
    }
}
