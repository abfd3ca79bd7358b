/*
 * Drives one character's experience display on the battle result screen. Init seeds the level
 * labels, the remaining-experience counter and the bar scale from the server's ExpInfo strings.
 * Update then animates them each frame: the counter counts down at once, while the bar waits until
 * another object sets _AnimationStart. The bar wraps once per level gained and stops only after
 * its wrap count matches loop_count. Each wrap plays a sound, once a character voice, and starts
 * the level-up movie. That movie object lives in the shared BattleResultAllView._LevelUpList at
 * slot _index.
 */
using UnityEngine;


public class BattleResultCharaExp : MonoBehaviour {

	[SerializeField]
	private UILabel _nextExp = null;
	/// <summary>
	/// Displayed remaining-experience value, counted down as a float so the per-frame decrement is
	/// not lost to rounding.
	/// </summary>
	private float _nextExpCount = 0f;
	/// <summary>
	/// Floor that the countdown stops at; 0 means the label is pinned to 0.
	/// </summary>
	private int _nextExpValue = 0;
	[SerializeField]
	private UILabel _level = null;
	[SerializeField]
	private UILabel _levelAfter = null;
	[SerializeField]
	private GameObject _exp = null;
	[SerializeField]
	private GameObject _Arrow = null;
	private Api.QuestDungeonEndEntity.ExpInfo _expInfo;
	/// <summary>
	/// Bar wraps done so far; compared with loop_count to decide when the bar may stop.
	/// </summary>
	private int loopCount = 0;
	private int levelCount = 0;
	public int _index = 0;
	public bool _AnimationComplete = false;

	/// <summary>
	/// Set on each level-up; cleared once the movie reports Playing.
	/// </summary>
	private bool _LevelUpMoviePlay = false;
	private bool _oneOnlyPlayVoice = true;
	public bool _AnimationStart = false;

	private float expCount = 0f;
	private float deltaExpCount = 0f;

	/// <summary>
	/// 初期化を行います
	/// </summary>
	public void	Init(string name, float rate,Api.QuestDungeonEndEntity.ExpInfo expinfo,int deltaExp) 
	{
        _oneOnlyPlayVoice = true;//キャラの声は一回のみ

		_AnimationComplete = false;
		_expInfo = expinfo;
		
		_levelAfter.text = "Lv." + expinfo.before_lv; 
		_level.text = "Lv." + expinfo.before_lv; 
		levelCount = int.Parse( expinfo.before_lv );
		deltaExpCount = int.Parse( expinfo.get_exp );
		_nextExp.text = "0"; 
		// Starting at next_exp plus the gained amount makes the countdown land on next_exp, e.g.
		// next_exp 50 and get_exp 30 give 80.
		_nextExpCount = float.Parse( expinfo.next_exp ) + deltaExpCount; 
		_nextExpValue = int.Parse( expinfo.next_exp );
		// A next_exp of 1 or less sets the floor to 1, except exactly 0, which the following check
		// turns back to 0.
		if( 1 >= (float.Parse( expinfo.next_exp )) )
		{
			_nextExpValue = 1;
		}
		if( ( float.Parse( expinfo.next_exp ) == 0 ) )
		{
			_nextExpValue = 0;
		}
		Debug.Log("before_exp = " + expinfo.before_exp); 
		Debug.Log("after_exp = " +  expinfo.after_exp); 
		Debug.Log("beforepercent = " +  expinfo.before_exp_percent); 
		Debug.Log("afterpercent = " +  expinfo.after_exp_percent); 
		Debug.Log("loop = " +  expinfo.loop_count);
		
		// Bar width is the x scale, so the percent fields are fractions from 0 to 1.
		_exp.transform.localScale = new Vector3( (float.Parse( expinfo.before_exp_percent)), 1f, 1f ); 

		expCount = float.Parse( expinfo.before_exp_percent);
	}

	void Update() 
	{
		//オブジェクトが閉じた時用
		if( ViewLogic.BattleResultAllView.Instance._ObjectClose)
		{
			// On close the movie object is handed to its player for destruction and the slot is
			// nulled so it is released only once.
			if( ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ] != null )
			{
				ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<CriManaPlayManager>().SetDestroyGameObject( ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ] );
				ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ] = null;
			}
		}
		else
		{
			//状態でムービー描画を切り替える
			if( _LevelUpMoviePlay )
			{
				// Checked before the Ready test, so the frame the movie starts playing clears the
				// flag and Play is not called again.
				if( ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ))
				{
					ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<MeshRenderer>().enabled = true; 
					_LevelUpMoviePlay = false;
				}
			}

			if( _LevelUpMoviePlay )
			{
				if( ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ))
				{
					ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<CriManaPlayManager>().Play(); 
				}
			}
			if( ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.PlayEnd ))
			{
				ViewLogic.BattleResultAllView.Instance._LevelUpList[ _index ].GetComponent<MeshRenderer>().enabled = false; 
			}
			//ネクスト経験値の増減を行う
			if( _nextExp.gameObject.activeSelf )
			{
				// Falls by get_exp every 3 seconds, e.g. 80 drops 10 per second to 50.
				_nextExpCount -= Time.deltaTime * ( deltaExpCount / 3f );

				// Clamps at the floor so the label never shows less than the floor.
				if( ( _nextExpValue ) > (int)(_nextExpCount) )
				{
					_nextExpCount = (_nextExpValue);
				}
				if( ( _nextExpValue ) == 0 )
				{
					_nextExpCount = 0;
				}
				_nextExp.text = ( (int) _nextExpCount ).ToString();
			}
			//経験値バーの増加を行う
			if( !_AnimationComplete )
			{
				if( _AnimationStart )
				{
					// Fills a full bar in about 1.67 seconds.
					expCount += Time.deltaTime * 0.6f;
					// The end test runs before the wrap test, so a bar that must wrap first keeps
					// rising. Example: before 0.8, after 0.3, loop_count 1: it reaches 1, wraps to
					// 0 with a level gain, then stops at 0.3.
					if( expCount >= float.Parse( _expInfo.after_exp_percent) && int.Parse( _expInfo.loop_count ) == loopCount )
					{
						expCount = float.Parse( _expInfo.after_exp_percent);
						_AnimationComplete = true;
						_exp.transform.localScale = new Vector3( expCount, 1f, 1f);
						return;
					}
					if( expCount >= 1f )
					{
						expCount = 0f;
						loopCount++;
						levelCount++;
						_levelAfter.text = "Lv." + levelCount.ToString(); 
						_levelAfter.gameObject.SetActive( true );
						_Arrow.SetActive( true );
                        // The voice plays on the first level gained only; the sound effect and
                        // movie below repeat for every wrap.
                        if( _oneOnlyPlayVoice)
                        {
                            _oneOnlyPlayVoice = false;
                            string	id = string.Empty;
                            if( _expInfo.chara_id == "1" )
                            {
                                id = "1100020";
                            }
                            else if ( _expInfo.chara_id == "2" )
                            {
                                id = "1100030";
                            }
                            else
                            {
                                // Characters other than ids 1 and 2 use their unit id as the voice
                                // id.
                                id = _expInfo.unit_id;
                            }
                            CriSoundEffectManager.unitVoicePlayCue( id, 14 );
                        }

						CriSoundEffectManager.sePlayCue(9602);
						_LevelUpMoviePlay = true;
					}

					_exp.transform.localScale = new Vector3( expCount, 1f, 1f);
					return;
				}
			}
		}
	}

}
