/*
 * Fills the raid summon screen from RaidBossSummonApplication._localData: material icons, boss
 * name, time limit, rank, boss image and background. Init shows the deck list and reveals one icon
 * slot per material. It then passes the static _fileID on to RaidCombatReadyManager before using
 * it to load the boss image. GetTexture turns a locally stored content file into a texture, or
 * null when no local path is found.
 */
using System.Collections.Generic;
using UnityEngine;
using Api;
using static Api.ContentsEntity;

namespace ViewLogic
{
	public class RaidSummonManager : SingletonMonoBehaviourFast<RaidSummonManager>
	{
		public static string _fileID;

		[SerializeField] GameObject _background;
		[SerializeField] GameObject _monsterName;
		[SerializeField] GameObject _limitTime;
		[SerializeField] GameObject _difficulity;
		[SerializeField] GameObject _icon1;
		[SerializeField] GameObject _icon2;
		[SerializeField] GameObject _icon3;
		[SerializeField] GameObject _icon4;
		[SerializeField] GameObject _raidbossIcon;
		
		public int _battleTypeID;

		/// <summary>
		/// Reset to empty on each Init.
		/// </summary>
		public static string _monster_id = string.Empty;

		public void Init()
		{
			_monster_id = string.Empty;
			SingletonMonoBehaviourFast<ButtonManager.RaidBossButtonManager>.Instance.GetDeckList().SetActive(true);

			_icon1.SetActive(false);
			_icon2.SetActive(false);
			_icon3.SetActive(false);
			_icon4.SetActive(false);

			// Materials fill the four slots in order; the switch has no case past 3, so a fifth or
			// later material is not shown, and slots beyond the list length stay hidden.
			for (int i = 0, length = RaidBossSummonApplication._localData.raid_info.material_list.Count; i < length; i++) {
				switch (i) {
				case 0:
					{
						_icon1.SetActive(true);
						_icon1.GetComponent<RaidBossMaterialPanel>().Init(RaidBossSummonApplication._localData.raid_info.material_list[i]);
						break;
					}
				case 1:
					{
						_icon2.SetActive(true);
						_icon2.GetComponent<RaidBossMaterialPanel>().Init(RaidBossSummonApplication._localData.raid_info.material_list[i]);
						break;
					}
				case 2:
					{
						_icon3.SetActive(true);
						_icon3.GetComponent<RaidBossMaterialPanel>().Init(RaidBossSummonApplication._localData.raid_info.material_list[i]);
						break;
					}
				case 3:
					{
						_icon4.SetActive(true);
						_icon4.GetComponent<RaidBossMaterialPanel>().Init(RaidBossSummonApplication._localData.raid_info.material_list[i]);
						break;
					}
				}
			}

			_monsterName.GetComponent<UILabel>().text = RaidBossSummonApplication._localData.raid_info.monster_name;
			_limitTime.GetComponent<UILabel>().text = RaidBossSummonApplication._localData.raid_info.last_time;
			_difficulity.GetComponent<UILabel>().text = RaidBossSummonApplication._localData.raid_info.rank;

			RaidCombatReadyManager._fileID = _fileID;
			_raidbossIcon.GetComponent<UITexture>().mainTexture = GetTexture(_fileID, 373.ToString(), RaidBossSummonApplication._localData.contents_list, UnitMotionType.RaidSummonImage.ToString());//画像ローカルロード
			// The background is looked up in RaidBossViewManager's contents list, not in the
			// summon data's.
			_background.GetComponent<UITexture>().mainTexture = GetTexture("bg_ready", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
		}

		/// <summary>
		/// Resolves the local path from file name, type code, contents list and motion type, then
		/// decodes the stored bytes into a new texture.
		/// </summary>
		private Texture GetTexture(string fileName, string type, List<Contents> contentsList, string motionType)
		{
			string path = Helper.ContentsHandler.CriLocalFilePath(fileName, type, contentsList, motionType);

			if (path == string.Empty) {
				Debug.Log("targetpanel loadCancel = " + fileName);
				return null; //ローカルファイルから漏れた
			}

			// The 4x4 size is temporary; LoadImage resizes the texture to the decoded image.
			Texture2D texture = new Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);

			byte[] assetObject = Helper.ContentsHandler.GetBinaryLocalLoad(path);
			texture.LoadImage(assetObject);
			// Apply(true, true) uploads the pixels and marks the texture no longer readable,
			// releasing its CPU-side copy.
			texture.Apply(true, true);
			return (texture);

		}
	}
}
