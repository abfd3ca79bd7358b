/*
 * Fills the login bonus panel from a list of daily bonus entries. It sets the today and next-day
 * reward icons, then a sheet of day slots, each showing its reward and a check mark when its entry
 * has status "2". Entries are picked by reward_status or by day_no. Every icon goes through
 * SetItemTexture, which chooses by reward type between local contents textures and the download
 * engine. The contents used for lookups are read from the LoginBonusAnimationManager singleton on
 * each icon.
 */
using Api;
using Extention;
using Helper;
using System.Collections.Generic;
using UnityEngine;
namespace ViewLogic
{
	public class LoginBonusPanelView : SingletonMonoBehaviourFast<LoginBonusPanelView>
	{
		[SerializeField] private GameObject _loginBounusSheet;


		//今日のボーナステクスチャ
		[SerializeField] private UITexture _todayBonusTexture;

		//明日のボーナステクスチャ
		[SerializeField] private UITexture _nextBonusTexture;


		/// <summary>
		/// データ初期化
		/// </summary>
		/// <param name="loginBonusList">Login bonus list.</param>
		public void Init(List<Api.QuestInfoEntity.LoginBonusList> loginBonusList)
		{
			//今日のボーナス情報を取得
			TodayGetPresentSetTexture(loginBonusList);

			//次のボーナス情報を取得
			NextDayGetPresentSetTexture(loginBonusList);

			//ボーナスシートテクスチャセット
			BonusSheetSetTexture(loginBonusList);
		}


		//今日のプレゼントにテクスチャセット
		private void TodayGetPresentSetTexture(List<Api.QuestInfoEntity.LoginBonusList> loginBonusList)
		{
			// Only the first entry with status "1" is used. With no such entry, the today texture
			// is left as it was.
			foreach (var _loginBonus in loginBonusList)
			{
				if (_loginBonus.reward_status == "1")
				{
					SetItemTexture(int.Parse(_loginBonus.reward_type_id), _loginBonus.reward_value, _todayBonusTexture);
				
					break;
				}
			}
		}

		//翌日のプレゼントにテクスチャセット
		private void NextDayGetPresentSetTexture(List<Api.QuestInfoEntity.LoginBonusList> loginBonusList)
		{
			// Same scan, for the first entry with status "4". reward_type_id must be a numeric
			// string, or int.Parse throws.
			foreach (var _loginBonus in loginBonusList)
			{
				if (_loginBonus.reward_status == "4")
				{
					SetItemTexture(int.Parse(_loginBonus.reward_type_id), _loginBonus.reward_value, _nextBonusTexture);
			
					break;
				}
			}
		}


		//ボーナスシートにテクスチャセット
		private void BonusSheetSetTexture(List<Api.QuestInfoEntity.LoginBonusList> loginBonusList)
		{
			//複数ボーナス画像のセット
			if (_loginBounusSheet != null)
			{
				// The sheet has two row groups, child 0 and child 1. Each slot under them is named
				// by its day number, with the icon texture as its first child and the check mark
				// as its second.
				for (int i = 0; i < _loginBounusSheet.transform.GetChild(0).childCount; i++)
				{
					// ボーナス画像
					int result = int.Parse(_loginBounusSheet.transform.GetChild(0).GetChild(i).name);
					var _topLoginBonus = GetLoginBonusByDayNo(loginBonusList, result.ToString());
					SetItemTexture(int.Parse(_topLoginBonus.reward_type_id), _topLoginBonus.reward_value, _loginBounusSheet.transform.GetChild(0).GetChild(i).GetChild(0).GetComponent<UITexture>());
					// チェックマーク
					if (_topLoginBonus.reward_status == "2")
					{
						_loginBounusSheet.transform.GetChild(0).GetChild(i).GetChild(1).gameObject.SetActive(true);
					}
				}


				for (int i = 0; i < _loginBounusSheet.transform.GetChild(1).childCount; i++)
				{
					// ボーナス画像
					int result = int.Parse(_loginBounusSheet.transform.GetChild(1).GetChild(i).name);
					var _topLoginBonus = GetLoginBonusByDayNo(loginBonusList, result.ToString());
					SetItemTexture(int.Parse(_topLoginBonus.reward_type_id), _topLoginBonus.reward_value, _loginBounusSheet.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<UITexture>());
					// チェックマーク
					if (_topLoginBonus.reward_status == "2")
					{
						_loginBounusSheet.transform.GetChild(1).GetChild(i).GetChild(1).gameObject.SetActive(true);
					}
				}
			}
		}

		// ボーナスリストから該当日付のデータを返す 
		private Api.QuestInfoEntity.LoginBonusList GetLoginBonusByDayNo(List<Api.QuestInfoEntity.LoginBonusList> loginBonusList, string dayNo)
		{
			var _result = new Api.QuestInfoEntity.LoginBonusList();
			// Linear search for the first entry whose day_no equals dayNo. When nothing matches, a
			// new empty entry is returned rather than null.
			foreach (var _loginBonus in loginBonusList)
			{
				if (_loginBonus.day_no == dayNo)
				{
					_result = _loginBonus;
					break;
				}
			}
			return _result;
		}





		/// <summary>
		/// アイテムにテクスチャセット
		/// </summary>
		/// <param name="rewardType">Reward type.</param>
		/// <param name="rewardValue">Reward value.</param>
		/// <param name="_ItemTexture">Item texture.</param>
		private void SetItemTexture(int rewardType, string rewardValue, UITexture _ItemTexture)
		{

			// A missing UITexture only logs an error.
			if (_ItemTexture != null)
			{
				int sizeX = 0;
				Texture2D _MapIconTextue = null;

				// Lookups use the login bonus manager's contents list, not loginBonusList.
				List<Api.ContentsEntity.Contents> localDataContents = SingletonMonoBehaviourFast<LoginBonusAnimationManager>.Instance.GetLoginbonusLocalData().contents_list;


				// Types 1 and 2 look up the texture by the type number itself, and 3 and 6 to 8 by
				// rewardValue; 6 to 8 also pass rewardValue as the last argument. Types 4 and 5
				// hand the texture object to ContentDownloadEngine with sizeX still 0, and type 5
				// adds "S". Any other type leaves the texture unchanged.
				switch (rewardType)
				{
					case 1:
						//流星石
						sizeX = 363;
						_MapIconTextue = ContentsHandler.UnitTextueMaterial(rewardType.ToString(),sizeX.ToString(), localDataContents, 40, 40, 5, string.Empty);
						// The lookup result is assigned even when null, which leaves the icon
						// empty.
						_ItemTexture.mainTexture = _MapIconTextue;

						break;
					case 2:
						//種石
						sizeX = 363;
						_MapIconTextue = ContentsHandler.UnitTextueMaterial(rewardType.ToString(),sizeX.ToString(), localDataContents, 40, 40, 5, string.Empty);
						_ItemTexture.mainTexture = _MapIconTextue;

						break;
					case 3:
						//聖晶片
						sizeX = 363;
						_MapIconTextue = ContentsHandler.UnitTextueMaterial(rewardValue,sizeX.ToString(), localDataContents, 40, 40, 5, string.Empty);
						_ItemTexture.mainTexture = _MapIconTextue;

						break;
					case 4:
						//フレンドのコンテンツ 中 
						SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.GetComponent<ContentDownloadEngine>().TexureLoadSet(rewardValue, sizeX, localDataContents, _ItemTexture.gameObject, string.Empty);


						break;
					case 5:
						//フレンドのコンテンツ 小
						SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.GetComponent<ContentDownloadEngine>().TexureLoadSet(rewardValue, sizeX, localDataContents, _ItemTexture.gameObject, "S");

						break;
					case 6:
						//カード
						sizeX = 362;
						_MapIconTextue = ContentsHandler.UnitTextueMaterial(rewardValue,sizeX.ToString(), localDataContents, 40, 40, 5, rewardValue);
						_ItemTexture.mainTexture = _MapIconTextue;
						break;

					case 7:
						//アイコン L
						sizeX = 363;
						_MapIconTextue = ContentsHandler.UnitTextueMaterial(rewardValue,sizeX.ToString(), localDataContents, 40, 40, 5, rewardValue);
						_ItemTexture.mainTexture = _MapIconTextue;

						break;
					case 8:
						//アイコン S
						sizeX = 363;
						_MapIconTextue = ContentsHandler.UnitTextueMaterial(rewardValue,sizeX.ToString(), localDataContents, 40, 40, 5, rewardValue);
						_ItemTexture.mainTexture = _MapIconTextue;

						break;
				}
			}
			else
			{
				Debug.LogError(" コンポーネントが外れています！ ");
			}

		}
	}
}
