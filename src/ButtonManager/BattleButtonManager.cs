/*
 * Scene singleton holding inspector-assigned references to the battle view, the battle result view
 * and the battle character manager objects.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class BattleButtonManager : SingletonMonoBehaviourFast<BattleButtonManager>
	{
		
		[SerializeField] public GameObject _battleViewObject;
		[SerializeField] public GameObject _battleResultViewObject;
		
		[SerializeField] private GameObject _battleCharacterManagerObject;
		
		
		
		
		
		public void AutoBattleTest()
		{
		}	
	}
}
