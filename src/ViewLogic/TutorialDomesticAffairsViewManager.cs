/*
 * Steps the home-screen tutorial through five panels, one shown at a time. Init jumps straight to
 * TutorialEnd when the saved flag is set; otherwise it hides the footer and shows only the first
 * panel. Each TurorialStep method plays the same sound cue and sets the state of every panel so
 * that exactly its own one is shown. Step 6 hides all of them and ends the tutorial. The flag is
 * written only in TutorialEnd, so a run left before step 6 starts over at the next Init.
 */
namespace ViewLogic
{
	using Extention;
	using UnityEngine;
	using AnimationOrTween;

	public class TutorialDomesticAffairsViewManager : SingletonMonoBehaviourFast<TutorialDomesticAffairsViewManager>
	{
		[SerializeField]
		private GameObject	_piggyBankPanel;
		[SerializeField]
		private GameObject	_styleMascotPanel;
		[SerializeField]
		private GameObject	_dissMascotPanel;
		[SerializeField]
		private GameObject	_addressPanel;
		[SerializeField]
		private GameObject	_dollHousePanel;

		public void Init()
		{
			if( IsTutorialCheck() )
			{
				//	チュートリアルフラグが完了フラグになっていたら
				//	チュートリアルは飛ばす
				TutorialEnd();
				return;
			}

			// The footer is hidden only on the tutorial path. TutorialEnd shows it again, so on
			// the skip path Show is called without an earlier Hide.
			SingletonMonoBehaviourFast<Helper.FooterLightRender>
				.Instance.Hide();

			//	ビューの設定
			if( _piggyBankPanel != null )
			{
				// A panel left unassigned in the inspector is null and is skipped, so each step
				// works with any subset of panels assigned.
				_piggyBankPanel.SetActive( true );
			}
			if( _styleMascotPanel != null )
			{
				_styleMascotPanel.SetActive( false );
			}
			if( _dissMascotPanel != null )
			{
				_dissMascotPanel.SetActive( false );
			}
			if( _addressPanel != null )
			{
				_addressPanel.SetActive( false );
			}
			if( _dollHousePanel != null )
			{
				_dollHousePanel.SetActive( false );
			}

		}

		public bool IsTutorialCheck()
		{
			bool ret = false;

			//セーブデータから、チュートリアルフラグを読み込む
			ret = TutorialPlayerPrefs.TutorialGetBool( "DOMESTICAFFAIRS_TUTORIAL_FLAG_KEY" );
			return ret;
		}

		/// <summary>
		/// The steps keep no record of order. Each one sets all five panels outright, so calling a
		/// step twice or out of order just shows its own panel.
		/// </summary>
		public void TurorialStep2()
		{
			//	SEを再生
			CriSoundManager.sePlayCue(9105);

			if( _piggyBankPanel != null )
			{
				_piggyBankPanel.SetActive( false );
			}
			if( _styleMascotPanel != null )
			{
				_styleMascotPanel.SetActive( true );
			}
			if( _dissMascotPanel != null )
			{
				_dissMascotPanel.SetActive( false );
			}
			if( _addressPanel != null )
			{
				_addressPanel.SetActive( false );
			}
			if( _dollHousePanel != null )
			{
				_dollHousePanel.SetActive( false );
			}
		}
		public void TurorialStep3()
		{
			//	SEを再生
			CriSoundManager.sePlayCue(9105);

			if( _piggyBankPanel != null )
			{
				_piggyBankPanel.SetActive( false);
			}
			if( _styleMascotPanel != null )
			{
				_styleMascotPanel.SetActive( false );
			}
			if( _dissMascotPanel != null )
			{
				_dissMascotPanel.SetActive( true);
			}
			if( _addressPanel != null )
			{
				_addressPanel.SetActive( false );
			}
			if( _dollHousePanel != null )
			{
				_dollHousePanel.SetActive( false );
			}
		}
		public void TurorialStep4()
		{
			//	SEを再生
			CriSoundManager.sePlayCue(9105);

			if( _piggyBankPanel != null )
			{
				_piggyBankPanel.SetActive( false);
			}
			if( _styleMascotPanel != null )
			{
				_styleMascotPanel.SetActive( false );
			}
			if( _dissMascotPanel != null )
			{
				_dissMascotPanel.SetActive( false);
			}
			if( _addressPanel != null )
			{
				_addressPanel.SetActive( true );
			}
			if( _dollHousePanel != null )
			{
				_dollHousePanel.SetActive( false );
			}
		}

		public void TurorialStep5() {
			//	SEを再生
			CriSoundManager.sePlayCue(9105);

			if( _piggyBankPanel != null )
			{
				_piggyBankPanel.SetActive( false);
			}
			if( _styleMascotPanel != null )
			{
				_styleMascotPanel.SetActive( false );
			}
			if( _dissMascotPanel != null )
			{
				_dissMascotPanel.SetActive( false);
			}
			if( _addressPanel != null )
			{
				_addressPanel.SetActive( false );
			}
			if( _dollHousePanel != null )
			{
				_dollHousePanel.SetActive( true );
			}
		}

		/// <summary>
		/// The last step leaves no panel visible before it ends the tutorial.
		/// </summary>
		public void TurorialStep6()
		{
			//	SEを再生
			CriSoundManager.sePlayCue(9105);

			if( _piggyBankPanel != null )
			{
				_piggyBankPanel.SetActive( false);
			}
			if( _styleMascotPanel != null )
			{
				_styleMascotPanel.SetActive( false );
			}
			if( _dissMascotPanel != null )
			{
				_dissMascotPanel.SetActive( false);
			}
			if( _addressPanel != null )
			{
				_addressPanel.SetActive( false );
			}
			if( _dollHousePanel != null )
			{
				_dollHousePanel.SetActive( false );
			}

			TutorialEnd();
		}


		/// <summary>
		/// This is private and is reached from the skip path in Init and from TurorialStep6. It
		/// saves the flag, brings the footer back and destroys this manager's GameObject.
		/// </summary>
		void TutorialEnd()
		{
			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialSetBool( "DOMESTICAFFAIRS_TUTORIAL_FLAG_KEY", true );

			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialFlush();

			SingletonMonoBehaviourFast<Helper.FooterLightRender>
				.Instance.Show();
			
			//マネージャー削除
			Destroy( gameObject );
		}
	}
}
