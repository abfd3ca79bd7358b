/*
 * Fills the friend invite screen and opens sharing targets for the invite text. Init sets a banner
 * texture, enables the icon grid and copies the invite count and code from the first user_info
 * entry of the passed quest data. Each button handler reads invite_title or invite_body from
 * MainQuestViewManager.UserQuestLocalData at call time. It passes them to a mailto URL, a message
 * URL or SocialConnector.Share.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using Api;

namespace ViewLogic
{
	public class FriendInviteView : SingletonMonoBehaviourFast<FriendInviteView>
	{
		// シングルトンクラスなのでインスペクターで設定したい情報はココに書く
		// モデル固有
		[SerializeField] private UILabel _selfInviteCode;
		
		[SerializeField] private UIInput _selfInviteCodeForInput;
		
		[SerializeField] private UITexture _bannerTexure;
		
		[SerializeField] private UILabel _inviteCount;

		[SerializeField] private UIGrid _iconGrid;

		[SerializeField] private GameObject _mailIcon;
		[SerializeField] private GameObject _twitterIcon;
		[SerializeField] private GameObject _fbIcon;
		[SerializeField] private GameObject _lineIcon;
		
		private bool	isTwitterAuth;
		private bool	isFaceBookAuth;
		
		public void Init(QuestInfoEntity.UserQuest uQuest)
		{
			// Bunnerの差し込み
			if(_bannerTexure != null)
			{
				List<Api.ContentsEntity.Contents> contentsList =	MainQuestViewManager.UserQuestLocalData.contents_list;
				int  tarJsonContentsId = 321;
				// The banner is looked up under the key FriendInvite and contents id 321; a null
				// texture leaves the banner as it was.
				Texture2D	bnrTex = Helper.ContentsHandler.UnitTextueMaterial("FriendInvite",tarJsonContentsId.ToString (),contentsList,0,0,0, string.Empty);
				if(bnrTex != null)
				{
					_bannerTexure.mainTexture = bnrTex;
				}
			}
			
			// 動的ボタンを表示
			if(_iconGrid != null)
			{
				_iconGrid.enabled = true;
			}
			
			// 招待数,招待コードの差し込む
			if(uQuest.user_info != null && _selfInviteCode != null && _inviteCount)
			{
				_inviteCount.text = uQuest.user_info[0].invite_count;
				_selfInviteCode.text = uQuest.user_info[0].invite_code;
				_selfInviteCodeForInput.value = uQuest.user_info[0].invite_code;
			}
			else
			{
				Debug.LogError("足りてないデータがあるよ！");
			}
		}

		public void MailerOpenButton()
		{	
			string toAddress = string.Empty;
			
			string subject = WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_title).Replace("+", "%20");
			string body = WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_body).Replace("+", "%20");
			
			// The recipient is left empty so that the user fills it in inside the mail client.
			Application.OpenURL ("mailto:" + toAddress +
			                     "?subject=" + subject +
			                     "&body=" + body);
		}

		public void LineOpenButton()
		{
			// Only the body is sent, escaped as UTF-8.
			Application.OpenURL ("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_body, Encoding.UTF8));
		}

		public void TwitterOpenButton()
		{
			// Title and body are URL-escaped, then passed to SocialConnector.Share with a null
			// third argument.
			string title = WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_title);
			string comment = WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_body);

			SocialConnector.Share(
				title,
				comment,
				null);
		}
		
		/// <summary>
		/// Sends exactly what TwitterOpenButton sends.
		/// </summary>
		public void FacebookOpenButton()
		{
			string title = WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_title);
			string comment = WWW.EscapeURL(MainQuestViewManager.UserQuestLocalData.invite_body);

			SocialConnector.Share(
				title,
				comment,
				null);			
		}
	}
}
