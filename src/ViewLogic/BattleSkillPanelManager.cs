/*
 * Shows the selected character's main and sub skill names and SP costs in a panel that slides
 * sideways. The texts are read again on Init, ResetPanel and MoveIn from BattleCharacterManager's
 * player list, indexed by BattleSequenceControl's selected character ID. Init parks the panel off
 * screen at x -1000. MoveIn slides it from -1000 to 0, and MoveOut slides it from its current x to
 * 1000.
 */
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// 選択中キャラクターのスキル・サブスキルのパネル
	/// </summary>
	public class BattleSkillPanelManager : SingletonMonoBehaviourFast<BattleSkillPanelManager>
	{
		[SerializeField]
		private GameObject _panel;
		[SerializeField]
		private UILabel _skillName;
		[SerializeField]
		private UILabel _skillSp;
		[SerializeField]
		private UILabel _subSkillName;
		[SerializeField]
		private UILabel _subSkillSp;
		[SerializeField]
		private GameObject _subSkill;
		[SerializeField]
		private GameObject _skillSelect;
		[SerializeField]
		private GameObject _subSkillSelect;

		public void Init()
		{
			ResetPanel();
			_panel.transform.localPosition = new Vector3(-1000.0f, _panel.transform.localPosition.y, 0.0f);
		}

		/// <summary>
		/// 選択中キャラクターのスキルを表示し、メインスキルを選択状態にする
		/// </summary>
		public void ResetPanel()
		{
			SetSkillText();
			ChangeSelect(true);
		}

		/// <summary>
		/// true でメインスキル、false でサブスキルを選択表示
		/// </summary>
		public void ChangeSelect(bool mainSkill)
		{
			_skillSelect.SetActive(mainSkill);
			_subSkillSelect.SetActive(!mainSkill);
		}

		public void MoveIn()
		{
			SetSkillText();
			Move(-1000.0f, 0.0f);
		}

		public void MoveOut()
		{
			Move(_panel.transform.localPosition.x, 1000.0f);
		}

		private void SetSkillText()
		{
			// The selected ID must be a valid index into _playerObjectList; that unit supplies
			// every text below.
			Api.QuestDungeonEntity.UnitInfo unitInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo;
			_skillName.text = unitInfo.active_skill_name;
			_skillSp.text = unitInfo.active_skill_sp;
			// サブスキルは解放されている時だけ
			_subSkill.SetActive(unitInfo.active_sub_skill_open_flag == "1");
			// The sub skill texts are set even while that part is hidden.
			_subSkillName.text = unitInfo.active_sub_skill_name;
			_subSkillSp.text = unitInfo.active_sub_skill_sp;
		}

		private void Move(float fromX, float toX)
		{
			float y = _panel.transform.localPosition.y;
			TweenPosition tweenPosition = _panel.GetComponent<TweenPosition>();
			// Without a TweenPosition, the panel jumps straight to toX with no animation.
			if (tweenPosition == null)
			{
				_panel.transform.localPosition = new Vector3(toX, y, 0.0f);
				return;
			}
			tweenPosition.from = new Vector3(fromX, y, 0.0f);
			tweenPosition.to = new Vector3(toX, y, 0.0f);
			// Setting value to from makes the 0.1 second tween start at fromX rather than at the
			// panel's current spot.
			tweenPosition.value = tweenPosition.from;
			TweenPosition.Begin(_panel, 0.1f, tweenPosition.to);
		}
	}
}
