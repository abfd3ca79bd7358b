/*
 * Wraps the platform SDK's REST calls for profile lookup, payment and text inspection. Outcomes
 * are reported through the static _apiResult, which the callbacks set once their asynchronous
 * streams answer. PaymentApi posts a payment and opens the payment web view. On success it adds
 * the bought orbs to the shop, header and scene-local data, then shows a popup. PostInspectionApi
 * submits text and remembers its text id. PutInspectionApi updates the text for that id and falls
 * back to a new post when no id is known.
 */
using UnityEngine;
using UniRx;
using TORVATRA.Unity;
using System;
using Api;

namespace Helper
{
	public class TorvatraApiHelper : SingletonMonoBehaviourFast<TorvatraApiHelper>
	{
		/// <summary>
		/// Callbacks write the literals 1 and 2, matching Succeed and Failed; nothing in this class
		/// sets it back to 0.
		/// </summary>
		public static int _apiResult = 0;
		/// <summary>
		/// _apiResult の値
		/// </summary>
		public enum TorvatraHttpState
		{
			Wait = 0,
			Succeed = 1,
			Failed = 2
		}
		/// <summary>
		/// PostInspectionApi の textTypeId（1,2 はテキストIDを保持する、3 はレイドのコメント）
		/// </summary>
		public enum TorvatraHttpType
		{
			UserInspection = 1,
			Raid = 3
		}
		/// <summary>
		/// Holds the text id from the last accepted post of type 1 or 2; PutInspectionApi updates
		/// the text under this id.
		/// </summary>
		public static string _userNameTextId = string.Empty;

		/// <summary>
		/// DMMの内部遷移の左メニューが開いてるかの判定
		/// </summary>
		/// <returns><c>true</c>, DMMメニューが開いてる場合は、<c>false</c> を返す return.</returns>
		public static bool TorvatraMenuHandler()
		{
			if (NavigationDrawer.instance != null)
			{
				NavigationDrawer inst = NavigationDrawer.instance;
				// The menu counts as closed only when it is slid left by exactly its own width.
				// With width 300, x -300 gives false and x 0 gives true; no drawer instance also
				// gives false.
				if (inst.menuList.anchoredPosition.x != -inst.menuList.sizeDelta.x)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ユーザー情報取得処理
		/// </summary>
		public void GetPersonId()
		{
			// Only logs the first profile entry, printing the private marker for an empty age or a
			// DateTime.MinValue birthday. The error handler is empty, so a failure leaves no log.
			RestApiHelper.Request.GetMyProfile().Subscribe( 
				result => {
					Person personResult = result.GetFirstEntry();
					Debug.Log("ユーザーID: " + personResult.id);
					Debug.Log("ニックネーム: " + personResult.nickname);
					if (personResult.age == string.Empty)
					{
						Debug.Log("年齢: 非公開");
					}
					else
					{
						Debug.Log("年齢: " + personResult.age);
					}
					if (personResult.birthday == DateTime.MinValue)
					{
						Debug.Log("誕生日: 非公開");
					}
					else
					{
						Debug.Log("誕生日: " + personResult.birthday);
					}
					Debug.Log("自己紹介: " + personResult.aboutMe);
				}
				, ex => {
				}
			);
		}

		/// <summary>
		/// 課金処理
		/// </summary>
		/// <returns>The api.</returns>
		public void PaymentApi(Api.InAppPurchaseEntity.PaymentList paymentInfo, string imageUrl, int quantity, GameObject envLoadingObj)
		{
			String userId = LoadingManager._userId;

			// An empty stored user id sends the player back to the start scene.
			if (userId == string.Empty)
			{
				SceneManager.NextSceneRedirect("01_Start");
			}

			Payment payment = new Payment();
			// The callback URL carries the user and payment ids: user u1 and payment p5 give the
			// base followed by "/u1/p5".
			payment.callbackUrl = ApiData.GetDataURL("API_TORVATRA_PAYMENT_CALLBACK_URI") + "/" + userId + "/" + paymentInfo.payment_id;
			payment.finishPageUrl = ApiData.GetDataURL("API_TORVATRA_PAYMENT_FINISH_URI") + "/" + userId;
			payment.message = paymentInfo.payment_name;

			PaymentItem item = new PaymentItem();
			item.itemId = paymentInfo.payment_id;
			item.itemName = paymentInfo.payment_name;
			// int.Parse throws on a price that is not a whole number, before any request is sent.
			item.unitPrice = int.Parse(paymentInfo.price);
			item.quantity = quantity;
			item.imageUrl = imageUrl;
			item.description = paymentInfo.payment_name + "を購入 (利用期限：購入日時から180日)";
			payment.paymentItems.Add(item);

			// The web view opens only after the payment post returns, and an error in either
			// stream sets _apiResult to 2.
			RestApiHelper.Request.PostPayment(payment).Subscribe(
				result =>
				{
					Payment paymentResult = result.GetFirstEntry();
					Debug.Log(string.Format("ペイメント ID: {0}", paymentResult.paymentId));
					Debug.Log(string.Format("ステータス: {0}", paymentResult.status));
					Debug.Log(string.Format("注文日時: {0}", paymentResult.orderedTime));

					SdkPlugin.OpenPaymentViewAsObservable(paymentResult).Subscribe(
						resResult =>
						{
							Debug.Log(resResult.kind.ToString());
							switch (resResult.kind)
							{
								case WebViewEventKind.Succeeded:
									Debug.Log("購入に成功しました。");
									Debug.Log(string.Format("ペイメント ID: {0}", resResult.value));
									// フロント側のオーブの値を更新（オーブ買った時のみ）
									int orb = int.Parse(ShopViewManager.userInfo[0].orb) + int.Parse(paymentInfo.orb);
                                    // The new total is the shop's cached orb count plus the bought
                                    // amount: 100 held and 50 bought gives 150. That total is
                                    // written to the shop data and the header label.
                                    Debug.Log("更新後の所持数 : " + orb);
									ShopViewManager.userInfo[0].orb = orb.ToString();
									SingletonMonoBehaviourFast<ViewLogic.CommonHeader>.Instance.GetOrbGameObject().GetComponent<UILabel>().text = orb.ToString();

									// 戻ってきたらloading
									ShopViewManager._backToLoading = true;

									// 各画面のローカルデータを更新
									// ガチャから飛んだ時はガチャのローカルデータを更新
									if (ShopViewManager._sceneBackName == "06_Gacha") {
										// Only the screen the shop was opened from gets its local
										// user data updated; other back scenes keep just the shop
										// copy.
										if (ViewLogic.GachaViewManager.UserGachaLocalData != null)
										{
											ViewLogic.GachaViewManager.UserGachaLocalData.user_info[0].orb = orb.ToString();
										}
										else
										{
											Debug.Log("データ取れなかったよー");
										}
									}
									// メインクエストから飛んだ時はメインクエストのローカルデータを更新
									else if (ShopViewManager._sceneBackName == "03_MainQuest") {
										if (ViewLogic.MainQuestViewManager.UserQuestLocalData != null)
										{
											ViewLogic.MainQuestViewManager.UserQuestLocalData.user_info[0].orb = orb.ToString();
										}
										else
										{
											Debug.Log("データ取れなかったよー");
										}
									}

									// Purchase reports go to the tracking services only in the
									// product environment.
									if (ApiData._env == "product")
									{
										//Partytrackにクレカ決済通知を送る
										Partytrack.sendPayment(paymentInfo.store_id,1,"JPY",double.Parse(paymentInfo.price));

										//Google Ad決済通知を送る
										DeviceService.GoogleAdPayment(paymentInfo.price);
                                    }

                                    string popText = "オーブ" + paymentInfo.orb + "個の\n購入が完了しました\n所持数:" + orb + "個";
                                    NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
                                    nguiPopupHelper.CommonPopUpHelper("オーブ購入",
                                                                      popText,
                                                                      gameObject,
                                                                      gameObject,
                                                                      "ConfirmPopUpFix",
                                                                      string.Empty,
                                                                      "1_PopUp1ChoiceMesh",
                                                                      "O K",
                                                                      "キャンセル",
                                                                      NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                                    // Success is flagged after the popup is requested; Failed and
                                    // Cancelled both count as failure.
                                    _apiResult = 1;
									break;
								case WebViewEventKind.Failed:
									Debug.Log("購入に失敗しました。");
									_apiResult = 2;
									break;
								case WebViewEventKind.Cancelled:
									Debug.Log("購入がキャンセルされました。");
									_apiResult = 2;
									break;
							}
						}, 
						ex => {
							Debug.LogException(ex);
							_apiResult = 2;
						}
					);
				}, 
				ex => {
					Debug.LogException(ex);
					_apiResult = 2;
				}
			);
		}

		/// <summary>
		/// 公序良俗APIを呼び出す
		/// </summary>
		/// <returns>The inspection API.</returns>
		public void PostInspectionApi(string postText, int textTypeId = 0)
		{
			RestApiHelper.Request.PostInspection(postText).Subscribe(
				 result => {
					 UserText userTextResult = result.GetFirstEntry();
					 Debug.Log(string.Format("ユーザーテキスト ID: {0}", userTextResult.textId));
					 Debug.Log(string.Format("テキスト内容: {0}", userTextResult.data));
					 Debug.Log(string.Format("状態: {0}", userTextResult.status));
					 // Statuses 0 and 1 are accepted. Types 1 and 2 also store the text id and
					 // type 3 just succeeds. Any other type, the default 0 included, leaves
					 // _apiResult unchanged.
					 if (userTextResult.status == 0 || userTextResult.status == 1)
					 {
						 if (textTypeId == 1)
						 {
							 _userNameTextId = userTextResult.textId;
							 _apiResult = 1;

						 }
						 else if (textTypeId == 2)
						 {
							 _userNameTextId = userTextResult.textId;
							 _apiResult = 1;

						 }
						 else if (textTypeId == 3)
						 {
							 _apiResult = 1;
						 }
					 }
					 else
					 {
						 _apiResult = 2;
					 }
				 }, 
				 ex => {
					 Debug.LogException(ex);
					 _apiResult = 2;
				 }
			 );
		}

		/// <summary>
		///  公序良俗更新処理
		/// </summary>
		/// <returns>The inspection API.</returns>
		public void PutInspectionApi(string postText, int textTypeId = 0)
		{
            // Only type 2 is handled; other types do nothing and leave _apiResult as it was.
            if (textTypeId == 2)
			{
				if (_userNameTextId == string.Empty)
				{
					// With no id in memory, the id saved under this PlayerPrefs key is tried,
					// which gives an empty string when the key is missing. If the id is still
					// empty, the text is posted as new, and that post stores the returned id.
					_userNameTextId = PlayerPrefs.GetString("DissWorld-UserName");
				}
				if (_userNameTextId != string.Empty)
				{
                    Debug.Log("ユーザーテキスト ID: " + _userNameTextId);
					RestApiHelper.Request.PutInspection(_userNameTextId, postText).Subscribe(
						 result => {
							 Debug.Log("ユーザーテキスト更新成功");
							 _apiResult = 1;
						 },
						 ex => {
							 Debug.LogException(ex);
							 _apiResult = 2;
						 }
					 );
				}
				else
				{
                    // 更新出来なかったら、ユーザーテキスト新規作成処理を実行
                    PostInspectionApi(postText, textTypeId);
				}				 
			}
		}
	}
}
