/*
 * Shows a unit's full-body texture and counts taps on it until _TapFailed is set; Init resets
 * both. GetUnitTexture is static and is shared with the battle state window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニットの全身画像（UITexture）。タップ回数を数える（リミットブレイクの連打）
/// </summary>
public class BattleUnitDetailTexture : MonoBehaviour
{
	/// <summary>
	/// Init からのタップ回数
	/// </summary>
	public int TapCount;

	/// <summary>
	/// 連打の受付が終わった（失敗した）
	/// </summary>
	public bool _TapFailed;

	/// <summary>
	/// heroID が空ならユニット画像、1100020 なら主人公、それ以外はヒロインの画像
	/// </summary>
	public void Init(Api.QuestDungeonEntity.UnitInfo unitInfo, List<Api.ContentsEntity.Contents> contentsList, string heroID)
	{
		TapCount = 0;
		_TapFailed = false;
		GetComponent<UITexture>().mainTexture = GetUnitTexture(unitInfo, contentsList, heroID);
	}

	public static Texture2D GetUnitTexture(Api.QuestDungeonEntity.UnitInfo unitInfo, List<Api.ContentsEntity.Contents> contentsList, string heroID)
	{
		// An empty heroID loads the unit's own image from the contents list. Any other heroID uses
		// a fixed Resources texture instead.
		if (heroID == string.Empty)
		{
			return Helper.ContentsHandler.UnitTextueMaterial(unitInfo.unit_id, 361.ToString(), contentsList, 0, 0, 0, "L");
		}
		if (heroID == "1100020")
		{
			return Resources.Load("Texture/Hero") as Texture2D;
		}
		return Resources.Load("Texture/Heroine") as Texture2D;
	}

	void OnClick()
	{
		// Once _TapFailed is true, taps stop counting until Init runs again.
		if (!_TapFailed)
		{
			TapCount++;
		}
	}
}
