/*
 * Shows one raid material: its 40x40 icon, taken from the summon application's contents list, on
 * this object's UITexture, plus labeled need and stock counts.
 */
using static Api.MaterialListEntity;
using static Api.RaidBossBattleEntity;
using Helper;
using UnityEngine;


namespace ViewLogic
{
	public class RaidBossMaterialPanel : MonoBehaviour
	{
		[SerializeField]
		private UILabel _needNumber;

		[SerializeField]
		private UILabel _StockNumber;

		public void Init(MaterialList materialList)
		{
			Debug.Log("raid material_id" + materialList.material_id);
			int dass_type = 363;
			Texture2D texture = ContentsHandler.UnitTextueMaterial(materialList.material_id, dass_type.ToString(), Api.RaidBossSummonApplication._localData.contents_list, 40, 40, 0, string.Empty);
			base.gameObject.GetComponent<UITexture>().mainTexture = texture;
			// Either label may be left unassigned; Unity's bool check skips an unassigned or
			// destroyed label.
			if (this._needNumber)
			{
				this._needNumber.text = "必要数 " + materialList.need_count;
			}
			if (this._StockNumber)
			{
				this._StockNumber.text = "所持数 " + materialList.material_count;
			}
		}
	}
}
