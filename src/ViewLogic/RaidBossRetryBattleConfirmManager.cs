/*
 * Sets up the retry confirmation text. In an all-user event, the cost and the user's stock come
 * from RaidBossBattleApplication._localData in orbs or gold, and _fromGoldToOrb records which.
 * Otherwise a fixed message is shown, either with the orb count or as a plain message.
 */
using Api;
using UnityEngine;
using static Api.RaidBossBattleEntity;

namespace ViewLogic
{
	public class RaidBossRetryBattleConfirmManager : MonoBehaviour
	{
		[SerializeField]
		private GameObject _Description;

		[SerializeField]
		private GameObject _stockOrb;

		[SerializeField]
		private GameObject _OrbDescription;

		[SerializeField]
		private GameObject _goldDescription;

		/// <summary>
		/// Written only on the all-user event path; the other path leaves its previous value.
		/// </summary>
		public static bool _fromGoldToOrb;

		static RaidBossRetryBattleConfirmManager()
		{
		}

		public void Init(bool useOrbFlag, bool alluserEvent = false)
		{
			if (alluserEvent)
			{
				if (useOrbFlag)
				{
					RaidBossRetryBattleConfirmManager._fromGoldToOrb = true;
					// The orb and gold paths both show the stock label; the gold description is
					// shown only for gold.
					this._Description.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.raid_info.orb + "オーブで討伐へ向かいます";
					this._OrbDescription.SetActive(true);
					this._stockOrb.SetActive(true);
					this._goldDescription.SetActive(false);
					this._stockOrb.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.user_info[0].orb;
				}
				else
				{
					RaidBossRetryBattleConfirmManager._fromGoldToOrb = false;
					this._Description.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.raid_info.gold + "GOLDを消費して討伐に向かいますが";
					this._OrbDescription.SetActive(false);
					this._stockOrb.SetActive(true);
					this._goldDescription.SetActive(true);
					this._stockOrb.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.user_info[0].gold;
				}
			}
			else
			{
				// Outside events the gold description is always hidden, and the stock appears only
				// when orbs are used, with a count suffix.
				this._goldDescription.SetActive(false);
				if (useOrbFlag)
				{
					this._Description.GetComponent<UILabel>().text = "1オーブ使用して討伐に向かいますが";
					this._OrbDescription.SetActive(true);
					this._stockOrb.SetActive(true);
					this._stockOrb.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.user_info[0].orb + "個";
				}
				else
				{
					this._Description.GetComponent<UILabel>().text = "討伐に向かいます";
					this._OrbDescription.SetActive(false);
					this._stockOrb.SetActive(false);
				}
			}
		}
	}
}
