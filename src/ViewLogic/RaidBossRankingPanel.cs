/*
 * Fills one ranking row with the name, the damage with a "PT" suffix, the rank, and an icon per
 * listed unit. A rank of "0" instead shows the out-of-rank marker with no details.
 */
using System;
using System.Collections.Generic;
using static Api.RaidBossBattleEntity;
using Extention;
using Helper;
using UnityEngine;


namespace ViewLogic
{
	public class RaidBossRankingPanel : MonoBehaviour
	{
		[SerializeField]
		private GameObject _name;

		[SerializeField]
		private GameObject _totalDamage;

		[SerializeField]
		private GameObject _unitIconBase;

		[SerializeField]
		private GameObject _rank;

		[SerializeField]
		private GameObject _rankOut;

		private readonly int _loadForWaitforSecond = 4;

		public void Init(string rank, string name, string totaldamage, List<UnitList> unitlist)
		{
			// Early return: no unit icons are built for an out-of-rank row, and _rankOut is only
			// turned on here.
			if (rank == "0")
			{
				this._name.gameObject.SetActive(false);
				this._totalDamage.gameObject.SetActive(false);
				this._rank.GetComponent<UILabel>().text = string.Empty;
				this._rankOut.SetActive(true);
				return;
			}
			this._name.GetComponent<UILabel>().text = name;
			this._totalDamage.GetComponent<UILabel>().text = totaldamage + "PT";
			this._rank.GetComponent<UILabel>().text = rank;
			this._rankOut.SetActive(false);
			if (unitlist != null)
			{
				for (int i = 0; i < unitlist.Count; i++)
				{
					// Entries with unit_id "0" or null are skipped but keep their index, so icon x
					// is 40*i from the template and a skipped slot leaves a 40-unit gap.
					if (!(unitlist[i].unit_id == "0") && !(unitlist[i].unit_id == null))
					{
						GameObject loadingUnitIconObj = UnityEngine.Object.Instantiate<GameObject>(this._unitIconBase);
						loadingUnitIconObj.transform.parent = base.gameObject.transform;
						loadingUnitIconObj.transform.localScale = new Vector3(1f, 1f, 1f);
						Vector3 pos = this._unitIconBase.transform.localPosition;
						pos.x += (float)(40 * i);
						loadingUnitIconObj.transform.localPosition = pos;
						int dass_type = 371;
						// Each icon's texture is loaded by the ContentDownloadEngine found by tag,
						// so an object with that tag must exist.
						GameObject.FindGameObjectWithTag("ContentDownloadEngine").GetComponent<ContentDownloadEngine>().TexureLoadSet(unitlist[i].image_id, dass_type, Api.RaidBossBattleApplication._localData.contents_list, loadingUnitIconObj, string.Empty);
					}
				}
			}
		}
	}
}
