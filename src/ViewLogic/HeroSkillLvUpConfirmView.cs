/*
 * Fills the hero style level-up confirmation from UserStatusViewManager.UserStatusLocalData and
 * decides whether the confirm button can be used. Init finds the style_info entry for the given
 * style type id. For each style_status in it, Init writes the name, level, current stats,
 * next-level gains, needed gold and material slots. Only lvup_flag "1" enables the button; a max
 * level, too little gold, or a material held below its needed count can then switch it off again.
 * GetStyleNameByStyleId supplies the display name from the same data.
 */
using UnityEngine;

namespace ViewLogic
{
	public class HeroSkillLvUpConfirmView : SingletonMonoBehaviourFast<HeroSkillLvUpConfirmView>
	{
		[SerializeField] private UILabel _styleName;
		
		// ステータスアップによるページャーの数値
		[SerializeField] private UILabel _currentStyleLv;
		[SerializeField] private UILabel _nextStyleLv; 

		// ステータスアップによるページャーの数値
		[SerializeField] private UILabel _byStyleHp; 
		[SerializeField] private UILabel _byStyleSp;
		[SerializeField] private UILabel _byStyleAtk;
		[SerializeField] private UILabel _byStyleDef;
		[SerializeField] private UILabel _byStyleAgi; 
		[SerializeField] private UILabel _byStyleMag;             
		
		// data内のステータスアップによるページャーの数値
		[SerializeField] private UILabel _nextLvHp; 
		[SerializeField] private UILabel _nextLvSp;
		[SerializeField] private UILabel _nextLvAtk;
		[SerializeField] private UILabel _nextLvDef;
		[SerializeField] private UILabel _nextLvAgi; 
		[SerializeField] private UILabel _nextLvMag; 
		
		// 強化必要金額
		[SerializeField] private UILabel _needGold;
		
		// 使用ゴールド(顔の左側のゴールド)
		[SerializeField] private UILabel _useGold;
		
		// 素材リスト集
		[SerializeField] private Transform _materialList;
		
		/// <summary>
		/// Must carry a BoxCollider2D and a UISprite; disabling the collider stops taps, and the
		/// gray tint shows the disabled state.
		/// </summary>
		[SerializeField] private GameObject _fixButton;

		// 外部からセットされた情報のInit
		public void Init(string styleTypeId)
		{
			// サンプル3つ分を見せる状態に
			if(_materialList != null)
			{
				// 見えるように変更
				_materialList.gameObject.SetActive(true);
			}
			
			// 強化するボタンのコンポーネントはもんだいなしかチェック
			if(_fixButton != null )
			{
				// Starts disabled, so the button only becomes usable when the data below allows
				// it.
				_fixButton.GetComponent<BoxCollider2D>().enabled = false;
				_fixButton.GetComponent<UISprite>().color       = Color.gray;
			}
			else
			{
				Debug.LogError(" コンポーネントが外れている。 ");
			}
			
			// スキルに関するroopをここで終わらせないと情報がなくなる
			foreach(Api.UserStatusEntity.StyleInfo info in UserStatusViewManager.UserStatusLocalData.style_info)
			{
				// Only the style_info whose style_type_id matches is used. Every style_status in
				// it writes to the same labels, so the last one processed decides the display
				// unless the max-level branch returns first.
				if(info.style_type_id == styleTypeId)
				{
					foreach(Api.UserStatusEntity.StyleStatus roop in info.style_status)
					{
						// ☆強化可能の時の判定
						if(roop.lvup_flag == "1")
						{
							// lvup_flag only sets the starting state, and the gold and material
							// checks further down can still disable the button. Any other flag
							// value leaves the previous state.
							_fixButton.GetComponent<BoxCollider2D>().enabled = true;
				            _fixButton.GetComponent<UISprite>().color        = Color.white;
						}
						else if(roop.lvup_flag == "0")
						{
							_fixButton.GetComponent<BoxCollider2D>().enabled = false;
				            _fixButton.GetComponent<UISprite>().color        = Color.gray;
						}
														
						// Name
						if(_styleName != null)
						{
							// The name is looked up in the style_list of the matching style_info,
							// keyed by this entry's style_type_id.
							_styleName.text = GetStyleNameByStyleId(roop.style_type_id);
						}
						
						// Level
						if(_currentStyleLv != null)
						{
							_currentStyleLv.text = roop.lv;
						}
						
						if(_byStyleHp != null)
						{
							_byStyleHp.text = roop.hp;
						}
						
						if(_byStyleSp != null)
						{
							_byStyleSp.text = roop.sp;
						}
						
						if(_byStyleAtk != null)
						{
							_byStyleAtk.text = roop.atk;
						}
						
						if(_byStyleDef != null)
						{
							_byStyleDef.text = roop.def;
						}
						
						if(_byStyleAgi != null)
						{
							_byStyleAgi.text = roop.agi;
						}
						
						if(_byStyleMag != null)
						{
							_byStyleMag.text = roop.mag;
						}
						
						// usergold表示
						int newStrGold = int.Parse(UserStatusViewManager.UserStatusLocalData.user_info[0].gold);
						newStrGold.ToString("#,0"); 
						// Gold is shown with thousands separators, so 12345 gives 所持:12,345; the
						// int.Parse above throws on a gold string that is not an integer.
						_useGold.text = "所持:" + string.Format("{0:#,0}",newStrGold);
						
						// ここから始まる強化で何回でも更新可能か止める場合は-1
						int maxLv = int.Parse(roop.max_lv);
						// Both levels are parsed as integers; reaching or passing max_lv takes the
						// MAX branch.
						int nowLv    = int.Parse(roop.lv);
						
						// 最終的に最大数値でのステータス数値を出して表示 
						if(maxLv <= nowLv)
						{
							// Level
							if(_fixButton != null)
							{
								// At max level the material slots are hidden, the next level reads
								// MAX and the button is disabled.
								if(_materialList != null)
								{
									_materialList.gameObject.SetActive(false);
								}		
								
								if(_nextStyleLv != null)
								{
									_nextStyleLv.text = "MAX";
								}
								
								if(_needGold != null)
								{
									_needGold.text = " --------- ";
								}
								
								// ボタンを動かない状態に
								_fixButton.GetComponent<BoxCollider2D>().enabled = false;
				                _fixButton.GetComponent<UISprite>().color        = Color.gray;
							}
							
							if(_nextLvHp != null)
							{
								// The next-level gains are blanked because there is no next level.
								_nextLvHp.text = string.Empty;
							}
							
							if(_nextLvSp != null)
							{
								_nextLvSp.text = string.Empty;
							}
							
							if(_nextLvAtk != null)
							{
								_nextLvAtk.text = string.Empty;
							}
							
							if(_nextLvDef != null)
							{
								_nextLvDef.text = string.Empty;
							}
							
							if(_nextLvAgi != null)
							{
								_nextLvAgi.text = string.Empty;
							}
							
							if(_nextLvMag != null)
							{
								_nextLvMag.text = string.Empty;
							}
							
							if(_needGold != null)
							{
								_needGold.text = string.Empty;
							}
							
							// Returns from Init entirely, so no later style_status entry is
							// processed.
							return;
						}
						
						// Level
						if(_nextStyleLv != null)
						{
							// The next level is the current level plus one, so lv 4 shows 5.
							_nextStyleLv.text = (int.Parse(roop.lv) + 1).ToString();
						}
						
						if(_nextLvHp != null)
						{
							// The next-level fields show the data's add_ values unchanged.
							_nextLvHp.text = roop.add_hp;
						}
						
						if(_nextLvSp != null)
						{
							_nextLvSp.text = roop.add_sp;
						}
						
						if(_nextLvAtk != null)
						{
							_nextLvAtk.text = roop.add_atk;
						}
						
						if(_nextLvDef != null)
						{
							_nextLvDef.text = roop.add_def;
						}
						
						if(_nextLvAgi != null)
						{
							_nextLvAgi.text = roop.add_agi;
						}
						
						if(_nextLvMag != null)
						{
							_nextLvMag.text = roop.add_mag;
						}
						
						if(_needGold != null)
						{
							_needGold.text = roop.need_gold;
						}
						
						// お金が上限を超えた時の判定
						if(newStrGold < int.Parse(roop.need_gold))
						{ 
				            // Held gold below need_gold, for example 900 against 1000, disables
				            // the button.
				            _fixButton.transform.GetComponent<BoxCollider2D>().enabled = false;
						    _fixButton.transform.GetComponent<UISprite>().color = Color.gray;
						}						
						
						// 強化ボタンに対して所持している素材の数が足りているかいないか
						bool isCountPossible = false;
						
						// GameObjectとスクリプトのカウンター数が違うことはありえない
						if(_materialList != null)
						{	
							// 不要なものは見せない				
							for(int i = 0; i < _materialList.childCount; i++)
							{
								// All slots are hidden first, so slots left over from a style with
								// more materials do not stay visible.
								_materialList.GetChild(i).gameObject.SetActive(false);
							}						
							
							for(int roopNum = 0 ; roopNum < roop.material_list.Count ; roopNum++)
							{
								// Slot i shows material i, and GetChild throws if there are more
								// materials than slots. In each slot, child 0 is the UITexture,
								// child 1 the needed-count label and child 2 the held-count label.
								_materialList.GetChild(roopNum).gameObject.SetActive(true);
							
								UITexture setMaterial = _materialList.transform.GetChild(roopNum).GetChild(0).GetComponent<UITexture>();
								int  tarJsonContentsId = 363;
								// The material icon is built at 40 by 40 from the status contents
								// list.
								Texture2D tmp = Helper.ContentsHandler.UnitTextueMaterial(
									roop.material_list[roopNum].material_id,
									tarJsonContentsId.ToString (),
									UserStatusViewManager.UserStatusLocalData.contents_list,
									40,
									40,0, string.Empty);
								setMaterial.mainTexture = tmp;
								
								int needCount = int.Parse (roop.material_list[roopNum].need_count);
								int nowCount = int.Parse (roop.material_list[roopNum].material_count);
								// isCountPossible becomes true as soon as any material needs more
								// than is held, for example need 3 with 2 held. It is never set
								// back to false.
								if(needCount > nowCount)
								{
									isCountPossible = true;
								}
								
								// 必要個数
								_materialList.transform.GetChild(roopNum).GetChild(1).GetComponent<UILabel>().text 
									= "x" + roop.material_list[roopNum].need_count;
								
								// 現在個数
								_materialList.transform.GetChild(roopNum).GetChild(2).GetComponent<UILabel>().text
									= "所持個数 \n" + roop.material_list[roopNum].material_count;;
							}
							
							// 素材の材料がない場合の判定
							if(isCountPossible)
							{
								// 強化ボタンに対しての判定
				                _fixButton.transform.GetComponent<BoxCollider2D>().enabled = false;
						        _fixButton.transform.GetComponent<UISprite>().color = Color.gray;
							}
							
							// 素材部分をアップデートしないといけない
							_materialList.GetComponent<UIGrid>().enabled = true;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the style_name of the first style_list entry whose style_type_id matches,
		/// searching only style_info entries with the same id. Returns an empty string when nothing
		/// matches.
		/// </summary>
		private string GetStyleNameByStyleId(string styleTypeId)
		{
			string styleName = string.Empty;
			foreach(Api.UserStatusEntity.StyleInfo info in UserStatusViewManager.UserStatusLocalData.style_info)
			{
				if(info.style_type_id == styleTypeId)
				{
					foreach(Api.UserStatusEntity.StyleList roop in info.style_list)
					{
						// スタイル
						if(roop.style_type_id == styleTypeId)
						{
							return roop.style_name;
						}
					}
				}
			}
			
			return styleName;
		}
	}
}
