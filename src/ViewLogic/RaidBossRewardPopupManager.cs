/*
 * Builds the raid boss reward popup, which shows one icon per reward, grouped by reward type. Init
 * first destroys the icons from the previous call. It then reads the reward list from the summon
 * data or the battle data, depending on the state. For each reward it creates an icon, textures it
 * through ItemTexture, parents it under its type's group object and places it in a four-column
 * grid. Last, it stacks the non-empty groups vertically under the grid object. The per-type lists
 * keep the spawned icons between calls, so the next Init can remove them.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;
using System.Linq;

namespace ViewLogic
{
	/// <summary>
	/// Init uses every serialized group object, the title, the grid and the icon template without
	/// null checks, so all of them must be assigned in the inspector.
	/// </summary>
	public class RaidBossRewardPopupManager : MonoBehaviour {
		/// <summary>
		/// Init tests only for FROM_SUMMON. Any other value, including one outside this enum, takes
		/// the battle branch.
		/// </summary>
		public enum REWARD_STATE
		{
			FROM_SUMMON = 0,	//召喚中
			FROM_BATTLE_READY,	//バトル開始時
			FROM_BATTLE_FINISH	//バトル終了時
		};
		/// <summary>
		/// reward_type_id of the raid rewards (1 to 8, the same numbers Init sorts them by). The
		/// quest rewards number theirs differently (Api.QuestInfoEntity.REWARD_TYPE).
		/// </summary>
		public enum REWARD_TYPE
		{
			COIN = 1,	//お金
			GOLD,		//ゴールド
			MATERIAL,	//素材
			UNIT,		//ユニット
			WEAPON,		//武器
			ACCESSORY,	//防具
			ITEM,		//アイテム
			STYLE		//スタイル
		};
		//一列に4つ生成
		private const int LIST_GROUP_POSX = -90;
		/// <summary>
		/// Y of the first visible group. Each later group sits lower by LIST_GROUP_SPACE plus 38
		/// for every extra row the group above it needs.
		/// </summary>
		private const int LIST_GROUP_POSY = 10;
		/// <summary>
		/// Base step of -70 between groups. Example: with 5 coins, 5/4 = 1, so the next group
		/// starts at 10 + (-70) + (-38) = -98.
		/// </summary>
		private const int LIST_GROUP_SPACE = -(38+32);

		/// <summary>
		/// An icon's x is 20 + (index % 4) * 38 and its y is -30 - 38 * (index / 4). Example: index
		/// 5 gives x = 20 + 38 = 58 and y = -30 - 38 = -68.
		/// </summary>
		private const int LIST_ICON_BASE_POSX = 20;
		private const int LIST_ICON_BASE_POSY = -30;
		private const int LIST_ICON_SPACE = (38);

		#region シリアライズ項目
		[SerializeField]
		private GameObject _title;
		/// <summary>
		/// Template that Init clones for each reward. It needs a UITexture for ItemTexture, a
		/// TweenPosition for placement, and a first child with a UILabel for coin and gold
		/// captions.
		/// </summary>
		[SerializeField]
		private GameObject _iconBase;
		/// <summary>
		/// Visible group objects are reparented under this object before they are stacked.
		/// </summary>
		[SerializeField]
		private GameObject _uiGrid;
		/// <summary>
		/// These are the per-type group containers. Init moves most of them to y -400 before
		/// refilling, then tweens the visible ones into place.
		/// </summary>
		[SerializeField]
		private GameObject _money;
		[SerializeField]
		private GameObject _gold;
		[SerializeField]
		private GameObject _material;
		[SerializeField]
		private GameObject _unit;
		[SerializeField]
		private GameObject _weapon;
		[SerializeField]
		private GameObject _accessory;
		[SerializeField]
		private GameObject _item;
		[SerializeField]
		private GameObject _style;
		/// <summary>
		/// Shown only when the battle status is "2", and in that case no icons are built.
		/// </summary>
		[SerializeField]
		private GameObject _nowCorrect;

		#endregion

		#region パブリック

		#endregion
		#region プライベート
		/// <summary>
		/// Icons spawned by the last Init, one list per type. A list's Count before Add also gives
		/// the next icon's grid slot.
		/// </summary>
		private List<GameObject> _moneyList = new List<GameObject> ();
		private List<GameObject> _goldList = new List<GameObject> ();
		private List<GameObject> _materialList = new List<GameObject> ();
		private List<GameObject> _unitList = new List<GameObject> ();
		private List<GameObject> _weaponList = new List<GameObject> ();
		private List<GameObject> _accessoryList = new List<GameObject> ();
		private List<GameObject> _itemList = new List<GameObject> ();
		private List<GameObject> _styleList = new List<GameObject> ();
		#endregion

		#region MonoBehaviour

		//------------------------------------------------------------------------------------
		/*!
       * @brief  初期化
       * @param  状態（召喚、バトル準備、バトル終了時）
       * @return void
       */
		public void Init( int state)
		{
			// Reset phase: destroy the old icons and clear the lists, so that slot counting
			// restarts at 0 for the new rewards.
			_nowCorrect.SetActive (false);
			foreach( GameObject target in _goldList)
			{
				Destroy( target );
			}
			_goldList.Clear ();
			_gold.transform.localPosition = new Vector3 (0, -400, 0);
			
			foreach( GameObject target in _moneyList)
			{
				Destroy( target );
			}
			_moneyList.Clear ();
			_money.transform.localPosition = new Vector3 (0, -400, 0);
			
			foreach( GameObject target in _materialList)
			{
				Destroy( target );
			}
			_materialList.Clear ();
			_material.transform.localPosition = new Vector3 (0, -400, 0);
			
			foreach( GameObject target in _unitList)
			{
				Destroy( target );
			}
			_unitList.Clear ();
			
			foreach( GameObject target in _weaponList)
			{
				Destroy( target );
			}
			_weaponList.Clear ();
			_weapon.transform.localPosition = new Vector3 (0, -400, 0);
			
			foreach( GameObject target in _accessoryList)
			{
				Destroy( target );
			}
			_accessoryList.Clear ();
			_accessory.transform.localPosition = new Vector3 (0, -400, 0);
			
			foreach( GameObject target in _itemList)
			{
				Destroy( target );
			}
			_itemList.Clear ();
			_item.transform.localPosition = new Vector3 (0, -400, 0);
			
			foreach( GameObject target in _styleList)
			{
				Destroy( target );
			}
			_styleList.Clear ();
			_style.transform.localPosition = new Vector3 (0, -400, 0);

			//ステートによって振り分ける
			if ((int)state == (int)REWARD_STATE.FROM_SUMMON) {
				//召喚時の報酬
				_title.GetComponent<UILabel> ().text = " ドロップ報酬";

				// Summon branch, which reads RaidBossSummonApplication._localData. reward_type_id
				// is a string, and int.Parse throws FormatException if it is not numeric.
				for (int i = 0; i < RaidBossSummonApplication._localData.reward_list.Count; i++) {
					// Each reward is textured before it is parented, and ItemTexture receives the
					// raw type number and reward_value.
					GameObject reward = Instantiate (_iconBase) as GameObject;

					ItemTexture (reward, int.Parse (RaidBossSummonApplication._localData.reward_list [i].reward_type_id), RaidBossSummonApplication._localData.reward_list [i].reward_value, RaidBossSummonApplication._localData.contents_list);
					switch (int.Parse (RaidBossSummonApplication._localData.reward_list [i].reward_type_id)) {
					case 1:	//お金

						// Coin icons show "x" plus the reward value on child 0, shifted to y -10
						// under the image.
						reward.transform.parent = _money.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						reward.transform.GetChild (0).GetComponent<UILabel> ().text = "x" + RaidBossSummonApplication._localData.reward_list [i].reward_value;
						reward.transform.GetChild (0).gameObject.SetActive (true);
						reward.transform.GetChild (0).transform.localPosition = new Vector3 (0, -10, 0);
						// The slot comes from the list count before this icon is added, so Add
						// must stay after TweenPositionMove or icons would skip a slot.
						TweenPositionMove (reward, 0, (_moneyList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_moneyList.Count / 4));

						_moneyList.Add (reward);

						break;
					case 2:	//ゴールド

						reward.transform.parent = _gold.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						// Gold icons show item_name on child 0 rather than the reward value, and
						// leave the label at its template position.
						reward.transform.GetChild (0).GetComponent<UILabel> ().text = RaidBossSummonApplication._localData.reward_list [i].item_name;
						reward.transform.GetChild (0).gameObject.SetActive (true);
						
						TweenPositionMove (reward, 0, (_goldList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_goldList.Count / 4));
						
						_goldList.Add (reward);
						break;
					case 3:	//素材

						reward.transform.parent = _material.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);

						TweenPositionMove (reward, 0, (_materialList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_materialList.Count / 4));

						_materialList.Add (reward);
						break;
					case 4:	//ユニット

						reward.transform.parent = _unit.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
				
						TweenPositionMove (reward, 0, (_unitList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_unitList.Count / 4));
						
						_unitList.Add (reward);
						break;
					case 5:	//武器

						reward.transform.parent = _weapon.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_weaponList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_weaponList.Count / 4));

						_weaponList.Add (reward);
						break;
					case 6:	//防具

						reward.transform.parent = _accessory.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_accessoryList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_accessoryList.Count / 4));

						_accessoryList.Add (reward);
						break;
					case 7:	//アイテム
						
						reward.transform.parent = _item.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_itemList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_itemList.Count / 4));

						_itemList.Add (reward);
						break;
					case 8:	//スタイル
						
						reward.transform.parent = _style.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_styleList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_styleList.Count / 4));

						_styleList.Add (reward);
						break;
					}
				}
				
			} else {
			
			// Battle branch. Both arms set the same title text.
			if(SingletonMonoBehaviourFast<RaidCombatReadyManager>.Instance._battleFinished)
			{
				_title.GetComponent<UILabel> ().text = " ドロップ報酬";
			}
				else
			{
				_title.GetComponent<UILabel> ().text = " ドロップ報酬";
			}

			
			// battle_status is compared as a string. On "2" the overlay is shown and the method
			// returns before layout, so the emptied groups keep their previous active state and
			// reset positions.
			if (RaidBossBattleApplication._localData.raid_info.battle_status == "2") {
				//討伐報酬済み
				_nowCorrect.SetActive (true);
				return;
			} else {
				
				//ドロップ報酬
				for (int i = 0; i < RaidBossBattleApplication._localData.reward_list.Count; i++) {
					// Same per-reward handling as the summon branch, but the rewards and contents
					// list come from RaidBossBattleApplication._localData.
					GameObject reward = Instantiate (_iconBase) as GameObject;
					
					ItemTexture (reward, int.Parse (RaidBossBattleApplication._localData.reward_list [i].reward_type_id), RaidBossBattleApplication._localData.reward_list [i].reward_value, RaidBossBattleApplication._localData.contents_list);
					
					switch (int.Parse (RaidBossBattleApplication._localData.reward_list [i].reward_type_id)) {
					case 1:	//お金
						
						reward.transform.parent = _money.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						reward.transform.GetChild (0).GetComponent<UILabel> ().text = "x" + RaidBossBattleApplication._localData.reward_list [i].reward_value;
						reward.transform.GetChild (0).gameObject.SetActive (true);
						reward.transform.GetChild (0).transform.localPosition = new Vector3 (0, -10, 0);
						TweenPositionMove (reward, 0, (_moneyList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_moneyList.Count / 4));
						
						_moneyList.Add (reward);
						
						break;
					case 2:	//ゴールド
						
						reward.transform.parent = _gold.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						reward.transform.GetChild (0).GetComponent<UILabel> ().text = RaidBossBattleApplication._localData.reward_list [i].item_name;

						reward.transform.GetChild (0).gameObject.SetActive (true);
						
						TweenPositionMove (reward, 0, (_goldList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_goldList.Count / 4));
						
						_goldList.Add (reward);
						break;
					case 3:	//素材
						
						reward.transform.parent = _material.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_materialList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_materialList.Count / 4));
						
						_materialList.Add (reward);
						break;
					case 4:	//ユニット
						
						reward.transform.parent = _unit.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_unitList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_unitList.Count / 4));
						
						_unitList.Add (reward);
						break;
					case 5:	//武器
						
						reward.transform.parent = _weapon.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_weaponList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_weaponList.Count / 4));
						
						_weaponList.Add (reward);
						break;
					case 6:	//防具
						
						reward.transform.parent = _accessory.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_accessoryList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_accessoryList.Count / 4));
						
						_accessoryList.Add (reward);
						break;
					case 7:	//アイテム
						
						reward.transform.parent = _item.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_itemList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_itemList.Count / 4));
						
						_itemList.Add (reward);
						break;
					case 8:	//スタイル
						
						reward.transform.parent = _style.transform;
						reward.transform.localScale = new Vector3 (1f, 1f, 1f);
						
						TweenPositionMove (reward, 0, (_styleList.Count % 4) * LIST_ICON_SPACE + LIST_ICON_BASE_POSX, LIST_ICON_BASE_POSY + -38 * (_styleList.Count / 4));
						
						_styleList.Add (reward);
						break;
					}
				}
			}
			}
			#region 表示の移動作業
			// Groups are stacked in a fixed order: money, unit, weapon, accessory, gold, item,
			// material, style. Only groups with at least one icon take space. Example: 2 coins and
			// 5 units put money at 10, unit at 10 - 70 = -60, and the next group at -60 - 70 - 38
			// = -168.
			int groupNum = 0;
			int grouppos = LIST_GROUP_POSY;

			if (_moneyList.Count  > 0) {
				_money.SetActive (true);
				// Setting transform.parent keeps the world transform and may change localScale, so
				// the scale is reset to 1 right after.
				_money.transform.parent = _uiGrid.transform;
				_money.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_money, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_moneyList.Count / 4);
				groupNum++;
			} else {
				// An empty group is hidden and takes no vertical space.
				_money.SetActive (false);
			}
			
			if (_unitList.Count  > 0) {
				_unit.SetActive (true);
				_unit.transform.parent = _uiGrid.transform;
				_unit.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_unit, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_unitList.Count / 4);
				groupNum++;
			} else {
				_unit.SetActive (false);
			}
			
			if (_weaponList.Count  > 0) {
				_weapon.SetActive (true);
				_weapon.transform.parent = _uiGrid.transform;
				_weapon.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_weapon, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_weaponList.Count / 4);
				groupNum++;
			} else {
				_weapon.SetActive (false);
			}

			if (_accessoryList.Count  > 0) {
				_accessory.SetActive (true);
				_accessory.transform.parent = _uiGrid.transform;
				_accessory.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_accessory, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_accessoryList.Count / 4);
				groupNum++;
			} else {
				_accessory.SetActive (false);
			}

			if (_goldList.Count  > 0) {
				_gold.SetActive (true);
				_gold.transform.parent = _uiGrid.transform;
				_gold.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_gold, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_goldList.Count / 4);
				groupNum++;
			} else {
				_gold.SetActive (false);
			}
			
			if (_itemList.Count  > 0) {
				_item.SetActive (true);
				_item.transform.parent = _uiGrid.transform;
				_item.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_item, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_itemList.Count / 4);
				groupNum++;
			} else {
				_item.SetActive (false);
			}

			
			if (_materialList.Count  > 0) {
				_material.SetActive (true);
				_material.transform.parent = _uiGrid.transform;
				_material.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_material, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_materialList.Count / 4);
				groupNum++;
			} else {
				_material.SetActive (false);
			}
		
			if (_styleList.Count  > 0) {
				_style.SetActive (true);
				_style.transform.parent = _uiGrid.transform;
				_style.transform.localScale = new Vector3 (1f, 1f, 1f);

				TweenPositionGroupMove (_style, 0, grouppos);
				grouppos += LIST_GROUP_SPACE + -38 * (_styleList.Count / 4);
				groupNum++;
			} else {
				_style.SetActive (false);
			}

			#endregion
		}
		
		/// <summary>
		/// Places an icon at (posx, gridHeight) through its NGUI TweenPosition. from, to and value
		/// are all set to the target first. Begin starts from the current value, so it runs from
		/// the target to the target over 0.5 s and the icon lands in place without visible travel.
		/// Without a TweenPosition the method returns and the icon keeps its instantiated position.
		/// </summary>
		private void TweenPositionMove( GameObject targetG, float delayTime, float posx, float gridHeight)
		{
			//Tween Positionの位置を
			var tween = targetG.GetComponent<TweenPosition>();
			if( tween == null)
			{
				return;
			}
			tween.from = new Vector3(posx,gridHeight,0);
			tween.to = new Vector3(posx,gridHeight,0);
			tween.value = new Vector3(posx,gridHeight,0);
			tween.delay = delayTime;
			
			TweenPosition.Begin(targetG, 0.5f, new Vector3(posx ,gridHeight, 0));

		}

		/// <summary>
		/// Same pattern as TweenPositionMove, but for a whole group: x is fixed at LIST_GROUP_POSX
		/// (-90) and only the y computed by Init varies.
		/// </summary>
		private void TweenPositionGroupMove( GameObject targetG, float delayTime, float posy)
		{
			//Tween Positionの位置を
			var tween = targetG.GetComponent<TweenPosition>();
			if( tween == null)
			{
				return;
			}
			tween.from = new Vector3(LIST_GROUP_POSX,posy,0);
			tween.to = new Vector3(LIST_GROUP_POSX, posy, 0);
			tween.value = new Vector3(LIST_GROUP_POSX, posy, 0);
			tween.delay = delayTime;
			
			TweenPosition.Begin(targetG, 0.5f, new Vector3(LIST_GROUP_POSX, posy, 0));
			
		}
		#endregion
		#region テクスチャ読み込み設定
		/// <summary>
		/// Loads the icon image for one reward into the icon's UITexture. If the component is
		/// missing, it logs an error and leaves the icon blank; the caller still parents and places
		/// the icon.
		/// </summary>
		private void ItemTexture(GameObject iconObject, int rewardType, string rewardValue, List<ContentsEntity.Contents> contentsList)
		{
			UITexture texture = iconObject.GetComponent<UITexture>();

			if (texture != null) {
				Debug.Log("rewardtype = " + rewardType.ToString());
				Debug.Log("rewardValue = " + rewardValue);
				int textureId = 0;
				Texture2D _iconTexture = null;
				// The raw reward_type_id is cast to REWARD_TYPE, so a number outside 1 to 8
				// matches no case and the icon gets no texture.
				switch ((REWARD_TYPE)rewardType) {
				case REWARD_TYPE.COIN:
					// Coin and gold use the type number itself as the lookup key, so every coin or
					// gold icon asks for the same image whatever its amount.
					textureId = (int)Helper.ContentsHandler.ContentFactoryType.UNIT_IMAGE_S_SCALE20;
					_iconTexture = Helper.ContentsHandler.UnitTextueMaterial (rewardType.ToString (), textureId.ToString (), contentsList, 40, 40, 5, "");
					texture.mainTexture = _iconTexture;

					break;
				case REWARD_TYPE.GOLD:
					textureId = (int)Helper.ContentsHandler.ContentFactoryType.UNIT_IMAGE_S_SCALE20;
					_iconTexture = Helper.ContentsHandler.UnitTextueMaterial (rewardType.ToString (), textureId.ToString (), contentsList, 40, 40, 5, "");
					texture.mainTexture = _iconTexture;
					break;
				case REWARD_TYPE.MATERIAL:
					textureId = (int)Helper.ContentsHandler.ContentFactoryType.UNIT_IMAGE_S_SCALE20;
					// Material, item, style and accessory pass rewardValue as the key. Accessory
					// uses its own factory type, ACCESSORY_IMAGE_SQUARE_SCALE34, while the others
					// use UNIT_IMAGE_S_SCALE20. Accessory, item and style also pass rewardValue as
					// the last argument, where the others pass "".
					_iconTexture = Helper.ContentsHandler.UnitTextueMaterial (rewardValue, textureId.ToString (), contentsList, 40, 40, 5, "");
					texture.mainTexture = _iconTexture;
					break;
				case REWARD_TYPE.UNIT:
					// Units and weapons are loaded through the ContentDownloadEngine found by tag,
					// which applies the texture to the icon's object. textureId is still 0 here.
					// If no object has that tag, FindGameObjectWithTag returns null and
					// GetComponent throws.
					GameObject.FindGameObjectWithTag("ContentDownloadEngine").GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet(rewardValue, textureId, contentsList, texture.gameObject, "");
					break;
				case REWARD_TYPE.WEAPON:
					// Same call as for units, except that weapons pass "S" as the last argument
					// instead of "".
					GameObject.FindGameObjectWithTag("ContentDownloadEngine").GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet(rewardValue, textureId, contentsList, texture.gameObject, "S");
					break;
				case REWARD_TYPE.ACCESSORY:
					textureId = (int)Helper.ContentsHandler.ContentFactoryType.ACCESSORY_IMAGE_SQUARE_SCALE34;
					_iconTexture = Helper.ContentsHandler.UnitTextueMaterial (rewardValue, textureId.ToString (), contentsList, 40, 40, 5, rewardValue);
					texture.mainTexture = _iconTexture;
					break;
				case REWARD_TYPE.ITEM:
					textureId = (int)Helper.ContentsHandler.ContentFactoryType.UNIT_IMAGE_S_SCALE20;
					_iconTexture = Helper.ContentsHandler.UnitTextueMaterial (rewardValue, textureId.ToString (), contentsList, 40, 40, 5, rewardValue);
					texture.mainTexture = _iconTexture;
					break;
				case REWARD_TYPE.STYLE:
					textureId = (int)Helper.ContentsHandler.ContentFactoryType.UNIT_IMAGE_S_SCALE20;
					_iconTexture = Helper.ContentsHandler.UnitTextueMaterial (rewardValue, textureId.ToString (), contentsList, 40, 40, 5, rewardValue);
					texture.mainTexture = _iconTexture;
					break;
				}
			} else {
				
				Debug.LogError (" コンポーネントが外れています！ ");
			}
		}
		#endregion
	}
}
