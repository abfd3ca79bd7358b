/*
 * Shows the raid boss's HP bar and HP label, this player's score and the participant count. The
 * bar and numbers move gradually toward new values instead of jumping. Init seeds both the target
 * and the displayed values from the raid start data, or disables the object outside raids.
 * ChangeParameter moves the targets and records the gap to cover. Update moves the displayed
 * values toward the targets each frame and hides the panel during the listed sequence states.
 */
using UnityEngine;
using ViewLogic;

namespace ViewLogic
{
/// <summary>レイド情報管理スクリプト</summary>
public class BattleRaidBossInfoManager : SingletonMonoBehaviourFast<BattleRaidBossInfoManager>
{
	/// <summary>レイド情報表示用</summary>
	[SerializeField]
	private GameObject _showActive;
	[SerializeField]
	private GameObject _hpbar;
	[SerializeField]
	private GameObject _hplabel;
	[SerializeField]
	private GameObject _userName;
	[SerializeField]
	private GameObject _pointLabel;
	[SerializeField]
	private GameObject _activeUser;

	//減衰処理用
	private float _hpNowRate;
	/// <summary>
	/// The values pair up as targets (_hpNowRate, _nowHp, _nowPoint) and displayed values
	/// (_hpDelayRate, _DelayChangeHP, _delayPoint). The AddDelta fields hold the gap measured at
	/// the last ChangeParameter, and that gap sets the per-second speed.
	/// </summary>
	private float _hpDelayRate;
	private float _hpAddDeltaRate;
	private int _nowHp;
	private int _DelayChangeHP;
	private int _nowHpAddDelta;
	private int _nowPoint;
	private int _delayPoint;
	private int _pointAddDelta;
	
	/// <summary>初期化処理</summary>
	public void Init()
	{
		if(BattleView._fromRaid)
		{
			//レイド情報のセット
			_userName.GetComponent<UILabel>().text = Api.RaidBossStartApplication._localData.user_info[0].user_name;
			_hplabel.GetComponent<UILabel>().text = Api.RaidBossStartApplication._localData.raid_info.monster_hp + " / " 
				+ Api.RaidBossStartApplication._localData.raid_info.monster_max_hp;
			_hpNowRate = float.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_hp) 
			/ float.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_max_hp);
			// Target and displayed rate start out equal, so Update leaves the bar alone until
			// damage arrives.
			_hpDelayRate = float.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_hp) 
				/ float.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_max_hp);
			_hpbar.GetComponent<UITexture>().material.SetFloat("_rate",_hpDelayRate);
			_nowHp = int.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_hp);
			_DelayChangeHP = int.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_hp);
			_nowPoint = 0;
			_delayPoint = 0;
			_pointLabel.GetComponent<UILabel>().text = "0";
			_activeUser.GetComponent<UILabel>().text = Api.RaidBossStartApplication._localData.raid_info.join_count + "人";
		}
		else
		{
			// Unity does not call Update on an inactive object, so none of the animation runs
			// outside raids.
			gameObject.SetActive(false);
		}
	}
	
	public void SetActiveUser(string usernum)
	{
		_activeUser.GetComponent<UILabel>().text = usernum + "人";
	}

	public void ChangeParameter(int damage,bool isfriend)
	{
		_nowHp -= damage;
		// The gap is measured from the currently displayed HP. Example: 1000 shown, 300 damage
		// gives a delta of -300.
		_nowHpAddDelta = _nowHp - _DelayChangeHP;
		_hpNowRate = _nowHp / float.Parse(Api.RaidBossStartApplication._localData.raid_info.monster_max_hp);
		_hpAddDeltaRate = _hpNowRate - _hpDelayRate;
		if(!isfriend)
		{
			// Damage with isfriend set lowers the boss HP but adds nothing to this player's score.
			_nowPoint += damage;
			_pointAddDelta = _nowPoint - _delayPoint;
		}
	}
	/// <summary>スコア演出無し</summary>
	public void InstantlyScoreTransition()
	{
		Debug.Log("Label Score : " + _nowPoint);
		// The score jumps straight to its target. Once the two values are equal, Update clears
		// _pointAddDelta.
		_delayPoint = _nowPoint;
		_pointLabel.GetComponent<UILabel>().text = _nowPoint.ToString();
	}

	/// <summary>スコア、HPバー、HPラベルの減衰処理</summary>
	private void Update() 
	{
		if(BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.OPEN_SCENE
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_WIN
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_LOSE
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW
		   || BattleSequenceControl.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_LIMIT_BREAK_SKILL_TAPACTION)
		{
			_showActive.SetActive(false);
		}
		else
		{
			_showActive.SetActive(true);
		}
		if(_hpNowRate != _hpDelayRate)
		{
			// The bar moves by a tenth of the recorded gap per second. Example: a gap of -0.5
			// moves -0.05 per second, and after about 8 seconds the remaining 0.1 snaps into
			// place.
			float sa = _hpNowRate - _hpDelayRate;
			float abs_sa = Mathf.Abs(sa);
			if(abs_sa < 0.1f)
			{
				_hpDelayRate = _hpNowRate;
			}
			else
			{
				_hpDelayRate += _hpAddDeltaRate * Time.deltaTime * 0.1f;
				if(_hpDelayRate < 0.0f)
				{
					_hpNowRate = 0.0f;
					_hpDelayRate = 0.0f;
				}
			}
			_hpbar.GetComponent<UITexture>().material.SetFloat("_rate",_hpDelayRate);
		}
		if(_nowHp != _DelayChangeHP)
		{
			int sa = _DelayChangeHP - _nowHp;
			// A gap of 1 or less, or the shown value already below the target, snaps to the
			// target. Each frame moves the shown value by at least 1.
			if(sa <= 1)
			{
				_DelayChangeHP = _nowHp;
			}
			else
			{
				// The cast truncates toward zero, and Min forces a step of at least -1. Example: a
				// delta of -300 at deltaTime 0.02 gives -6 per frame. Clamping at 0 also zeroes
				// the target HP.
				_DelayChangeHP += Mathf.Min((int)(_nowHpAddDelta * Time.deltaTime), -1);
				if(_DelayChangeHP < 0)
				{
					_DelayChangeHP = 0;
					_nowHp = 0;
				}
			}
			_hplabel.GetComponent<UILabel>().text = _DelayChangeHP.ToString() + " / " 
				+ Api.RaidBossStartApplication._localData.raid_info.monster_max_hp;
		}
		if(_nowPoint != _delayPoint)
		{
			int sa = _nowPoint - _delayPoint;
			if(sa <= 1)
			{
				_delayPoint = _nowPoint;
			}
			else
			{
				// Example: a delta of 500 at deltaTime 0.016 adds 8 per frame. If the step
				// overshoots, the label shows the target. On the next frame the gap is negative
				// and the displayed value snaps back.
				_delayPoint += Mathf.Max((int)(_pointAddDelta * Time.deltaTime), 1);
			}
			if(_delayPoint <= _nowPoint)
			{
				_pointLabel.GetComponent<UILabel>().text = _delayPoint.ToString();
			}
			else
			{
				_pointLabel.GetComponent<UILabel>().text = _nowPoint.ToString();
			}
		}
		else
		{
			// Clearing the delta once the score catches up means a later ChangeParameter measures
			// its speed only from the new gap.
			_pointAddDelta = 0;
		}
	}
}

}
