/*
 * Shows or hides the aura equip confirmation pop-up by toggling the serialized _popUp object,
 * while this manager's own object stays active.
 */
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// オーラ装備の確認ポップアップ
	/// </summary>
	public class BattleResultAuraConfirmPopUpManager : SingletonMonoBehaviourFast<BattleResultAuraConfirmPopUpManager>
	{
		[SerializeField]
		private GameObject _popUp;

		public void Init()
		{
			_popUp.SetActive(true);
		}

		public void Close()
		{
			_popUp.SetActive(false);
		}
	}
}
