/*
 * Initializes the LoadingLabelManager singleton when this component starts; the Start coroutine
 * ends right after that call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Api.InAppPurchaseEntity;

namespace ViewLogic {
/// <summary>
/// ロード画面の管理。
/// </summary>
public class LoadingViewManager : SingletonMonoBehaviourFast<LoadingViewManager> {
	// Use this for initialization
	IEnumerator Start() {
		SingletonMonoBehaviourFast<LoadingLabelManager>.Instance.Init();
		yield break;
	}
}
}
