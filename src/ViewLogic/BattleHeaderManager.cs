/*
 * Builds the battle header's row of unit status icons and a separate, larger hero icon, and hangs
 * command-text labels under them in the order commands are entered. Init rebuilds every icon from
 * quest dungeon data, or from QuestDungeonView._parameterBackup when that is set.
 * ResetHeaderUnitIcons instead reuses the icons held by the player objects. SetCommandText appends
 * labels; BackCommandText and AllClearCommandText remove them, along with a "RETIRE" label shown
 * for a dead hero. _commandTextList indexes line up with _playerObjectList indexes, which
 * SetCommandTextActive relies on. ForTutorialHeal sets every icon's HP and SP display back to
 * full.
 */
using Api;
using System;
using UnityEngine;
using System.Collections.Generic;
namespace ViewLogic
{
	/// <summary>
	/// バトルヘッダーマネージャー.
	/// </summary>
	public class BattleHeaderManager : SingletonMonoBehaviourFast<BattleHeaderManager>
	{
		/// <summary>
		/// ヘロアイコン.
		/// </summary>
		public GameObject _HeroUnitIcon;

		/// <summary>
		/// 基本コマンドテキスト.
		/// </summary>
		[SerializeField]
		GameObject _baseCommandText;

		/// <summary>
		/// ヘッダーユニットアイコンリスト.
		/// </summary>
		public List<GameObject> _HeaderUnitIconList = new List<GameObject>();

		/// <summary>
		/// コマンドテキストリスト.(全て)
		/// </summary>
		List<UILabel> _commandTextList = new List<UILabel>();

		/// <summary>
		/// ヒーロー死亡テキスト.
		/// </summary>
		GameObject _HeroTextDeath;

		/// <summary>
		/// コマンドテキストの設定.
		/// </summary>
		/// <param name="commandText">コマンドテキスト名.</param>
		public void SetCommandText (string commandText)
		{

			GameObject text = (GameObject)Instantiate (_baseCommandText);
			text.GetComponent<UILabel> ().text = commandText;

			// The first label goes on the hero icon when player 0's hero still has HP. Otherwise
			// the label goes on the header icon at the current label count. With a live hero,
			// labels land on the hero icon and then on header icons 1, 2 and so on. With a dead
			// hero they start at header icon 0.
			if (_commandTextList.Count == 0 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [0]._heroParameter._hp > 0) {
				text.transform.parent = _HeroUnitIcon.transform;
			} else {

				// The RETIRE label is made at most once, because _HeroTextDeath is non-null after
				// the first time, and only when player 0's hero has no HP left.
				if (_HeroTextDeath == null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [0]._heroParameter._hp <= 0 && QuestDungeonApplication._localData.chara_info != null) {
					//時折ヘルプデータが出ない(デバッグ引っかかり？)ことがあるのでヌルチェック入れて回避
					_HeroTextDeath = (GameObject)Instantiate (_baseCommandText);
					_HeroTextDeath.GetComponent<UILabel> ().text = "RETIRE";
					_HeroTextDeath.transform.parent = _HeroUnitIcon.transform;
					_HeroTextDeath.transform.localScale = new Vector3 (1, 1, 1);
					_HeroTextDeath.transform.localPosition = new Vector3 (0, -15, 0);
				}
				text.transform.parent = _HeaderUnitIconList [_commandTextList.Count].transform;
			}
			// Scale and position are set after parenting, because assigning Transform.parent keeps
			// the world transform, and the label would otherwise keep its world placement under
			// the icon.
			text.transform.localScale = new Vector3 (1, 1, 1);
			text.transform.localPosition = new Vector3 (0, -15, 0);
			// List position i then stands for the i-th command entered, which SetCommandTextActive
			// maps to player object i.
			_commandTextList.Add (text.GetComponent<UILabel> ());
		}

		/// <summary>
		/// リストから一個消して、一つ戻す.
		/// </summary>
		public void BackCommandText ()
		{
			// With no labels there is nothing to undo, and the RETIRE label is left as is.
			if (_commandTextList.Count < 1) {
				return;
			}

			// Undoing the last remaining command also removes the RETIRE label, so it is recreated
			// by the next SetCommandText if the hero is still dead.
			if (_commandTextList.Count <= 1 && _HeroTextDeath != null) {
				Destroy (_HeroTextDeath);
				_HeroTextDeath = null;
			}
			Destroy (_commandTextList [_commandTextList.Count - 1]);
			// The list is rebuilt from every entry except the last, and the new list replaces the
			// old one, dropping the tail entry.
			List<UILabel> textList = new List<UILabel> ();
			for (int i = 0; i < _commandTextList.Count - 1; i++) {
				textList.Add (_commandTextList [i].GetComponent<UILabel> ());
			}
			_commandTextList = textList;
		}

		/// <summary>
		/// ユニットIDからリスト内テキストをアクティブにする
		/// </summary>
		/// <param name="ID">Id.</param>
		/// <param name="flag">表示フラグ.</param>
		public void SetCommandTextActive (int ID, bool flag)
		{
			// Finds the first player whose battle ID matches and toggles the label at that same
			// index. A player with no label yet, or an ID with no match, changes nothing.
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++) {
				if (ID == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._ID) {
					if (_commandTextList.Count > i && i >= 0) {
						_commandTextList [i].gameObject.SetActive (flag);
					}
					return;
				}
			}
		}

		/// <summary>
		/// オール消去.
		/// </summary>
		public void AllClearCommandText ()
		{
			foreach (var label in _commandTextList) {
				Destroy (label.gameObject);
			}
			_commandTextList.Clear ();

			// Count is 0 after Clear, so this runs whenever a RETIRE label exists.
			if (_commandTextList.Count <= 1 && _HeroTextDeath != null) {
				Destroy (_HeroTextDeath);
				_HeroTextDeath = null;
			}
		}

		/// <summary>
		/// ヘッダーアイコンの設定.
		/// </summary>
		public void Init ()
		{

			// Destroys the icons from any earlier call so that Init can be run again without
			// stacking duplicates.
			foreach (var icon in _HeaderUnitIconList) {
				Destroy (icon);
			}
			if (_HeroUnitIcon != null) {
				Destroy (_HeroUnitIcon);
				_HeroUnitIcon = null;
			}

			_HeaderUnitIconList.Clear ();
			GameObject temp;

			// The row starts at -108 for raids or when there is no hero. When a hero exists it
			// starts at -53, leaving -108 for the hero icon placed below. Icons are 55 apart, e.g.
			// with a hero, three deck units sit at -53, 2 and 57 and a friend at 112.
			int x = 0;
			if (BattleView._fromRaid) {
				x = -108;
			} else {
				if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info != null) {
					x = -53;
				} else {
					x = -108;
				}
			}

			for (int i = 0,max= QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count; i <max; i++) {
				temp = Instantiate(Resources.Load("Prefab/UseBasePrefab/42_BattleUnitHeaderStatusIcon"))as GameObject;
				// Without a backup, HP comes from the deck data and limit break starts at 0. With
				// a backup, both come from the backup entry at the same index.
				if (QuestDungeonView._parameterBackup == null) {
					temp.GetComponent<BattleUnitHeaderStatusIcon> ().Init (QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [i].unit_info [0].unit_hp, 
					                                                       QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [i].unit_info [0], 
					                                                       QuestDungeonViewManager.QuestDungeonLocalData.contents_list,
					                                                       ""
					);
					temp.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(0);
				} else {
					temp.GetComponent<BattleUnitHeaderStatusIcon> ().Init (QuestDungeonView._parameterBackup [i]._battleParameter._hp.ToString (), 
					                                                       QuestDungeonView._parameterBackup [i]._unitInfo, 
					                                                       QuestDungeonViewManager.QuestDungeonLocalData.contents_list,
					                                                       ""
					);
					temp.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(QuestDungeonView._parameterBackup[i]._battleParameter._LimitBreak);
				}
				temp.transform.parent = this.gameObject.transform;
				temp.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
				temp.transform.localPosition = new Vector3 (x, 220, 0);
				_HeaderUnitIconList.Add (temp);
				x += 55;
			}

			// The friend icon is appended after the deck icons at the next x. Its backup entry is
			// read at the index equal to the number of deck icons already in the list.
			if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null) {
				temp = Instantiate(Resources.Load("Prefab/UseBasePrefab/42_BattleUnitHeaderStatusIcon"))as GameObject;
				if (QuestDungeonView._parameterBackup == null) {
					temp.GetComponent<BattleUnitHeaderStatusIcon> ().Init (QuestDungeonViewManager.QuestDungeonLocalData.friend_info [0].unit_info [0].unit_hp, 
					                                                       QuestDungeonViewManager.QuestDungeonLocalData.friend_info [0].unit_info [0],
					                                                       QuestDungeonViewManager.QuestDungeonLocalData.contents_list,
					                                                       ""
					);
					temp.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(0);
				} else {
					temp.GetComponent<BattleUnitHeaderStatusIcon> ().Init (QuestDungeonView._parameterBackup [_HeaderUnitIconList.Count]._battleParameter._hp.ToString (), 
					                                                       QuestDungeonView._parameterBackup [_HeaderUnitIconList.Count]._unitInfo,
					                                                       QuestDungeonViewManager.QuestDungeonLocalData.contents_list,
					                                                       ""
					);
					temp.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(QuestDungeonView._parameterBackup[_HeaderUnitIconList.Count]._battleParameter._LimitBreak);
				}
				temp.transform.parent = this.gameObject.transform;
				temp.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
				temp.transform.localPosition = new Vector3 (x, 220, 0);
				_HeaderUnitIconList.Add (temp);
			}
			// _HeroUnitIcon was cleared above, so in practice this depends only on chara_info
			// being present.
			if (QuestDungeonApplication._localData.chara_info != null && _HeroUnitIcon == null) {
				_HeroUnitIcon = Instantiate (Resources.Load ("Prefab/UseBasePrefab/42_BattleUnitHeaderStatusIcon"))as GameObject;

				string heroID = "";
				// chara_id "1" and "2" each select a fixed hero ID string. Any other value keeps
				// an empty heroID and only logs a warning.
				if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == 1.ToString ()) {
					heroID = 1100020.ToString ();
				} else if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == 2.ToString ()) {
					heroID = 1100030.ToString ();
				} else {
					Debug.LogWarning ("えっ・・・主人公オカマだったの？？？");
				}

				// The hero icon is built from deck unit 0's unit_info plus heroID. With a backup
				// it uses entry 0's _heroBattleParameter rather than its _battleParameter.
				if (QuestDungeonView._parameterBackup == null) {
					_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().Init (QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [0].unit_info [0].unit_hp, 
					                                                                QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [0].unit_info [0], 
					                                                                QuestDungeonViewManager.QuestDungeonLocalData.contents_list,
					                                                                heroID
					);
					_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(0);
				} else {
					_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().Init (QuestDungeonView._parameterBackup [0]._heroBattleParameter._hp.ToString (), 
					                                                                QuestDungeonView._parameterBackup [0]._unitInfo, 
					                                                                QuestDungeonViewManager.QuestDungeonLocalData.contents_list,
					                                                                heroID
					);
					_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(QuestDungeonView._parameterBackup[0]._heroBattleParameter._LimitBreak);
				}
				_HeroUnitIcon.transform.parent = this.gameObject.transform;
				// The hero icon uses its own scale constant instead of the 0.75 used by the row
				// icons, and sits at the -108 slot reserved by the row offset.
				_HeroUnitIcon.transform.localScale = new Vector3 (BattleTypeConstFloats.HEADER_ICON_SIZE, BattleTypeConstFloats.HEADER_ICON_SIZE, 1);
				_HeroUnitIcon.transform.localPosition = new Vector3 (-108, 220, 0);
			} 
		}

		/// <summary>
		/// ヘッダー表示ユニットの再設定.
		/// </summary>
		public void ResetHeaderUnitIcons ()
		{
			// The old list entries are only dropped, not destroyed, because the icons belong to
			// the player objects. The hero icon is left untouched.
			_HeaderUnitIconList.Clear ();

			// Positions restart at -53 with 55 spacing, matching the with-hero layout that Init
			// produces.
			int x = -53;
			for (int i=0,max=SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i<max; i++) {
				_HeaderUnitIconList.Add (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleHeaderIcon);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleHeaderIcon.transform.localPosition = new Vector3 (x, 220, 0);
				x += 55;
			}
		}

		/// <summary>
		/// ユウトリアルでのヘッダー回復処理.
		/// </summary>
		public void ForTutorialHeal ()
		{
			// Requires _HeroUnitIcon to exist, and _HeaderUnitIconList to hold at least one icon
			// per deck unit in Init's order.
			_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (1);
			_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().SetHpText (QuestDungeonApplication._localData.chara_info [0].hp);
			for (int i = 0, max = QuestDungeonApplication._localData.deck_info [0].deck_detail.Count; i < max; i++) {
				_HeaderUnitIconList [i].GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (1);
				_HeaderUnitIconList [i].GetComponent<BattleUnitHeaderStatusIcon> ().SetHpText (QuestDungeonApplication._localData.deck_info [0].deck_detail [i].unit_info [0].unit_hp);
			}
			if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null) {
				// The friend icon sits at the index equal to the deck unit count, since Init
				// appends it right after the deck icons.
				_HeaderUnitIconList [QuestDungeonApplication._localData.deck_info [0].deck_detail.Count].GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (1);
				_HeaderUnitIconList [QuestDungeonApplication._localData.deck_info [0].deck_detail.Count].GetComponent<BattleUnitHeaderStatusIcon> ().SetHpText (QuestDungeonApplication._localData.friend_info [0].unit_info [0].unit_hp);

			}
			// A second pass sets the SP display to full for the hero, each deck unit and the
			// friend, in the same order as the HP pass.
			_HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconSP (1);
			for (int i = 0, max = QuestDungeonApplication._localData.deck_info [0].deck_detail.Count; i < max; i++) {
				_HeaderUnitIconList [i].GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconSP (1);

			}
			if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null) {
				_HeaderUnitIconList [QuestDungeonApplication._localData.deck_info [0].deck_detail.Count].GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconSP (1);
			}

		}
	}
}
