/*
 * Fills one row of a follow/friend list from a server item: level, rank, name and last-login
 * labels, the follow and follower arrows, the follow button's colour and label, the rarity stars
 * and the leader character texture. InitFriend and InitSearch do nearly the same steps. They
 * differ in where the content list comes from, how the download engine is found, and when the
 * out-label is shown. Both read only unit_info[0], so an item with an empty unit_info list throws.
 * The user id kept by either Init is what GetUserID returns later.
 */
namespace ButtonManager
{
	using UnityEngine;

	using ViewLogic;
	using Extention;
	using System.Collections.Generic;
	using static Api.ContentsEntity;

	public class FollowPanelSelect : MonoBehaviour {

		[SerializeField] UILabel 	_levelLabel;
		[SerializeField] UILabel 	_rankLabel;
		[SerializeField] UILabel 	_userNameLabel;
		[SerializeField] UITexture 	_leaderCaracter;
		[SerializeField]List<GameObject> _rarityList;
		[SerializeField] GameObject _follwArrow;						//フレンド、フォロー済み
		[SerializeField] GameObject _follwerArrow;						//フォロワー
		[SerializeField] GameObject _followButton;
		[SerializeField] GameObject _followButtonLabel;
		[SerializeField] GameObject _followerOutButtonLabel;
		[SerializeField] UISprite	_attributeStyle;
		[SerializeField] UILabel	_loginDate;
	
		/// <summary>
		/// Null until InitFriend or InitSearch has run.
		/// </summary>
		private string _userID;

		public string GetUserID()
		{
			return _userID;
		}
		
		public void InitFriend( Api.UserFriendEntity.ItemList item , bool follow , bool follwer)
		{
			_userID = item.user_id;
			_levelLabel.GetComponent<UILabel>().text	= "P.Lv" + item.lv;
			_rankLabel.GetComponent<UILabel>().text		= "Lv." + item.unit_info[0].unit_lv;
			_userNameLabel.GetComponent<UILabel>().text	= item.name;
			_loginDate.GetComponent<UILabel>().text = "最終ログイン " + item.login_date;

			// The arrows start from the caller's flags; the friend_status branches below can only
			// turn them on, never off.
			_follwArrow.SetActive(follow);
			_follwerArrow.SetActive(follwer);

			if(_attributeStyle != null)
			{
				string attributeStyle = "Elements_"+item.unit_info[0].style_type_id + "_" + item.unit_info[0].attribute_id;
				_attributeStyle.spriteName = attributeStyle;
			}
			
			// Green is the default; statuses 1 and 3 switch it to red with the label "解除", and any
			// other status keeps green.
			_followButton.GetComponent<UISprite>().spriteName = "OkButton_g";

			// friend_status is parsed with int.Parse in each branch, so a non-numeric value throws
			// FormatException; status 3 only takes effect when both arrows are assigned.
			if(int.Parse(item.friend_status) == 3)
			{
				if(_follwArrow != null && _follwerArrow != null)
				{
					_follwArrow.SetActive(true);
					_follwerArrow.SetActive(true);
					_followButtonLabel.GetComponent<UILabel>().text = "解除";
					_followButton.GetComponent<UISprite>().spriteName = "OkButton_r";
					_follwerArrow.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
				}
			}else if(int.Parse(item.friend_status) == 1)
			{	
				if(_follwArrow != null)
				{
					_follwArrow.SetActive(true);
				}
				_followButtonLabel.GetComponent<UILabel>().text = "解除";
				_followButton.GetComponent<UISprite>().spriteName = "OkButton_r";
			}else if(int.Parse(item.friend_status) == 2)
			{
				if(_follwerArrow != null)
				{
					_follwerArrow.SetActive(true);
				}
				_follwerArrow.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Both;
			}

			// The out-label is shown only when WindowState is 4 and login_date_id is "8"; in every
			// other case it is hidden.
			if(FriendFollowControlButton.WindowState == 4)
			{
				if(item.login_date_id == "8")
				{
					_followerOutButtonLabel.SetActive(true);
				}else{
					_followerOutButtonLabel.SetActive(false);
				}
			}else{

				_followerOutButtonLabel.SetActive(false);

			}

			this.RarityInit(item);

			// The content list comes from UserFriendViewManager, and the engine is found by the
			// "ContentDownloadEngine" tag before the leader texture is queued.
			List<Contents> contentData = UserFriendViewManager.UserFriendLocalData.contents_list;
			int url_id = 371;
			GameObject.FindGameObjectWithTag ("ContentDownloadEngine").GetComponent <Helper.ContentDownloadEngine>().TexureLoadSet(item.unit_info[0].image_id, url_id, contentData, _leaderCaracter.gameObject);
		
		}

		/// <summary>
		/// Unlike InitFriend, arrows are switched only by friend_status here, the content list is
		/// FriendButtonManager.UserSearchLocalData, the engine is the singleton, and the out-label
		/// is always hidden when assigned.
		/// </summary>
		public void InitSearch( Api.UserFriendEntity.ItemList item , bool follow , bool follwer )
		{
			_userID = item.user_id;
			_levelLabel.GetComponent<UILabel>().text	= "P.Lv" + item.lv;
			_rankLabel.GetComponent<UILabel>().text		= "Lv." + item.unit_info[0].unit_lv;
			_userNameLabel.GetComponent<UILabel>().text	= item.name;
			_loginDate.GetComponent<UILabel>().text = "最終ログイン " + item.login_date;
		
			_followButton.GetComponent<UISprite>().spriteName = "OkButton_g";

			if(int.Parse(item.friend_status) == 3)
			{
				if(_follwArrow != null && _follwerArrow != null)
				{
					_follwArrow.SetActive(true);
					_follwerArrow.SetActive(true);
					_follwerArrow.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
					_followButtonLabel.GetComponent<UILabel>().text = "解除";
					_followButton.GetComponent<UISprite>().spriteName = "OkButton_r";
				}
			}else if(int.Parse(item.friend_status) == 1)
			{	
				if(_follwArrow != null)
				{
					_follwArrow.SetActive(true);
				}
				_followButtonLabel.GetComponent<UILabel>().text = "解除";
				_followButton.GetComponent<UISprite>().spriteName = "OkButton_r";
			}else if(int.Parse(item.friend_status) == 2)
			{
				if(_follwerArrow != null)
				{
					_follwerArrow.SetActive(true);
				}
				_follwerArrow.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Both;
			}

			if(_attributeStyle != null)
			{
				string attributeStyle = "Elements_"+item.unit_info[0].style_type_id + "_" + item.unit_info[0].attribute_id;
				_attributeStyle.spriteName = attributeStyle;
			}

			this.RarityInit(item);

			List<Contents> contentData = FriendButtonManager.UserSearchLocalData.contents_list;
			int url_id = 371;
			SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.GetComponent<Helper.ContentDownloadEngine>().TexureLoadSet(item.unit_info[0].image_id, url_id, contentData, _leaderCaracter.gameObject);

			if(_followerOutButtonLabel != null)
			{
				_followerOutButtonLabel.SetActive(false);
			}
		}

		// レアリティの星表示
		private void RarityInit( Api.UserFriendEntity.ItemList item )
		{
			// Rarity is compared as a string, so only "1" to "5" select stars as intended.
			string rarity = item.unit_info[0].rarity;

			// Slot table: slot 2 always, slot 1 unless "1", slot 3 for "3"-"5", slot 0 for
			// "4"/"5", slot 4 for "5"; e.g. "3" lights slots 1, 2 and 3, and "2" lights slots 1
			// and 2; indices past 4 stay false.
			for(int i = 0; i < _rarityList.Count; i++)
			{
				GameObject star = _rarityList[i];

				// At unit level "120" every star gets the "Reality_r" sprite, whether shown or
				// not.
				if(item.unit_info[0].unit_lv == "120")
				{
					star.GetComponent<UISprite>().spriteName = "Reality_r";
				}

				bool show = false;
				switch(i)
				{
				case 0:
					show = (rarity == "4" || rarity == "5");
					break;
				case 1:
					show = (rarity != "1");
					break;
				case 2:
					show = true;
					break;
				case 3:
					show = (rarity == "3" || rarity == "4" || rarity == "5");
					break;
				case 4:
					show = (rarity == "5");
					break;
				}
				// Stars are only activated here, so a star that is already active stays active.
				if(show)
				{
					star.SetActive(true);
				}

				// 偶数レアリティは中央寄せのため少しずらします
				if(rarity == "2" || rarity == "4")
				{
					// The 2 units are added to the current position, so each call on the same
					// panel shifts the stars again.
					Vector3 pos = star.transform.localPosition;
					star.transform.localPosition = new Vector3(pos.x + 2f, pos.y, pos.z);
				}
			}
		}

	}
	
}
