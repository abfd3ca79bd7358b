/*
 * Sets the style image to unit scale at 115×115 pixels and its background to 232×246 pixels, and
 * logs an error for whichever of the two textures is unassigned.
 */
using UnityEngine;
using static Api.UserStatusEntity;

namespace ViewLogic {
public class StyleListView : MonoBehaviour {

	[SerializeField]
	private UITexture _style; // 画像
	[SerializeField]
	private UITexture _styleBg; // 背景
	
	// Use this for initialization
		public void Init(StyleList styleList) {

			// 表示していいいステータス
			if (this._style != null) {
				_style.transform.localScale = new Vector3 (1f, 1f, 1f);
				_style.width = 115;
				_style.height = 115;
			} else {
				Debug.LogError(" コンポーネントが外れています。");
			}

			if (this._styleBg != null) {
				_styleBg.width = 232;
				_styleBg.height = 246;
			} else {
				Debug.LogError("コンポーネントが外れています。");
			}
		}
	}
}
