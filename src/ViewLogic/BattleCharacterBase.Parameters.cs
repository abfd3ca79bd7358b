/*
 * Declares the battle character's data: enums for character state and commands, two holders for
 * per-character battle values, and four ailment category enums whose TOTAL members give each
 * category's size. SetHeroStatus works on _heroParameter. It destroys the icon objects in its four
 * lists, then refills each list with one null slot per ailment in the matching category, so an
 * icon's index equals its enum value. ShowHpGauge fades the first two children of _hpGaugeObject
 * in or out with TweenAlpha.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
	public partial class BattleCharacterBase : MonoBehaviour
	{
		/// <summary>
		/// バトルキャラクターステイトリスト
		/// </summary>
		public enum BATTLE_CHARACTER_STATE
		{
			/// <summary>
			/// 通常
			/// </summary>
			NORMAL,
			
			/// <summary>
			/// 攻撃中
			/// </summary>
			ATTACK,

			/// <summary>
			/// ダメージ
			/// </summary>
			DAMAGE,

			/// <summary>
			/// ステートの総数
			/// </summary>
			STATE_TOTAL,
		}

		/// <summary>
		/// 受け渡し用のパラメータ
		/// </summary>
		public class BattleParameter
		{
			public int _ID;				// ID
			public int _LimitBreak;		// 限界突破
			public int _hp;				// ＨＰ
			/// <summary>
			/// Unlike HeroBattleParameter's _sp, this value is documented as seconds remaining
			/// rather than a stat.
			/// </summary>
			public int _sp;				// 必殺技ゲージ(残り秒数)
			public int _Critical;		// クリティカル発生確率
			public int _attackCombo;	// 連撃数
			public bool _isFriend;		// 自分が味方か
			public bool _isUnitLeader;	// ユニットのリーダーか
			public List<int> _hate = new List<int>();	// ヘイト値
			public uint _attackRange;	// 攻撃範囲
			public uint _effectType;	// エフェクトの種類
			public uint _rangeType;		// 攻撃タイプ(列範囲魔法など
			public bool _actionDisable;	// 行動不可
			public float _statusDamageShowTime;			// 各ステータス異常（ダメージ）を表示するカウント
			public float _statusActionDisableShowTime;	// 各ステータス異常（行動不能）を表示するカウント
			public float _statusUpShowTime;				// 各ステータス異常（強化）を表示するカウント
			public float _statusDownShowTime;			// 各ステータス異常（弱小）を表示するカウント
			public uint _statusBit;							// なんらかの状態異常になっているか
			/// <summary>
			/// All four icon lists start empty. Code that indexes them by a category enum value
			/// needs them filled first, as SetHeroStatus does for _heroParameter.
			/// </summary>
			public List<GameObject> _StatusShowDamageIconList = new List<GameObject>();		// 状態異常（ダメージ系統）アイコンオブジェクト用リスト
			public List<GameObject> _StatusShowActionDisableIconList = new List<GameObject>();	// 状態異常（行動不能系統）アイコンオブジェクト用リスト
			public List<GameObject> _StatusShowUpIconList = new List<GameObject>();			// 状態異常（強化系統）アイコンオブジェクト用リスト
			public List<GameObject> _StatusShowDownIconList = new List<GameObject>();			// 状態異常（弱小系統）アイコンオブジェクト用リスト
			/// <summary>
			/// Remaining counts are keyed by string, not by the ailment enums, so keys are not
			/// checked against those enums.
			/// </summary>
			public Dictionary<string,int> _statusTurnCount = new Dictionary<string, int>();	// 状態異常の残りカウント
		};

		/// <summary>
		/// 状態異常アイコンをすべて破棄し、各リストを空の枠で確保し直す
		/// </summary>
		public void SetHeroStatus()
		{
			foreach(GameObject obj in _heroParameter._StatusShowDamageIconList){
				// Entries may already be null from an earlier call; only the objects present are
				// passed to Destroy.
				Object.Destroy(obj);
			}
			// Unity's Destroy takes effect at the end of the frame, so the list is cleared now
			// rather than relying on the old references.
			_heroParameter._StatusShowDamageIconList.Clear();
			
			foreach(GameObject obj in _heroParameter._StatusShowActionDisableIconList){
				Object.Destroy(obj);
			}
			_heroParameter._StatusShowActionDisableIconList.Clear();
			
			foreach(GameObject obj in _heroParameter._StatusShowUpIconList){
				Object.Destroy(obj);
			}
			_heroParameter._StatusShowUpIconList.Clear();
			
			foreach(GameObject obj in _heroParameter._StatusShowDownIconList){
				Object.Destroy(obj);
			}
			_heroParameter._StatusShowDownIconList.Clear();
			
			// リストサイズ確保
			for(int i = 0; i < (int)BATTLE_STATUS_DAMAGE.BATTLE_STATUS_DAMAGE_TOTAL; ++i){
				// One slot per damage ailment. With POISON through ELECTRIC_SHOCK the list ends
				// with Count 4, and index 2 holds the FREEZE icon.
				_heroParameter._StatusShowDamageIconList.Add(null);
			}
			for(int i = 0; i < (int)BATTLE_STATUS_ACTION_DISABLE.BATTLE_STATUS_ACTION_DISABLE_TOTAL; ++i){
				// Two slots, index 0 for SWOON and 1 for PARALYZE.
				_heroParameter._StatusShowActionDisableIconList.Add(null);
			}
			for(int i = 0; i < (int)BATTLE_STATUS_UP.BATTLE_STATUS_UP_TOTAL; ++i){
				// Four slots, in ATTACK_UP to MAGIC_UP order.
				_heroParameter._StatusShowUpIconList.Add(null);
			}
			for(int i = 0; i < (int)BATTLE_STATUS_DOWN.BATTLE_STATUS_DOWN_TOTAL; ++i){
				// Four slots, in ATTACK_DOWN to MAGIC_DOWN order, matching the up list index for
				// index.
				_heroParameter._StatusShowDownIconList.Add(null);
			}
		}
		/// <summary>
		/// リーダーのみhpGauge有
		/// </summary>
		/// <param name="show">表示/非表示</param>
		/// <param name="duration">時間（TweenAlpha）</param>
		public void ShowHpGauge(bool show,float duration)
		{
			// Without a gauge object the call does nothing.
			if(_hpGaugeObject != null){
				if(show){
					// Children 0 and 1 are both expected to carry a TweenAlpha, and both get
					// identical settings. Without one, GetComponent returns null and the
					// assignment throws.
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().from 		= 0.0f;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().from 		= 0.0f;
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().to 			= 1.0f;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().to			= 1.0f;
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().duration 	= duration;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().duration 	= duration;
					
					// Resetting before PlayForward restarts a tween that already ran or is part
					// way through. For example, a show with duration 0.5 always goes from 0 to 1
					// over 0.5 seconds.
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
				}else{
					// Hiding swaps the endpoints to 1→0 and still plays forward, so it starts from
					// full alpha even if a show fade was cut short.
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().from 		= 1.0f;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().from 		= 1.0f;
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().to 			= 0.0f;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().to			= 0.0f;
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().duration 	= duration;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().duration 	= duration;
					
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().ResetToBeginning();
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().PlayForward();
				}
			}
		}
		
		/// <summary>
		/// Holds a hero's level and combat stats alongside the same ailment display fields as
		/// BattleParameter. Its icon lists also start empty.
		/// </summary>
		public class HeroBattleParameter
		{
			public int _chara_id;		// キャラコード
			public int _lv;				// レベル
			public int _hp;				// ＨＰ
			public int _sp;				// ＳＰ
			public int _atk;			// 攻撃力
			public int _def;			// 防御力
			public int _agi;			// 素早さ
			public int _mag;			// 魔法攻撃力
			public int _LimitBreak;		// 限界突破
			
			public float _statusDamageShowTime;			// 各ステータス異常（ダメージ）を表示するカウント
			public float _statusActionDisableShowTime;	// 各ステータス異常（行動不能）を表示するカウント
			public float _statusUpShowTime;				// 各ステータス異常（強化）を表示するカウント
			public float _statusDownShowTime;			// 各ステータス異常（弱小）を表示するカウント
	
			public bool _actionDisable;					// 行動不可
			public uint _statusBit;						// なんらかの状態異常になっているか

			public List<GameObject> _StatusShowDamageIconList = new List<GameObject>();		// 状態異常（ダメージ系統）アイコンオブジェクト用リスト
			public List<GameObject> _StatusShowActionDisableIconList = new List<GameObject>();	// 状態異常（行動不能系統）アイコンオブジェクト用リスト
			public List<GameObject> _StatusShowUpIconList = new List<GameObject>();			// 状態異常（強化系統）アイコンオブジェクト用リスト
			public List<GameObject> _StatusShowDownIconList = new List<GameObject>();			// 状態異常（弱小系統）アイコンオブジェクト用リスト
			public Dictionary<string,int> _statusTurnCount = new Dictionary<string, int>();	// 状態異常の残りカウント
		};

		/// <summary>
		/// 状態異常のそれぞれの状態異常を表現
		/// </summary>
		public enum BATTLE_STATUS_ACTION_DISABLE
		{
			SWOON,					// 気絶
			PARALYZE,				// 麻痺
			
			/// <summary>
			/// Members take implicit values from 0, so this equals the number of ailments above it
			/// (2) and bounds the slot loop in SetHeroStatus. New ailments must go above it.
			/// </summary>
			BATTLE_STATUS_ACTION_DISABLE_TOTAL,	// 状態異常の総数（行動不能系統）
		}
		public enum BATTLE_STATUS_DAMAGE
		{
			POISON,							// 毒
			BURN,							// 火傷
			FREEZE,							// 凍結
			ELECTRIC_SHOCK,					// 感電
			
			/// <summary>
			/// Equals 4 and sets the length of the damage icon list.
			/// </summary>
			BATTLE_STATUS_DAMAGE_TOTAL,		// 状態異常の総数（ダメージ系統）
		};
		public enum BATTLE_STATUS_UP
		{
			ATTACK_UP,          			// 攻撃力上昇
			DEFENCE_UP,        				// 防御力上昇
			AGILITY_UP,         			// 素早さ上昇
			MAGIC_UP,           			// 魔法攻撃力上昇

			/// <summary>
			/// Equals 4 and sets the length of the up icon list.
			/// </summary>
			BATTLE_STATUS_UP_TOTAL			// 状態異常の総数（強化系統）
		};
		public enum BATTLE_STATUS_DOWN
		{
			ATTACK_DOWN,         			// 攻撃力低下
			DEFENCE_DOWN,       			// 防御力低下
			AGILITY_DOWN,        			// 素早さ低下
			MAGIC_DOWN,          			// 魔法攻撃力低下

			/// <summary>
			/// Equals 4 and sets the length of the down icon list. Adding a member after it would
			/// leave that ailment without a slot.
			/// </summary>
			BATTLE_STATUS_DOWN_TOTAL,		// 状態異常の総数（弱小系統）
		}
		
		/// <summary>
		/// バトル内で使用するコマンド 
		/// </summary>
		public enum BATTLE_SET_COMMAND
		{
			/// <summary>
			/// 無しコマンド
			/// </summary>
			NONE,

			/// <summary>
			/// 死ぬコマンド
			/// </summary>
			DEATH,				// 死ぬコマンド

			/// <summary>
			/// 通常攻撃コマンド
			/// </summary>
			ATTACK,				// 通常攻撃コマンド

			/// <summary>
			/// 必殺技コマンド
			/// </summary>
			SKILL,				// 必殺技コマンド

			/// <summary>
			/// 必殺技（副）コマンド
			/// </summary>
			SUB_SKILL,			// 必殺技（副）コマンド

			/// <summary>
			/// ガードコマンド
			/// </summary>
			GUARD,				// ガードコマンド

			/// <summary>
			/// 行動不可コマンド
			/// </summary>
			ACTION_DISABLE,		// 行動不可
		}
	};
}
