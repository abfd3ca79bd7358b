using Api.FriendsEntity;
using Api.RaidBossBattleEntity;
using Api.RaidBossDeckEntity;
using Api.RankingEntity;
using Helper;
using UnityEngine;


namespace ViewLogic
{
	/// <summary>
	/// Empty placeholder component.
	/// </summary>
	public class RaidBossDetailManager : MonoBehaviour
	{
		private void Start()
		{
		}

		public void Init()
		{
		}
	}
}
