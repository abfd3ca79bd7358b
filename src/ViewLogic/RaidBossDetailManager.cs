/*
 * A component whose Start and Init methods are both empty.
 */
using static Api.RaidBossBattleEntity;
using Helper;
using UnityEngine;


namespace ViewLogic
{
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
