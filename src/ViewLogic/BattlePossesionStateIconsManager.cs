/*
 * Builds the party's portrait icons in a vertical column for non-raid battles and highlights the
 * one that is acting. Init destroys icons left from an earlier call. It then creates an icon and a
 * background for each member of the first deck, plus one friend icon when friend data exists, and
 * stores them in two parallel lists whose positions the code matches against each player unit's
 * battle _ID. SetPossesionFocus rebuilds the column layout, enlarges the chosen entry, pushes the
 * others apart and attaches the focus frame to it. Both it and SetAllIconCollisionActive dim icons
 * whose unit has no HP left, so Init must fill the lists first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ViewLogic;
using CriMana;

namespace ViewLogic
{
/// <summary>キャラアイコンのフォーカス管理スクリプト</summary>
public class BattlePossesionStateIconsManager : SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>
{
	/// <summary>フォーカス用オブジェクト </summary>
	private GameObject _possesionFocus;

	/// <summary>キャラアイコン用BG</summary>
	[SerializeField]
	private GameObject _chara1;
	[SerializeField]
	private GameObject _chara2;
	[SerializeField]
	private GameObject _chara3;
	/// <summary>
	/// Only the friend icon is placed under this slot, when three team icons come before it. Entry
	/// i of the lists always ends up under slot i+1, which SetPossesionFocus relies on when it
	/// places the focus.
	/// </summary>
	[SerializeField]
	private GameObject _chara4;

	//アイコン格納用リスト
	private List<GameObject> _unitIconList = new List<GameObject>();
	//アイコンBG格納用リスト
	private List<GameObject> _unitIconBGList = new List<GameObject>();
	
	/// <summary>初期化処理</summary>
	public void Init()
	{
		//レイドだったらすぬける
		if(BattleView._fromRaid)
		{
			// Returning here leaves any icons and lists from an earlier call exactly as they were.
			return;
		}

		//ch003316(undefined値に触れて処理が終了してしまう問題) 暫定修正
		if (null == Api.QuestDungeonApplication._localData.chara_info){
			return;
		}

		//フォーカスオブジェクトを破棄&アイコンリストを空に
		foreach(GameObject unit in _unitIconList)
		{
			// Init rebuilds from scratch. Without this cleanup, a second call would append a
			// second set, and list positions would no longer match unit IDs.
			GameObject.Destroy(unit);
		}
		_unitIconList.Clear();
		foreach(GameObject unit in _unitIconBGList)
		{
			GameObject.Destroy(unit);
		}
		_unitIconBGList.Clear();
		if(_possesionFocus != null)
		{
			GameObject.Destroy(_possesionFocus);
		}
		
		//フォーカスオブジェクトを作成
		_possesionFocus = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattlePossesionIconFocus")) as GameObject;
		
		//アイコンを生成し表示座標を割り出し
		Vector3 IconPosition = new Vector3(52.0f, 45.0f, 0.0f);
		// The row count comes from the first deck only. The friend is appended afterwards as one
		// extra row.
		var teamLen = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count;
		for(var iUnit = 0; iUnit < teamLen; ++iUnit)
		{
			//キャラアイコンを作成
			GameObject object_CharaIcon = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattlePossesionCharaIcon")) as GameObject;
			// Each icon is initialised from the first unit_info of its deck entry, together with
			// the shared contents_list.
			object_CharaIcon.GetComponent<BattleUnitIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[iUnit].unit_info[0], 
				QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
			
			//アイコン用BGを作成
			GameObject object_CharaIconBG = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattlePossesionCharaIconBg")) as GameObject;
			// Team member i goes under slot i+1, the same slot for both the icon and its
			// background.
			switch(iUnit)
			{			
			case 0:
				object_CharaIcon.transform.parent = _chara1.transform;
				object_CharaIconBG.transform.parent = _chara1.transform;
				break;
			case 1:
				object_CharaIcon.transform.parent = _chara2.transform;
				object_CharaIconBG.transform.parent = _chara2.transform;
				break;
			case 2:
				object_CharaIcon.transform.parent = _chara3.transform;
				object_CharaIconBG.transform.parent = _chara3.transform;
				break;
			}
			object_CharaIconBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			object_CharaIconBG.transform.localPosition = IconPosition;
			// Vector3 is a struct, so this copy can be raised by 3 without moving the background's
			// row position.
			Vector3 IconInsidePosition = IconPosition;
			IconInsidePosition.y += 3.0f;
			object_CharaIcon.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			object_CharaIcon.transform.localPosition = IconInsidePosition;
			
			//リストに作成したオブジェクトを登録
			_unitIconList.Add(object_CharaIcon);
			_unitIconBGList.Add(object_CharaIconBG);
			
			// This moves to the next row. After the loop, IconPosition already holds the row the
			// friend will use.
			IconPosition.y -= 46.0f;
		}
		
		//フレンドキャラがいる場合はフレンドキャラのアイコンも作成
		if(QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
		{
			//キャラアイコンを作成
			GameObject object_FriendCharaIcon = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattlePossesionCharaIcon")) as GameObject;
			object_FriendCharaIcon.GetComponent<BattleUnitIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0], 
				QuestDungeonViewManager.QuestDungeonLocalData.contents_list);
			
			//アイコン用BGを作成
			GameObject object_FriendCharaIconBG = Instantiate(Resources.Load("Prefab/UseBasePrefab/BattlePossesionCharaIconBg")) as GameObject;
			// The friend's slot follows the number of icons already created: 1 maps to slot 2, 2
			// to slot 3, 3 to slot 4.
			switch(_unitIconList.Count)
			{
			case 1:
				object_FriendCharaIcon.transform.parent = _chara2.transform;
				object_FriendCharaIconBG.transform.parent = _chara2.transform;
				break;
			case 2:
				object_FriendCharaIcon.transform.parent = _chara3.transform;
				object_FriendCharaIconBG.transform.parent = _chara3.transform;
				break;
			case 3:
				object_FriendCharaIcon.transform.parent = _chara4.transform;
				object_FriendCharaIconBG.transform.parent = _chara4.transform;
				break;
			}
			object_FriendCharaIconBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			object_FriendCharaIconBG.transform.localPosition = IconPosition;
			// Swapping the sprite on the background's first child marks this row as the friend's.
			object_FriendCharaIconBG.transform.GetChild(0).GetComponent<UISprite>().spriteName = "dissim_friend_bg";
			
			Vector3 IconInsidePosition = IconPosition;
			IconInsidePosition.y += 3.0f;
			object_FriendCharaIcon.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			object_FriendCharaIcon.transform.localPosition = IconInsidePosition;
		
			//リストに作成したオブジェクトを登録
			_unitIconList.Add(object_FriendCharaIcon);
			_unitIconBGList.Add(object_FriendCharaIconBG);
		}
		//キャラアイコンのフォーカス切り替え
		if(!BattleView._fromRaid && Api.QuestDungeonApplication._localData.chara_info != null)
		{
			// The first player object's _ID is used directly as a list index for the initial
			// focus. Index 0 is used when no player objects exist.
			if (BattleCharacterManager.Instance._playerObjectList.Count>0){
				SetPossesionFocus(BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._ID);
			}else{
				SetPossesionFocus(0);
			}
		}
	}
	/// <summary>フォーカスの切り替え処理</summary>
	public void SetPossesionFocus(int index){
		
		//現在のアイコンを初期化
		var IconPosition = new Vector3 (52.0f, 45.0f, 0.0f);
		// Each call first restores the baseline layout from Init, so offsets from earlier calls
		// never add up. Calling again with the same index gives the same result. index must be
		// between 0 and Count-1, or the indexing below throws ArgumentOutOfRangeException.
		var teamLen = _unitIconList.Count;
		for (var iUnit = 0; iUnit < teamLen; ++iUnit) {
			_unitIconBGList[iUnit].transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			_unitIconBGList[iUnit].transform.localPosition = IconPosition;
			var IconInsidePosition = IconPosition;
			IconInsidePosition.y += 3.0f;
			_unitIconList[iUnit].transform.localScale = new Vector3 (0.8f, 0.8f, 1.0f);
			_unitIconList[iUnit].transform.localPosition = IconInsidePosition;
			
			IconPosition.y -= 46.0f;
		}
		
		//選ばれたキャラを一番に表示
		_unitIconBGList[index].transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		_unitIconList[index].transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
		
		//選ばれたキャラ以外を繰り上げる
		switch(index)
		{
		case 0:
			if(_unitIconList.Count > 1)
			{
				IconPosition = _unitIconList[1].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconList[1].transform.localPosition = IconPosition;
				IconPosition = _unitIconBGList[1].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconBGList[1].transform.localPosition = IconPosition;
			}
			if(_unitIconList.Count > 2)
			{
				IconPosition = _unitIconList[2].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconList[2].transform.localPosition = IconPosition;
				IconPosition = _unitIconBGList[2].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconBGList[2].transform.localPosition = IconPosition;
			}
			if(_unitIconList.Count > 3)
			{
				IconPosition = _unitIconList[3].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconList[3].transform.localPosition = IconPosition;
				IconPosition = _unitIconBGList[3].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconBGList[3].transform.localPosition = IconPosition;
			}
			break;
		case 1:
			IconPosition = _unitIconList[0].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconList[0].transform.localPosition = IconPosition;
			IconPosition = _unitIconBGList[0].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconBGList[0].transform.localPosition = IconPosition;
			if(_unitIconList.Count > 2)
			{
				IconPosition = _unitIconList[2].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconList[2].transform.localPosition = IconPosition;
				IconPosition = _unitIconBGList[2].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconBGList[2].transform.localPosition = IconPosition;
			}
			if(_unitIconList.Count > 3)
			{
				IconPosition = _unitIconList[3].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconList[3].transform.localPosition = IconPosition;
				IconPosition = _unitIconBGList[3].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconBGList[3].transform.localPosition = IconPosition;
			}
			break;
		case 2:
			IconPosition = _unitIconList[0].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconList[0].transform.localPosition = IconPosition;
			IconPosition = _unitIconBGList[0].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconBGList[0].transform.localPosition = IconPosition;
			IconPosition = _unitIconList[1].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconList[1].transform.localPosition = IconPosition;
			IconPosition = _unitIconBGList[1].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconBGList[1].transform.localPosition = IconPosition;
			if(_unitIconList.Count > 3)
			{
				IconPosition = _unitIconList[3].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconList[3].transform.localPosition = IconPosition;
				IconPosition = _unitIconBGList[3].transform.localPosition;
				IconPosition.y -= 5.0f;
				_unitIconBGList[3].transform.localPosition = IconPosition;
			}
			break;
		case 3:
			IconPosition = _unitIconList[0].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconList[0].transform.localPosition = IconPosition;
			IconPosition = _unitIconBGList[0].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconBGList[0].transform.localPosition = IconPosition;
			IconPosition = _unitIconList[1].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconList[1].transform.localPosition = IconPosition;
			IconPosition = _unitIconBGList[1].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconBGList[1].transform.localPosition = IconPosition;
			IconPosition = _unitIconList[2].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconList[2].transform.localPosition = IconPosition;
			IconPosition = _unitIconBGList[2].transform.localPosition;
			IconPosition.y += 5.0f;
			_unitIconBGList[2].transform.localPosition = IconPosition;
			break;
		}
		
		//現在行動しているキャラ位置を割り出し
		IconPosition = _unitIconList[index].transform.localPosition;
		// The chosen row also moves 5 to the left, so its background x changes from 52 to 47.
		IconPosition.x -= 5.0f;
		_unitIconList[index].transform.localPosition = IconPosition;
		IconPosition = _unitIconBGList[index].transform.localPosition;
		IconPosition.x -= 5.0f;
		_unitIconBGList[index].transform.localPosition = IconPosition;
		
		//フォーカスを行動しているキャラの場所に持ってきて、ひっつける
		switch(index)
		{
		case 0:
			_possesionFocus.transform.parent = _chara1.transform;
			_possesionFocus.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			_possesionFocus.transform.localPosition = _unitIconBGList[0].transform.localPosition;
			break;
		case 1:
			_possesionFocus.transform.parent = _chara2.transform;
			_possesionFocus.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			_possesionFocus.transform.localPosition = _unitIconBGList[1].transform.localPosition;
			break;
		case 2:
			_possesionFocus.transform.parent = _chara3.transform;
			_possesionFocus.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			_possesionFocus.transform.localPosition = _unitIconBGList[2].transform.localPosition;
			break;
		case 3:
			_possesionFocus.transform.parent = _chara4.transform;
			_possesionFocus.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			_possesionFocus.transform.localPosition = _unitIconBGList[3].transform.localPosition;
			break;
		}

		//処理が重いのでここで、死んでいるキャラクターのテクスチャを暗くする(本当は行動開始時にしたほうがいいけどスキル使用時にテクスチャが上書きされてしまう)
		foreach(var unit in BattleCharacterManager.Instance._playerObjectList)
		{
			foreach(var unitIcon in _unitIconList)
			{
				if(unit._battleParameter._ID == _unitIconList.IndexOf(unitIcon))
				{
					if(unit._battleParameter._hp <= 0)
					{
						unitIcon.GetComponent<UITexture>().alpha = 0.5f;
					}
				}
			}
			foreach(var unitIconBG in _unitIconBGList)
			{
				if(unit._battleParameter._ID == _unitIconBGList.IndexOf(unitIconBG))
				{
					if(unit._battleParameter._hp <= 0)
					{
						unitIconBG.transform.GetChild(0).GetComponent<UISprite>().alpha = 0.5f;
						unitIconBG.transform.GetChild(1).GetComponent<UISprite>().alpha = 0.5f;
					}
				}
			}
		}

	}

		/// <summary>
		/// Turns the BoxCollider2D on every icon on or off, then sets alpha in both directions.
		/// Dead units get 0.5 and living ones get 1, so earlier dimming is undone for units with
		/// HP.
		/// </summary>
		public void SetAllIconCollisionActive(bool Flag){
			for (int i = 0; i < _unitIconList.Count; ++i) {
				_unitIconList [i].GetComponent<BoxCollider2D>().enabled = Flag;
			}

			foreach(var unit in BattleCharacterManager.Instance._playerObjectList)
			{
				foreach(var unitIcon in _unitIconList)
				{
					if(unit._battleParameter._ID == _unitIconList.IndexOf(unitIcon))
					{
						if(unit._battleParameter._hp <= 0)
						{
							unitIcon.GetComponent<UITexture>().alpha = 0.5f;
						}
						else
						{
							unitIcon.GetComponent<UITexture>().alpha = 1f;
						}
					}
				}
				foreach(var unitIconBG in _unitIconBGList)
				{
					if(unit._battleParameter._ID == _unitIconBGList.IndexOf(unitIconBG))
					{
						if(unit._battleParameter._hp <= 0)
						{
							unitIconBG.transform.GetChild(0).GetComponent<UISprite>().alpha = 0.5f;
							unitIconBG.transform.GetChild(1).GetComponent<UISprite>().alpha = 0.5f;
						}
						else
						{
							unitIconBG.transform.GetChild(0).GetComponent<UISprite>().alpha = 1f;
							unitIconBG.transform.GetChild(1).GetComponent<UISprite>().alpha = 1f;
						}
					}
				}
			}
		}
}

}
