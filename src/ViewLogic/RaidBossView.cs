/*
 * Drives the raid boss list screen as a rotating carousel of panels built from
 * RaidBossViewManager._raidBossLocalData. Init picks how to start: a battle request for a defeated
 * raid, the all-user event, or a list. CreatePanelList records the list kind and starts the
 * list-out animation. CreateNowMoveOutComplete then instantiates one prefab per entry, loads the
 * background and sets the target angle one degree away from the current one. Update calls
 * SortAndSetDepthPanel every frame, which turns _rotationTime toward _rotationTimeBackUp, places
 * the panels, ranks them by x and snaps the leftmost to the front; swipes and OnDrag only move the
 * target angle and set flags that this pass reads.
 */
namespace ViewLogic
{
	using System.Collections.Generic;
	using System;
	using Helper;
	using UnityEngine;
	using ButtonManager;

	public class RaidBossView : SingletonMonoBehaviourFast<RaidBossView> {
		
		/// <summary>
		/// The order matches the integer kinds 0 to 4 that CreatePanelList stores and that the
		/// switches in CreateNowMoveOutComplete and SortAndSetDepthPanel test.
		/// </summary>
		public enum LIST_STATE
		{
			SUMMON,
			BATTLE_NOW,
			BATTLE_FINISH,
			ALL_USER_EVENT,
			ALL_USE_EVENT_FINISH,
		}
		
		[SerializeField] GameObject _summonButton = null;
		[SerializeField] GameObject _nowBattleButton = null;
		[SerializeField] GameObject _finishBattleButton = null;
		[SerializeField] GameObject _allUserEventButton = null;
		[SerializeField] GameObject _raidDescriptionButton = null;
		[SerializeField] GameObject _allUserEventNothing = null;
		[SerializeField] GameObject _AbyssGateTopBackGround = null;
		[SerializeField] GameObject _warningText = null;
		[SerializeField] GameObject _allUserEventPanelCopy = null;
		[SerializeField] GameObject _PanelListAnimationParentObject = null;
		/// <summary>
		/// Holds the panels built by CreateNowMoveOutComplete, in data order. ClearPanelList
		/// destroys them and empties the list before each rebuild.
		/// </summary>
		public List<GameObject> _circleList = new List<GameObject>();
		/// <summary>
		/// Runs parallel to _circleList. After each sort in SortAndSetDepthPanel, entry k is the
		/// _circleList index of the panel with the k-th smallest x, so entry 0 is the front panel.
		/// </summary>
		public List<int> _indexList = new List<int>();
		/// <summary>
		/// List kind 0 to 4, as in LIST_STATE. CreatePanelList sets it, and it is read when panels
		/// are built and when their depths are given.
		/// </summary>
		public int _nowShowListKind = 0;
		public bool _nowallUserEventWindow = false;
		/// <summary>
		/// Used only for kind 0: true builds one panel per raid group, false builds the raids of
		/// group _nowGroupIndex.
		/// </summary>
		public bool _ListGropShow = true;
		/// <summary>
		/// Asks for a snap of the front panel to 180 degrees the next time the angle reaches its
		/// target.
		/// </summary>
		private bool _endDragTiming = false;
		/// <summary>
		/// True while a one-step swipe is turning. OnDrag ignores input until SortAndSetDepthPanel
		/// clears it.
		/// </summary>
		private bool _nowSwipe = false;
		/// <summary>
		/// True during a continuous drag that has passed the threshold in OnDrag. The snap clears
		/// it.
		/// </summary>
		private bool _nowDraging = false;
		public bool _DragDisable = false;
		/// <summary>
		/// Direction of the current turn, true when the angle rises. SortAndSetDepthPanel uses it
		/// to clamp overshoot.
		/// </summary>
		private bool _timeDeltaUp = false;
		/// <summary>
		/// Current carousel angle in degrees. It moves toward _rotationTimeBackUp at 400 degrees
		/// per second.
		/// </summary>
		private float _rotationTime = 0.0f;
		/// <summary>
		/// Target angle in degrees. Swipes, drags and the snap change only this value.
		/// </summary>
		private float _rotationTimeBackUp = 0.0f;
		/// <summary>
		/// Seconds the angle has sat at its target during a drag with no new drag movement. Past
		/// 0.25 the drag counts as ended.
		/// </summary>
		private float _DragCollisionCheckTime = 0.0f;
		public int _ListShowKind = 0;
		public int _nowGroupIndex = 0;
		public bool _nowMoving = false;
		/// <summary>
		/// Centre x of the circle the panels move on. The circle has radius 100 and centre y 60.
		/// </summary>
		private float _circleListPosX = 300.0f;
		/// <summary>
		/// Static, so it outlives this instance. When it is not empty, Init requests that raid's
		/// battle and hides this view instead of building a list.
		/// </summary>
		public static string _fromBattleDefeatedRaidID = string.Empty;
		
		public GameObject GetSummonButton()
		{
			return _summonButton;
		}
		
		public GameObject GetNowBattleButton()
		{
			return _nowBattleButton;
		}
		public GameObject GetFinitshBattleButton()
		{
			return _finishBattleButton;
		}
		
		public GameObject GetAllUserEventButton()
		{
			return _allUserEventButton;
		}
		
		public GameObject GetRaidDescriptionButton()
		{
			return _raidDescriptionButton;
		}
		
		public GameObject GetAllUserEventPanelCopy()
		{
			return _allUserEventPanelCopy;
		}
		
		/// <summary>
		/// Sets the button layering, then chooses one start path. The list path rebuilds through
		/// CreatePanelList, so no panel exists yet when this returns.
		/// </summary>
		public void Init()
		{
			// The summon button draws its child sprite above its body (40 over 39); the two battle
			// buttons get the reverse order.
			_summonButton.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth = 40;
			_summonButton.GetComponent<UISprite>().depth = 39;
			_nowBattleButton.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth = 39;
			_nowBattleButton.GetComponent<UISprite>().depth = 40;
			_finishBattleButton.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth = 39;
			_finishBattleButton.GetComponent<UISprite>().depth = 40;
			// With no all-user battles, the event button drops to depth 11, below the 39 and 40 of
			// the other buttons.
			if(RaidBossViewManager._raidBossLocalData.all_user_battle_list.Count == 0)
			{
				_allUserEventButton.GetComponent<UISprite>().depth = 11;
			}
			// Raises the summon button by 10 units on every call, so calling Init twice moves it
			// 20.
			Vector3 vec = SingletonMonoBehaviourFast<RaidBossView>.Instance.GetSummonButton().transform.localPosition;
			vec.y += 10.0f;
			SingletonMonoBehaviourFast<RaidBossView>.Instance.GetSummonButton().transform.localPosition = vec;
			if(_fromBattleDefeatedRaidID != string.Empty)
			{
				SingletonMonoBehaviourFast<RaidBossButtonManager>.Instance.SendHttpRaidBossBattle(_fromBattleDefeatedRaidID);
				base.gameObject.SetActive(false);	
			}
			else if(RaidBossViewManager._raidBossLocalData.all_user_event_flag == "1")
			{
				SingletonMonoBehaviourFast<RaidBossButtonManager>.Instance.AllUserEventOn(null, false);
			}
			else
			{
				_DragDisable = false;
				// A single group skips the group level, and the raids of group 0 are shown
				// directly as kind 0. GetHashCode of an int-based enum returns its value, so
				// SUMMON passes 0.
				if(RaidBossViewManager._raidBossLocalData.raid_group_list.Count == 1)
				{
					SingletonMonoBehaviourFast<RaidBossView>.Instance._ListGropShow = false;	
					SingletonMonoBehaviourFast<RaidBossView>.Instance.CreatePanelList(LIST_STATE.SUMMON.GetHashCode(), 0);
				}
				else
				{
					// Uses the kind kept from earlier, 0 on first use, with group 0.
					CreatePanelList(_nowShowListKind, 0);
				}
			}
		}
		
		/// <summary>
		/// Only records the kind and group and starts the list-out animation; no panels are built
		/// here. CreateNowMoveOutComplete builds them and sets MoveOutComplete back to true.
		/// </summary>
		public void CreatePanelList(int kind, int groupIndex = 0) 
		{
			// The empty-event label and the attention text start hidden. During the rebuild, kinds
			// 1 and 2 show the attention text again and kind 3 may show the empty-event label.
			_allUserEventNothing.SetActive(false);
			_warningText.SetActive(false);
			_nowShowListKind = kind;
			_nowGroupIndex = groupIndex;
			Debug.Log("create panel " + _nowShowListKind);
			_nowMoving = true;
			_PanelListAnimationParentObject.GetComponent<Animator>().Play("ListOut");
			_PanelListAnimationParentObject.GetComponent<Animator>().SetBool("MoveOutComplete", false);
		}

		public void ClearPanelList()
		{
			for (int i = 0; i < _circleList.Count; i++)
			{
				GameObject.Destroy(_circleList[i]);
			}
			_circleList.Clear();
			_indexList.Clear();
		}

		/// <summary>
		/// Rebuilds the carousel for _nowShowListKind. Each case instantiates one prefab per data
		/// entry under the animated parent, then loads that kind's background. Every case ends at
		/// the angle set-up after the switch, even when the background path is empty.
		/// </summary>
		public void CreateNowMoveOutComplete()
		{
			ClearPanelList();
			switch(_nowShowListKind)
			{
				case 0:
					if(_ListGropShow)
					{
						for (int i = 0; i < RaidBossViewManager._raidBossLocalData.raid_group_list.Count; i++)
						{
							GameObject obj = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidBossGroupPanel")) as GameObject;
							obj.name = "raidbossgroup" + i.ToString();
							// Setting transform.parent keeps the world scale, so the local scale
							// of 1.25 is set after parenting. The panel index goes into both lists
							// in the same order.
							obj.transform.parent = _PanelListAnimationParentObject.transform;
							obj.transform.localScale = new Vector3(1.25f, 1.25f, 1);
							obj.GetComponent<UISprite>().depth = i;
							obj.GetComponent<RaidBossGroupListButtonManager>().Init(RaidBossViewManager._raidBossLocalData.raid_group_list[i], i);
							_circleList.Add(obj);
							_indexList.Add(i);
						}
					}
					else
					{
						for (int i = 0; i < RaidBossViewManager._raidBossLocalData.raid_group_list[_nowGroupIndex].raid_list.Count; i++)
						{
							GameObject obj = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidBossPanel")) as GameObject;
							obj.name = "raidboss" + _nowGroupIndex.ToString();
							obj.transform.parent = _PanelListAnimationParentObject.transform;
							obj.transform.localScale = new Vector3(1.25f, 1.25f, 1);
							obj.GetComponent<UISprite>().depth = i;
							obj.GetComponent<RaidBossListButtonManager>().Init(RaidBossViewManager._raidBossLocalData.raid_group_list[_nowGroupIndex].raid_list[i], i, RaidBossViewManager._raidBossLocalData.raid_group_list[_nowGroupIndex].file_id);
							_circleList.Add(obj);
							_indexList.Add(i);
						}
					}
					
					string loadCancel = string.Empty;
					loadCancel = ContentsHandler.CriLocalFilePath("bg_normal", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
					
					// With no local background file, only the background is left as it is; the
					// rotation values and the MoveOutComplete flag below are still set.
					if(loadCancel == string.Empty)
					{
						Debug.Log("targetpanel loadCancel = bg_event");
						break;
					}
					
					// The 4 by 4 size is a placeholder, because LoadImage resizes the texture to
					// the image data. Apply(true, true) updates mipmaps and drops the CPU-side
					// copy.
					var BackGroundTexture = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
					var jpgData5 = ContentsHandler.GetBinaryLocalLoad(loadCancel);
					BackGroundTexture.LoadImage(jpgData5);
					BackGroundTexture.Apply(true, true);
					// The old background texture is destroyed before the new one is assigned, so a
					// rebuild does not leave the previous texture alive.
					if(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture != null)
					{
						GameObject.Destroy(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture);
					}
					_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture = BackGroundTexture;
					break;
				case 1:
					_warningText.SetActive(true);
					// Kinds 1 and 2 show their attention text with a ※ prefix. Kinds 0 and 3 leave
					// the label hidden, as CreatePanelList left it.
					_warningText.GetComponent<UILabel>().text = "※" + RaidBossViewManager._raidBossLocalData.battle_attention;
					for (int i = 0; i < RaidBossViewManager._raidBossLocalData.battle_list.Count; i++)
					{
						GameObject obj = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidBossBattleNowPanel")) as GameObject;
						obj.name = "raidbossnowpanel" + i.ToString();
						obj.transform.parent = _PanelListAnimationParentObject.transform;
						obj.transform.localScale = new Vector3(1.25f, 1.25f, 1);
						obj.GetComponent<UISprite>().depth = i;
						obj.GetComponent<RaidBossListBattleNowButton>().Init(RaidBossViewManager._raidBossLocalData.battle_list[i], i, false);
						_circleList.Add(obj);
						_indexList.Add(i);
					}
					
					string loadCancelBattleNow = string.Empty;
					loadCancelBattleNow = ContentsHandler.CriLocalFilePath("bg_normal", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
					
					if(loadCancelBattleNow == string.Empty)
					{
						Debug.Log("targetpanel loadCancel = bg_event");
						break;
					}
					
					var BackGroundTextureBatteleNow = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
					var jpgData6 = ContentsHandler.GetBinaryLocalLoad(loadCancelBattleNow);
					BackGroundTextureBatteleNow.LoadImage(jpgData6);
					BackGroundTextureBatteleNow.Apply(true, true);
					if(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture != null)
					{
						GameObject.Destroy(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture);
					}
					_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture = BackGroundTextureBatteleNow;
					break;
				case 2:
					_warningText.SetActive(true);
					_warningText.GetComponent<UILabel>().text = "※" + RaidBossViewManager._raidBossLocalData.finish_attention;
					for (int i = 0; i < RaidBossViewManager._raidBossLocalData.finish_list.Count; i++)
					{
						GameObject obj = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidBossBattleFinishPanel")) as GameObject;
						obj.name = "raidbossfinishpanel" + i.ToString();
						obj.transform.parent = _PanelListAnimationParentObject.transform;
						obj.transform.localScale = new Vector3(1.25f, 1.25f, 1);
						obj.GetComponent<UISprite>().depth = i;
						obj.GetComponent<RaidBossListBattleFinishButton>().Init(RaidBossViewManager._raidBossLocalData.finish_list[i], i);
						_circleList.Add(obj);
						_indexList.Add(i);
					}
					
					string loadCancelBattleFinish = string.Empty;
					loadCancelBattleFinish = ContentsHandler.CriLocalFilePath("bg_normal", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
					
					if(loadCancelBattleFinish == string.Empty)
					{
						Debug.Log("targetpanel loadCancel = bg_event");
						break;
					}
					
					var BackGroundTextureBatteleFinish = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
					var jpgData7 = ContentsHandler.GetBinaryLocalLoad(loadCancelBattleFinish);
					BackGroundTextureBatteleFinish.LoadImage(jpgData7);
					BackGroundTextureBatteleFinish.Apply(true, true);
					if(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture != null)
					{
						GameObject.Destroy(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture);
					}
					_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture = BackGroundTextureBatteleFinish;
					break;
				case 3:
					for (int i = 0; i < RaidBossViewManager._raidBossLocalData.all_user_battle_list.Count; i++)
					{
						GameObject obj = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidBossBattleNowPanel")) as GameObject;
						obj.name = "all_userpanel" + i.ToString();
						obj.transform.parent = _PanelListAnimationParentObject.transform;
						obj.transform.localScale = new Vector3(1.25f, 1.25f, 1);
						obj.GetComponent<UISprite>().depth = i;
						obj.GetComponent<RaidBossListBattleNowButton>().Init(RaidBossViewManager._raidBossLocalData.all_user_battle_list[i], i, true);
						_circleList.Add(obj);
						_indexList.Add(i);
					}
					// The copy panel shows the first all-user battle only when the event flag is
					// "1" and the list has entries. Otherwise the empty-event label is shown and
					// the copy is hidden. Both event kinds load "bg_event"; the other kinds load
					// "bg_normal".
					if(RaidBossViewManager._raidBossLocalData.all_user_event_flag == "1" && RaidBossViewManager._raidBossLocalData.all_user_battle_list.Count > 0)
					{
						_allUserEventPanelCopy.SetActive(true);
						_allUserEventPanelCopy.GetComponent<RaidBossListBattleNowButton>().Init(RaidBossViewManager._raidBossLocalData.all_user_battle_list[0], 0, true);
					}
					else
					{
						_allUserEventNothing.SetActive(true);
						_allUserEventPanelCopy.SetActive(false);
					}
					
					string loadCancel1 = string.Empty;
					loadCancel1 = ContentsHandler.CriLocalFilePath("bg_event", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
					
					if(loadCancel1 == string.Empty)
					{
						Debug.Log("targetpanel loadCancel = bg_event");
						break;
					}
					
					var BackGroundTexture1 = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
					var jpgData8 = ContentsHandler.GetBinaryLocalLoad(loadCancel1);
					BackGroundTexture1.LoadImage(jpgData8);
					BackGroundTexture1.Apply(true, true);
					if(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture != null)
					{
						GameObject.Destroy(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture);
					}
					_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture = BackGroundTexture1;
					break;
				case 4:
					_warningText.SetActive(false);
					for (int i = 0; i < RaidBossViewManager._raidBossLocalData.all_user_battle_finish_list.Count; i++)
					{
						GameObject obj = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidBossBattleFinishPanel")) as GameObject;
						obj.name = "all_userpanelFinish" + i.ToString();
						obj.transform.parent = _PanelListAnimationParentObject.transform;
						obj.transform.localScale = new Vector3(1.25f, 1.25f, 1);
						obj.GetComponent<UISprite>().depth = i;
						obj.GetComponent<RaidBossListBattleFinishButton>().Init(RaidBossViewManager._raidBossLocalData.all_user_battle_finish_list[i], i);
						_circleList.Add(obj);
						_indexList.Add(i);
					}
					_allUserEventNothing.SetActive(false);
					
					string loadCancel2 = string.Empty;
					loadCancel2 = ContentsHandler.CriLocalFilePath("bg_event", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
					
					if(loadCancel2 == string.Empty)
					{
						Debug.Log("targetpanel loadCancel = bg_event");
						break;
					}
					
					var BackGroundTexture2 = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
					var jpgData9 = ContentsHandler.GetBinaryLocalLoad(loadCancel2);
					BackGroundTexture2.LoadImage(jpgData9);
					BackGroundTexture2.Apply(true, true);
					if(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture != null)
					{
						GameObject.Destroy(_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture);
					}
					_AbyssGateTopBackGround.GetComponent<UITexture>().mainTexture = BackGroundTexture2;
					break;
				default:
					break;
			}
			
			// Integer division sets the start angle. With 5 panels, 360 / 5 = 72 and 5 / 2 = 2,
			// giving 144; with 3 panels, 120 * 1 = 120. No panels gives 0, which avoids dividing
			// by zero.
			if(_circleList.Count > 0)
			{
				_rotationTimeBackUp = ((360 / _circleList.Count) * (_circleList.Count / 2));
			}
			else
			{
				_rotationTimeBackUp = 0;
			}
			_rotationTime = _rotationTimeBackUp;
			_endDragTiming = true;
			// Putting the angle one degree below the target makes SortAndSetDepthPanel lay out the
			// new panels on the next Update. _endDragTiming then makes it snap the front panel
			// once the angle arrives.
			_rotationTime--;
			_PanelListAnimationParentObject.GetComponent<Animator>().SetBool("MoveOutComplete", true);
		}
		
		/// <summary>
		/// Runs every frame. While the angle differs from its target, it moves, places and ranks
		/// the panels. Once they are equal, it handles the snap, the drag idle timeout and the end
		/// of a swipe.
		/// </summary>
		private void SortAndSetDepthPanel()
		{
			if(_circleList.Count == 0)
				return;
			
			if(_rotationTime != _rotationTimeBackUp)
			{
				// Fewer than four panels are stacked in a column instead of a circle, all full
				// bright and with rising depths. Returning here leaves the angle unchanged, so
				// this layout is redone every frame and the settle logic below is never reached.
				if(_circleList.Count < 4)
				{
					Matrix4x4 mtxPos = Matrix4x4.identity;
				    mtxPos.m03 = 200;
				    mtxPos.m13 = 70;
				    mtxPos.m23 = 0.0f;
					
					Matrix4x4 mtxRot = Matrix4x4.identity;
				    mtxRot.SetTRS(new Vector3(0.0f, 0.0f, 0.0f), Quaternion.AngleAxis(0.0f, new Vector3(0, 0, 1)), new Vector3(1, 1, 1));
					mtxRot = mtxPos * mtxRot;
					
					Vector3 nextPos = new Vector3(0.0f, 0.0f, 0.0f);
					nextPos = mtxRot.MultiplyPoint3x4(nextPos);
					// Centres the column on y 70; with 3 panels the y values are 150, 70 and -10.
					nextPos.y += (_circleList.Count - 1) * 40;
					for (int i = 0; i < _circleList.Count; i++, nextPos.y -= 80)
					{
						_circleList[i].transform.localPosition = nextPos;
						_circleList[i].transform.GetChild(0).GetComponent<UITexture>().color = Color.white;
						_circleList[i].transform.GetChild(1).gameObject.SetActive(true);
						_circleList[i].transform.GetChild(0).GetComponent<UITexture>().depth = 5 + i;
						// Kind 0 looks only for RaidBossListButtonManager, so group panels get no
						// SetDepth call in this column layout.
						switch(_nowShowListKind)
						{
							case 0:
								if(_circleList[i].GetComponent<RaidBossListButtonManager>() != null)
								{
									_circleList[i].GetComponent<RaidBossListButtonManager>().SetDepth(5 + i , true);
								}
								break;
							case 1:
								if(_circleList[i].GetComponent<RaidBossListBattleNowButton>() != null)
								{
									_circleList[i].GetComponent<RaidBossListBattleNowButton>().SetDepth(5 + i , true);
								}
								break;
							case 2:
								if(_circleList[i].GetComponent<RaidBossListBattleFinishButton>() != null)
								{
									_circleList[i].GetComponent<RaidBossListBattleFinishButton>().SetDepth(5 + i , true);
								}
								break;
							case 3:
								if(_circleList[i].GetComponent<RaidBossListBattleNowButton>() != null)
								{
									_circleList[i].GetComponent<RaidBossListBattleNowButton>().SetDepth(5 + i , true);
								}
								break;
							case 4:
								if(_circleList[i].GetComponent<RaidBossListBattleFinishButton>() != null)
								{
									_circleList[i].GetComponent<RaidBossListBattleFinishButton>().SetDepth(5 + i , true);
								}
								break;
							default:
								break;
						}
					}
					return;
				}
				
				// Moves 400 degrees per second toward the target; at 60 frames per second that is
				// about 6.7 degrees a frame.
				if(_rotationTime > _rotationTimeBackUp)
				{
					_rotationTime -= 400 * Time.deltaTime;
				}
				else
				{
					_rotationTime += 400 * Time.deltaTime;
				}
				
				// The clamp checks only the side given by _timeDeltaUp, so a step past the target
				// is cut back only in the recorded direction.
				if(_timeDeltaUp)
				{
					if(_rotationTimeBackUp < _rotationTime)
					{
						_rotationTime = _rotationTimeBackUp;
					}
				}
				else
				{
					if(_rotationTimeBackUp > _rotationTime)
					{
						_rotationTime = _rotationTimeBackUp;
					}
				}
				
				// Each panel sits on a circle of radius 100 around (_circleListPosX, 60). Rotating
				// (100, 0, 0) by angle a and then translating gives x = 300 + 100 cos a. Panels
				// are spaced 360 / count degrees apart by integer division, and the index list is
				// reset to identity before sorting.
				for (int i = 0; i < _circleList.Count; i++)
				{
					Matrix4x4 mtxPos = Matrix4x4.identity;
				    mtxPos.m03 = _circleListPosX;
				    mtxPos.m13 = 60;
				    mtxPos.m23 = 0.0f; 
					
					Matrix4x4 mtxRot = Matrix4x4.identity;
				    mtxRot.SetTRS(new Vector3(0.0f, 0.0f, 0.0f), Quaternion.AngleAxis(_rotationTime + ((360 / _circleList.Count)) * i, new Vector3(0, 0, 1)), new Vector3(1, 1, 1));
					mtxRot = mtxPos * mtxRot;
					
					Vector3 nextPos = new Vector3(100.0f, 0.0f, 0.0f);
					nextPos = mtxRot.MultiplyPoint3x4(nextPos);
					_circleList[i].transform.localPosition = nextPos;
					_indexList[i] = i;
				}
				
				
				List<Vector3> list = new List<Vector3>();
				
				for (int i = 0; i < _circleList.Count; i++)
				{
					list.Add(_circleList[i].transform.localPosition);
				}
				
				// Swaps whenever list[i].x < list[j].x over every pair of indices. This exchange
				// sort leaves x ascending and moves _indexList with it, so rank 0 is the panel
				// nearest the leftmost point, at 180 degrees.
				for (int i = 0; i < list.Count; i++)
				{
					for (int j = 0; j < list.Count; j++)
					{
						if(list[i].x < list[j].x)
						{
							int index = _indexList[i];
							_indexList[i] = _indexList[j];
							_indexList[j] = index;
							Vector3 pos = list[i];
							list[i] = list[j];
							list[j] = pos;
						}
					}
				}
				
				for (int i = 0; i < _circleList.Count; i++)
				{
					// Only the front panel is full bright, shows child 1 and keeps its collider
					// enabled, so it is the only panel that gets collider hits.
					if(i == 0)
					{
						_circleList[_indexList[i]].transform.GetChild(0).GetComponent<UITexture>().color = Color.white;
						_circleList[_indexList[i]].transform.GetChild(1).gameObject.SetActive(true);
						_circleList[_indexList[i]].GetComponent<BoxCollider2D>().enabled = true;
					}
					else
					{
						// Darkness grows with rank. With 5 panels, rank 1 gets 0.5 - 0.8 * 0.2 =
						// 0.34 and rank 3 gets 0.02.
						_circleList[_indexList[i]].transform.GetChild(0).GetComponent<UITexture>().color = new Color(0.5f - 0.8f * ((float)i / _circleList.Count), 0.5f - 0.8f * ((float)i / _circleList.Count), 0.5f - 0.8f * ((float)i / _circleList.Count), 1);
						_circleList[_indexList[i]].transform.GetChild(1).gameObject.SetActive(false);
						_circleList[_indexList[i]].GetComponent<BoxCollider2D>().enabled = false;
					}
					// Depth falls by 2 per rank so the front panel draws on top; with 5 panels the
					// depths are 10, 8, 6, 4 and 2.
					_circleList[_indexList[i]].transform.GetChild(0).GetComponent<UITexture>().depth = (_indexList.Count - i) * 2;
					// The second SetDepth argument is true only for the front panel. Group panels
					// take the depth alone.
					switch(_nowShowListKind)
					{
						case 0:
							if(_ListGropShow)
							{
								if(_circleList[_indexList[i]].GetComponent<RaidBossGroupListButtonManager>() != null)
								{
									_circleList[_indexList[i]].GetComponent<RaidBossGroupListButtonManager>().SetDepth((_indexList.Count - i) * 2);
								}
							}
							else
							{
								bool iDepth = false;
								if(i == 0)
								{
									iDepth = true;
								}
								if(_circleList[_indexList[i]].GetComponent<RaidBossListButtonManager>())
								{
									_circleList[_indexList[i]].GetComponent<RaidBossListButtonManager>().SetDepth((_indexList.Count - i) * 2, iDepth);
								}
							}
							break;
						case 1:
							bool iDepth2 = false;
							if(i == 0)
							{
								iDepth2 = true;
							}
							if(_circleList[_indexList[i]].GetComponent<RaidBossListBattleNowButton>() != null)
							{
								_circleList[_indexList[i]].GetComponent<RaidBossListBattleNowButton>().SetDepth((_indexList.Count - i) * 2, iDepth2);
							}
							break;
						case 2:
							bool iDepth3 = false;
							if(i == 0)
							{
								iDepth3 = true;
							}
							if(_circleList[_indexList[i]].GetComponent<RaidBossListBattleFinishButton>() != null)
							{
								_circleList[_indexList[i]].GetComponent<RaidBossListBattleFinishButton>().SetDepth((_indexList.Count - i) * 2, iDepth3);
							}
							break;
						case 3:
							bool iDepth4 = false;
							if(i == 0)
							{
								iDepth4 = true;
							}
							if(_circleList[_indexList[i]].GetComponent<RaidBossListBattleNowButton>()!= null)
							{
								_circleList[_indexList[i]].GetComponent<RaidBossListBattleNowButton>().SetDepth((_indexList.Count - i) * 2 , iDepth4);
							}
							break;
						case 4:
							bool iDepth5 = false;
							if(i == 0)
							{
								iDepth5 = true;
							}
							if(_circleList[_indexList[i]].GetComponent<RaidBossListBattleFinishButton>()!= null)
							{
								_circleList[_indexList[i]].GetComponent<RaidBossListBattleFinishButton>().SetDepth((_indexList.Count - i) * 2, iDepth5);
							}
							break;
						default:
							break;
					}
				}
			}
			
			// Reached in the same frame the clamp lands on the target, and in every later frame
			// while nothing moves.
			if(_rotationTime == _rotationTimeBackUp)
			{
				// Snaps the front panel to 180 degrees. Its angle is target + step * index,
				// truncated to int, and subtracting (angle % 360) - 180 moves it there. Example:
				// target 150, 5 panels and front index 1 give 222, so movePoint is 42, the new
				// target is 108, and 108 + 72 = 180.
				if(_endDragTiming)
				{
					_nowDraging = false;
					_endDragTiming = false;
					int movePoint = 0;
					if((int)(_rotationTimeBackUp + ((360 / _circleList.Count)) * _indexList[0]) > 0)
					{
						movePoint = ((int)(_rotationTimeBackUp + ((360 / _circleList.Count)) * _indexList[0]) % 360) - 180;
						_rotationTimeBackUp -= movePoint;
						
						// Sets the clamp direction from where the angle lies relative to the new
						// target.
						if(_rotationTime > _rotationTimeBackUp)
						{
							_timeDeltaUp = false;
						}
						else
						{
							_timeDeltaUp = true;
						}	
					}
					else
					{
						// C# % keeps the sign, so a non-positive angle uses + 180. An angle of
						// -100 gives -100 % 360 + 180 = 80, and the target drops so the panel
						// lands at -180, the same point as 180.
						movePoint = ((int)(_rotationTimeBackUp + ((360 / _circleList.Count)) * _indexList[0]) % 360) + 180;
						_rotationTimeBackUp -= movePoint;
						if(_rotationTime > _rotationTimeBackUp)
						{
							_timeDeltaUp = false;
						}
						else
						{
							_timeDeltaUp = true;
						}	
					}
				}
				
				// OnDrag resets this timer on each drag movement. Once the angle has caught up and
				// no movement comes for 0.25 seconds, the drag counts as finished and a snap is
				// armed from the current angle.
				if(_nowDraging)
				{
					_DragCollisionCheckTime += Time.deltaTime;
					if(_DragCollisionCheckTime > 0.25f)
					{
						_DragCollisionCheckTime = 0;
						_rotationTimeBackUp = _rotationTime;
						_endDragTiming = true;
					}
				}
				else
				{
					_DragCollisionCheckTime = 0;
				}
				
				// After a swipe settles, this clears the flag, which lets OnDrag act again, and
				// arms one more snap pass.
				if(_nowSwipe)
				{
					_nowSwipe = false;
					_endDragTiming = true;
				}
			}
		}
		
		/// <summary>
		/// Sets the target one step below the current angle, not the old target, so a press while
		/// turning starts from wherever the angle is. With 5 panels the step is 72 degrees.
		/// </summary>
		public void UpPanelSwipe()
		{
			if(_circleList.Count > 0)
			{
				CriSoundManager.sePlayCue(9107);
				_rotationTimeBackUp = _rotationTime;
				_endDragTiming = true;
				_timeDeltaUp = false;
				_nowSwipe = true;
				_rotationTimeBackUp -= 360 / _circleList.Count;
			}
		}
		
		/// <summary>
		/// Mirror of UpPanelSwipe: the target rises one step, and _timeDeltaUp is true so the clamp
		/// stops overshoot above it.
		/// </summary>
		public void DownPanelSwipe()
		{
			if(_circleList.Count > 0)
			{
				CriSoundManager.sePlayCue(9107);
				_rotationTimeBackUp = _rotationTime;
				_endDragTiming = true;
				_timeDeltaUp = true;
				_nowSwipe = true;
				_rotationTimeBackUp += 360 / _circleList.Count;
			}
		}
		
		/// <summary>
		/// A release that never became a continuous drag acts as a one-step swipe in its vertical
		/// direction. A drag past 120 units of total movement moves the target continuously. Input
		/// is ignored while disabled, while a swipe is turning, or when there are no panels.
		/// </summary>
		private void OnDrag(DragGesture gesture)
		{
			if(_DragDisable)
			{
				return;
			}
			
			if(_nowSwipe)
			{
				return;
			}
			
			if(_circleList.Count == 0)
			{
				return;
			}
			
	        if (gesture.Selection)
	        {
	            // On release, the target is reset to the current angle so drag motion stops where
	            // it is, and the snap then aligns the front panel.
	            if (gesture.State == GestureRecognitionState.Ended)
	            {
					CriSoundManager.sePlayCue(9107);
					_rotationTimeBackUp = _rotationTime;
					_endDragTiming = true;
					// Upward total movement steps the target down and downward movement steps it
					// up. A release with zero vertical movement only snaps.
					if(!_nowDraging)
					{
						if(gesture.TotalMove.y > 0.0f)
						{
							_timeDeltaUp = false;
							_nowSwipe = true;
							_rotationTimeBackUp -= 360 / _circleList.Count;
						}
						
						if(gesture.TotalMove.y < 0.0f)
						{
							_timeDeltaUp = true;
							_nowSwipe = true;
							_rotationTimeBackUp += 360 / _circleList.Count;
						}
					}
					
					return;
				}
				
				// Once past 120 units, the drag continues frame by frame even if the total falls
				// back, because _nowDraging keeps it open.
				if (Mathf.Abs(gesture.TotalMove.magnitude) > 120 || _nowDraging)
	            {
					if(!_nowSwipe)
					{
						_DragCollisionCheckTime = 0;
						// Each drag frame moves the target 350 degrees per second against the
						// vertical direction of movement. It also resets the idle timer that
						// SortAndSetDepthPanel checks.
						if(gesture.DeltaMove.y > 0.0f)
						{
							_rotationTimeBackUp -= Time.deltaTime * 350;
							_nowDraging = true;
						}
						
						if(gesture.DeltaMove.y < 0.0f)
						{
							_rotationTimeBackUp += Time.deltaTime * 350;
							_nowDraging = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// All carousel motion happens through this per-frame call; the other methods only change
		/// targets and flags.
		/// </summary>
		private void Update() 
		{
			SortAndSetDepthPanel();
		}
	}
}
