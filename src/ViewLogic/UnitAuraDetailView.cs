/*
 * Shows one aura's details and lets the user preview other levels without changing the aura data.
 * Each Init fills the labels, rank sprites, texture and level buttons from an AuraInfo and stores
 * the level list. The UnitInfo overload does this for every aura of the unit, so the last one
 * stays on screen. LvUpButton and LvDownButton then step _level between 1 and aura_max_lv. They
 * adjust the shown percentages by per-level deltas from that list, treating the label text as the
 * running total, and grey out the button at either end of the range.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using ViewLogic;

namespace ViewLogic
{
	public class UnitAuraDetailView : SingletonMonoBehaviourFast<UnitAuraDetailView>
	{
		#region SerializeField
		/// <summary>
		/// Aura画像
		/// </summary>
		[SerializeField]
		private GameObject _aura;
		/// <summary>
		/// Aura名
		/// </summary>
		[SerializeField]
		private GameObject _auraName;
		/// <summary>
		/// Aura階級
		/// </summary>
		[SerializeField]
		private GameObject _auraRank;
		/// <summary>
		/// Aura背景
		/// </summary>
		[SerializeField]
		private GameObject _auraBg;
		/// <summary>
		/// Aura等級
		/// </summary>
		[SerializeField]
		private GameObject _auraLv;
		/// <summary>
		/// Aura補正値
		/// </summary>
		[SerializeField]
		private GameObject _effect_param;
		/// <summary>
		/// Aura補正率
		/// </summary>
		[SerializeField]
		private GameObject _effect_rate;
		/// <summary>
		/// ユニット詳細説明
		/// </summary>
		[SerializeField]
		private GameObject _description;
		/// <summary>
		/// 装備説明
		/// </summary>
		[SerializeField]
		private GameObject _eqDescription;
		/// <summary>
		/// Aura等級上げボタン
		/// </summary>
		[SerializeField]
		private GameObject _lvUpButton;
		/// <summary>
		/// Aura等級下げボタン
		/// </summary>
		[SerializeField]
		private GameObject _lvDownButton;
		#endregion

		/// <summary>
		/// Aura being shown. While it is null, both level buttons do nothing.
		/// </summary>
		private Api.AuraEntity.AuraInfo _auraInfo;
		/// <summary>
		/// Per-level deltas, matched by lv_type_id and lv in the button handlers.
		/// </summary>
		private List<Api.AuraEntity.AuraLvList> _auraLvList;
		/// <summary>
		/// Level currently previewed. It starts at aura_lv, and the buttons keep it within 1 to
		/// aura_max_lv.
		/// </summary>
		private int _level;

		public void Init(Api.UnitInfoEntity.UnitInfo unitInfo, List<Api.ContentsEntity.Contents> contentsList, List<Api.AuraEntity.AuraLvList> auraLvList)
		{
			// Cleared first, so a unit with an empty aura_info list leaves _auraInfo null and the
			// buttons inert, while the labels keep what the previous call showed.
			_auraInfo = null;
			_auraLvList = auraLvList;

			// Both buttons are re-enabled before the range checks below, since an earlier aura may
			// have greyed them out.
			_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
			_lvUpButton.GetComponent<UISprite>().color = Color.white;
			_lvDownButton.GetComponent<BoxCollider2D>().enabled = true;
			_lvDownButton.GetComponent<UISprite>().color = Color.white;

			// Every entry overwrites the same widgets, so only the last aura in the list stays
			// displayed and stored.
			foreach (Api.AuraEntity.AuraInfo auraInfo in unitInfo.aura_info)
			{
				_auraInfo = auraInfo;

				_auraName.GetComponent<UILabel>().text = auraInfo.aura_name;
				// Shown with one decimal, so "12.345" becomes "12.3%". The button handlers parse
				// this rounded text back as their starting value.
				_effect_param.GetComponent<UILabel>().text = string.Format("{0:f1}", float.Parse(auraInfo.effect_param)) + "%";
				_effect_rate.GetComponent<UILabel>().text = string.Format("{0:f1}", float.Parse(auraInfo.effect_rate)) + "%";
				_description.GetComponent<UILabel>().text = auraInfo.description;
				_eqDescription.GetComponent<UILabel>().text = auraInfo.eq_description;
				_auraLv.GetComponent<UILabel>().text = auraInfo.aura_lv;
				_level = int.Parse(auraInfo.aura_lv);

				int rank = int.Parse(auraInfo.rank);
				// Ranks 1 to 4 each set their own badge width and background. Any other rank
				// leaves the previous sprites untouched.
				if (rank == 1)
				{
					_auraRank.GetComponent<UISprite>().width = 37;
					_auraRank.GetComponent<UISprite>().height = 25;
					_auraRank.GetComponent<UISprite>().spriteName = "rank1";
					_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank1";
				}
				else if (rank == 2)
				{
					_auraRank.GetComponent<UISprite>().width = 37;
					_auraRank.GetComponent<UISprite>().height = 25;
					_auraRank.GetComponent<UISprite>().spriteName = "rank2";
					_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank2";
				}
				else if (rank == 3)
				{
					_auraRank.GetComponent<UISprite>().width = 40;
					_auraRank.GetComponent<UISprite>().height = 25;
					_auraRank.GetComponent<UISprite>().spriteName = "rank3";
					_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank3";
				}
				else if (rank == 4)
				{
					_auraRank.GetComponent<UISprite>().width = 53;
					_auraRank.GetComponent<UISprite>().height = 25;
					_auraRank.GetComponent<UISprite>().spriteName = "rank4";
					_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank4";
				}

				// If no texture comes back, the previous aura image stays in place.
				Texture2D texture = ContentsHandler.UnitTextueMaterial(auraInfo.image_id, 364.ToString(), contentsList);
				if (texture != null) _aura.GetComponent<UITexture>().mainTexture = texture;

				// At the maximum level the up button loses its collider and is greyed. At level
				// "1" the down button is treated the same way.
				if (auraInfo.aura_lv == auraInfo.aura_max_lv)
				{
					_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
					_lvUpButton.GetComponent<UISprite>().color = Color.gray;
				}
				if (auraInfo.aura_lv == "1")
				{
					_lvDownButton.GetComponent<BoxCollider2D>().enabled = false;
					_lvDownButton.GetComponent<UISprite>().color = Color.gray;
				}
			}
		}

		/// <summary>
		/// Same display steps as the UnitInfo overload, but for a single aura that is stored
		/// directly.
		/// </summary>
		public void Init(Api.AuraEntity.AuraInfo auraInfo, List<Api.ContentsEntity.Contents> contentsList, List<Api.AuraEntity.AuraLvList> auraLvList)
		{
			_auraInfo = auraInfo;
			_auraLvList = auraLvList;

			_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
			_lvUpButton.GetComponent<UISprite>().color = Color.white;
			_lvDownButton.GetComponent<BoxCollider2D>().enabled = true;
			_lvDownButton.GetComponent<UISprite>().color = Color.white;

			_auraName.GetComponent<UILabel>().text = auraInfo.aura_name;
			_effect_param.GetComponent<UILabel>().text = string.Format("{0:f1}", float.Parse(auraInfo.effect_param)) + "%";
			_effect_rate.GetComponent<UILabel>().text = string.Format("{0:f1}", float.Parse(auraInfo.effect_rate)) + "%";
			_description.GetComponent<UILabel>().text = auraInfo.description;
			_eqDescription.GetComponent<UILabel>().text = auraInfo.eq_description;
			_auraLv.GetComponent<UILabel>().text = auraInfo.aura_lv;
			_level = int.Parse(auraInfo.aura_lv);

			int rank = int.Parse(auraInfo.rank);
			if (rank == 1)
			{
				_auraRank.GetComponent<UISprite>().width = 37;
				_auraRank.GetComponent<UISprite>().height = 25;
				_auraRank.GetComponent<UISprite>().spriteName = "rank1";
				_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank1";
			}
			else if (rank == 2)
			{
				_auraRank.GetComponent<UISprite>().width = 37;
				_auraRank.GetComponent<UISprite>().height = 25;
				_auraRank.GetComponent<UISprite>().spriteName = "rank2";
				_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank2";
			}
			else if (rank == 3)
			{
				_auraRank.GetComponent<UISprite>().width = 40;
				_auraRank.GetComponent<UISprite>().height = 25;
				_auraRank.GetComponent<UISprite>().spriteName = "rank3";
				_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank3";
			}
			else if (rank == 4)
			{
				_auraRank.GetComponent<UISprite>().width = 53;
				_auraRank.GetComponent<UISprite>().height = 25;
				_auraRank.GetComponent<UISprite>().spriteName = "rank4";
				_auraBg.GetComponent<UISprite>().spriteName = "aurabg_rank4";
			}

			Texture2D texture = ContentsHandler.UnitTextueMaterial(auraInfo.image_id, 364.ToString(), contentsList);
			if (texture != null) _aura.GetComponent<UITexture>().mainTexture = texture;

			if (auraInfo.aura_lv == auraInfo.aura_max_lv)
			{
				_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
				_lvUpButton.GetComponent<UISprite>().color = Color.gray;
			}
			if (auraInfo.aura_lv == "1")
			{
				_lvDownButton.GetComponent<BoxCollider2D>().enabled = false;
				_lvDownButton.GetComponent<UISprite>().color = Color.gray;
			}
		}

		public void LvUpButton()
		{
			// Up step: the level is incremented first, then the delta entry for the new level is
			// added. For example, at level 2 showing 10.0%, a level-3 entry with effect_param 1.5
			// gives 11.5%.
			if (_auraInfo != null && _level < int.Parse(_auraInfo.aura_max_lv))
			{
				CriSoundManager.sePlayCue(9107);
				_level++;

				float effectParam = float.Parse(_effect_param.GetComponent<UILabel>().text.Replace("%", string.Empty));
				float effectRate = float.Parse(_effect_rate.GetComponent<UILabel>().text.Replace("%", string.Empty));

				foreach (Api.AuraEntity.AuraLvList auraLvList in _auraLvList)
				{
					// If no entry matches the type and the new level, the percentages stay as they
					// were while the level still changes.
					if (auraLvList.lv_type_id == _auraInfo.lv_type_id && auraLvList.lv == _level.ToString())
					{
						_effect_param.GetComponent<UILabel>().text = string.Format("{0:f1}", effectParam + float.Parse(auraLvList.effect_param)) + "%";
						_effect_rate.GetComponent<UILabel>().text = string.Format("{0:f1}", effectRate + float.Parse(auraLvList.effect_rate)) + "%";
						break;
					}
				}

				_auraLv.GetComponent<UILabel>().text = _level.ToString();

				if (_level == int.Parse(_auraInfo.aura_max_lv))
				{
					_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
					_lvUpButton.GetComponent<UISprite>().color = Color.gray;
				}
				// Leaving level 1 re-enables the down button that Init or LvDownButton may have
				// disabled.
				if (!_lvDownButton.GetComponent<BoxCollider2D>().enabled)
				{
					_lvDownButton.GetComponent<BoxCollider2D>().enabled = true;
					_lvDownButton.GetComponent<UISprite>().color = Color.white;
				}
			}
		}

		public void LvDownButton()
		{
			// Reverses the up step: the current level's delta is subtracted before decrementing.
			// Going from 3 back to 2 removes the same 1.5 and returns to 10.0%.
			if (_auraInfo != null && _level > 1)
			{
				CriSoundManager.sePlayCue(9107);
				float effectParam = float.Parse(_effect_param.GetComponent<UILabel>().text.Replace("%", string.Empty));
				float effectRate = float.Parse(_effect_rate.GetComponent<UILabel>().text.Replace("%", string.Empty));

				foreach (Api.AuraEntity.AuraLvList auraLvList in _auraLvList)
				{
					if (auraLvList.lv_type_id == _auraInfo.lv_type_id && auraLvList.lv == _level.ToString())
					{
						_effect_param.GetComponent<UILabel>().text = string.Format("{0:f1}", effectParam - float.Parse(auraLvList.effect_param)) + "%";
						_effect_rate.GetComponent<UILabel>().text = string.Format("{0:f1}", effectRate - float.Parse(auraLvList.effect_rate))+ "%";
						break;
					}
				}

				// Decremented only after the lookup. Doing it first would subtract the lower
				// level's delta instead.
				_level--;
				_auraLv.GetComponent<UILabel>().text = _level.ToString();

				if (_level == 1)
				{
					_lvDownButton.GetComponent<BoxCollider2D>().enabled = false;
					_lvDownButton.GetComponent<UISprite>().color = Color.gray;
				}
				// Dropping below the maximum re-enables the up button.
				if (!_lvUpButton.GetComponent<BoxCollider2D>().enabled)
				{
					_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
					_lvUpButton.GetComponent<UISprite>().color = Color.white;
				}
			}
		}
	}
}
