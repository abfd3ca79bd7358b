using UnityEngine;

namespace ViewLogic
{
	public class AccesaryConfirmPanel : SingletonMonoBehaviourFast<AccesaryConfirmPanel>
	{
		[SerializeField] private GameObject _accesaryConfirmList	= null;
		[SerializeField] private GameObject _nguiBaseUICamera		= null;

		/// <summary>
		/// Only logs for now; no confirm display is built.
		/// </summary>
		public void Init() {
			Debug.Log("TODO: 売却用の表示処理を書く");
		}

		public void ConfirmDataReset() {
		}
	}
}
