/*
 * On click this sends the piggy-bank gold request and waits in a coroutine for
 * DomesticAffairsGetGoldApplication to report completion, with the UI camera off and a loading
 * prefab shown meanwhile. Afterwards it sets the render's gold-button flag and starts two movies.
 * One plays on the view manager's piggy bank and the other on the serialized splash object.
 * Finally it rebuilds the piggy bank, home and header views.
 */
using UnityEngine;
using System.Collections;
using Api;
using Helper;
using ViewLogic;

namespace ButtonManager
{
	/// <summary>
	/// 貯金箱のゴールド受け取りボタン。返事が来たら貯金箱の受け取りムービーを流し、貯金箱・ホーム・ヘッダーを更新する
	/// </summary>
	public class DomesticAffairsGetGoldButton : MonoBehaviour {
		public string _GrowID;

		/// <summary>
		/// Assigned in the Inspector; this object is the target of the splash movie.
		/// </summary>
		[SerializeField] private GameObject _piggyBankGetSplash;

		private void OnClick ()
		{
			if(this._GrowID == string.Empty){
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue(9101);

			//ゴールド受け取りAPI送る処理開始
			new DomesticAffairsGetGoldApplication(this._GrowID);
			StartCoroutine(isHttpFin());
		}

		private IEnumerator isHttpFin()
		{
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			// Offset 20 units down, the same placement the mascot button uses.
			loadObj.transform.localPosition = new Vector3(0,-20,0);

			while(!DomesticAffairsGetGoldApplication.isHttpFin())
			{
				// A yielded bool waits one frame, so completion is checked once per frame.
				yield return DomesticAffairsGetGoldApplication.isHttpFin();
			}

			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//ゴールド獲得ムービー再生
			DomesticAffeirsManaRender.Instance._isGoldGetButton = true;
			DomesticAffeirsManaRender.Instance.Init("gold_get_pig.usm", DomesticAffairsViewManager.Instance._piggyBank);
			DomesticAffeirsManaRender.Instance.Init("gold_get_splash.usm", _piggyBankGetSplash);

			//最新画面にするための処理
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetPiggyBank().GetComponent<DomesticAffairsPiggyBankView>().Init();
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView>().Init();
			SingletonMonoBehaviourFast<CommonHeader >.Instance.CreateHeader(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info,DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}
	}
}
