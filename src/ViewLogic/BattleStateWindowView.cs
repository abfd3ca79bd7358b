/*
 * Fills a window with a character's image and name and shows it on the left or right side. Units
 * get their texture from BattleUnitDetailTexture.GetUnitTexture, and monsters get theirs from
 * their file_id. Open and OpenReverse only activate the window and choose the sign of its x.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	/// <summary>
	/// 行動中キャラクターの状態ウィンドウ（キャラ画像・名前・ATTACK/SKILL などの状態文字）
	/// Open は左から、OpenReverse は右から出す
	/// </summary>
	public class BattleStateWindowView : SingletonMonoBehaviourFast<BattleStateWindowView>
	{
		[SerializeField]
		private GameObject _window;
		[SerializeField]
		private UILabel _stateLabel;
		[SerializeField]
		private UILabel _nameLabel;
		[SerializeField]
		private UITexture _charaTexture;

		public UILabel GetStateLabel()
		{
			return _stateLabel;
		}

		/// <summary>
		/// ユニット（heroID が空ならユニット画像、1100020 なら主人公、それ以外はヒロイン）
		/// </summary>
		public void Init(Api.QuestDungeonEntity.UnitInfo unitInfo, List<Api.ContentsEntity.Contents> contentsList, string heroID)
		{
			_nameLabel.text = unitInfo.unit_name;
			_charaTexture.mainTexture = BattleUnitDetailTexture.GetUnitTexture(unitInfo, contentsList, heroID);
		}

		/// <summary>
		/// モンスター
		/// </summary>
		public void Init(Api.QuestDungeonEntity.MonsterList monsterInfo, List<Api.ContentsEntity.Contents> contentsList)
		{
			_nameLabel.text = monsterInfo.name;
			// The monster image uses the same type and "L" variant that GetUnitTexture uses for
			// unit images.
			_charaTexture.mainTexture = Helper.ContentsHandler.UnitTextueMaterial(monsterInfo.file_id, 361.ToString(), contentsList, 0, 0, 0, "L");
		}

		public void Open()
		{
			Show(-1f);
		}

		public void OpenReverse()
		{
			Show(1f);
		}

		public void Close()
		{
			_window.SetActive(false);
		}

		private void Show(float side)
		{
			_window.SetActive(true);
			Vector3 position = _window.transform.localPosition;
			// The distance from the centre is kept and only the side changes: x 200 or -200
			// becomes -200 for Open and 200 for OpenReverse.
			position.x = Mathf.Abs(position.x) * side;
			_window.transform.localPosition = position;
		}
	}
}
