/*
 * Runs the battle result screen for three kinds of battle: raid, arena (the auto-battle flag) and
 * normal quest steps. Init sets up each result. It resets counters, picks which panels to show,
 * destroys the enemy objects, prepares the clear movie, sums the step's monster EXP and builds the
 * sliding material icons. Update runs every frame. Once BattleResultCount is called it counts gold
 * and EXP up, and it plays the movie only after counting, every icon slide and
 * BattleResultAnimationEnd are done. Taps speed up the Animator and, when allowed, leave the
 * screen. GetMaterialList starts the icon slides, and ToBattleResultAllView hands over to the
 * all-results view.
 */
using Api;
using System.Collections.Generic;
using UnityEngine;
namespace ViewLogic
{
	public class BattleResultView : SingletonMonoBehaviourFast<BattleResultView>
	{
		[SerializeField]
		private UILabel _getEXPLabel;

		[SerializeField]
		private UILabel _getGoldLabel;

		[SerializeField]
		private GameObject _charaDetailSprite;

		public static string _showUnitId = string.Empty;

		/// <summary>
		/// Half-size, faded clone of the character detail texture made in Init;
		/// ToBattleResultAllView destroys it.
		/// </summary>
		private GameObject _bgCharaSprite;

		/// <summary>
		/// Every reward icon built by Init. Its current Count sets each new icon's slot,
		/// GetMaterialList starts them moving, and Update holds the movie back until all report
		/// _moveComplete.
		/// </summary>
		private List<GameObject> _materialList = new List<GameObject>();

		[SerializeField]
		private GameObject _materialBase;

		[SerializeField]
		private GameObject _RewardList;

		/// <summary>
		/// EXP target summed from the current step's monsters; it stays 0 for raids.
		/// </summary>
		private int _TotalExp;

		/// <summary>
		/// _Exp and _Gold are the values shown so far. _ExpAdd and _GoldAdd are growing per-frame
		/// steps that start at 1 in Init.
		/// </summary>
		private int _Exp;

		private float _ExpAdd;

		private int _Gold;

		private float _GoldAdd;

		/// <summary>
		/// Set by BattleResultCount; Update counts gold and EXP only while it is true, and raids
		/// force it back to false.
		/// </summary>
		private bool _countStart;

		private GameObject _ClearMovie;

		/// <summary>
		/// Set by BattleResultAnimationEnd; outside raids the clear movie is neither started nor
		/// checked for its end until this is true.
		/// </summary>
		private bool _movieStart;

		/// <summary>
		/// Becomes true when the clear movie reaches PlayEnd, letting a single tap leave a normal
		/// quest result.
		/// </summary>
		private bool _battleResultTapOK;

		/// <summary>
		/// Once true, Update still speeds up the Animator on taps but no longer acts on them for
		/// navigation.
		/// </summary>
		public bool _TapEnd;

		/// <summary>
		/// Counts left-button presses seen by Update; above 1, a tap may leave a normal quest
		/// result without waiting for the movie.
		/// </summary>
		private int _TapCount;

		[SerializeField]
		private GameObject _goldObject;

		[SerializeField]
		private GameObject _expObject;

		[SerializeField]
		private GameObject _itemObject;

		[SerializeField]
		private GameObject _resultObject;

		[SerializeField]
		private GameObject _winObject;

		[SerializeField]
		private GameObject _loseObject;

		[SerializeField]
		private GameObject _arenaObject;

		[SerializeField]
		private GameObject _score;

		[SerializeField]
		private GameObject _scoreAdd;

		[SerializeField]
		private GameObject _battleRate;

		[SerializeField]
		private GameObject _rank;

		[SerializeField]
		private GameObject _rankSPlayer;

		[SerializeField]
		private GameObject _rankAPlayer;

		public void Init()
		{
			this._TapEnd = false;
			this._Exp = 0;
			this._ExpAdd = 1f;
			this._Gold = 0;
			this._GoldAdd = 1f;
			this._countStart = false;
			this._battleResultTapOK = false;
			// Arena result. The three arena labels are blanked first, so a missing arena_info
			// leaves them empty rather than showing old text.
			if (BattleView.Instance._fromAutoBattle)
			{
				this._arenaObject.SetActive(true);
				QuestDungeonEndEntity.ArenaInfo arena_info = QuestDungeonEndApplication._localData.arena_info;
				this._score.GetComponent<UILabel>().text = string.Empty;
				this._scoreAdd.GetComponent<UILabel>().text = string.Empty;
				this._battleRate.GetComponent<UILabel>().text = string.Empty;
				if (arena_info != null)
				{
					this._score.GetComponent<UILabel>().text = arena_info.point;
					this._scoreAdd.GetComponent<UILabel>().text = arena_info.point_add;
					this._battleRate.GetComponent<UILabel>().text = arena_info.battle_rate;
					// int.Parse throws on a non-numeric rank. Codes 1 to 9 each set a sprite name
					// and width with a fixed height of 80. Codes 1–2 also show _rankSPlayer and
					// codes 3–4 show _rankAPlayer when those are assigned. Any other code keeps
					// the sprite's previous settings, yet _rank is still activated.
					switch (int.Parse(arena_info.rank))
					{
					case 1:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_ss";
						this._rank.GetComponent<UISprite>().width = 136;
						this._rank.GetComponent<UISprite>().height = 80;
						if (this._rankSPlayer != null)
						{
							this._rankSPlayer.SetActive(true);
						}
						break;
					case 2:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_s";
						this._rank.GetComponent<UISprite>().width = 72;
						this._rank.GetComponent<UISprite>().height = 80;
						if (this._rankSPlayer != null)
						{
							this._rankSPlayer.SetActive(true);
						}
						break;
					case 3:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_aa";
						this._rank.GetComponent<UISprite>().width = 141;
						this._rank.GetComponent<UISprite>().height = 80;
						if (this._rankAPlayer != null)
						{
							this._rankAPlayer.SetActive(true);
						}
						break;
					case 4:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_a";
						this._rank.GetComponent<UISprite>().width = 86;
						this._rank.GetComponent<UISprite>().height = 80;
						if (this._rankAPlayer != null)
						{
							this._rankAPlayer.SetActive(true);
						}
						break;
					case 5:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_bb";
						this._rank.GetComponent<UISprite>().width = 135;
						this._rank.GetComponent<UISprite>().height = 80;
						break;
					case 6:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_b";
						this._rank.GetComponent<UISprite>().width = 76;
						this._rank.GetComponent<UISprite>().height = 80;
						break;
					case 7:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_ccc";
						this._rank.GetComponent<UISprite>().width = 163;
						this._rank.GetComponent<UISprite>().height = 80;
						break;
					case 8:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_cc";
						this._rank.GetComponent<UISprite>().width = 116;
						this._rank.GetComponent<UISprite>().height = 80;
						break;
					case 9:
						this._rank.GetComponent<UISprite>().spriteName = "arena_rank_c";
						this._rank.GetComponent<UISprite>().width = 76;
						this._rank.GetComponent<UISprite>().height = 80;
						break;
					}
					this._rank.SetActive(true);
				}
				// Versus result "1" shows the win panel and "2" the lose panel; any other value
				// shows the generic result panel. Gold, EXP and items are hidden for every arena
				// result.
				if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._battleVersusResult == "1")
				{
					this._resultObject.SetActive(false);
					this._winObject.SetActive(true);
					this._loseObject.SetActive(false);
				}
				else if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._battleVersusResult == "2")
				{
					this._resultObject.SetActive(false);
					this._winObject.SetActive(false);
					this._loseObject.SetActive(true);
				}
				else
				{
					this._resultObject.SetActive(true);
					this._winObject.SetActive(false);
					this._loseObject.SetActive(false);
				}
				this._goldObject.SetActive(false);
				this._expObject.SetActive(false);
				this._itemObject.SetActive(false);
			}
			else
			{
				// Raid and normal quest start with the generic result panel and the gold, EXP and
				// item panels; later steps hide some of these for raids.
				this._arenaObject.SetActive(false);
				this._resultObject.SetActive(true);
				this._winObject.SetActive(false);
				this._loseObject.SetActive(false);
				this._goldObject.SetActive(true);
				this._expObject.SetActive(true);
				this._itemObject.SetActive(true);
			}
			// Raid teardown. For each enemy, every motion object except the one at index 1 has its
			// movie resources released and is destroyed, then its raid attack movie is cleared and
			// the enemy itself destroyed. Unity's Destroy is deferred to the end of the frame, so
			// indexing the lists while looping still works.
			if (BattleView._fromRaid)
			{
				for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
				{
					for (int j = 0; j < BattleCharacterManager.Instance._enemyObjectList[i]._characterStateMotionList.Count; j++)
					{
						if (j != 1)
						{
							BattleCharacterManager.Instance._enemyObjectList[i]._characterStateMotionList[j].GetComponent<CriManaPlayManager>().DestroyResource();
							UnityEngine.Object.Destroy(BattleCharacterManager.Instance._enemyObjectList[i]._characterStateMotionList[j]);
						}
					}
					BattleCharacterManager.Instance._enemyObjectList[i].ClearRaidAttackUSM();
					UnityEngine.Object.Destroy(BattleCharacterManager.Instance._enemyObjectList[i]);
				}
				BattleCharacterManager.Instance._enemyObjectList.Clear();
			}
			else
			{
				// Non-raid teardown releases and destroys every non-null motion object of each
				// enemy before the enemy. Clearing the list afterwards leaves no stale references
				// for later code.
				for (int k = 0; k < BattleCharacterManager.Instance._enemyObjectList.Count; k++)
				{
					using (List<GameObject>.Enumerator enumerator = BattleCharacterManager.Instance._enemyObjectList[k]._characterStateMotionList.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							GameObject current = enumerator.Current;
							if (current != null)
							{
								current.GetComponent<CriManaPlayManager>().DestroyResource();
								UnityEngine.Object.Destroy(current);
							}
						}
					}
					UnityEngine.Object.Destroy(BattleCharacterManager.Instance._enemyObjectList[k]);
				}
				BattleCharacterManager.Instance._enemyObjectList.Clear();
			}
			// The clear movie is created under the character manager, drawn additively and kept
			// invisible until Update sees it Playing.
			this._ClearMovie = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
			this._ClearMovie.GetComponent<CriManaPlayManager>().Init();
			this._ClearMovie.transform.parent = BattleCharacterManager.Instance.gameObject.transform;
			this._ClearMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -6f);
			this._ClearMovie.transform.localScale = new Vector3(1.17f, 1.17f, 1f);
			this._ClearMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
			// The movie file index is 7 for raids and 19 for arena. Quest steps use 18 when the
			// step's action_type_id parses to 1 and 19 otherwise. Prepare is called on every path
			// so Update can poll for the Ready status.
			if (BattleView._fromRaid)
			{
				this._ClearMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[7]);
				this._ClearMovie.GetComponent<CriManaPlayManager>().Prepare();
			}
			else if (BattleView.Instance._fromAutoBattle)
			{
				this._ClearMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[19]);
				this._ClearMovie.GetComponent<CriManaPlayManager>().Prepare();
			}
			else
			{
				if (int.Parse(QuestDungeonApplication._localData.quest_data[QuestDungeonView._nowStepBackup].action_type_id) == 1)
				{
					this._ClearMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[18]);
				}
				else
				{
					this._ClearMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[19]);
				}
				this._ClearMovie.GetComponent<CriManaPlayManager>().Prepare();
			}
			this._ClearMovie.GetComponent<MeshRenderer>().enabled = false;
			this._movieStart = false;
			this._TotalExp = 0;
			// Raids get no gold or EXP display: the label is set to "0", both panels are hidden
			// and the EXP target stays 0.
			if (BattleView._fromRaid)
			{
				this._getGoldLabel.text = "0";
				this._goldObject.SetActive(false);
				this._TotalExp = 0;
				this._expObject.SetActive(false);
			}
			else
			{
				// The gold label is reset only when the step has a drop list; otherwise it keeps
				// whatever text it had.
				if (QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list != null)
				{
					this._getGoldLabel.text = "0";
				}
				// Each monster's exp string is parsed and added; monsters with "120" and "80" give
				// a target of 200. A non-numeric value throws.
				for (int l = 0; l < QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].monster_list.Count; l++)
				{
					this._TotalExp += int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].monster_list[l].exp);
				}
			}
			this._getEXPLabel.text = "0";
			string param3 = string.Empty;
			// For an arena loss, the first player unit becomes the finishing character; the loop
			// breaks after one pass, and an empty player list leaves _FinishCharaInfo unchanged.
			if (BattleView.Instance._fromAutoBattle && SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._battleVersusResult == "2")
			{
				for (int m = 0; m < BattleCharacterManager.Instance._playerObjectList.Count; m++)
				{
					BattleCharacterManager.Instance._FinishCharaInfo = BattleCharacterManager.Instance._playerObjectList[m]._unitInfo;
					break;
				}
			}
			// After the detail texture is initialised it is cloned as a background copy. The clone
			// sits as its child, offset by (-45, -100), sized 480×620 and drawn two depth steps
			// below it. Its alpha ends at 0.25 because the later assignment overrides 0.5.
			this._charaDetailSprite.GetComponent<BattleUnitDetailTexture>().Init(BattleCharacterManager.Instance._FinishCharaInfo, QuestDungeonApplication._localData.contents_list, param3);
			this._bgCharaSprite = UnityEngine.Object.Instantiate<GameObject>(this._charaDetailSprite);
			this._bgCharaSprite.transform.parent = this._charaDetailSprite.transform;
			this._bgCharaSprite.transform.localScale = new Vector3(1f, 1f, 1f);
			this._bgCharaSprite.transform.localPosition = new Vector3(-45f, -100f, 0f);
			this._bgCharaSprite.GetComponent<UITexture>().alpha = 0.5f;
			this._bgCharaSprite.GetComponent<UITexture>().width = 480;
			this._bgCharaSprite.GetComponent<UITexture>().height = 620;
			this._bgCharaSprite.GetComponent<UITexture>().alpha = 0.25f;
			this._bgCharaSprite.GetComponent<UITexture>().depth = this._charaDetailSprite.GetComponent<UITexture>().depth - 2;
			// For arena this also hides the generic result panel that an unmatched versus result
			// turned on earlier.
			if (BattleView._fromRaid || BattleView.Instance._fromAutoBattle)
			{
				this._resultObject.SetActive(false);
				this._itemObject.SetActive(false);
			}
			else
			{
				// Each material count is split into tens (num) and units (num2), and only
				// drop_list[0] is read. Count 27 gives one "x20" icon, one "x5" icon and 2
				// unlabelled icons. Count 25 gives "x20" and "x5" only, and count 3 gives 3
				// unlabelled icons.
				for (int n = 0; n < QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list.Count; n++)
				{
					Debug.Log("GetItemMaterialCount = " + QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_count);
					int num = 0;
					int num2 = 0;
					int num3 = int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_count);
					num = num3 / 10;
					num2 = num3 % 10;
					if (num3 >= 10)
					{
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._materialBase);
						gameObject.transform.parent = this._RewardList.transform;
						gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject.GetComponent<SlideObject>()._basePositionX = 400;
						// Slots fill rows of 7 from the list count before adding. The ninth icon
						// (Count 8) is in row 1, column 1. Its moved X is -110+35=-75, both Ys are
						// -35-35=-70, it starts from X 400 and its delay is 0.1×8=0.8.
						gameObject.GetComponent<SlideObject>()._basePositionY = -35 - this._materialList.Count / 7 * 35;
						gameObject.GetComponent<SlideObject>()._movedPositionX = -110 + this._materialList.Count % 7 * 35;
						gameObject.GetComponent<SlideObject>()._movedPositionY = -35 - this._materialList.Count / 7 * 35;
						gameObject.GetComponent<SlideObject>()._startTime = 0.1f * (float)this._materialList.Count;
						gameObject.GetComponent<SlideObject>().Init();
						gameObject.GetComponent<BattleResultMaterial>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, string.Empty);
						// A fresh icon prefab is loaded for each slide object and placed at its
						// origin; only the tens and five icons get an "x" label.
						GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
						gameObject2.transform.parent = gameObject.transform;
						gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject2.transform.localPosition = new Vector3(0f, 0f, 0f);
						gameObject2.GetComponent<MaterialIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, "x" + num * 10, QuestDungeonApplication._localData.contents_list);
						this._materialList.Add(gameObject);
					}
					if (num2 >= 5)
					{
						GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this._materialBase);
						gameObject3.transform.parent = this._RewardList.transform;
						gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject3.GetComponent<SlideObject>()._basePositionX = 400;
						gameObject3.GetComponent<SlideObject>()._basePositionY = -35 - this._materialList.Count / 7 * 35;
						gameObject3.GetComponent<SlideObject>()._movedPositionX = -110 + this._materialList.Count % 7 * 35;
						gameObject3.GetComponent<SlideObject>()._movedPositionY = -35 - this._materialList.Count / 7 * 35;
						gameObject3.GetComponent<SlideObject>()._startTime = 0.1f * (float)this._materialList.Count;
						gameObject3.GetComponent<SlideObject>().Init();
						gameObject3.GetComponent<BattleResultMaterial>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, string.Empty);
						GameObject gameObject4 = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
						gameObject4.transform.parent = gameObject3.transform;
						gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
						gameObject4.transform.localPosition = new Vector3(0f, 0f, 0f);
						gameObject4.GetComponent<MaterialIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, "x" + 5, QuestDungeonApplication._localData.contents_list);
						this._materialList.Add(gameObject3);
						for (int num4 = 0; num4 < num2 - 5; num4++)
						{
							gameObject3 = UnityEngine.Object.Instantiate<GameObject>(this._materialBase);
							gameObject3.transform.parent = this._RewardList.transform;
							gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
							gameObject3.GetComponent<SlideObject>()._basePositionX = 400;
							gameObject3.GetComponent<SlideObject>()._basePositionY = -35 - this._materialList.Count / 7 * 35;
							gameObject3.GetComponent<SlideObject>()._movedPositionX = -110 + this._materialList.Count % 7 * 35;
							gameObject3.GetComponent<SlideObject>()._movedPositionY = -35 - this._materialList.Count / 7 * 35;
							gameObject3.GetComponent<SlideObject>()._startTime = 0.1f * (float)this._materialList.Count;
							gameObject3.GetComponent<SlideObject>().Init();
							gameObject3.GetComponent<BattleResultMaterial>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, string.Empty);
							gameObject4 = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject);
							gameObject4.transform.parent = gameObject3.transform;
							gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
							gameObject4.transform.localPosition = new Vector3(0f, 0f, 0f);
							gameObject4.GetComponent<MaterialIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, string.Empty, QuestDungeonApplication._localData.contents_list);
							this._materialList.Add(gameObject3);
						}
					}
					else
					{
						for (int num5 = 0; num5 < num2; num5++)
						{
							GameObject gameObject5 = UnityEngine.Object.Instantiate<GameObject>(this._materialBase);
							gameObject5.transform.parent = this._RewardList.transform;
							gameObject5.transform.localScale = new Vector3(1f, 1f, 1f);
							gameObject5.GetComponent<SlideObject>()._basePositionX = 400;
							gameObject5.GetComponent<SlideObject>()._basePositionY = -35 - this._materialList.Count / 7 * 35;
							gameObject5.GetComponent<SlideObject>()._movedPositionX = -110 + this._materialList.Count % 7 * 35;
							gameObject5.GetComponent<SlideObject>()._movedPositionY = -35 - this._materialList.Count / 7 * 35;
							gameObject5.GetComponent<SlideObject>()._startTime = 0.1f * (float)this._materialList.Count;
							gameObject5.GetComponent<SlideObject>().Init();
							gameObject5.GetComponent<BattleResultMaterial>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, string.Empty);
							GameObject gameObject6 = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
							gameObject6.transform.parent = gameObject5.transform;
							gameObject6.transform.localScale = new Vector3(1f, 1f, 1f);
							gameObject6.transform.localPosition = new Vector3(0f, 0f, 0f);
							gameObject6.GetComponent<MaterialIcon>().Init(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[n].material_id, string.Empty, QuestDungeonApplication._localData.contents_list);
							this._materialList.Add(gameObject5);
						}
					}
				}
			}
			// The header effect's renderer is hidden only when that effect exists.
			if (BattleCharacterManager.Instance._headerPossesionEffect != null)
			{
				BattleCharacterManager.Instance._headerPossesionEffect.GetComponent<MeshRenderer>().enabled = false;
			}
			// In arena, voice cue 15 plays on a "1" result and cue 8 on a "2" result, with no
			// voice otherwise. Every non-arena result plays cue 15.
			string unit_id = BattleCharacterManager.Instance._FinishCharaInfo.unit_id;
			if (BattleView.Instance._fromAutoBattle)
			{
				if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._battleVersusResult == "1")
				{
					CriSoundEffectManager.unitVoicePlayCue(unit_id, 15);
				}
				else if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._battleVersusResult == "2")
				{
					CriSoundEffectManager.unitVoicePlayCue(unit_id, 8);
				}
			}
			else
			{
				CriSoundEffectManager.unitVoicePlayCue(unit_id, 15);
			}
		}
		private void Update()
		{
			// Any tap, even after _TapEnd, sets the Animator speed to 50 to fast-forward the
			// result animation.
			if (Input.GetMouseButtonDown(0))
			{
				this._TapCount++;
				if (this._TapCount > 0)
				{
					base.GetComponent<Animator>().speed = 50f;
				}
			}
			if (this._TapEnd)
			{
				return;
			}
			// A raid leaves on any tap. Arena releases cue sheets and moves to the loading scene.
			// A normal quest needs either a second tap or a finished movie.
			if (Input.GetMouseButtonDown(0))
			{
				if (BattleView._fromRaid)
				{
					BattleView.Instance.BattleFinishLoadScene();
				}
				else if (BattleView.Instance._fromAutoBattle)
				{
					Debug.Log("ボイス管理 - 削除");
					// Cue sheets are released for each unit of the first deck (its first
					// unit_info) and for every monster file of every quest step that has a monster
					// list.
					for (int i = 0; i < QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count; i++)
					{
						CriSoundEffectManager.removeUnitCueSheet(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[i].unit_info[0].unit_id);
					}
					using (List<QuestDungeonEntity.QuestData>.Enumerator enumerator = QuestDungeonViewManager.QuestDungeonLocalData.quest_data.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							QuestDungeonEntity.QuestData current = enumerator.Current;
							if (current.monster_list != null)
							{
								using (List<QuestDungeonEntity.MonsterList>.Enumerator enumerator2 = current.monster_list.GetEnumerator())
								{
									while (enumerator2.MoveNext())
									{
										QuestDungeonEntity.MonsterList current2 = enumerator2.Current;
										CriSoundEffectManager.removeUnitCueSheet(current2.file_id);
									}
								}
							}
						}
					}
					// Both scene keys are stored before redirecting to the loading scene.
					Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "04_Battle");
					Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "12_BattleArena");
					SceneManager.NextSceneRedirect("99_Loading");
				}
				else if (QuestDungeonView._nowStepBackup + 1 >= QuestDungeonViewManager.QuestDungeonLocalData.quest_data.Count)
				{
					if (this._TapCount > 1 || this._battleResultTapOK)
					{
						this._TapEnd = true;
						base.GetComponent<Animator>().speed = 1f;
						base.gameObject.GetComponent<Animator>().Play("BattleResultViewClose");
					}
				}
				else if (this._TapCount > 1 || this._battleResultTapOK)
				{
					BattleView.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.ONE_BATTLE_CLEAR_RETURN_DUNGEON;
					BattleView.Instance.BattleFinishLoadScene();
				}
			}
			// flag stays true only if neither counter moved this frame and every reward icon has
			// finished sliding.
			bool flag = true;
			if (BattleView._fromRaid)
			{
				this._countStart = false;
			}
			else if (this._countStart)
			{
				// The step grows each frame by deltaTime × gold/3, and the whole step is added, so
				// counting speeds up before being clamped to the target. With gold 300 and
				// deltaTime 0.02 the step goes 3, 5, 7 and the shown gold goes 3, 8, 15.
				if (int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].gold) > this._Gold)
				{
					this._GoldAdd += Time.deltaTime * (float.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].gold) / 3f);
					this._Gold += (int)this._GoldAdd;
					if (this._Gold > int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].gold))
					{
						this._Gold = int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].gold);
					}
					this._getGoldLabel.text = this._Gold.ToString();
					flag = false;
				}
				if (this._TotalExp > this._Exp)
				{
					// Same acceleration as gold, but TotalExp/3 uses integer division: a target of
					// 200 adds 66 per second to the step, and a target below 3 leaves the step at
					// 1 per frame.
					this._ExpAdd += Time.deltaTime * (float)(this._TotalExp / 3);
					this._Exp += (int)this._ExpAdd;
					if (this._Exp > this._TotalExp)
					{
						this._Exp = this._TotalExp;
					}
					this._getEXPLabel.text = this._Exp.ToString();
					flag = false;
				}
			}
			// Any icon still moving holds back the clear movie.
			using (List<GameObject>.Enumerator enumerator3 = this._materialList.GetEnumerator())
			{
				while (enumerator3.MoveNext())
				{
					GameObject current3 = enumerator3.Current;
					if (!current3.GetComponent<SlideObject>()._moveComplete)
					{
						flag = false;
					}
				}
			}
			// Raids do not wait for counting or icons; the movie starts as soon as it is Ready.
			// Its renderer shows while Playing, and at PlayEnd it is hidden and the tap flag set.
			if (BattleView._fromRaid)
			{
				if (this._ClearMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
				{
					BattleCharacterManager.Instance.GetCamera().depth = 2f;
					this._ClearMovie.GetComponent<CriManaPlayManager>().Play();
				}
				if (this._ClearMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
				{
					this._ClearMovie.GetComponent<MeshRenderer>().enabled = true;
				}
				if (this._ClearMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
				{
					this._battleResultTapOK = true;
					this._ClearMovie.GetComponent<MeshRenderer>().enabled = false;
				}
			}
			else
			{
				// Outside raids, starting and showing the movie need both flag and _movieStart,
				// while noticing its end needs only _movieStart. The world camera's depth is
				// raised to 2 when playback starts.
				if (flag && this._movieStart && this._ClearMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
				{
					BattleCharacterManager.Instance.GetCamera().depth = 2f;
					this._ClearMovie.GetComponent<CriManaPlayManager>().Play();
				}
				if (flag && this._movieStart && this._ClearMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
				{
					this._ClearMovie.GetComponent<MeshRenderer>().enabled = true;
				}
				if (this._movieStart && this._ClearMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
				{
					this._battleResultTapOK = true;
					this._ClearMovie.GetComponent<MeshRenderer>().enabled = false;
				}
			}
		}
		/// <summary>
		/// Starts the gold and EXP count-up in Update; raids ignore it.
		/// </summary>
		public void BattleResultCount()
		{
			this._countStart = true;
		}
		/// <summary>
		/// Sets the start flag on every reward icon; each then moves by its own _startTime delay.
		/// </summary>
		public void GetMaterialList()
		{
			using (List<GameObject>.Enumerator enumerator = this._materialList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					GameObject current = enumerator.Current;
					current.GetComponent<SlideObject>()._StartAnimation = true;
				}
			}
		}
		/// <summary>
		/// Allows Update to play the clear movie once counting and icon slides have finished.
		/// </summary>
		public void BattleResultAnimationEnd()
		{
			this._movieStart = true;
		}
		/// <summary>
		/// Plays the result BGM and moves every player object to (0, 100, 0). It then reactivates
		/// the character manager and activates and initialises the all-results view. The clear
		/// movie is handed to its own manager for destruction, and the background clone is removed.
		/// Deactivating this object stops Update.
		/// </summary>
		public void ToBattleResultAllView()
		{
			CriSoundManager.bgmPlayCue("bgm_70001");
			for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
			{
				BattleCharacterManager.Instance._playerObjectList[i].transform.localPosition = new Vector3(0f, 100f, 0f);
			}
			BattleCharacterManager.Instance.gameObject.SetActive(true);
			BattleView.Instance.GetBattleResultAllView().gameObject.SetActive(true);
			BattleView.Instance.GetBattleResultAllView().GetComponent<BattleResultAllView>().Init();
			this._ClearMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(this._ClearMovie);
			UnityEngine.Object.Destroy(this._bgCharaSprite);
			base.gameObject.SetActive(false);
		}
	}
}
