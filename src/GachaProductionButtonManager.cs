/*
 * Handles the buttons on the gacha result screen: pulling again, confirming or cancelling that
 * pull, going to the shop, and going back. GachaButton locks the back button's layer, turns off
 * the NGUI UI camera and opens a two-choice popup. The popup's callback names are methods of this
 * class on this object: ConfirmGachaPopUpFix or OpenShopButton for OK, and ConfirmGachaPopUpCancel
 * for cancel. Moves to the performance scene or back to the main gacha scene go through
 * "99_Loading", after the previous and next scene names are stored with CommonPlayerPrefs. The
 * shop jump goes directly. GachaLayerHandler only moves _backButton between the UI and Ignore
 * Raycast layers.
 */
using UnityEngine;
using Extention;
using Helper;
using ViewLogic;

/// <summary>
/// ガチャ演出のNGUIボタン制御管理クラス
/// </summary>
public class GachaProductionButtonManager : MonoBehaviour
{
	/// <summary>
	/// NGUI用のUIカメラを取得
	/// </summary>
	[SerializeField]
	private UICamera _nguiBaseUICamera;
	
	/// <summary>
	/// ガチャ演出結果画面
	/// [06_GachaPerformance]の「01_GachaResult」を取得
	/// </summary>
	[SerializeField]
	private GameObject _gachaResult;
	
	/// <summary>
	/// ガチャ演出結果リストページを取得
	/// [06_GachaPerformance]の「02_GachaList」を取得
	/// </summary>
	[SerializeField]
	private GameObject _gachaResultList;

	/// <summary>
	/// ガチャ演出購入履歴ページを取得
	/// [06_GachaPerformance]の「03_PaymentList」を取得
	/// </summary>
	[SerializeField]
	private GameObject _paymentList;
	
	/// <summary>
	/// ガチャ演出に戻るボタンを取得
	/// [06_GachaPerformance]の「04_u_orb」を取得
	/// </summary>
	[SerializeField]
	private GameObject _backButton;

	/// <summary>
	/// ガチャ確認PopUpの確認ボタンが押された時のイベント
	/// </summary>
	public void ConfirmGachaPopUpFix()
	{
		//SE再生
		CriSoundManager.sePlayCue(9101);
		
		//Common配下のデータに値を入れて
		//次のScene情報をロードしていくScene
		CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","06_GachaProduction");
		// The current scene name and the target "06_GachaProduction" are both stored before the
		// redirect to "99_Loading".
		CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",Application.loadedLevelName);
		SceneManager.NextSceneRedirect("99_Loading");
	}
	
	/// <summary>
	/// ガチャ確認PopUpのキャンセルボタンが押された時のイベント
	/// </summary>
	public void ConfirmGachaPopUpCancel()
	{
		//SE再生
		CriSoundManager.sePlayCue(9106);
		
		//Nguiのレイヤーをタップできるようにする
		GachaLayerHandler(false);
		
		//UICameraコンポーネントをオンに戻す
		if (_nguiBaseUICamera != null)
		{
			// Undoes GachaButton's changes: the back button's layer just above, and the UI camera
			// here. The popup itself is not destroyed in this method.
			_nguiBaseUICamera.enabled = true;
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
		// The shop data comes from GachaViewManager.UserGachaLocalData, not from
		// GachaProductionController, and the back scene is set to "06_Gacha".
		ShopViewManager.useItem = GachaViewManager.UserGachaLocalData.use_item;
		ShopViewManager.itemInfo = GachaViewManager.UserGachaLocalData.item_info;
		ShopViewManager.shopList = GachaViewManager.UserGachaLocalData.shop_list;
		ShopViewManager.paymentList = GachaViewManager.UserGachaLocalData.payment_list;
		ShopViewManager.contentsList = GachaViewManager.UserGachaLocalData.contents_list;
		ShopViewManager._shopSortType = 1;		//最初に表示されるページを無料（オーブ）顔料（オーブ）にする
		ShopViewManager._sceneBackName = "06_Gacha";
		SceneManager.NextSceneRedirect("11_Shop");
	}

	/// <summary>
	/// もう一回ガチャガチャするよボタンが押された時のイベント
	/// </summary>
	public void GachaButton ()
	{
		//SE再生
		CriSoundManager.sePlayCue(9105);
		
		//Nguiのレイヤーをタップできないようにする
		GachaLayerHandler(true);
		
		//このゲームオブジェクトのオブジェクト情報（tag,name,layer含む）取得
		GameObject buttonTarget = this.gameObject;
		
		#region （一部画角が変更します）下記部分をOnMouseDownでUICameraをオフにしても良い処理
		//もしNGUIのuiカメラにコンポーネントが着いているならば
		if (_nguiBaseUICamera != null)
		{
			//もしNGUIのuiカメラにコンポーネントが着いていて、Onになっていたら
			if (_nguiBaseUICamera.enabled)
			{
				//OnMouseDownでUICameraをオフにすると
				//NGUIのUICameraオブジェクトをオフ状態にします
				//（一部画角が変更されます）
				//UICameraコンポーネントをオフにする
				_nguiBaseUICamera.enabled = false;
			}
		}
		#endregion
		
		
		//PGに渡してーー
		string noticeHeader  = "ガチャ";			//noticeHeader初期化
		// Header, wallet label and balance start as "ガチャ", "所持" and "0". The balance is
		// overwritten below from user_info[0] in both branches.
		string noticeWallet  = "所持";				//noticeWallet初期化
		string u_orb				 = "0";					//u_orb初期化
		string gachaOrb			 = GachaProductionController.UserGachaPullLocalData.orb;				//ガチャを引くのに必要なオーブ数
		string gachaExec_count	 = GachaProductionController.UserGachaPullLocalData.exec_count;		//ガチャを引いた回数（10回ガチャで10）
		// A charge type of "2" switches to the paid balance charge_orb and the "有償" label; any
		// other value uses orb.
		string gachaChargeTypeId = GachaProductionController.UserGachaPullLocalData.charge_type_id;	//課金データをオーブで使うか無償データを使うかのIDを入れる
		
		//もし課金データを使うならば
		if (gachaChargeTypeId == 2.ToString ()) {
			//ガチャタイプを「有償」に変更
			noticeWallet = "有償";
			
			//課金データのデーターを詰める
			u_orb = GachaProductionController.UserGachaPullLocalData.user_info [0].charge_orb;
			
		//課金データを使っていない場合
		} else {
			//ガチャタイプは「所持」のまま
			u_orb = GachaProductionController.UserGachaPullLocalData.user_info [0].orb;
		}
		
		//debug
		if (gachaOrb == string.Empty && u_orb == string.Empty)
		{
			// This only logs; the int.Parse calls below still run with these values.
			Debug.LogError("データがないよーーー");
		}
		
		string  aiueo;	//aiueo初期化
		// Both strings must hold integer text, because int.Parse throws a FormatException on an
		// empty or non-numeric value. Example: gachaOrb "50" with u_orb "120" takes this branch
		// (50 <= 120), while u_orb "30" leads to the shortage popup.
		if ((int.Parse(gachaOrb) <= int.Parse(u_orb)))
		{
			//もし、ガチャ１回引くよ！に渡すデータラベルが「1」ではなかったら
			if (gachaExec_count != "1")
			{
				//ポップアップのオーブを詰めて
				noticeHeader  = gachaExec_count + "連" + noticeHeader;
			}
			
			//ポップアップ文章
			aiueo = string.Format("オーブ{0}個で\n{2}を購入します\n\n({3}オーブ：{1}個)", gachaOrb, u_orb, noticeHeader, noticeWallet);
			
			// Worked example: exec_count "10", wallet "所持", cost "50" and balance "120" give
			// オーブ50個で, then 10連ガチャを購入します, then (所持オーブ：120個). An exec_count of "1" leaves the
			// header as plain ガチャ.
			NguiPopupHelper tmp = new NguiPopupHelper ();
			tmp.CommonPopUpHelper ("ガチャ確認", aiueo, buttonTarget, buttonTarget,
			                       "ConfirmGachaPopUpFix", "ConfirmGachaPopUpCancel",
			                       "2_PopUp2ChoiceMesh",
			                       "O K", "キャンセル",
			                       NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			
		}else{
			// When the balance is short, OK calls OpenShopButton instead and leaves this scene for
			// the shop.
			NguiPopupHelper tmp = new NguiPopupHelper ();
			tmp.CommonPopUpHelper ("オーブ不足", "オーブが不足しています\n"+"購入しますか?", buttonTarget, buttonTarget,
			                       "OpenShopButton", "ConfirmGachaPopUpCancel",
			                       "2_PopUp2ChoiceMesh",
			                       "O K", "キャンセル",
			                       NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
		}
	}

	/// <summary>
	/// ガチャ演出と獲得アイテムの前フレームに戻るボタンが押されたイベント
	/// </summary>
	public void BackButton ()
	{
		//SE再生
		CriSoundManager.sePlayCue(9104);
		
		//Common配下のデータに値を入れて
		//次のScene情報をロードしていくScene
		CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",Application.loadedLevelName);
		// Going back stores the current scene as the before key and "06_Gacha" as the after key,
		// then passes through the loading scene.
		CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","06_Gacha");
		SceneManager.NextSceneRedirect("99_Loading");
	}
	
	/// <summary>
	/// GachaNguiレイヤーのイベントタップ制御
	/// (可:false,不可:true)
	/// </summary>
	public void GachaLayerHandler(bool isIgnore)
	{
		//isIgnoreがtrueならば
		if (isIgnore){
			#region ガチャフッターのレイヤーを取得
			//_backButtonがnullではないならば
			if (_backButton != null)
			{
				//02_Gachaシーンフォルダ内にあるガチャフッターオブジェクトの
				//レイヤーを「UI」から「Ignore Raycast」に変更
				LayerManager.SetAllLayerChange(_backButton.transform, LayerMask.NameToLayer("Ignore Raycast"));
			}
			#endregion
			//isIgnoreがfalseならば
		}else{
			#region ガチャフッターのレイヤー取得
			//_backButtonがnullではないならば
			if (_backButton != null)
			{
				//02_Gachaシーンフォルダ内にあるガチャフッターオブジェクトの
				//レイヤーを「Ignore Raycast」から「UI」に変更
				LayerManager.SetAllLayerChange(_backButton.transform, LayerMask.NameToLayer("UI"));
			}
			#endregion
		}
	}
}
