/*
 * Shows a raid boss's HP panel. Init writes the "hp/hpmax" text and the participant count, and
 * feeds the remaining-HP ratio into this panel's own copy of the gauge material. SetDepth stacks
 * the panel's widgets above a given base depth.
 */
using System;
using UnityEngine;


namespace ViewLogic
{
	public class BattleRaidBossNowBattleHPPanel : MonoBehaviour
	{
		[SerializeField]
		private GameObject _showActive;

		[SerializeField]
		private GameObject _hpsprite;

		[SerializeField]
		private GameObject _hpbar;

		[SerializeField]
		private GameObject _hplabel;

		[SerializeField]
		private GameObject _userName;

		[SerializeField]
		private GameObject _activeUser;

		private float _hpNowRate;

		private float _hpDelayRate;

		private float _hpAddDeltaRate;

		private int _nowHp;

		private int _DelayChangeHP;

		private int _nowHpAddDelta;

		private Material _panelHpBarMaterial;

		/// <summary>
		/// hp and hpmax must parse as floats or float.Parse throws. For example, "300" and "1200"
		/// give a _rate of 0.25, and an hpmax of "0" yields Infinity or NaN.
		/// </summary>
		public void Init(string hp, string hpmax, string join_count)
		{
			this._hplabel.GetComponent<UILabel>().text = hp + "/" + hpmax;
			this._panelHpBarMaterial = (UnityEngine.Object.Instantiate(Resources.Load("Material/RaidHpGaugeMaterial")) as Material);
			if (this._hpbar.GetComponent<UITexture>() == null)
			{
				this._hpbar.AddComponent<UITexture>();
			}
			this._hpbar.GetComponent<UITexture>().material = this._panelHpBarMaterial;
			this._hpNowRate = float.Parse(hp) / float.Parse(hpmax);
			this._hpbar.GetComponent<UITexture>().material.SetFloat("_rate", this._hpNowRate);
			this._activeUser.transform.GetChild(0).GetComponent<UILabel>().text = join_count;
		}

		public void SetDepth(int depth)
		{
			// The bar texture gets depth+2 so it draws above the other widgets, which all share
			// depth+1.
			this._hpbar.GetComponent<UITexture>().depth = depth + 2;
			this._hpbar.transform.GetChild(0).GetComponent<UISprite>().depth = depth + 1;
			this._hpsprite.GetComponent<UISprite>().depth = depth + 1;
			this._hplabel.GetComponent<UILabel>().depth = depth + 1;
			this._activeUser.GetComponent<UISprite>().depth = depth + 1;
			this._activeUser.transform.GetChild(0).gameObject.GetComponent<UILabel>().depth = depth + 1;
		}
	}
}
