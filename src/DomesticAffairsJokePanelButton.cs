/*
 * A two-tap panel. The first click shows the label and switches the sprite. Any later click plays
 * the close animation, and CloseAnimationEnd, invoked from that animation, restores the label,
 * sprite and count, then hides the panel.
 */
using UnityEngine;
using ViewLogic;

public class DomesticAffairsJokePanelButton : MonoBehaviour
{
	private int _ClickCount = 0;

	[SerializeField]
	private UILabel _label;
	[SerializeField]
	private UISprite _lili;
	
	private void OnClick()
	{
		// The count keeps rising on every click after the first, so each one replays the close
		// animation until it resets.
		this._ClickCount++;

		//ボタン一回目のクリック、ボタンニ回目以降のクリック処理
		if(this._ClickCount == 1){
			_label.gameObject.SetActive(true);
			_lili.spriteName = "riri_navi_05";

		}else{
			this.gameObject.GetComponent<Animator>().Play("JokePanelCloseAnimation");

		}
	}
	//アニメーションで呼んでるよ〜
	private void CloseAnimationEnd()
	{
		_label.gameObject.SetActive(false);
		_lili.spriteName = "riri_navi_01";
		// Resetting to 0 makes the next time the panel opens start again at the first-click state.
		this._ClickCount = 0;


		this.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
