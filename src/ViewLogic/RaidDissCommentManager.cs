/*
 * Shows the raid battle's comment list as panels that slide in under a grid, using one prefab for
 * the local player's comments and another for everyone else's. Init clears the previous panels,
 * builds one per comment and hands each its data, while TweenPositionMove staggers their entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
	public class RaidDissCommentManager : SingletonMonoBehaviourFast<RaidDissCommentManager>
	{
		#pragma warning disable 169
		// Logic
		// --------------------------------------------------
		[SerializeField] GameObject _uiGrid;

		/// <summary>
		/// Panels from the last Init, destroyed at the start of the next.
		/// </summary>
		List<GameObject> _panelList = new List<GameObject>();

		#pragma warning restore 169

		///
		/// ディス/認めるコメント投稿
		///
		public void Init()
		{
			foreach (GameObject panel in _panelList) {
				Destroy(panel);
			}
			_panelList.Clear();

			for (int i = 0; i < Api.RaidBossBattleApplication._localData.comment_list.Count; i++) {
				// A comment is the local player's when its user_id equals LoadingManager._userId.
				if ((Api.RaidBossBattleApplication._localData.comment_list[i].user_id) == LoadingManager._userId) {
					// ローカルプレイヤーのコメント
					GameObject _myComment = Instantiate(Resources.Load("Prefab/UseBasePrefab/DissMyMessagePanel")) as GameObject;
					
					_myComment.transform.parent = _uiGrid.transform;
					_myComment.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					
					// Each row waits 0.2 s longer than the one above and sits 50 units lower: the
					// third comment (i 2) waits 0.4 s at y -220. Own comments start from x 3000,
					// others from -3000.
					TweenPositionMove(_myComment, 0.2f* i, -50.0f*i-120.0f, 3000.0f);

					_myComment.GetComponent<RaidDissCommentPanel>().Init(Api.RaidBossBattleApplication._localData.comment_list[i]);
					
					_panelList.Add(_myComment);
					
				} else {
					// 他プレイヤーのコメント
					GameObject _otherComment = Instantiate(Resources.Load("Prefab/UseBasePrefab/DissOtherMessagePanel")) as GameObject;
					
					_otherComment.transform.parent = _uiGrid.transform;
					_otherComment.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					
					TweenPositionMove(_otherComment, 0.2f* i, -50.0f*i-120.0f, -3000.0f);

					_otherComment.GetComponent<RaidDissCommentPanel>().Init(Api.RaidBossBattleApplication._localData.comment_list[i]);
					
					_panelList.Add(_otherComment);
				}
			}

			_uiGrid.transform.parent.gameObject.GetComponent<SpringPanel>().enabled = true;
		}

		/// <summary>
		/// Tweens the position move.
		/// </summary>
		/// <param name="targetG">Target GameObject.</param>
		/// <param name="delayTime">Delay time.</param>
		/// <param name="posy">Posy.</param>
		/// <param name="posx">Direction X</param>
		private void TweenPositionMove(GameObject targetG, float delayTime, float posy, float posx)
		{
			TweenPosition _myTween = targetG.GetComponent<TweenPosition>();

			// Panels without a TweenPosition keep the position their parent gave them.
			if(_myTween == null) return;

			_myTween.from		= new Vector3(posx, posy, 0.0f);
			_myTween.to			= new Vector3(0.0f, posy, 0.0f);
			_myTween.value		= new Vector3(1500.0f, posy, 0.0f);
			_myTween.delay		= delayTime;

			// Starts a 0.5 s tween ending at x 0 on the row's own y.
			TweenPosition.Begin(targetG, 0.5f, new Vector3(0.0f, posy, 0.0f));
		}
	}
}
