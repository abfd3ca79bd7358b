/*
 * Shop scene entry: other screens fill these static fields before switching here, and Start builds
 * the shared header from the user and item lists and opens the shop view on the requested tab.
 */
using System.Collections.Generic;
using UnityEngine;
using Api;
using ViewLogic;

/// <summary>
/// 11_Shop の管理。ガチャ・クエスト・スクラッチの画面が遷移の前にデータと開くタブ、戻り先を渡す。
/// 購入の通信（ShopBuyApplication, InAppPurchaseSuccessApplication）がデータを書き換える。
/// </summary>
public class ShopViewManager : SingletonMonoBehaviourFast<ShopViewManager>
{
	public static List<UserInfoEntity.UserInfo> userInfo;
	public static List<ItemInfoEntity.ItemInfo> itemInfo;
	public static List<UseItemEntity.UseItem> useItem;
	public static List<ShopEntity.ShopList> shopList;
	public static List<InAppPurchaseEntity.PaymentList> paymentList;
	public static List<ContentsEntity.Contents> contentsList;

	// 最初に開くタブ（1:オーブ課金 10〜:アイテム 20〜:交換）
	public static int _shopSortType;
	// 戻り先のシーン
	public static string _sceneBackName;
	// 購入で戻り先のデータが古くなったら、戻りはローディング経由
	public static bool _backToLoading;

	void Start()
	{
		// Reset on every entry, so a value left from an earlier visit does not carry over.
		_backToLoading = false;
		//共通ヘッダー生成
		CommonHeader.Instance.CreateHeader(userInfo, useItem);
		ShopView.Instance.Init(_shopSortType);
	}
}
