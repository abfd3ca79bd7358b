/*
 * Fills one comment panel's labels with the poster's name, the comment text and the post date,
 * copied as given.
 */
using UnityEngine;

namespace ViewLogic
{
	///
	/// ディス/認めるコメントクラス
	///
	public class RaidDissCommentPanel : MonoBehaviour
	{
		#pragma warning disable 169
		// Logic
		// --------------------------------------------------
		[SerializeField] GameObject _userName;
		[SerializeField] GameObject _message;
		[SerializeField] GameObject _date;


		#pragma warning restore 169

		public void Init(Api.RaidBossBattleEntity.CommentList comment)
		{
			_userName.GetComponent<UILabel>().text = comment.user_name;
			_message.GetComponent<UILabel>().text = comment.comment;
			_date.GetComponent<UILabel>().text = comment.post_date;
		}
	}
}
