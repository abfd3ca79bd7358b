/*
 * Drives an HP bar whose fill is the "_rate" float on a material cloned from a resource. Init
 * installs the clone and sets the bar full. ChangeValue records only the target fraction. Each
 * Update moves the displayed rate toward that target, snaps to it when close, and clamps it to
 * 0..1.
 */
using UnityEngine;

/// <summary>
/// バトルヒットポイントゲージ制御.
/// </summary>
public class BattleHpGaugeControl : MonoBehaviour {

	/// <summary>
	/// HpゲージのUITexture.
	/// </summary>
	[SerializeField]
	GameObject _hpBarObject;

	/// <summary>
	/// 現在hp割合
	/// </summary>
	float _hpNowRate;

	/// <summary>
	/// 変更途中hp割合
	/// </summary>
	float _hpChangedRate;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(){
		// Instantiating the Material gives this gauge its own copy, so later SetFloat calls do not
		// change other users of the loaded asset.
		Material _hpGaugeMat=Instantiate(Resources.Load("Material/RaidHpGaugeMaterial")) as Material;
		_hpBarObject.GetComponent<UITexture>().material=_hpGaugeMat;
		_hpBarObject.GetComponent<UITexture>().material.SetFloat("_rate",1);
		_hpNowRate=1;
		_hpChangedRate=1;
	}

	/// <summary>
	/// アンカーの変更
	/// </summary>
	/// <param name="anchor">Anchor.</param>
	public void SetAnchor(float anchor){
		_hpBarObject.GetComponent<UITexture>().material.SetFloat("_anchor",anchor);
	}

	/// <summary>
	/// 値の変更.
	/// </summary>
	/// <param name="hp">Hp.</param>
	/// <param name="hpmax">Hpmax.</param>
	public void ChangeValue(int hp,int hpmax){
		_hpNowRate=(float)hp/(float)hpmax;
	}

	void Update(){
		if(_hpBarObject.GetComponent<UITexture>().material==null){
			return;
		}
		if (_hpNowRate != _hpChangedRate) {
			float _rate = (_hpNowRate-_hpChangedRate);
			float _sign = _rate;
			// A gap under 0.1 snaps to the target; otherwise the bar closes the gap's own size
			// times deltaTime, e.g. from 1 toward 0.5 at deltaTime 0.016 it moves 0.008 in the
			// first frame.
			if (Mathf.Abs (_sign) < 0.1f) {
				_hpChangedRate = _hpNowRate;
			} else {
				_hpChangedRate +=  _rate * Time.deltaTime;

				if (_hpChangedRate <= 0) {
					_hpNowRate=0f;
					_hpChangedRate = 0;
				}
				if (_hpChangedRate >= 1) {
					_hpNowRate=1;
					_hpChangedRate = 1;
				}
			}
			_hpBarObject.GetComponent<UITexture>().material.SetFloat("_rate",_hpChangedRate);
		}
	}
}
