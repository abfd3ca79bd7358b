/*
 * Starts the game from the title screen. Off the TORVATRA sub-platform, a press held for a short
 * window and then released triggers it; on TORVATRA, a plain click does. Both paths play a random
 * title voice, store the current scene and 00_Tutorial as the before- and after-scenes, and
 * redirect to 99_Loading.
 */
using UnityEngine;

namespace ButtonManager
{
	/// <summary>
	/// スタートタッチ
	/// </summary>
	public class StartTouchScreen : SingletonMonoBehaviourFast<StartTouchScreen>
	{

		/// <summary>
		/// True while the screen is held; set only off the TORVATRA platform.
		/// </summary>
		private bool _pressFlag;
		/// <summary>
		/// Hold length, counted in FixedUpdate steps at 0.1 per step.
		/// </summary>
		private float _waitTime;

        void OnClick()
        {
            //DMMの場合はクリックで遷移する
            if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
            {
                if (Helper.TorvatraApiHelper.TorvatraMenuHandler())
                {
                    return;
                }

                // On TORVATRA a plain click starts the game, since OnPress never records holds there.
                this.PlayVoice();
                //共通遷移
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "00_Tutorial");
                SceneManager.NextSceneRedirect("99_Loading");
            }
        }

		void OnPress(bool pressFlag)
		{
            //DMMの場合はメニュー以外での遷移を行わない
            if (ApiData._subPlatformId != (int)BasicSetting.SubPlatform.TORVATRA)
            {
			    // A new press restarts the count from zero.
			    if (pressFlag)_waitTime = 0;
			    _pressFlag = pressFlag;
            }
		}

		void FixedUpdate()
		{
			if (_pressFlag)
			{
				// The count grows by 0.1 per fixed step, not by elapsed time, so the 0.3 to 1.2
				// window means roughly 3 to 12 fixed steps of holding.
				_waitTime += 0.1f;
			}
			else if(0.3f <= _waitTime && _waitTime <= 1.2f)
			{
                // Zeroing first stops the next step from redirecting again. A release after a
                // longer hold leaves the count above 1.2 and does nothing until the next press.
                _waitTime = 0;
                this.PlayVoice();
                //共通遷移
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "00_Tutorial");
                SceneManager.NextSceneRedirect("99_Loading");
			}	
		
		}

        private void PlayVoice()
        {
            // The integer Range excludes 100, giving 0 to 99: entries 1 and 2 get 25% each, entry
            // 3 gets 10%, and entry 0 gets the remaining 40%.
            int _randomValue = UnityEngine.Random.Range(0, 100);
            if (0 <= _randomValue && _randomValue < 25)
            {
                CriSoundManager.sePlayCue(SoundConstants.CRIADX2_TITLE_DW[1]);
            }
            else if (25 <= _randomValue && _randomValue < 50)
            {
                CriSoundManager.sePlayCue(SoundConstants.CRIADX2_TITLE_DW[2]);
            }
            else if (50 <= _randomValue && _randomValue < 60)
            {
                CriSoundManager.sePlayCue(SoundConstants.CRIADX2_TITLE_DW[3]);
            }
            else
            {
                CriSoundManager.sePlayCue(SoundConstants.CRIADX2_TITLE_DW[0]);
            }
        }
	}
}
