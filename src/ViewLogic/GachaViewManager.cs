/*
 * Sets up the gacha screen from the static UserGachaLocalData, which must already be filled before
 * the scene starts. When it is null, Start stores the current scene name under both queue keys and
 * redirects to the "99_Loading" scene. Otherwise Start prepares sound effects, handles a return
 * from the shop, starts the BGM, builds the header and common view, hides the loading animation
 * and starts GachaController 0.3 seconds later.
 */
using System.Collections;
using UnityEngine;
using ViewLogic;
using Extention;
using Helper;
using ButtonManager;
using Api;

using System.Collections.Generic;

namespace ViewLogic
{
		public class GachaViewManager : SingletonMonoBehaviourFast<GachaViewManager>
		{
				[SerializeField]
				private GameObject _loadingAnimation;
				[SerializeField]
				private GameObject _gachaCharacter;
				[SerializeField]
				private GachaButtonManager _gachaButtonManager;
				public static GachaEntity.GachaLoad UserGachaLocalData;
				public static string unitId;
				
				//ホームから戻ってきた時のフラグ
				public static bool _isShopStart = false;

				IEnumerator Start ()
				{
						SingletonMonoBehaviourFast<FooterLightRender>.Instance.Init ();

					
						//ローカルデータ取得できてない時はローディングに飛ばす
						if (UserGachaLocalData == null) {
								//次のシーン情報
								CommonPlayerPrefs.CommonSetString ("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
								CommonPlayerPrefs.CommonSetString ("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
								SceneManager.NextSceneRedirect ("99_Loading");
								yield break;
						}
						//ローカルデータ取得できてるならSE取得
						CriSoundEffectManager.createCriWareSetting (UserGachaLocalData.contents_list);
						
						// _isShopStart is read once and reset right after, so the character and
						// shop button open only on the first Start after the flag was set.
						if (_isShopStart) {
								_gachaCharacter.SetActive (true);
								_gachaButtonManager.OpenShopButton ();
						}	
						
						//フラグオフ
						_isShopStart = false;
						//BGM
						CriSoundManager.bgmPlayCue ("bgm_80001");
						
						
						//共通ヘッダー生成
						CommonHeader.Instance.CreateHeader (UserGachaLocalData.user_info, UserGachaLocalData.use_item);
						//ガチャコモン生成
						//レアガチャ情報取得
						GachaCommonView.Instance.Init (UserGachaLocalData);
						//ローディング消す
						_loadingAnimation.SetActive (false);
						//ガチャメインの開始を遅らせる(ロードにかぶらないように）
						StartCoroutine (WaitActionTimeHelper.deferredInvoke (0.3f, () => {
								GachaController.Instance.Init (UserGachaLocalData.recomend_info, UserGachaLocalData.contents_list);
						}));
						
						
						ContentDeleteHelper.ContentDelete (UserGachaLocalData.contents_delete_list);
						
						yield break;
				}
			
				/// <summary>
				/// Reads the stored "user_gacha" entry into UserGachaLocalData, yields once per
				/// frame while it is null, then yields the loaded value.
				/// </summary>
				IEnumerator GachaLoad ()
				{
						UserGachaLocalData = Extention.GachaPrefs.GachaLoad<GachaEntity.GachaLoad> ("user_gacha");
						//ロード
						while (UserGachaLocalData == null) {
								yield return (UserGachaLocalData != null);
						}
					
						yield return UserGachaLocalData;
				}
		}
}
