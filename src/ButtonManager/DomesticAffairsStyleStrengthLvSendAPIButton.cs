/*
 * Sends the level-up request for the serialized _GrowID from the style-strength confirm popup,
 * then brings back the style-strength view. OnClick starts the request and a coroutine that blocks
 * input, with the UI camera off and a loading prefab shown, until the request reports finished.
 * The coroutine then re-initialises the style view, plays the confirm window's close animation,
 * restores layer taps, and refreshes the home view and header. Separately, Update watches the
 * confirm view's _WindowCloseAnimation flag. When the flag becomes true, Update swaps the confirm
 * window for the style view and plays the style view's open animation.
 */
using UnityEngine;
using System.Collections;
using ViewLogic;
/// <summary>
/// お世話画面で「きょううきょうしゅう・スタイルLV上げ」を完了するボタンクラス
/// 
/// スタイルボタンを押すと、ポップアップが生成されて、そこのボタンにくっつける
/// </summary>
namespace ButtonManager
{
	public class DomesticAffairsStyleStrengthLvSendAPIButton : MonoBehaviour
	{
		/// <summary>
		/// GrowID
		/// </summary>
		public string _GrowID = string.Empty;
		
		/// <summary>
		/// 送るボタン
		/// </summary>
		private void OnClick()
		{
			// This compares with string.Empty, the field's default, so a null value would pass the
			// check.
			if (_GrowID == string.Empty) {
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue (9101);
			new Api.DomesticAffairsLvApplication (_GrowID);
			StartCoroutine (isHttpFin ());
		}
		
		/// <summary>
		/// APIをきられたのか？
		/// </summary>
		IEnumerator isHttpFin()
		{
			//API叩いてる間にタップさせないようにする
			//まずはレイヤー外す
			//UIについてるカメラlsitを取ってくる
			
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera()==null)
			{
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			
			//成否判定が終わるまでアニメーションや画像でも表示してタップ受け付けないようにする
			GameObject loadObj = Instantiate (Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			//NGUIが実行できないので手動で座標入力
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);

			// Polls the level-up request's static flag once per frame.
			while (Api.DomesticAffairsLvApplication.isHttpFin() == false)
			{
				yield return Api.DomesticAffairsLvApplication.isHttpFin();
			}
			SingletonMonoBehaviourFast<ViewLogic.DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
			
			//リフレッシュ
			//なりびに必要データを表示させる


			//きょううきょうしゅうレベルをみてみするを開く（きょうしゅうがあるか無いかで分岐するがそれは向こうでやる）
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp ().GetComponent<DomesticAffairsStyleStrengthView> ().Init (); 
			// The close animation plays on the confirm window, and Update deactivates that window
			// once its _WindowCloseAnimation flag is true.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm ().GetComponent<Animator> ().Play ("StyleStrengthLvUpCloseAnimation");
			
			//レイヤーをタップできるようにしておく
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(false);

			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView> ().Init ();
			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info, DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}

		/// <summary>
		/// Runs every frame, so the button manager's style-confirm object and its
		/// DomesticAffairsStyleStrengthConfirmView must exist for as long as this component is
		/// enabled.
		/// </summary>
		void Update()
		{
			if (SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm ().GetComponent<DomesticAffairsStyleStrengthConfirmView>()._WindowCloseAnimation == true) {

				// The flag is reset first, so this block runs once for each time the flag is set.
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm().GetComponent<DomesticAffairsStyleStrengthConfirmView>()._WindowCloseAnimation = false;
				
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp ().gameObject.SetActive (true);
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp().gameObject.GetComponent<DomesticAffairsStyleStrengthView>().Init ();
				
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp ().GetComponent<Animator> ().Play ("StyleStrengthViewAnimationOpen");
				
				// The confirm window is hidden last, after the style view is active and its open
				// animation has started.
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm ().gameObject.SetActive (false);
			}

		}
	}
}
