/*
 * Runs the start and the end of the battle tutorial. Init hides the battle UI and backs up the
 * background camera position. It then takes one of three paths: it removes this manager for a raid
 * or auto battle, it skips through TutorialEnd when the saved flag is set, or it starts the
 * tutorial by saving the flag and opening the command animation. StartPossesionDescription and
 * StartLimitBreakDescription then swap the active tutorial panel one stage at a time.
 * TutorialEndAndResetObject puts the borrowed battle managers back under BattleView and
 * initializes them again.
 */
namespace ViewLogic
{
	using Extention;
	using UnityEngine;
	using AnimationOrTween;

	public class TutorialBattleViewManager : SingletonMonoBehaviourFast<TutorialBattleViewManager>
	{
		[SerializeField]
		private GameObject			_battleCommandTutorialManagerObject;
		[SerializeField]
		private GameObject			_battlePossesionManager;
		[SerializeField]
		private GameObject			_battleLimitBreakManager;
		[SerializeField]
		private GameObject			_feeder;
		[SerializeField]
		private GameObject			_camera;

		/// <summary>
		/// Returns true when no tutorial will run, because this object is being destroyed, and
		/// false when the tutorial has started. Every path first applies the UI hiding, sequence
		/// state and camera backup above.
		/// </summary>
		public bool Init()
		{
			//	UI初期オフ
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
			// This is set before any branch, so the sequence state holds even when the tutorial is
			// skipped or this manager is destroyed.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW;

			//	チュートリアル用シーン時のカメラ座標をバックアップしておく
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._bgCameraBackupPosition =
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBGCamera().transform.localPosition;


			// The backup above has already been taken when this early exit runs.
			if( BattleView._fromRaid || SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle )
			{
				//	RAID、自動周回戦闘は何もしない
				Destroy( gameObject );
				return true;
			}

			if( IsTutorialCheck() )
			{
				//	チュートリアルフラグが完了フラグになっていたら
				//	チュートリアルは飛ばす
				TutorialEnd();
				return true;
			}

			// The feeder is destroyed only on the path where the tutorial actually runs.
			Destroy	( _feeder );


			// The completion flag is saved as soon as the tutorial starts. A later Init therefore
			// finds it set and skips, even if this run never reaches TutorialEnd.
			TutorialPlayerPrefs.TutorialSetBool( "BATTLE_TUTORIAL_FLAG_KEY", true );

			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialFlush();
			
			_camera.SetActive(true);

			SingletonMonoBehaviourFast<BattleView>.Instance._nowTutorial = true;
			// Opens the first stage, which is the command explanation; the possession and
			// limit-break stages follow through the Start methods below.
			_battleCommandTutorialManagerObject.GetComponent<Animator>().Play("BattleTutorialCommandOpen");

			return false;
		}

		public bool IsTutorialCheck()
		{
			bool ret = false;

			//セーブデータから、チュートリアルフラグを読み込む
			ret = TutorialPlayerPrefs.TutorialGetBool( "BATTLE_TUTORIAL_FLAG_KEY" );
			return ret;
		}

		public void TutorialEnd()
		{
			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialSetBool( "BATTLE_TUTORIAL_FLAG_KEY", true );

			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialFlush();
			
			//マネージャー削除
			Destroy( gameObject );
			// Unity defers Destroy to the end of the frame, so this line still runs after the call
			// above.
			SingletonMonoBehaviourFast<BattleView>.Instance._nowTutorial = false;
		}

		/// <summary>
		/// Every manager is reparented before InitializeManagers runs, so that call sees them under
		/// BattleView again.
		/// </summary>
		public void TutorialEndAndResetObject()
		{
			//	親子付けをし直す
			//	チュートリアルでインスタンス化される場所がBattleViewの下から、それぞれ変更してあるため。
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.transform.parent					= SingletonMonoBehaviourFast<BattleView>.Instance.transform;
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.transform.parent		= SingletonMonoBehaviourFast<BattleView>.Instance.transform;
			SingletonMonoBehaviourFast<BattleLimitBreakManager>.Instance.transform.parent				= SingletonMonoBehaviourFast<BattleView>.Instance.transform;
			SingletonMonoBehaviourFast<BattleCharaPossessionSwapSpriteManager>.Instance.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;

			//	BattleCharacterCommandManagerは、チュートリアルで使うためインスタンス化されてはいない。
			//	しかし勝利で終了しても処理が続くため、Viewが生成されインスタンス化を行うと起きるエラーを防止するため手動で設定をしておく
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
			//	バトルカメラのDepthを上げておく
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = -1.0f;

			BattleView						 battleView = SingletonMonoBehaviourFast<BattleView>.Instance;
			//	各マネージャーを再度設定
			battleView.InitializeManagers();
		}

		//	新UI関連
		public void StartPossesionDescription()
		{
			// The stages run command, then possession, then limit break. Each call hides the
			// previous panel, shows its own panel and starts that stage's animation manager
			// singleton, so the calls are meant to come in this order.
			_battleCommandTutorialManagerObject.SetActive(false);
			_battlePossesionManager.SetActive(true);
			SingletonMonoBehaviourFast<TutorialBattlePossesionAnimationManager>.Instance.Init();
		}

		public void StartLimitBreakDescription()
		{
			_battlePossesionManager.SetActive(false);
			_battleLimitBreakManager.SetActive(true);
			SingletonMonoBehaviourFast<TutorialBattleLimitBreakAnimationManager>.Instance.Init();
		}

		void Update()
		{
		}
	}
}
