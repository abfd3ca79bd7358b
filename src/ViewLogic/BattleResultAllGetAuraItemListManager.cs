/*
 * Opens the result aura flow by activating this object and starting the acquired-aura list; Close
 * destroys the whole object instead of hiding it.
 */
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// リザルトのオーラ処理全体（AuraAllControlManager）。獲得オーラ一覧から始め、
	/// 終わったら自分ごと片付ける
	/// </summary>
	public class BattleResultAllGetAuraItemListManager : SingletonMonoBehaviourFast<BattleResultAllGetAuraItemListManager>
	{
		public void Init()
		{
			gameObject.SetActive(true);
			SingletonMonoBehaviourFast<BattleResultAuraOpenGetAuraListManager>.Instance.Init();
		}

		public void Close()
		{
			Destroy(gameObject);
		}
	}
}
