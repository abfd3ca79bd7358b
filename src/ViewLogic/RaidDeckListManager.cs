/*
 * Builds a horizontally scrolling raid deck picker from either the raid-summon or the raid-battle
 * deck data, with a row of page pointers and left/right arrows. Update does the structural work
 * each frame. When the deck count no longer matches the number of deck roots under _parentObj, it
 * rebuilds the roots, pointers and scroll targets, and it raises _isDeckParentSet once they exist.
 * InitOnSummonList or InitOnBattleReadyList picks the list, clears that flag and starts a
 * coroutine that waits for it. The coroutine then fills each deck root with unit panels and
 * scrolls to the current deck. Swipes move the static 1-based _currentNo and spring the scroll
 * view to the matching stored position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
	public class RaidDeckListManager : SingletonMonoBehaviourFast<RaidDeckListManager>
	{

		/// <summary>
		/// Carries the SpringPanel whose target is set to move between decks.
		/// </summary>
		[SerializeField]
		Transform _scrollView;

		[SerializeField]
		GameObject _deckPanelBase;

		[SerializeField]
		GameObject _leftArrow;

		[SerializeField]
		GameObject _rightArrow;

		[SerializeField]
		Transform _parentObj;

		/// <summary>
		/// Parent of the pointer sprites; each pointer is named by deck id, and SetSlider and the
		/// rebuild compare those names with _currentNo.
		/// </summary>
		[SerializeField]
		Transform _selectPointer;

		/// <summary>
		/// 1-based index of the deck on screen; being static it keeps its value across instances
		/// and Init calls, so the coroutines clamp it to the current deck count.
		/// </summary>
		public static int _currentNo = 1;

		public bool _SwipeDisable;

		/// <summary>
		/// Unit panels created by the coroutines, destroyed at the start of each coroutine run.
		/// </summary>
		List<GameObject> _PanelList = new List<GameObject>();

		List<GameObject> _PointerList = new List<GameObject>();

		/// <summary>
		/// Handshake flag: the Init methods clear it, Update sets it once deck roots for the
		/// current data exist, and the coroutines wait frame by frame until it is true.
		/// </summary>
		bool _isDeckParentSet;

		/// <summary>
		/// True after InitOnBattleReadyList and false after InitOnSummonList. When both summon and
		/// battle data are set, only this list is rebuilt and swiped forward.
		/// </summary>
		bool _isBattleList;

		/// <summary>
		/// Horizontal spacing between deck roots, in local units.
		/// </summary>
		private readonly float _springPoint = 300.0f;
		/// <summary>
		/// Scroll-view targets per deck in list order, the negated root positions: the deck at
		/// index 2 sits at x 600, so the scroll view targets -600.
		/// </summary>
		private List<float> _deckPos_x = new List<float>();

		/// <summary>
		/// Deck roots in list order; the coroutines parent the unit panels of deck i to entry i.
		/// </summary>
		List<GameObject> _deck_list = new List<GameObject>();

		void Start()
		{
			this._isDeckParentSet = false;
		}

		void Update()
		{
			// Both arrows start visible and are hidden at the ends: with 3 decks, _currentNo 1
			// hides the left arrow and 3 hides the right. With one deck both checks hit and only
			// the right arrow ends hidden.
			this._leftArrow.SetActive(true);
			this._rightArrow.SetActive(true);

			if (_currentNo == 1) {
				this._leftArrow.SetActive(false);
				this._rightArrow.SetActive(true);
			}

			if (Api.RaidBossSummonApplication._localData != null) {
				if (_currentNo == Api.RaidBossSummonApplication._localData.deck_list.Count) {
					this._leftArrow.SetActive(true);
					this._rightArrow.SetActive(false);
				}

				// The rebuild destroys the old pointers and deck roots, so this count comparison
				// matches again once the new roots exist.
				if (Api.RaidBossSummonApplication._localData.deck_list.Count != this._parentObj.childCount && !(this._isBattleList && Api.RaidBossBattleApplication._localData != null)) {
					// Reached when the counts differ and the summon list is the one in use, that
					// is, not battle mode with battle data present.
					this._isDeckParentSet = true;
					DestroyDeckRoots();

					foreach (GameObject panel in _PointerList) {
						Destroy(panel);
					}
					_PointerList.Clear();

					int s_no = 0;
					// Fresh position list; each deck appends its entry in the same order it is
					// added to _deck_list.
					this._deckPos_x = new List<float>();
					foreach (Api.RaidBossSummonEntity.DeckList rawData in Api.RaidBossSummonApplication._localData.deck_list) {
						GameObject go = Instantiate(Resources.Load("Prefab/Parts/80_RaidDeckParts")) as GameObject;
						go.transform.parent = _parentObj;

						float posX = s_no * this._springPoint;

						go.transform.localPosition = new Vector3(posX, 0.0f, 0.0f);
						go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						go.name = rawData.deck_id;

						GameObject pointer = Instantiate(Resources.Load("Prefab/Parts/40_Pointer")) as GameObject;
						pointer.transform.parent = this._selectPointer;
						pointer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						pointer.name = rawData.deck_id;

						// posX - posX*2 is -posX, the scroll offset that brings this root to the
						// view's origin.
						this._deckPos_x.Add(posX - posX*2.0f);
						this._deck_list.Add(go);

						s_no++;
					}

					// The pointer named after _currentNo turns white and the rest gray, and every
					// child of _selectPointer is recorded in _PointerList so the next rebuild
					// destroys it.
					if (_selectPointer != null) {
						_selectPointer.GetComponent<UIGrid>().enabled = true;

						for (int k = 0; k < _selectPointer.childCount; k++) {
							if (_selectPointer.GetChild(k).name == _currentNo.ToString ()) {
								_selectPointer.GetChild(k).GetComponent<UISprite>().color = Color.white;
							} else {
								_selectPointer.GetChild(k).GetComponent<UISprite>().color = Color.gray;
							}

							_PointerList.Add(_selectPointer.GetChild(k).gameObject);
						}
					}
				} else {
					// Counts already agree, so roots from an earlier rebuild are in place and the
					// waiting coroutine may proceed.
					if (Api.RaidBossSummonApplication._localData.deck_list.Count == this._parentObj.childCount) {
						if (!this._isDeckParentSet) {
							this._isDeckParentSet = true;
						}
					}
				}
			}

			// Same rebuild for battle data. If both summon and battle data are set, only the list
			// last initialised is rebuilt.
			if (Api.RaidBossBattleApplication._localData != null) {
				if (_currentNo == Api.RaidBossBattleApplication._localData.deck_list.Count) {
					this._leftArrow.SetActive(true);
					this._rightArrow.SetActive(false);
				}

				if (Api.RaidBossBattleApplication._localData.deck_list.Count != this._parentObj.childCount && !(!this._isBattleList && Api.RaidBossSummonApplication._localData != null)) {
					// Reached when the counts differ and either battle mode is on or no summon
					// data exists.
					this._isDeckParentSet = true;
					DestroyDeckRoots();

					foreach (GameObject panel in _PointerList) {
						Destroy(panel);
					}
					_PointerList.Clear();

					int s_no = 0;
					this._deckPos_x = new List<float>();
					foreach (Api.RaidBossBattleEntity.DeckList rawData in Api.RaidBossBattleApplication._localData.deck_list) {
						GameObject go = Instantiate(Resources.Load("Prefab/Parts/80_RaidDeckParts")) as GameObject;
						go.transform.parent = _parentObj;

						float posX = s_no * this._springPoint;

						go.transform.localPosition = new Vector3(posX, 0.0f, 0.0f);
						go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						go.name = rawData.deck_id;

						GameObject pointer = Instantiate(Resources.Load("Prefab/Parts/40_Pointer")) as GameObject;
						pointer.transform.parent = this._selectPointer;
						pointer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						pointer.name = rawData.deck_id;

						this._deckPos_x.Add(posX - posX*2.0f);
						this._deck_list.Add(go);

						s_no++;
					}

					if (_selectPointer != null) {
						_selectPointer.GetComponent<UIGrid> ().enabled = true;

						for (int k = 0; k < _selectPointer.childCount; k++) {
							if (_selectPointer.GetChild(k).name == _currentNo.ToString ()) {
								_selectPointer.GetChild(k).GetComponent<UISprite>().color = Color.white;
							} else {
								_selectPointer.GetChild(k).GetComponent<UISprite>().color = Color.gray;
							}

							_PointerList.Add(_selectPointer.GetChild(k).gameObject);
						}
					}
				} else {
					if (Api.RaidBossBattleApplication._localData.deck_list.Count == this._parentObj.childCount) {
						if (!this._isDeckParentSet) {
							this._isDeckParentSet = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Enables swipes, springs the scroll view back to x 0, marks summon mode and clears
		/// _isDeckParentSet so DeckSummonMaker waits for Update's rebuild.
		/// RaidBossSummonApplication._localData must be set, since the coroutine reads it after
		/// waiting.
		/// </summary>
		public void InitOnSummonList()
		{
			this._SwipeDisable = false;

			this._scrollView.GetComponent<SpringPanel>().target = new Vector3(0.0f, 0.0f, 0.0f);
			this._scrollView.GetComponent<SpringPanel>().enabled = true;

			this._isBattleList = false;
			this._isDeckParentSet = false;

			Debug.Log("InitOnSummonList");

			StartCoroutine(DeckSummonMaker());
		}

		/// <summary>
		/// Setting _isBattleList makes Update and RightSwipe use the battle data when both data
		/// sets exist.
		/// </summary>
		public void InitOnBattleReadyList()
		{
			this._SwipeDisable = false;

			this._scrollView.GetComponent<SpringPanel>().target = new Vector3(0.0f, 0.0f, 0.0f);
			this._scrollView.GetComponent<SpringPanel>().enabled = true;

			this._isBattleList = true;
			this._isDeckParentSet = false;

			Debug.Log("InitOnBattleReadyList ");

			StartCoroutine(DeckBattleMaker());
		}

		/// <summary>
		/// A leftward finger swipe advances to the next deck and a rightward one goes back; swipes
		/// without Selection are ignored.
		/// </summary>
		void SwipeCallBack(SwipeGesture swipeGesture)
		{
			if (swipeGesture.Selection) {
				if (swipeGesture.Direction == FingerGestures.SwipeDirection.Left) {
					RightSwipe();
				} else if (swipeGesture.Direction == FingerGestures.SwipeDirection.Right) {
					LeftSwipe();
				}
			}
		}

		/// <summary>
		/// Steps back one deck. From 1 it drops to 0, is clamped to 1, and still scrolls and plays
		/// the cue; only a value below 0 resets to 1 and returns silently. The lookup runs for both
		/// data sets without checking _isBattleList.
		/// </summary>
		public void LeftSwipe()
		{
			if (this._SwipeDisable) {
				return;
			}

			_currentNo--;

			if (_currentNo < 0) {
				_currentNo = 1;

				return;
			} 
			if (_currentNo == 0) {
				_currentNo = 1;
			}

			CriSoundManager.sePlayCue(9107);

			if (Api.RaidBossSummonApplication._localData != null) {
				foreach (Api.RaidBossSummonEntity.DeckList dList in Api.RaidBossSummonApplication._localData.deck_list) {
					// Deck ids are parsed as integers and the position index is deck_id - 1, so
					// deck "3" uses _deckPos_x[2]; this lines up when ids run 1, 2, 3 in list
					// order.
					if (int.Parse(dList.deck_id) == _currentNo) {
						int selectIndex = int.Parse(dList.deck_id) - 1;
						SetSlider(this._deckPos_x[selectIndex], _currentNo);
					}
				}
			}

			if (Api.RaidBossBattleApplication._localData != null) {
				foreach (Api.RaidBossBattleEntity.DeckList dList in Api.RaidBossBattleApplication._localData.deck_list) {
					if (int.Parse(dList.deck_id) == _currentNo) {
						int selectIndex = int.Parse(dList.deck_id) - 1;
						SetSlider(this._deckPos_x[selectIndex], _currentNo);
					}
				}
			}
		}

		/// <summary>
		/// Advances one deck in the list in use; past the end it clamps and returns without sound:
		/// with 3 decks, 3 becomes 4, is set back to 3 and nothing moves.
		/// </summary>
		public void RightSwipe()
		{
			if (_SwipeDisable) {
				return;
			}

			_currentNo++;

			// Same mode test as Update's rebuild, so only the list in use moves the slider.
			if (Api.RaidBossSummonApplication._localData != null && !(this._isBattleList && Api.RaidBossBattleApplication._localData != null)) {
				if (_currentNo > Api.RaidBossSummonApplication._localData.deck_list.Count) {
					_currentNo = Api.RaidBossSummonApplication._localData.deck_list.Count;

					return;
				}

				foreach (Api.RaidBossSummonEntity.DeckList dList in Api.RaidBossSummonApplication._localData.deck_list) {
					if (int.Parse(dList.deck_id) == _currentNo) {
						int selectIndex = int.Parse(dList.deck_id) - 1;
						SetSlider(this._deckPos_x[selectIndex], _currentNo);
					}
				}
			}

			if (Api.RaidBossBattleApplication._localData != null && !(!this._isBattleList && Api.RaidBossSummonApplication._localData != null)) {
				if (_currentNo > Api.RaidBossBattleApplication._localData.deck_list.Count) {
					_currentNo = Api.RaidBossBattleApplication._localData.deck_list.Count;

					return;
				}

				foreach (Api.RaidBossBattleEntity.DeckList dList in Api.RaidBossBattleApplication._localData.deck_list) {
					if (int.Parse(dList.deck_id) == _currentNo) {
						int selectIndex = int.Parse(dList.deck_id) - 1;
						SetSlider(this._deckPos_x[selectIndex], _currentNo);
					}
				}
			}

			CriSoundManager.sePlayCue(9107);
		}

		/// <summary>
		/// Destroys the old unit panels first, then waits one frame at a time until Update has made
		/// the deck roots and set _isDeckParentSet.
		/// </summary>
		IEnumerator DeckSummonMaker()
		{
			bool flag = true;

			foreach (GameObject panel in _PanelList) {
				Destroy(panel);
			}
			_PanelList.Clear();

			while (_isDeckParentSet != flag) {
				yield return null;
			}

			Debug.Log ("Deck Create");
			for (int i = 0; i < Api.RaidBossSummonApplication._localData.deck_list.Count; i++) {
				// Each unit detail gets a panel under its deck root at x -72 + 72*j, so the first
				// three sit at -72, 0 and 72; its texture comes from the first unit_info entry's
				// ids and the contents list.
				for (int j = 0; j < Api.RaidBossSummonApplication._localData.deck_list[i].deck_detail.Count; j++) {
					
					GameObject go = (GameObject)GameObject.Instantiate(_deckPanelBase);
					SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet(Api.RaidBossSummonApplication._localData.deck_list[i].deck_detail[j].unit_info[0].unit_id, 372, Api.RaidBossSummonApplication._localData.contents_list, go, Api.RaidBossSummonApplication._localData.deck_list[i].deck_detail[j].unit_info[0].image_id + "_deck.png");//画像ローカルロード
					
					go.transform.parent = _deck_list[i].transform;
					go.transform.localScale = new Vector3(1f, 1f, 1f);
					go.transform.localPosition = new Vector3(-72 + (72 * j), 0f, 0f);
					_PanelList.Add(go);
				}

				// Pointers are made here only when _selectPointer has no children yet.
				if (_selectPointer.childCount == 0) {
					GameObject gmPointer = Instantiate(Resources.Load("Prefab/Parts/40_Pointer")) as GameObject;
					gmPointer.transform.parent = _selectPointer;
					gmPointer.transform.localScale = new Vector3(1f, 1f, 1f);
					gmPointer.name = Api.RaidBossSummonApplication._localData.deck_list[i].deck_id;

					_PointerList.Add(gmPointer);
				}
			}

			if (_selectPointer != null) {
				_selectPointer.GetComponent<UIGrid>().enabled = true;
			}

			// Clamps _currentNo to the deck count, at least 1: 5 with three decks becomes 3.
			// SetSlider is then applied once per deck, each time with the same values.
			if (_currentNo > this._deckPos_x.Count) {
				_currentNo = Mathf.Max(1, this._deckPos_x.Count);
			}
			foreach (Api.RaidBossSummonEntity.DeckList dList in Api.RaidBossSummonApplication._localData.deck_list) {
				SetSlider(this._deckPos_x[_currentNo - 1], _currentNo);
			}
		}

		/// <summary>
		/// Reads RaidBossBattleApplication._localData; unlike the summon version, pointers it
		/// creates are not added to _PointerList.
		/// </summary>
		IEnumerator DeckBattleMaker()
		{
			bool flag = true;

			foreach (GameObject panel in _PanelList) {
				Destroy(panel);
			}

			_PanelList.Clear();

			while (_isDeckParentSet != flag) {
				yield return null;
			}

			for (int i = 0; i < Api.RaidBossBattleApplication._localData.deck_list.Count; i++) {
				for (int j = 0; j < Api.RaidBossBattleApplication._localData.deck_list[i].deck_detail.Count; j++) {
					
					GameObject go = (GameObject)GameObject.Instantiate(_deckPanelBase);
					SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet(Api.RaidBossBattleApplication._localData.deck_list[i].deck_detail[j].unit_info[0].unit_id, 372, Api.RaidBossBattleApplication._localData.contents_list, go, Api.RaidBossBattleApplication._localData.deck_list[i].deck_detail[j].unit_info[0].image_id + "_deck.png");//画像ローカルロード
					
					go.transform.parent = _deck_list[i].transform;
					go.transform.localScale = new Vector3(1f, 1f, 1f);
					go.transform.localPosition = new Vector3(-72 + (72 * j), 0f, 0f);
					_PanelList.Add(go);
				}

				if (_selectPointer.childCount == 0) {
					GameObject gmPointer = Instantiate(Resources.Load("Prefab/Parts/40_Pointer")) as GameObject;
					gmPointer.transform.parent = _selectPointer;
					gmPointer.transform.localScale = new Vector3(1f, 1f, 1f);
					gmPointer.name = Api.RaidBossBattleApplication._localData.deck_list[i].deck_id;
				}
			}

			if (_selectPointer != null) {
				_selectPointer.GetComponent<UIGrid>().enabled = true;
			}

			if (_currentNo > this._deckPos_x.Count) {
				_currentNo = Mathf.Max(1, this._deckPos_x.Count);
			}
			foreach (Api.RaidBossBattleEntity.DeckList dList in Api.RaidBossBattleApplication._localData.deck_list) {
				SetSlider(this._deckPos_x[_currentNo - 1],  _currentNo);
			}
		}

		/// <summary>
		/// Detaches and destroys every deck root under _parentObj so childCount drops at once.
		/// </summary>
		private void DestroyDeckRoots()
		{
			// Runs from the last child down because detaching a child shifts the indices of those
			// after it.
			for (int k = this._parentObj.childCount - 1; k >= 0; k--) {
				Transform old = this._parentObj.GetChild(k);
				old.parent = null;
				Destroy(old.gameObject);
			}
			// Update recreates the roots in order, so the list is emptied to keep index i aligned
			// with deck i.
			this._deck_list.Clear();
		}

		/// <summary>
		/// The pointer named selectNo turns white and the scroll view springs to x; all others turn
		/// gray. If no pointer has that name, the scroll view stays put and every pointer turns
		/// gray.
		/// </summary>
		private void SetSlider(float x, int selectNo)
		{
			for (int i = 0; i < _selectPointer.transform.childCount; i++) {
				if (_selectPointer.transform.GetChild(i).name == selectNo.ToString()) {
					_scrollView.GetComponent<SpringPanel>().target = new Vector3(x, 0.0f, 0.0f);
					_scrollView.GetComponent<SpringPanel>().enabled = true;

					_selectPointer.GetChild(i).GetComponent<UISprite>().color = Color.white;
				} else {
					_selectPointer.GetChild(i).GetComponent<UISprite>().color = Color.gray;
				}
			}
		}
	}
}
