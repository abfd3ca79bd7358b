/*
 * Handles the buttons of the main gacha screen: cancelling the confirm popup, opening and closing
 * the description and drop-rate pages, and jumping to the shop. Opening a page activates it and
 * calls GachaLayerHandler(true), which moves the main view and footer to the Ignore Raycast layer.
 * Closing a page destroys any loading object still held by the page's web-view component, calls
 * GachaLayerHandler(false), deactivates the page and hides the UniWebView over 0.4 seconds. The
 * shop jump copies the gacha scene's user and shop data into ShopViewManager statics before
 * changing scenes.
 */
using UnityEngine;
using Extention;
using Helper;
using ViewLogic;

namespace ButtonManager
{
	/// <summary>
	/// gachaId and gachaGroupId are static with a default of "1", so they keep their values across
	/// scene loads and are shared by every user of this class. The serialized references must be
	/// assigned in the scene, or the open and close methods only log an error.
	/// </summary>
	public class GachaButtonManager : SingletonMonoBehaviourFast<GachaButtonManager>
	{

		/// <summary>
		/// ガチャＩＤ
		/// </summary>
		public static string gachaId = "1";
		/// <summary>
		/// ガチャグループＩＤ
		/// </summary>
		public static string gachaGroupId = "1";

		/// <summary>
		/// NGUI用のUIカメラを取得
		/// </summary>
		[SerializeField]
		private UICamera _nguiBaseUICamera;
		
		/// <summary>
		/// ガチャControllerインスタンス取得
		/// </summary>
		[SerializeField]
		private GachaController gachaController;

		/// <summary>
		/// ガチャ画面部分を取得
		/// [02_Gacha]の「01_GachaMainView」を取得
		/// </summary>
		[SerializeField]
		private GameObject _gachaMainView;
		
		/// <summary>
		/// ガチャ説明ページを取得
		/// [02_Gacha]の「02_GachaDescription」を取得
		/// </summary>
		[SerializeField]
		private GameObject _gachaDescription;
		/// <summary>
		/// ガチャ説明ページで使われるWebViewインスタンスを取得
		/// [02_Gacha]の「02_GachaDescription」の子オブジェクトの「05_viewCodeInstance」を取得
		/// </summary>
		[SerializeField]
		private GameObject _gachaDescriptionWebViewCode;
		
		/// <summary>
		/// ガチャ出現率説明ページを取得
		/// [08_GachaOutItemList」の「06_GachaOutItemList」を取得
		/// </summary>
		[SerializeField]
		private GameObject _gachaOutItemList;
		
		/// <summary>
		/// ガチャ出現率説明ページで使われるWebViewインスタンスを取得
		/// [08_GachaOutItemList」の「06_GachaOutItemList」の子オブジェクトの「05_viewCodeInstance」を取得
		/// </summary>
		[SerializeField]
		private GameObject _gachaOutItemListWebviewCode;
		
		/// <summary>
		/// 02_Gacha上のガチャフッターを取得
		/// [02_Gacha]の「2_DomesticAffairsCommonFooter」を取得
		/// </summary>
		[SerializeField]
		private GameObject _footerCommon;

		/// <summary>
		/// ガチャ確認PopUpのキャンセルボタンが押された時のイベント
		/// </summary>
		public void ConfirmGachaPopUpCancel()
		{
			//SE再生
			CriSoundManager.sePlayCue(9106);
			
			//Nguiのレイヤーをタップできるようにする
			GachaLayerHandler(false);
			
			#region （一部画角が変更します）OnMouseDownでUICameraをオフにした時の処理
			//もしNGUIのuiカメラにコンポーネントが着いているならば
			if (_nguiBaseUICamera != null) {
				//UICameraコンポーネントをオンにする
				_nguiBaseUICamera.enabled = true;
			}
			#endregion （一部画角が変更します）OnMouseDownでUICameraをオフにした時の処理
			
			//共通ポップUP削除
			NguiPopupHelper tmp = new NguiPopupHelper ();
			// The popup is destroyed only after the layers and the UI camera have been restored.
			tmp.CommonPopUpDestroy ();
		}

		/// <summary>
		/// ガチャ説明ページ開くボタンが押された時のイベント
		/// </summary>
		public void OpenGachaDescriotionButton()
		{
			//もしgachaMainViewがnullでないならば
			if (_gachaMainView != null && _gachaDescription != null) {
				//もしgachaDescriptionがアクティブを持っていないならば
				if (!_gachaDescription.activeSelf) {
					//SE再生
					CriSoundManager.sePlayCue (9105);
					
					//gachaDescriptionをアクティブをオンにする
					_gachaDescription.SetActive (true);
					
					//Nguiのレイヤーをタップできないようにする
					GachaLayerHandler (true);
				}
			} else {
				// Reached when the main view or the description page is unassigned. Opening does
				// not need the web-view reference; closing does.
				Debug.LogError ("ERROR: ゲームオブジェクトと紐付いていない箇所があるよ！！");
			}
		}
		
		/// <summary>
		/// ガチャ説明ページ閉じるボタンが押された時の処理
		/// </summary>
		public void CloseGachaDescriptionButton()
		{
			//もしgachaMainViewがnullでないならば
			if (_gachaMainView != null && _gachaDescription != null && _gachaDescriptionWebViewCode != null) {
				//もしgachaDescriptionがアクティブを持っているならば
				if (_gachaDescription.activeSelf) {
					//SE再生
					CriSoundManager.sePlayCue (9104);
					
					//gachaDescriptionWebViewCode子オブジェクトで生成した
					//loadingObj(Loading画素でWebViewInstance実体がいつの間にできるかは不明な為)が
					//破壊されていいない場合
					if (_gachaDescriptionWebViewCode.GetComponent<GachaDescriptionWebview> ().loadingObj != null) {
						//強制的にloadingObjを破壊する
						DestroyObject (_gachaDescriptionWebViewCode.GetComponent<GachaDescriptionWebview> ().loadingObj);
					}
					
					//Nguiのレイヤーをタップできるようにする
					GachaLayerHandler (false);
						
					//gachaDescriptionのアクティブをオフにする
					_gachaDescription.SetActive (false);
					
					//WebViewの表示をオフにする
					_gachaDescriptionWebViewCode.GetComponent<UniWebView>().Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
				}
			} else {
				// Closing also requires _gachaDescriptionWebViewCode, because both the loading
				// object and the UniWebView are reached through it. Without it, no sound plays and
				// nothing changes.
				Debug.LogError ("ERROR: ゲームオブジェクトと紐付いていない箇所があるよ！！");
			}
		}
		
		/// <summary>
		/// ガチャ排出率ページ開くボタンが押された時のイベント
		/// </summary>
		public void OpenGachaItemListButton()
		{
			// Logs the static group ID before the page opens; nothing else in this method uses
			// that ID.
			Debug.Log ("gacha group id : " + gachaGroupId);
			
			//もしgachaMainViewがnullでないならば
			if (_gachaMainView != null && _gachaOutItemList != null) {
				//もしgachaOutItemListがアクティブを持っていないならば
				if (!_gachaOutItemList.activeSelf) {
					//SE再生
					CriSoundManager.sePlayCue (9105);
					
					//gachaOutItemListのアクティブをオンにする
					_gachaOutItemList.SetActive (true);
					
					//Nguiのレイヤーをタップできないようにする
					GachaLayerHandler (true);
				}
			} else {
				// Reached when the main view or the item-list page is unassigned.
				Debug.LogError ("ERROR: ゲームオブジェクトと紐付いていない箇所があるよ！！");
			}
		}

		/// <summary>
		/// ガチャ排出率ページ閉じるボタンが押された時の処理
		/// </summary>
		public void CloseGachaItemListButton()
		{
			//もしgachaMainViewがnullでないならば
			if (_gachaMainView != null && _gachaOutItemList != null && _gachaOutItemListWebviewCode != null) {
				//もしgachaOutItemListがアクティブを持っているならば
				if (_gachaOutItemList.activeSelf) {
					//SE再生
					CriSoundManager.sePlayCue (9104);
					
					//gachaOutItemListWebviewCode子オブジェクトで生成した
					//loadingObj(Loading画素でWebViewInstance実体がいつの間にできるかは不明な為)が
					//破壊されていいない場合
					if (_gachaOutItemListWebviewCode.GetComponent<GachaOutItemListWebview> ().loadingObj != null) {
						//強制的にloadingObjを破壊する
						DestroyObject (_gachaOutItemListWebviewCode.GetComponent<GachaOutItemListWebview> ().loadingObj);
					}
					
					//Nguiのレイヤーをタップできるようにする
					GachaLayerHandler (false);
					
					//gachaOutItemListのアクティブをオフにする
					_gachaOutItemList.SetActive (false);

					//WebViewの表示をオフにする
					_gachaOutItemListWebviewCode.GetComponent<UniWebView>().Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
				}
			} else {
				// Reached when any of the three item-list references is unassigned; no sound plays
				// and nothing changes.
				Debug.LogError ("ERROR: ゲームオブジェクトと紐付いていない箇所があるよ！！");
			}
		}

		/// <summary>
		/// ガチャ購入ページに遷移
		/// チェンジステージポータルの使用
		/// </summary>
		public void OpenShopButton()
		{
			//SE再生
			CriSoundManager.sePlayCue(9105);
			
			//シーン遷移させる
			//クリスタルチャージ画面
			ShopViewManager.userInfo = GachaViewManager.UserGachaLocalData.user_info;
			// The shop scene's static fields are filled from GachaViewManager.UserGachaLocalData
			// before the scene change, so that data must already be loaded here.
			ShopViewManager.useItem = GachaViewManager.UserGachaLocalData.use_item;
			ShopViewManager.itemInfo = GachaViewManager.UserGachaLocalData.item_info;
			ShopViewManager.shopList = GachaViewManager.UserGachaLocalData.shop_list;
			ShopViewManager.paymentList = GachaViewManager.UserGachaLocalData.payment_list;
			ShopViewManager.contentsList = GachaViewManager.UserGachaLocalData.contents_list;
			//変数初期化必要よ
			ShopViewManager._shopSortType = 1;		//最初に表示されるページを無料（オーブ）顔料（オーブ）にする
			// _sceneBackName records "06_Gacha" as the scene to return to. The redirect goes
			// straight to "11_Shop", not through the loading scene.
			ShopViewManager._sceneBackName = "06_Gacha";
			SceneManager.NextSceneRedirect ("11_Shop");
		}


		/// <summary>
		/// GachaNguiレイヤーのイベントタップ制御(可:false,不可:true)
		/// </summary>
		public void GachaLayerHandler(bool isIgnore)
		{
			//isIgnoreがtrueならば
			if (isIgnore) {
				#region ガチャ画面のレイヤーを取得
				//もしnullじゃないならば
				if (_gachaMainView != null)
				{
					//02_Gachaシーンフォルダ内にあるガチャ画面オブジェクトの
					//レイヤーを「UI」から「Ignore Raycast」に変更
					LayerManager.SetAllLayerChange(_gachaMainView.transform, LayerMask.NameToLayer("Ignore Raycast"));
				}
				#endregion
					
				#region ガチャフッターのレイヤー取得
				//もしnullじゃないならば
				if (_footerCommon != null)
				{
					//02_Gachaシーンフォルダ内にあるガチャフッターオブジェクトの
					//レイヤーを「UI」から「Ignore Raycast」に変更
					LayerManager.SetAllLayerChange(_footerCommon.transform, LayerMask.NameToLayer("Ignore Raycast"));
				}
				#endregion
			//isIgnoreがfalseならば
			}else{
				#region ガチャ画面のレイヤーを取得
				// Mirrors the true branch: both objects go back to the UI layer, and each one is
				// skipped if it is unassigned.
				if (_gachaMainView != null)
				{
					//02_Gachaシーンフォルダ内にあるガチャ画面オブジェクトの
					//レイヤーを「Ignore Raycast」から「UI」に変更
					LayerManager.SetAllLayerChange(_gachaMainView.transform, LayerMask.NameToLayer("UI"));
				}
				#endregion
					
				#region ガチャフッターのレイヤー取得
				if (_footerCommon != null)
				{
					//02_Gachaシーンフォルダ内にあるガチャフッターオブジェクトの
					//レイヤーを「Ignore Raycast」から「UI」に変更
					LayerManager.SetAllLayerChange(_footerCommon.transform, LayerMask.NameToLayer("UI"));
				}
				#endregion
			}
			
		}
	}
}
