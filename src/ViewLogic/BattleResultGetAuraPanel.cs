/*
 * Fills one aura row from an AuraInfo and, only when the row is shown in the first acquired-aura
 * list, turns a tap into a switch to the equip confirmation screen. Init sets every label and
 * clears the equipped mark, so a reused panel starts clean; InitEq calls Init first and then
 * overrides the description and shows the mark.
 */
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// リザルトのオーラ1件（名前・説明・ランク・アイコン）。
	/// 獲得一覧のパネルをタップすると、装備中オーラとの入れ替え確認を開く
	/// </summary>
	public class BattleResultGetAuraPanel : MonoBehaviour
	{
		/// <summary>
		/// どの画面に出しているか
		/// </summary>
		public enum AURA_VIEW_ID
		{
			NONE,
			RESULT,
			CONFIRM_EQUIPMENT,
			OPEN_FIRST_GETAURA_LIST,
		}

		[SerializeField]
		private UILabel _auraName;
		[SerializeField]
		private UILabel _description;
		[SerializeField]
		private UILabel _auraLv;
		[SerializeField]
		private UISprite _rankSprite;
		[SerializeField]
		private UITexture _auraIconTexture;
		[SerializeField]
		private GameObject _equipmentMark;

		private Api.AuraEntity.AuraInfo _auraInfo;
		private AURA_VIEW_ID _viewId;

		public void Init(Api.AuraEntity.AuraInfo data, AURA_VIEW_ID viewId)
		{
			_auraInfo = data;
			_viewId = viewId;
			_auraName.text = data.aura_name;
			_description.text = data.description;
			_auraLv.text = data.aura_lv;
			// The sprite name is "rank" plus the rank string, e.g. rank "3" gives "rank3".
			_rankSprite.spriteName = "rank" + data.rank;
			_auraIconTexture.mainTexture = Helper.ContentsHandler.UnitTextueMaterial(data.image_id, 364.ToString(), Api.QuestDungeonEndApplication._localData.contents_list, 40, 40, (int)ImageModelType.UnitButton, string.Empty);
			_equipmentMark.SetActive(false);
		}

		/// <summary>
		/// 装備中のオーラとして表示
		/// </summary>
		public void InitEq(Api.AuraEntity.AuraInfo eqinfo, AURA_VIEW_ID viewId)
		{
			Init(eqinfo, viewId);
			_description.text = eqinfo.eq_description;
			_equipmentMark.SetActive(true);
		}

		void OnClick()
		{
			// Taps on panels shown in any other view do nothing.
			if (_viewId != AURA_VIEW_ID.OPEN_FIRST_GETAURA_LIST)
			{
				return;
			}
			CriSoundManager.sePlayCue(9105);
			SingletonMonoBehaviourFast<BattleResultAuraOpenGetAuraListManager>.Instance.Close();
			// The list is closed first, then the confirm screen opens with the first equipped aura
			// and this panel's aura.
			SingletonMonoBehaviourFast<BattleResultAuraEquipmentConfirmManager>.Instance.Init(Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info[0], _auraInfo);
		}
	}
}
