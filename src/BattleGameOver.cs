/*
 * Drives the game-over sequence through public callbacks. The telop end shows BattleView's forward
 * black-out background, plays the first child's TweenAlpha and starts the black-out animation.
 * BlackFadeInAnimationEnd hides that background, and GameOverAnimationEnd asks BattleView to load
 * the finish scene.
 */
using UnityEngine;
using ViewLogic;

public class BattleGameOver : MonoBehaviour
{
	public float _alpha;
	
 
	public void GameOverAnimationEnd()
	{
		SingletonMonoBehaviourFast<BattleView>.Instance.BattleFinishLoadScene();
	}

	public void GameOverTelopAnimationEnd()
	{
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
		this.gameObject.transform.GetChild(0).GetComponent<TweenAlpha>().Play(true);
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
	}

	public void BlackFadeInAnimationEnd(){
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(false);
	}

	
	void Update () 
	{
		if(SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().activeSelf){
		}
	}

	public void PlaySE()
	{
	}
}
