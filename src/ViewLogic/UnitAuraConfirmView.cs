/*
 * Drives an aura strengthening confirmation screen. Init finds the unit's aura in
 * StrengtheningViewManager's local user data, fills in its name, rank, level, icon and exp bar,
 * and lays out a grid of the owned materials. SetMaterial and UnSetMaterial are callbacks that
 * fill or compact the fixed list of material slots. After each change, CalcExp totals the exp and
 * gold cost, works out the level reached and the bar fraction, and enables the level-up button
 * only when the user's gold covers the cost. Adding a material arms fields that Update reads each
 * frame to animate the bar, wrapping it once per level gained. Init must run first, because
 * CalcExp dereferences the _auraInfo it sets.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ViewLogic
{
		public class UnitAuraConfirmView : SingletonMonoBehaviourFast<UnitAuraConfirmView>
		{
				[SerializeField] private GameObject _aura;
				[SerializeField] private GameObject _auraName;
				[SerializeField] private GameObject _auraRank;
				[SerializeField] private GameObject _auraBg;
				[SerializeField] private GameObject _auraExpPercent;
				[SerializeField] private GameObject _auraExpSlider;
				[SerializeField] private GameObject _nowAuraLv;
				[SerializeField] private GameObject _nextAuraLv;
				[SerializeField] private List<GameObject> _setMaterialList;
				[SerializeField] private GameObject _needGold;		
				[SerializeField] private GameObject _materialScrollPanel;
				[SerializeField] private GameObject _materialScrolList;
				[SerializeField] private GameObject _lvUpButton;
				
				/// <summary>
				/// Aura whose data the screen shows, set in Init; it stays null when no aura was
				/// found, and CalcExp dereferences it.
				/// </summary>
				private Api.AuraEntity.AuraInfo _auraInfo = null;			
				/// <summary>
				/// Cleared once the aura's cumulative exp reaches the max-level threshold;
				/// SetMaterial then refuses new materials and shows a popup instead, and
				/// UnSetMaterial sets it back to true.
				/// </summary>
				private bool _addFlag = true;		
				/// <summary>
				/// Set by Init when the aura is at max level and by Update when the animated next
				/// level is the max; CalcExp clears it at its start.
				/// </summary>
				private bool _maxLvFlag = false;
				/// <summary>
				/// Update animates the exp bar only while this is true.
				/// </summary>
				private bool _startSlider = false;

				/// <summary>
				/// Number of full bar wraps still to play (levels gained); _loopExecCount counts
				/// the wraps already played.
				/// </summary>
				private int _loopCount = 0;
				private int _loopExecCount = 0;
				/// <summary>
				/// Bar fraction from Init; each add animation restarts the bar from this value,
				/// with _toValue as its end and _percent as the exact text shown when it stops.
				/// </summary>
				private float _fromValue;
				private float _toValue;
				private float _percent;
				/// <summary>
				/// Aura level captured by Init, the baseline IsLevelUp compares against.
				/// </summary>
				public int _backUpLv = 0;
		
				public List<GameObject> SetMaterialList {
						get { return _setMaterialList; }
				}
		
				public void Init(string unitId)
				{
						// Resets all per-screen state so a reused singleton starts clean; the
						// level-up button stays disabled until materials are chosen.
						_backUpLv = 0;
						_addFlag = true;		
						_maxLvFlag = false;
						_startSlider = false;
						_loopCount = 0;
						_lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
						_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
						_needGold.GetComponent<UILabel>().color = Color.white;
						_auraInfo = null;
						
						_needGold.GetComponent<UILabel>().text = "0";
						
						foreach (GameObject obj in _setMaterialList)
						{
								obj.GetComponent<UnitAuraSetMaterialPanel>().Init();
						}
						
						List<Api.UnitInfoEntity.UnitInfo> unitInfos = StrengtheningViewManager._strengtheningLocalUserData.unit_list;		
						List<Api.StrengtheningEntity.AuraMaterialList> setMaterialList =StrengtheningViewManager._strengtheningLocalUserData.aura_material_list;		
						List<Api.MaterialListEntity.MaterialList> materialList = StrengtheningViewManager._strengtheningLocalUserData.material_list;		
						List<Api.ContentsEntity.Contents> contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
						
						// Only the first unit with a matching id is used, because of the break
						// below. If it has several aura entries, each one overwrites the labels,
						// and the last entry ends up in _auraInfo.
						foreach (Api.UnitInfoEntity.UnitInfo unit in unitInfos)
						{
								if (unit.unit_id == unitId)
								{
										if (unit.aura_info != null)
										{
												foreach (Api.AuraEntity.AuraInfo aura in unit.aura_info)
												{
														_auraInfo = aura;
														_auraName.GetComponent<UILabel>().text = aura.aura_name;
														// int.Parse throws when the level text is not
														// numeric, which aborts the rest of Init.
														_backUpLv = int.Parse (aura.aura_lv);
														_nowAuraLv.GetComponent<UILabel>().text = "Lv" + aura.aura_lv;
														_nextAuraLv.GetComponent<UILabel>().text = "Lv" + aura.aura_lv;
														int rank = int.Parse(aura.rank);
														// Ranks 1 to 4 choose the rank sprite, its width and
														// the background. Any other rank leaves the sprites
														// from the previous display.
														if (rank == 1)
														{
																_auraRank.GetComponent<UISprite>().width = 37;
																_auraRank.GetComponent<UISprite>().height = 25;
																_auraRank.GetComponent<UISprite>().spriteName = "rank1";
																_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank1";
														}
														else if (rank == 2)
														{
																_auraRank.GetComponent<UISprite>().width = 37;
																_auraRank.GetComponent<UISprite>().height = 25;
																_auraRank.GetComponent<UISprite>().spriteName = "rank2";
																_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank2";
														}
														else if (rank == 3)
														{
																_auraRank.GetComponent<UISprite>().width = 40;
																_auraRank.GetComponent<UISprite>().height = 25;
																_auraRank.GetComponent<UISprite>().spriteName = "rank3";
																_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank3";
														}
														else if (rank == 4)
														{
																_auraRank.GetComponent<UISprite>().width = 53;
																_auraRank.GetComponent<UISprite>().height = 25;
																_auraRank.GetComponent<UISprite>().spriteName = "rank4";
																_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank4";
														}	
														// The icon is replaced only when a texture comes
														// back; otherwise the previous texture stays.
														Texture2D tex_icon = Helper.ContentsHandler.UnitTextueMaterial(aura.image_id , 364.ToString(), contentsList, 0, 0, 0, string.Empty);
														if(tex_icon != null)
														{
																_aura.GetComponent<UITexture>().mainTexture = tex_icon;
														}
														
														// Finds the exp that fills the bar for this level
														// type. At max level it uses the current level's
														// row, and it clears _addFlag if the aura's
														// cumulative exp already reaches that row's exp_sum.
														// Otherwise it uses the next level's row; for
														// example, at Lv5 the row for lv 6 supplies needExp.
														var needExp = 0f;
														foreach (var data in StrengtheningViewManager._localAuraLvMasterData)
														{
																if (data.lv_type_id == aura.lv_type_id)
																{
																		if (aura.aura_lv == aura.aura_max_lv)
																		{
																				if (int.Parse(data.lv) == int.Parse(aura.aura_lv))
																				{                                            
																						needExp = int.Parse(data.exp);
																						if (int.Parse(data.exp_sum) <= int.Parse(aura.aura_sum_exp))
																						{
																								_addFlag = false;
																						}
																						break;
																				}
																		}
																		else
																		{
																				if (int.Parse(data.lv) == int.Parse(aura.aura_lv) + 1)
																				{  
																						needExp = int.Parse(data.exp);
																						break;
																				}
																		}
																}
														}        
					
														var percent = 0.0f;
														// Guards against division by zero. Example: aura_exp
														// "50" with needExp 200 gives 0.25, shown as "25.0
														// %". If no level row matched, the bar stays at 0.
														if (needExp != 0 && aura.aura_exp != "0")
														{
																percent = float.Parse(aura.aura_exp) / needExp;
														}
						
														_auraExpSlider.GetComponent<UISlider>().value = percent;
														_auraExpPercent.GetComponent<UILabel>().text = string.Format("{0:f1}", percent * 100.0f) + " %";
						                
														_fromValue = _auraExpSlider.GetComponent<UISlider>().value;		
														if (aura.aura_lv == aura.aura_max_lv)
														{
																_maxLvFlag = true;	
														}
												}			
										}
										break;
								}
						}
						
						// 素材スクロールリスト破棄
						if (_materialScrolList != null && 0 < _materialScrolList.transform.childCount)
						{
								// Destroy is deferred to the end of the frame, so childCount does
								// not shrink while this index loop runs.
								for (int i = 0; i < _materialScrolList.transform.childCount; ++i)
								{
										UnityEngine.Object.Destroy(_materialScrolList.transform.GetChild(i).gameObject);
								}
						}
						// 素材一覧表示
						int cnt = 0;
						// Grid layout: four panels per row, 60 apart in x starting at -90, and
						// each row 87 lower starting at y 35. For example, the fifth material
						// lands at (-90, -52).
						var xW = 60.0f;
						var yH = -87.0f; 
						var xP = -90.0f;
						var yP = 35.0f;	
						var windowPosX = xP;
						var windowPosY = yP;
						
						if (setMaterialList != null)
						{
								foreach (Api.StrengtheningEntity.AuraMaterialList aura in setMaterialList)
								{
										foreach (Api.MaterialListEntity.MaterialList mater in materialList)
										{
												// A panel is made only for a material that appears
												// in both lists with a count other than "0". It is
												// named by its material id.
												if (aura.material_id == mater.material_id && mater.material_count != "0")
												{
														var window = Instantiate(Resources.Load("Prefab/ScrollView/50_AuraMaterialPanel"), Vector3.zero, Quaternion.identity) as GameObject;
														window.name = aura.material_id;
														Transform transform = window.transform;
														transform.parent = _materialScrolList.transform;
														transform.localScale = new Vector3(1, 1, 1);
														transform.localPosition = new Vector3(windowPosX, windowPosY, 0);
							    
														window.GetComponent<UnitAuraMaterialListPanel>().Init(aura.material_id, mater.material_count, aura.exp, contentsList);
							
														cnt++;
														if (cnt == 4)
														{
																cnt = 0;
																windowPosX = xP;
																windowPosY = windowPosY + yH;
														}
														else
														{
																windowPosX = windowPosX + xW;
														}
												}
										}
								}
						}	
						
						// Scrolls the material list back to its top offset of -30, so the spring
						// animation does not pull it elsewhere.
						_materialScrollPanel.GetComponent<UIScrollView>().SetDragAmount(0, -30, false);
						_materialScrollPanel.transform.localPosition = new Vector3(0, -30, 0);
						_materialScrollPanel.GetComponent<SpringPanel>().target = new Vector3(0, -30, 0);
						_materialScrollPanel.GetComponent<SpringPanel>().enabled = true;
						_materialScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);
				}
		
				/// <summary>
				/// 素材セットのコールバック
				/// </summary>
				public bool SetMaterial(GameObject selectObj, string materialId , string exp, Texture2D icon)
				{            
						bool setMaterialFlag = false;			
						// Puts the material into the first empty slot and recalculates with
						// animation. If every slot is full, the call returns false without sound
						// or recalculation.
						if (_addFlag == true)
						{
								foreach (GameObject obj in _setMaterialList)
								{
										if (obj.GetComponent<UnitAuraSetMaterialPanel>().setMaterial == false)
										{	
												CriSoundManager.sePlayCue(9105);
												setMaterialFlag = true;
												obj.GetComponent<UnitAuraSetMaterialPanel>().SetData(selectObj,materialId,exp, icon);										
												break;
										}	
								}
								if (setMaterialFlag == true)
								{
										CalcExp(true);
								}
						}
						else
						{	
								CriSoundManager.sePlayCue(9105);
								Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper();
								popupHelper.CommonPopUpHelper("オーラ強化", "経験値が最大のため\nこれ以上選択できません", gameObject, gameObject, string.Empty, string.Empty, "1_PopUp1ChoiceMesh", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
						}
						
						return setMaterialFlag;
				}	
		
				/// <summary>
				/// 素材解除のコールバック
				/// </summary>
				public void UnSetMaterial(GameObject selectObj, string materialId , string exp ,string UnSetNo)
				{            
						// Removing a material lowers exp, so adding is allowed again, and any
						// running bar animation is stopped.
						_addFlag  = true;
						_startSlider = false;
						selectObj.GetComponent<UnitAuraMaterialListPanel>().SetMaterial();	
						// UnSetNo is a 1-based slot number, so "1" clears the first slot.
						_setMaterialList[int.Parse(UnSetNo)-1].GetComponent<UnitAuraSetMaterialPanel>().Init();
					    
						// 解除したあとのデータを再展開する
						List<UnitAuraSetMaterialPanel.SetMaterialInfo> setMaterialInfoList = new List<UnitAuraSetMaterialPanel.SetMaterialInfo>();
						// Gathers the still-filled slots in order, then clears every slot and
						// refills them from the front, so the chosen materials stay contiguous
						// with no gaps.
						foreach (GameObject obj in _setMaterialList)
						{
								if (obj.GetComponent<UnitAuraSetMaterialPanel>().setMaterial == true)
								{
										UnitAuraSetMaterialPanel.SetMaterialInfo info = obj.GetComponent<UnitAuraSetMaterialPanel>().GetSetMaterialInfo();
										setMaterialInfoList.Add(info);
								}
						}
					
						var no = 0;
						foreach (GameObject obj in _setMaterialList)
						{
								obj.GetComponent<UnitAuraSetMaterialPanel>().Init();
								if (no < setMaterialInfoList.Count)
								{
										obj.GetComponent<UnitAuraSetMaterialPanel>().SetData(setMaterialInfoList[no].selectMaterial, setMaterialInfoList[no].materialId, setMaterialInfoList[no].exp, setMaterialInfoList[no].icon);
										no++;
								}
						}						
						
						// Recalculates without animation: the bar jumps straight to the new
						// fraction.
						CalcExp(false);
				}
		
				/// <summary>
				/// Lv変動制御
				/// </summary>        
				/// <returns>Lv変動判定</returns>  
				public bool IsLevelUp(string unitId)
				{
						// Returns true if any aura entry of the unit now has a level above the one
						// Init recorded. It returns false when the unit or its aura data is
						// absent.
						bool bLevelUp = false;
						foreach (Api.UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
						{
								if (unitId == unit.unit_id)
								{
										if (unit.aura_info != null)
										{
												foreach (Api.AuraEntity.AuraInfo aura in unit.aura_info)
												{
														if (_backUpLv < int.Parse(aura.aura_lv))
														{
																bLevelUp = true;
														}
												}
										}
										break;
								}
						}
						
						return bLevelUp;
				}
				
				/// <summary>
				/// 経験値再計算
				/// </summary>
				private void CalcExp(bool isSetMaterial)
				{
						List<Api.UserInfoEntity.UserInfo> userInfo = StrengtheningViewManager._strengtheningLocalUserData.user_info;	
						List<Api.StrengtheningEntity.AuraMaterialExpList> lvUpGoldList = StrengtheningViewManager._strengtheningLocalUserData.mst_aura_material_exp;	
						// Cleared here, so the add path below always arms the bar animation.
						_maxLvFlag = false;
						
						// 素材から加算した経験値を再計算する
						int totalExp = 0;
						int needGold = 0;
						string matarialId = string.Empty;	
						// Sums the exp of each filled slot. Gold is added for every
						// mst_aura_material_exp row that matches both the slot's material id and
						// the aura's size, so duplicate rows each add their gold.
						foreach (GameObject obj in _setMaterialList)
						{
								if (obj.GetComponent<UnitAuraSetMaterialPanel>().setMaterial == true)
								{
										totalExp = totalExp + obj.GetComponent<UnitAuraSetMaterialPanel>().ExpInt;
										matarialId = obj.GetComponent<UnitAuraSetMaterialPanel>().MaterialId;
										foreach (Api.StrengtheningEntity.AuraMaterialExpList goldlist in lvUpGoldList)
										{
												if (matarialId == goldlist.material_id && _auraInfo.aura_size == goldlist.aura_size)
												{
														needGold = needGold + int.Parse(goldlist.gold);
												}		
										}					
								}
						}		
						
						_needGold.GetComponent<UILabel>().text = needGold.ToString();
						
						// aura_sum_exp is the cumulative exp; afExp is the cumulative total after
						// the chosen materials are added.
						var beExp = int.Parse(_auraInfo.aura_sum_exp);
						var afExp = beExp + totalExp;
						var totalAfterExp = afExp;
						
						Debug.Log("TotalExp : " + totalExp);
						Debug.Log("SetSumExp : " + beExp);            
						Debug.Log("TotalAfterExp : " + afExp);
						
            
						// 計算した経験値から次Lvと素材計算する際の経験値を計算
						var needExp = 0;
						var lvCnt = 0;
            
						// The level reached starts as the current level, read from the label with
						// "Lv" removed.
						var lvUp = _nowAuraLv.GetComponent<UILabel>().text.Replace("Lv", string.Empty);
						var back_nextLv = _auraInfo.aura_lv;

						foreach (var data in StrengtheningViewManager._localAuraLvMasterData)
						{

								// Looks at level rows of this type whose cumulative threshold
								// exp_sum lies between the exp before and after adding. Each match
								// overwrites lvUp, so the last matching row in table order decides
								// the level.
								if (data.lv_type_id == _auraInfo.lv_type_id && beExp <= int.Parse(data.exp_sum) && int.Parse(data.exp_sum) <= afExp)
								{
										lvUp = data.lv;
										// Levels gained are counted from the aura's current level,
										// where the bar animation starts. Example: Lv5 and
										// threshold reached at Lv7 gives lvCnt 2.
										if (int.Parse(back_nextLv) <= int.Parse(data.lv))
										{
												lvCnt = int.Parse(data.lv) - int.Parse(back_nextLv);
										}
										// At the max level, one wrap fewer is animated and the
										// next-level label shows the max.
										if (data.lv == _auraInfo.aura_max_lv)
										{
												lvCnt = lvCnt - 1;
												_nextAuraLv.GetComponent<UILabel>().text = "Lv" + data.lv;
												if (int.Parse(data.exp_sum) <= afExp)
												{
														Debug.Log("オーバー");
														// Setting the in-level exp equal to the requirement
														// makes the ratio 1, so the bar ends full. Further
														// materials are then refused.
														totalAfterExp = int.Parse(data.exp);
														_addFlag = false;
												}
												else
												{
														totalAfterExp = int.Parse(data.exp_sum) - int.Parse(data.exp) - afExp;
														if (totalAfterExp < 0)
														{
																totalAfterExp = afExp - (int.Parse(data.exp_sum) - int.Parse(data.exp));
														}
												}
												needExp = int.Parse(data.exp);
										}
								}
						}
						// Below max, the row after the level reached supplies the bar. The label
						// shows that row's level minus one, which is the level actually reached.
						if (lvUp.ToString() != _auraInfo.aura_max_lv)
						{
								var max = int.Parse(lvUp) + 1;
								lvUp = max.ToString();
								foreach (var data in StrengtheningViewManager._localAuraLvMasterData)
								{
										if (data.lv_type_id == _auraInfo.lv_type_id && lvUp == data.lv)
										{
												_nextAuraLv.GetComponent<UILabel>().text = "Lv" + (int.Parse(data.lv) - 1).ToString();
												// Exp within the level is afExp minus the level's
												// start, exp_sum - exp. Example: exp_sum 1000 and
												// exp 300 put the start at 700. With afExp 850 the
												// first formula gives -150, the fallback gives 150,
												// and the bar reads 150/300 = 0.5.
												totalAfterExp = int.Parse(data.exp_sum) - int.Parse(data.exp) - afExp;
												if (totalAfterExp < 0)
												{
														totalAfterExp = afExp - (int.Parse(data.exp_sum) - int.Parse(data.exp));
												}
												needExp = int.Parse(data.exp);
										}
								}
						}
						else if (needExp == 0)
						{
								// Already at max level without reaching its threshold: the bar
								// measures exp inside the max level against its own requirement.
								foreach (var data in StrengtheningViewManager._localAuraLvMasterData)
								{
										if (data.lv_type_id == _auraInfo.lv_type_id && lvUp == data.lv)
										{
												totalAfterExp = afExp - (int.Parse(data.exp_sum) - int.Parse(data.exp));
												needExp = int.Parse(data.exp);
										}
								}
						}
						Debug.Log("needExp : " + needExp);
						Debug.Log("afExp : " + totalAfterExp);

						var percent = 0.0f;
						// A zero requirement or zero in-level exp leaves the bar at 0 and avoids
						// division by zero.
						if (needExp != 0 && totalAfterExp != 0)
						{
								percent = (float)totalAfterExp / (float)needExp;
						}
						
						// The user's gold is taken from the first user_info entry; an empty list
						// throws here.
						var beUserGold = int.Parse(userInfo[0].gold);
						// Adding a material arms the animation. The bar drops back to the Init
						// fraction, wraps lvCnt times with negative counts clamped to 0, then
						// stops at percent.
						if (isSetMaterial == true)
						{
								if (_maxLvFlag == false)
								{										
										if (lvCnt < 0)
										{
												lvCnt = 0;
										}
										_auraExpSlider.GetComponent<UISlider>().value = _fromValue;
										_toValue = percent;
										_loopCount = lvCnt;
										_loopExecCount = 0;
										_percent = percent;
										_startSlider = true;
										Debug.Log("LoopCount : " + lvCnt);
								}
								// The button is enabled and the cost shown in white only when gold
								// covers it; otherwise the button is greyed and the cost turned
								// red.
								if (needGold <= beUserGold)
								{
										_lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.white;
										_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
										_needGold.GetComponent<UILabel>().color = Color.white;
								}
								else
								{
										_lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.gray;
										_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
										_needGold.GetComponent<UILabel>().color = Color.red;
								}
						}
						else
						{						
								// After a removal that leaves no materials, the next level goes
								// back to the current one and the button is disabled.
								if (totalExp == 0)
								{
										_nextAuraLv.GetComponent<UILabel>().text = "Lv" + _auraInfo.aura_lv;
										_lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
										_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
										_needGold.GetComponent<UILabel>().color = Color.white;
								}
								else if (needGold <= beUserGold)
								{
										_lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.white;
										_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
										_needGold.GetComponent<UILabel>().color = Color.white;
								}
								else {
										_lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.gray;
										_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
										_needGold.GetComponent<UILabel>().color = Color.red;
								}
								// On the removal path the bar and percent text are set
								// immediately.
								_auraExpSlider.GetComponent<UISlider>().value = percent;
								_auraExpPercent.GetComponent<UILabel>().text = string.Format("{0:f1}", percent * 100.0f) + " %";    
						}  
						
						Debug.Log("Next : " + _nextAuraLv.GetComponent<UILabel>().text);
				}
        
				private void Update()
				{
						if (_startSlider)
						{
								// The bar fills at 2 units per second, or 5 while level wraps
								// remain, so a multi-level gain finishes sooner.
								int speed = 2;
								if (0 < _loopCount)
								{
										speed = 5;
								}
								var progress = Time.deltaTime * speed * 1f;        
								_auraExpSlider.GetComponent<UISlider>().value += progress;
								_auraExpPercent.GetComponent<UILabel>().text = string.Format("{0:f1}", _auraExpSlider.GetComponent<UISlider>().value * 100.0f) + " %";
						
								// Each time the bar is full, one wrap is counted. While wraps are
								// pending it restarts from 0, and after the last wrap _loopCount
								// is zeroed so the stop check below can apply. Example: with 2
								// wraps, the bar fills twice from the reset, then runs up to
								// _toValue.
								if (_auraExpSlider.GetComponent<UISlider>().value == 1f)
								{
										_loopExecCount++;
										if (_loopCount != 0)
										{
												_auraExpSlider.GetComponent<UISlider>().value = 0;
										}
										if (_loopCount == _loopExecCount)
										{
												_loopCount = 0;
										}
								}    
								// The animation stops at the first frame past _toValue. The text
								// then shows the exact _percent, since the bar may have overshot
								// by one frame's step.
								if ((_loopCount == 0) && (_toValue <= _auraExpSlider.GetComponent<UISlider>().value))
								{
										_startSlider = false;
										_auraExpPercent.GetComponent<UILabel>().text = string.Format("{0:f1}", _percent * 100.0f) + " %";
										if (_nextAuraLv.GetComponent<UILabel>().text.Replace("Lv", string.Empty) == _auraInfo.aura_max_lv)
										{
												_maxLvFlag = true;
										}
								}
						}
				}
				
		}
}
