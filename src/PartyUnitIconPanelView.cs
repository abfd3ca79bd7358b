/*
 * Drives one unit icon in the party setup list. Init loads the unit's texture, lights a number of
 * rarity stars, picks the element sprite and tints the icon. It then shows either the stars or one
 * stat, depending on the shared unit sort state. OnPress and Update together turn touches into a
 * short tap, which asks PartySettingView to set the unit in the deck, or a long press, which opens
 * the character detail screen. Both read the shared horizontal touch position
 * PartySettingView._xPosition, so a drag cancels the tap.
 */
using UnityEngine;
using System.Collections.Generic;
using static Api.ContentsEntity;
using static Api.UnitInfoEntity;
using ButtonManager;
using Helper;

// 各ユニットアイコンのビュー
public class PartyUnitIconPanelView : MonoBehaviour {

	[SerializeField]
	private GameObject _rarityGroup; // レアリティ用オブジェクト

	[SerializeField]
	private List<GameObject> _rarity; // レアリティ用オブジェクト

	[SerializeField]
	private GameObject _paramLabel; // パラメーター用オブジェクト

	[SerializeField]
	private GameObject _attribute; // 属性用オブジェクト
	
	[SerializeField]
	private GameObject _growQuestLabel; // 育成クエスト用オブジェクト

	[SerializeField]
	private GameObject _focus; // フォーカス用オブジェクト

	private bool _iconSet = false;
	private Api.UnitInfoEntity.UnitInfo _unitInfo;
	private string _unitId;
	private bool _pressFlag; // 長タップ用フラグ
	private float _waitTime; // 長押し用の待機時間
	private float _tapPosition; // タップした座標
	/// <summary>
	/// Set once the finger leaves the ±0.5 band around _tapPosition; on release OnPress uses it to
	/// zero _waitTime, so a drag never counts as a tap.
	/// </summary>
	private bool _tapPositionChange; // タップ座標が変わったかどうか
	
	public Api.UnitInfoEntity.UnitInfo UnitInfo{
		get{ return _unitInfo;}
		set{_unitInfo = value;}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="unitInfo">Unit info.</param>
	public void Init(Api.UnitInfoEntity.UnitInfo unitInfo, bool setParty){
		List<Contents> contentsList = ViewLogic.UserStatusViewManager.UserStatusLocalData.contents_list;
		_unitInfo = unitInfo;
		_unitId = unitInfo.unit_id;
		UITexture texture = gameObject.GetComponent<UITexture>();
		// Requests the unit image by image_id, passing the user's content list, into the UITexture
		// on this same GameObject.
		SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(_unitInfo.image_id, 371, contentsList, texture.gameObject, string.Empty);

		// int.Parse throws if unit_rarity is not an integer; a value outside 1 to 5 leaves every
		// star hidden, because each star is deactivated below and no branch re-enables it.
		int rarity = int.Parse(unitInfo.unit_rarity);
		for(int i = 0; i < 5; i++) {
			// An exact string match on level "120" swaps every star to the Reality_r sprite,
			// whatever the rarity.
			if (unitInfo.unit_lv == "120") {
				_rarity[i].gameObject.GetComponent<UISprite>().spriteName = "Reality_r";
			}
			// Each star is hidden first and re-enabled only if its index belongs to the rarity: 1
			// shows index 2, 2 shows 1 and 2, 3 shows 1 to 3, 4 shows 0 to 3, and 5 shows all.
			_rarity[i].gameObject.SetActive(false);
			if(rarity == 1){
				if( i == 2){
					Vector3 defPos = _rarity[i].gameObject.transform.localPosition;
					// Moves the star 4 units left of wherever it currently sits; rarity 2 uses 3,
					// rarity 3 uses 4, rarity 5 uses 2 and rarity 4 applies no shift.
					_rarity[i].gameObject.transform.localPosition = new Vector3(defPos.x - 4f, defPos.y, defPos.z);
					_rarity[i].gameObject.SetActive(true);
				}
			} else if(rarity == 2){
				if( i == 1 || i == 2){
					Vector3 defPos = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(defPos.x - 3f, defPos.y, defPos.z);
					_rarity[i].gameObject.SetActive(true);
				}
			} else if(rarity == 3){
				if( i == 1 || i == 2 || i == 3){
					Vector3 defPos = _rarity[i].gameObject.transform.localPosition;
					_rarity[i].gameObject.transform.localPosition = new Vector3(defPos.x - 4f, defPos.y, defPos.z);
					_rarity[i].gameObject.SetActive(true);
				}
			} else if(rarity == 4){
				if(i == 0 || i == 1 || i == 2 || i == 3){
					_rarity[i].gameObject.SetActive(true);
				}
			} else if(rarity == 5){
				Vector3 defPos = _rarity[i].gameObject.transform.localPosition;
				_rarity[i].gameObject.transform.localPosition = new Vector3(defPos.x - 2f, defPos.y, defPos.z);
				_rarity[i].gameObject.SetActive(true);
			}
		}

		// Produces, for example, "Elements_2_3" for style type 2 and attribute 3.
		string spriteName = string.Format("{0}{1}",
		                                  "Elements_",
		                                  unitInfo.unit_style_type_id + "_" + unitInfo.attribute_id);
		_attribute.GetComponent<UISprite>().spriteName = spriteName;

		// When setParty is true the icon is always grey. Otherwise grow_quest_flag "1" greys it
		// and shows the grow-quest label, and any other flag sets the tint back to white; the
		// label is never hidden here.
		if (setParty) {
			texture.GetComponent<UITexture>().color = Color.gray;
		} else {
			if(unitInfo.grow_quest_flag == "1") {
				_growQuestLabel.SetActive(true);
				texture.GetComponent<UITexture>().color = Color.gray;
			}
			else {
				texture.GetComponent<UITexture>().color = Color.white;	
			}
		}
		
		// Runs last and decides whether the star group or the stat label is visible.
		SortAfterParamSetter(unitInfo);
	}

	/// <summary>
	/// ソート後のパラメーターセッター
	/// </summary>
	/// <param name="unitInfo">ユニット情報</param>
	private void SortAfterParamSetter(Api.UnitInfoEntity.UnitInfo unitInfo) {
		// Reads the sort state from the UserStatusSortManager singleton. For level, attack,
		// agility, SP, HP or defence it shows that raw string and hides the stars; any other state
		// shows the stars and hides the label.
		bool rightClickParameter = true;
		switch (SingletonMonoBehaviourFast<ViewLogic.UserStatusSortManager>.Instance._unitSortState) {
		case ViewLogic.ParameterUnitSortType.LV:
			_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_lv;			
			break;
		case ViewLogic.ParameterUnitSortType.ATTACK:
			_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_atk;			
			break;
		case ViewLogic.ParameterUnitSortType.AGIRITY:
			_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_agi;			
			break;
		case ViewLogic.ParameterUnitSortType.SP:
			_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_sp;			
			break;
		case ViewLogic.ParameterUnitSortType.HP:
			_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_hp;			
			break;
		case ViewLogic.ParameterUnitSortType.DEFENCE:
			_paramLabel.GetComponent<UILabel>().text = unitInfo.unit_def;			
			break;
		default:
			rightClickParameter = false;
			_rarityGroup.SetActive(true);
			_paramLabel.SetActive(false);
			break;
		}
		if (rightClickParameter) {
			_rarityGroup.SetActive(false);
			_paramLabel.SetActive(true);
		}		
	}

	/// <summary>
	/// 押下状態判定
	/// </summary>
	private void OnPress(bool pressFlag) {
		// Press-down restarts the timer and records the current shared X position as the anchor.
		// Release zeroes the timer only when the finger drifted, which keeps Update's release
		// branch from calling SetDeck.
		if (pressFlag) {
			_waitTime = 0f; // 時間をリセット 
			_tapPosition = ViewLogic.PartySettingView._xPosition; // タップした座標を記憶
			_tapPositionChange = false;
		} else {
			if (_tapPositionChange) {
				_waitTime = 0f; // 時間をリセット
			}
		}
		// Update reads this every frame; true means the finger is still down.
		_pressFlag = pressFlag;
	}
	
	/// <summary>
	/// 長押し判定用Update
	/// </summary>
	private void Update() {

		// 長押し
		if (_pressFlag) {
			// Sets a ±0.5 band around the anchor. Leaving it marks the tap as changed but keeps
			// the accumulated time, and coming back inside resumes counting.
			if (_tapPosition - 0.5f <= ViewLogic.PartySettingView._xPosition && ViewLogic.PartySettingView._xPosition <= _tapPosition + 0.5f) {
				// Adds a fixed 0.1 per frame, not per second, so the long-press threshold depends on
				// frame rate: 1.2 is about 12 frames.
				_waitTime += 0.1f;
			} else {
				_tapPositionChange = true;
			}
		}
		// 離したら0.0は通過するので分岐に使用できない
		else {
			// リリース
			if (0f < _waitTime && _waitTime < 1.2f) {
				// Reached after a short release with 0 < _waitTime < 1.2; for example, 5 still
				// frames give 0.5. Zeroing first makes SetDeck run once.
				_waitTime = 0f;
				SingletonMonoBehaviourFast<ViewLogic.PartySettingView>.Instance.SetDeck(_unitId, gameObject, _focus);
			}
		}
		// 長押しされていたらキャラクター詳細画面へ推移する
		if (1.2f <= _waitTime){
			// Clearing the timer and _pressFlag stops counting. The later release then finds
			// _waitTime at 0, so the short-tap branch does not also fire.
			_waitTime = 0f;
			_pressFlag = false;
			SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.DeckToCharacterDetailButton(_unitId);
		}
	}
}
