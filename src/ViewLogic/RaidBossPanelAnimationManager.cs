/*
 * Relays the ends of panel animations to RaidBossView: move-out calls CreateNowMoveOutComplete,
 * and move-in clears its _nowMoving flag.
 */
using UnityEngine;
using Helper;
using ViewLogic;
using Api;

namespace ViewLogic
{
	public class RaidBossPanelAnimationManager : MonoBehaviour
	{
		private void MoveOutNowComplete()
		{
			SingletonMonoBehaviourFast<RaidBossView>.Instance.CreateNowMoveOutComplete();
		}

		private void MoveInNowComplete()
		{
			SingletonMonoBehaviourFast<RaidBossView>.Instance._nowMoving = false;
		}
	}
}
