/*
 * Starts the friend screen as a Unity coroutine. If the static UserFriendLocalData is still null,
 * it saves the current scene name under two keys and redirects to "99_Loading". Otherwise it
 * starts the BGM cue, calls FollowInit, builds the common header from user_info and use_item, and
 * hides the loading animation. FriendSortAlgorithm reads and repaginates this same static data.
 */
using System.Collections;
using UnityEngine;

namespace ViewLogic
{

	public class UserFriendViewManager : SingletonMonoBehaviourFast<UserFriendViewManager>
	{
		/// <summary>
		/// Shared across scenes. If it is null when Start runs, the scene redirects instead of
		/// building.
		/// </summary>
		public static Api.UserFriendEntity.UserFriend UserFriendLocalData;

		[SerializeField]
		private GameObject _loadingAnimation;
		[SerializeField]
		private GameObject _CharacterDetail;

		public GameObject GetCharacterDetailGameObject()
		{
			return this._CharacterDetail;
		}

		private IEnumerator Start()
		{

			//ローカルデータがnullならばタイトルに遷移して出なおしてもらう
			if ( UserFriendLocalData == null ) {
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
				SceneManager.NextSceneRedirect("99_Loading");
				yield break;
			}

			CriSoundManager.bgmPlayCue ("bgm_30001");

			//ローカルデーターを読み込む
			ButtonManager.FriendButtonManager.Instance.FollowInit();

			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(UserFriendLocalData.user_info, UserFriendLocalData.use_item);
			this._loadingAnimation.SetActive(false);
				
			yield break;
		}

		private IEnumerator UserFriendLoad()
		{
			// Reads the data stored under the "user_friend" key.
			UserFriendLocalData = Extention.UserFriendPlayerPrefs.UserFriendLoad<Api.UserFriendEntity.UserFriend>("user_friend");
			while( UserFriendLocalData == null) {
				yield return (UserFriendLocalData == null == false);
			}

			yield return UserFriendLocalData;
		}
	}
}
