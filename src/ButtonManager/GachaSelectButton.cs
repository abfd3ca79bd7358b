/*
 * Drives one gacha card in the gacha list: it fills the banner, title and display-period label,
 * lays out one to three purchase buttons, and names each button with an id that the tap handlers
 * later read back. The layout is set up through SetPosition, SetObjectName, SetButtonImage and
 * SetLimitDate. When a purchase button is tapped, GachaButton looks up that gacha's cost and orb
 * type in GachaViewManager.UserGachaLocalData and opens either a purchase confirmation or an
 * orb-shortage popup. The popup calls methods on this object by name. The cost, the balance and
 * the paid/free choice stored by GachaButton are read again in ConfirmGachaPopUpFix. That method
 * writes the remaining balance back to the local data and moves to the loading scene.
 */
using UnityEngine;
using ViewLogic;
using Helper;
using Api;
using Extention;

namespace ButtonManager
{
	/// <summary>
	/// ガチャの情報を保持するコンポーネント.
	/// </summary>
	public class GachaSelectButton : MonoBehaviour
	{
		#region SerializeField

		/// <summary>
		/// バナーオブジェクト
		/// </summary>
		[SerializeField]
		GameObject _banner = null;

		/// <summary>
		/// タイトルを走らせるオブジェクトの親オブジェクト
		/// </summary>
		[SerializeField]
		GameObject _titleText = null;

		/// <summary>
		/// 詳細ボタンオブジェクト
		/// </summary>
		[SerializeField]
		GameObject _detailButton = null;

		/// <summary>
		/// 単発ボタンオブジェクト
		/// </summary>
		[SerializeField]
		GameObject _gachaButton = null;

		/// <summary>
		/// 10連ボタンオブジェクト
		/// </summary>
		[SerializeField]
		GameObject _gachaLoopButton = null;

		/// <summary>
		/// 有償石10連ボタンオブジェクト
		/// </summary>
		[SerializeField]
		GameObject _gachaPaymentButton = null;

		/// <summary>
		/// 表示期間
		/// </summary>
		[SerializeField]
		GameObject _limitDate = null;

		#endregion SerializeField
		
		#region private

		/// <summary>
		/// Cost of the selected gacha and the user's balance of the matching orb type, kept as the
		/// strings held in the local data; both are parsed with int.Parse, so they must hold
		/// integers.
		/// </summary>
		private string _useOrb,_userOrb;

		/// <summary>
		/// True when _userOrb holds the paid orb count; set by GachaButton.
		/// </summary>
		private bool _isChargeOrb;

		#endregion private

		#region public

		/// <summary>
		/// バナーをセットします.
		/// </summary>
		/// <param name='screen_id'>
		/// 導入画面ID
		/// </param>
		public void SetBanner(string screen_id)
		{
			UITexture uiTex = _banner.GetComponent<UITexture>();
			Texture2D tex2 = ContentsHandler.UnitTextueMaterial("gacha_banner","341",GachaViewManager.UserGachaLocalData.contents_list,0,0,0,screen_id);
			// A null texture leaves whatever texture the banner already had, so a missing
			// "gacha_banner" entry for this screen_id does not blank the banner.
			if(tex2 != null)
			{
				uiTex.mainTexture = tex2;
			}
		}

		/// <summary>
		/// ガチャ名をセットします.
		/// </summary>
		/// <param name='description'>
		/// ガチャ名
		/// </param>
		public void SetDescription( string description )
		{
			_titleText.GetComponent<UILabel>().text = description;
		}

		/// <summary>
		/// ガチャの種類別にボタンとテキストの配置を変えます.
		/// </summary>
		/// <param name='setCount'>
		/// ガチャの種類
		/// </param>
		public void SetPosition(int setCount)
		{
			// ガチャの種類に合わせたボタンやテキストの配置を行う
			if(setCount == 1)
			{
				// 単発ガチャの場合はボタン１つなので移動しない
				_gachaButton.transform.localPosition = new Vector3(0,_gachaButton.transform.localPosition.y,_gachaButton.transform.localPosition.z);
				// ガチャ２つとガチャ３つのボタンが含まれるので削除
				Destroy(_gachaLoopButton);
				// Each branch destroys the buttons beyond setCount, so later SetObjectName or
				// SetButtonImage calls must use setNum values no larger than the count given here;
				// a setCount outside 1 to 3 leaves all three buttons as they are.
				Destroy(_gachaPaymentButton);
				
			}else if(setCount == 2)
			{
				// ２つガチャのセットの場合はボタン２つを移動する
				_gachaButton.transform.localPosition = new Vector3(-62,_gachaButton.transform.localPosition.y,_gachaButton.transform.localPosition.z);
				// The y and z values are copied from _gachaButton, so every button sits on the
				// single-shot button's row and only x changes; with two buttons they are placed at
				// x -62 and 62.
				_gachaLoopButton.transform.localPosition = new Vector3(62,_gachaButton.transform.localPosition.y,_gachaButton.transform.localPosition.z);
				
				// ３つガチャのボタンが含まれるので削除
				Destroy(_gachaPaymentButton);
				
			}else if(setCount == 3)
			{
				// ３つガチャのセットの場合はボタン３つを移動して、テキストの画像を小さいものに変更する
				_gachaButton.transform.localPosition = new Vector3(-92,_gachaButton.transform.localPosition.y,_gachaButton.transform.localPosition.z);
				// For three buttons the x values are -92, 0 and 92, and each button's width is set
				// to 90 below, so neighbouring 90-wide buttons are 92 apart.
				_gachaLoopButton.transform.localPosition = new Vector3(0,_gachaButton.transform.localPosition.y,_gachaButton.transform.localPosition.z);
				_gachaPaymentButton.transform.localPosition = new Vector3(92,_gachaButton.transform.localPosition.y,_gachaButton.transform.localPosition.z);
				
				// 横幅を小さく
				_gachaButton.GetComponent<UITexture>().width = 90;
				// 当たり判定の横幅と縦幅を小さく
				_gachaButton.GetComponent<BoxCollider2D>().size = new Vector2(90,50);
				
				// 横幅を小さく
				_gachaLoopButton.GetComponent<UITexture>().width = 90;
				// 当たり判定の横幅と縦幅を小さく
				_gachaLoopButton.GetComponent<BoxCollider2D>().size = new Vector2(90,50);
				
				// 横幅を小さく
				_gachaPaymentButton.GetComponent<UITexture>().width = 90;
				// 当たり判定の横幅と縦幅を小さく
				_gachaPaymentButton.GetComponent<BoxCollider2D>().size = new Vector2(90,50);
				
				// The three-button layout is the only one that activates the payment button here.
				_gachaPaymentButton.SetActive(true);
			}
		}

		/// <summary>
		/// 種類別にオブジェクト名を保持します.
		/// </summary>
		/// <param name='setNum'>
		/// ガチャの種類
		/// </param>
		/// <param name='gacha_group_id'>
		/// グループID
		/// </param>
		/// <param name='gacha_id'>
		/// ガチャID
		/// </param>
		public void SetObjectName(int setNum, string gacha_group_id,string gacha_id)
		{
			// ガチャの種類別にオブジェクト名を保持させる
			// ボタンを押下した場合のパラメータとして利用する
			if(setNum == 1)
			{
				// The detail button is given the group id only with setNum 1, so the group id
				// comes from the single-shot entry; OpenGachaItemListButton reads it back from the
				// button name.
				_detailButton.name = gacha_group_id;
				
				// Each button name becomes the gacha id that GachaButton reads from selectObj.name
				// when the button is pressed.
				_gachaButton.name = gacha_id;
				
			}else if(setNum == 2)
			{
				_gachaLoopButton.name = gacha_id;
				
			}else if(setNum == 3)
			{
				_gachaPaymentButton.name = gacha_id;
			}
		}

		/// <summary>
		/// ガチャ単位でテキスト画像をセットします.
		/// </summary>
		/// <param name='setNum'>
		/// 単位
		/// </param>
		public void SetButtonImage(int setNum, string saechText)
		{
			// setNum must be 1 to 3; any other value leaves saechObj null, and the GetComponent
			// call below then has no object to work on.
			GameObject saechObj = null;
			if(setNum == 1)
			{
				saechObj = _gachaButton;
			}else if(setNum == 2)
			{
				saechObj = _gachaLoopButton;
			}else if(setNum == 3)
			{
				saechObj = _gachaPaymentButton;
			}
			
			// 単発とか10連とかを表す絵をセットする
			UITexture uiTex = saechObj.GetComponent<UITexture>();
			// saechText is the content key for the label image; unlike SetBanner, no screen id is
			// passed.
			Texture2D tex2 = ContentsHandler.UnitTextueMaterial(saechText,"341",GachaViewManager.UserGachaLocalData.contents_list,0,0,0,string.Empty);
			if(tex2 != null)
			{
				uiTex.mainTexture = tex2;
			}
		}

		/// <summary>
		/// 表示期間をセットします.
		/// </summary>
		/// <param name='limitDate'>
		/// 表示期間
		/// </param>
		/// <param name='position'>
		/// 配置情報
		/// </param>
		public void SetLimitDate(string limitDate, string position)
		{
			_limitDate.GetComponent<UILabel>().text = limitDate;
			
			// position is an x offset parsed as an integer: null keeps the x set in the scene, and
			// a non-numeric string makes int.Parse throw before the label is activated.
			if(position != null)
			{
				_limitDate.transform.localPosition = new Vector3(int.Parse(position),_limitDate.transform.localPosition.y,_limitDate.transform.localPosition.z);
			}
			
			_limitDate.SetActive(true);
		}

		/// <summary>
		/// [ガチャボタン押下]ボタン押下時に通知.
		/// </summary>
		public void GachaButton(GameObject selectObj)
		{
			// The tapped button's name, set by SetObjectName, is stored as a static id, so
			// GachaButtonManager and the loop below both see the same selection.
			CriSoundManager.sePlayCue(9105);
			// ガチャ画面に移動するときにガチャIDを保持しておく
			GachaButtonManager.gachaId = selectObj.name;
			
			// ガチャページに移動
			SingletonMonoBehaviourFast<GachaButtonManager>.Instance.GachaLayerHandler(true);
			
			// ボタン重複防止
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
			
			// Popup button handlers are called by name on this object, which is why the confirm
			// and cancel methods live on this component.
			GameObject owner = this.gameObject;

            if (GachaViewManager.UserGachaLocalData != null)
			{
				// These defaults apply when no group matches the id: cost "0" against balance "0"
				// passes the 0 <= 0 test, and the confirmation popup opens.
				_useOrb = "0";
				_userOrb = "0";
				_isChargeOrb = false;

				string gachaText   = "ガチャ";
				string orbType     = "所持";
			
				// 単発ガチャか判定 し 表示するテキスト等作成する
				foreach(GachaEntity.GachaInfo gInfo in GachaViewManager.UserGachaLocalData.gacha_info)
				{
					// break leaves only the inner loop, and the outer loop keeps scanning the
					// remaining gacha_info entries, so if the same gacha_id appears more than
					// once, the last match wins.
					foreach(GachaEntity.GachaGroup gInfoGroup in gInfo.gacha_group)
					{
						// ボタンしたガチャのオブジェクト名をキーに何でどれだけ必要かを取得する
						if(GachaButtonManager.gachaId == gInfoGroup.gacha_id)
						{
							// Example: exec_count "10" turns the text into "10連ガチャ"; "1" keeps the
							// plain text.
							if(gInfoGroup.exec_count != "1")
							{
								gachaText = gInfoGroup.exec_count + "連" + gachaText;
							}
							
							// charge_type_id "2" selects the paid-orb balance and sets
							// _isChargeOrb, so that ConfirmGachaPopUpFix later deducts from
							// charge_orb; any other value uses the free orb balance.
							if(gInfoGroup.charge_type_id == (2).ToString())
							{
								orbType = "有償";
								_userOrb = GachaViewManager.UserGachaLocalData.user_info[0].charge_orb;
								_isChargeOrb = true;
							}else
							{
								_userOrb = GachaViewManager.UserGachaLocalData.user_info[0].orb;
							}
							
							_useOrb = gInfoGroup.orb;
							break;
						}
					}
				}
				
				string popText = string.Empty;
				// Example: cost "50" with balance "120" opens the confirmation popup; cost "50"
				// with balance "30" opens the shortage popup, whose OK goes to OpenShopButton.
				if(int.Parse(_useOrb) <= int.Parse(_userOrb)){
					// The placeholders do not follow the argument order: {0} is the cost, {1} the
					// balance, {2} the gacha text and {3} the orb type.
					popText = string.Format("オーブ{0}個で\n{2}を購入します\n\n({3}オーブ：{1}個)",_useOrb,_userOrb,gachaText,orbType);
				
					NguiPopupHelper npHelper = new NguiPopupHelper();
				
					npHelper.CommonPopUpHelper("ガチャ確認",
				                           popText,
				                           owner,owner,
				                           "ConfirmGachaPopUpFix",
				                           "ConfirmGachaPopUpCancel",
				                           "2_PopUp2ChoiceMesh",
				                           "O K",
				                           "キャンセル",
				                           NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}else{
					NguiPopupHelper npHelper = new NguiPopupHelper();
				
					npHelper.CommonPopUpHelper("ガチャ確認",
				                           "オーブが不足しています\n購入しますか?",
				                           owner,owner,
				                           "OpenShopButton",
				                           "ConfirmGachaPopUpCancel",
				                           "2_PopUp2ChoiceMesh",
				                           "O K",
				                           "キャンセル",
				                           NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
			}
		}

		/// <summary>
		/// ガチャ購入確認ポップアップでOKを選択した場合
		/// </summary>
		public void ConfirmGachaPopUpFix()
		{
			CriSoundManager.sePlayCue(9101);
			// アーティファクト結果画面表示用にユーザのオーブの量を保存しておく
			if(_isChargeOrb)
			{
				// The field is picked by _isChargeOrb as GachaButton left it; example: balance
				// "120" minus cost "50" stores "70".
				GachaViewManager.UserGachaLocalData.user_info[0].charge_orb = (int.Parse(_userOrb) - int.Parse(_useOrb)).ToString();
			}else
			{
				GachaViewManager.UserGachaLocalData.user_info[0].orb = (int.Parse(_userOrb) - int.Parse(_useOrb)).ToString();
			}
			
			// Both queue keys are written before the redirect, so they name the gacha production
			// scene as the next scene and the current level as the one to return to.
			CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","06_GachaProduction");
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",Application.loadedLevelName);

			// ガチャ演出に移動
			SceneManager.NextSceneRedirect("99_Loading");
		}
		
		/// <summary>
		/// ガチャ購入確認ポップアップでキャンセルを選択した場合
		/// </summary>
		public void ConfirmGachaPopUpCancel()
		{
			// Cancel handling is passed to the shared GachaButtonManager instance.
			SingletonMonoBehaviourFast<GachaButtonManager>.Instance.ConfirmGachaPopUpCancel();
		}

		/// <summary>
		/// [詳細ボタン]ボタン押下時に通知.
		/// </summary>
		public void OpenGachaItemListButton(GameObject selectObj)
		{
			// グループIDをセット
			GachaButtonManager.gachaGroupId = selectObj.name;
			// selectObj.name is the group id that SetObjectName put on the detail button.
			Debug.Log("tap id : "+GachaButtonManager.gachaGroupId);
			SingletonMonoBehaviourFast<GachaButtonManager>.Instance.OpenGachaItemListButton();
		}

		/// <summary>
		/// [閉じるボタン]ボタン押下時に通知.
		/// </summary>
		public void CloseGachaItemListButton()
		{
			// Closing the item list is handled entirely by GachaButtonManager.
			SingletonMonoBehaviourFast<GachaButtonManager>.Instance.CloseGachaItemListButton();
		}


		/// <summary>
		/// [ショップボタン]ボタン押下時に通知.
		/// </summary>
		public void OpenShopButton()
		{
			// Reached from the shortage popup's OK, which names this method.
			SingletonMonoBehaviourFast<GachaButtonManager>.Instance.OpenShopButton();
		}

		#endregion public
	}
	
}
