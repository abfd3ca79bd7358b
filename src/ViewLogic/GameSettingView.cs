/*
 * Loads, shows and saves the BGM volume, SE volume and graphics quality sliders. Init reads the
 * three values stored through CommonPlayerPrefs, falls back to defaults and puts them on the
 * sliders. VolumeAdjustSet stores the raw slider values and applies the volumes, scaled by
 * _maxVolume, to the sound managers. It also maps the quality slider's quarter steps to quality
 * levels 1 to 5. UpdateQualitySetting snaps the quality slider to those steps so that the exact
 * comparisons in VolumeAdjustSet match.
 */
using UnityEngine;
using Extention;

namespace ViewLogic
{
	public class GameSettingView : SingletonMonoBehaviourFast<GameSettingView>
	{
		// 音声の最大値の定数
		static float _maxVolume = 1.2f;
	
		// シングルトンクラスなのでインスペクターで設定したい情報はココに書く
		[SerializeField] private UISlider _bgmVolume;
		[SerializeField] private UISlider _seVolume;
		[SerializeField] private UISlider _qualityValue;
		
		/// <summary>
		/// Filled by Init and then copied onto the sliders.
		/// </summary>
		private float selfBgmVolume = 1f;
		private float selfSeVolume = 1f;
		private float selfQualityValue = 1f;

		void Update()
		{
		}
		
		// 初期化
		public void Init()
		{
			// データの読み込み
			string bgmVolue = CommonPlayerPrefs.CommonGetString("BGM_VOLUME_KEY");
			string seVolume = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
			string qualityValue = CommonPlayerPrefs.CommonGetString("QUALITY_VALUE_KEY");
			
			// 格納場所
			if(bgmVolue != null)
			{
				// float.Parse throws on a stored string that is not a number.
				selfBgmVolume = float.Parse(bgmVolue);
			}else{
				// With no saved value, volume starts at 0.85, which VolumeAdjustSet later sends on
				// as 0.85 × 1.2 = 1.02.
				selfBgmVolume = 0.85f;
			}
			
			if(seVolume != null)
			{
				selfSeVolume = float.Parse(seVolume);
			}else{
				selfSeVolume = 0.85f;
			}
			
			if(qualityValue != null)
			{
				selfQualityValue = float.Parse(qualityValue);
			}else{
				
				// Without a saved value, the current quality level becomes a slider position:
				// level 1 gives 0 and each level adds 0.25, up to 1.0 at level 5. Any other level
				// keeps the field's existing value, which is 1 the first time.
				int qualityNum = QualitySettings.GetQualityLevel();
				
				if(qualityNum == 1)
				{
					selfQualityValue = 0f;
				}
				else if(qualityNum == 2)
				{
					selfQualityValue = 0.25f;
				}
				else if(qualityNum == 3)
				{
					selfQualityValue = 0.5f;
				}
				else if(qualityNum == 4)
				{
					selfQualityValue = 0.75f;
				}
				else if(qualityNum == 5)
				{
					selfQualityValue = 1.0f;
				}
			}

			// スライダーに反映
			if( _bgmVolume != null )
			{
				_bgmVolume.value = selfBgmVolume;
			}
			
			if( _seVolume != null )
			{
				_seVolume.value = selfSeVolume;
			}
			
			if( _qualityValue != null )
			{
				_qualityValue.value = selfQualityValue;
			}
		}
		
		// 音量のセット
		public void VolumeAdjustSet()
		{
			if( _bgmVolume != null )
			{
				// データセット
				CommonPlayerPrefs.CommonSetString("BGM_VOLUME_KEY", _bgmVolume.value.ToString());
				
				// refflect
				CriSoundManager.bgmVolume = ( _bgmVolume.value * _maxVolume).ToString();
			}
			
			if( _seVolume != null )
			{
				// データセット
				CommonPlayerPrefs.CommonSetString("SE_VOLUME_KEY", _seVolume.value.ToString());
				
				// refflect
				CriSoundManager.seVolume = ( _seVolume.value * _maxVolume).ToString();
				CriSoundEffectManager.seVolume = ( _seVolume.value * _maxVolume).ToString();
			}
			
			if( _qualityValue != null )
			{
				// These are exact float matches only; a position that is not one of the five steps
				// changes no level but is still saved.
				if(_qualityValue.value == 0f)
				{
					QualitySettings.SetQualityLevel(1, true);
				}
				else if(_qualityValue.value == 0.25f)
				{
					QualitySettings.SetQualityLevel(2, true);					
				}
				else if(_qualityValue.value == 0.50f)
				{
					QualitySettings.SetQualityLevel(3, true);					
				}
				else if(_qualityValue.value == 0.75f)
				{
					QualitySettings.SetQualityLevel(4, true);					
				}
				else if(_qualityValue.value == 1.0f)
				{
					QualitySettings.SetQualityLevel(5, true);					
				}
				
				// データセット
				CommonPlayerPrefs.CommonSetString("QUALITY_VALUE_KEY", _qualityValue.value.ToString());
				
				int qualityLevel = QualitySettings.GetQualityLevel();
				
				Debug.Log("QualitySettings : " + qualityLevel);
			}
			
			// データの書き込みを行う
			CommonPlayerPrefs.CommonFlush();
		}
		
		// BGM到着を合わせるように常時起動
		public void UpdateBgmVolume()
		{
			// Reassigns the scaled BGM volume whenever the sound manager's stored string differs
			// from the slider value's text.
			if( _bgmVolume != null )
			{
				// 音楽の情報が違うとき
				if(CriSoundManager.bgmVolume != _bgmVolume.value.ToString())
				{
					CriSoundManager.bgmVolume = ( _bgmVolume.value * _maxVolume).ToString();
				}
			}
		}
		
		// シェーダーの画質に対して決められた数値以外にしないようにする
		public void UpdateQualitySetting()
		{
			if( _qualityValue != null )
			{
				// Snaps to the nearest quarter, so 0.3 becomes 0.25 and 0.7 becomes 0.75. At
				// exactly 0.375 or 0.625 the earlier, lower branch wins, and values outside 0 to 1
				// are left as they are.
				if( 0f <= _qualityValue.value && _qualityValue.value < 0.125f)
				{
					_qualityValue.value = 0f;
				}
				else if(0.125f <= _qualityValue.value && _qualityValue.value <= 0.375f)
				{
					_qualityValue.value = 0.25f;
				}
				else if(0.375f <= _qualityValue.value && _qualityValue.value <= 0.625f)
				{
					_qualityValue.value = 0.50f;
				}
				else if(0.625f < _qualityValue.value && _qualityValue.value <= 0.875f)
				{
					_qualityValue.value = 0.75f;
				}
				else if(0.875f < _qualityValue.value && _qualityValue.value <= 1.0f)
				{
					_qualityValue.value = 1.0f;
				}
			}
		}
	}
}
