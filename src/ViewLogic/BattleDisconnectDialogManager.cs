using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// バトル切断ダイアログマネージャー.
	/// </summary>
	public class BattleDisconnectDialogManager : SingletonMonoBehaviourFast<BattleDisconnectDialogManager> {
		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
		}
	}
}
