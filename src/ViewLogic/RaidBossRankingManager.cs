/*
 * Builds the raid boss ranking list. Init destroys existing rows, resets to the total ranking tab,
 * repositions and re-layers the two tab buttons, creates the rows, and loads the raid image and
 * background. CreateRankingPanels reads RaidBossBattleApplication._localData.my_ranking and, by
 * _rankingShowState, instantiates one row per total or level ranking entry under the grid. It
 * highlights the local user's row and slides each row in from the right.
 */
using System;
using System.Collections.Generic;
using static Api.ContentsEntity;
using Helper;
using UnityEngine;


namespace ViewLogic
{
	public class RaidBossRankingManager : MonoBehaviour
	{
		/// <summary>
		/// Values match _rankingShowState: 0 is the total ranking, 1 the level ranking.
		/// </summary>
		public enum RANKING_SHOW_STATE
		{
			TOTAL_RANKING,
			LEVEL_RANKING
		}

		[SerializeField]
		private GameObject _background;

		[SerializeField]
		private GameObject _raidImage;

		[SerializeField]
		private GameObject _TotalRankButton;

		[SerializeField]
		private GameObject _levelRankButton;

		[SerializeField]
		private GameObject _unitList;

		[SerializeField]
		private GameObject _uiGrid;

		/// <summary>
		/// Rows owned by this manager; each rebuild destroys and clears them first.
		/// </summary>
		private List<GameObject> _rankingPanelList = new List<GameObject>();

		/// <summary>
		/// Any value other than 0 or 1 makes CreateRankingPanels build no rows.
		/// </summary>
		public int _rankingShowState;

		public GameObject GetTotalRankButton()
		{
			return this._TotalRankButton;
		}

		public GameObject GetLevelRankButton()
		{
			return this._levelRankButton;
		}

		public void Init()
		{
			foreach (GameObject obj in this._rankingPanelList)
			{
				UnityEngine.Object.Destroy(obj);
			}
			this._rankingPanelList.Clear();
			this._rankingShowState = 0;
			// A button at sprite depth 1 sits 5 units higher than at depth 2. Total is raised 5,
			// then moved back if it was already at depth 1; Level is lowered 5 if it was at depth
			// 1. For example, with Total at 2 and Level at 1 beforehand, Total moves +5 and Level
			// -5.
			Vector3 depthup = this._TotalRankButton.transform.localPosition;
			depthup.y += 5f;
			this._TotalRankButton.transform.localPosition = depthup;
			if (this._TotalRankButton.GetComponent<UISprite>().depth == 1)
			{
				depthup = this._TotalRankButton.transform.localPosition;
				depthup.y -= 5f;
				this._TotalRankButton.transform.localPosition = depthup;
			}
			if (this._levelRankButton.GetComponent<UISprite>().depth == 1)
			{
				depthup = this._levelRankButton.transform.localPosition;
				depthup.y -= 5f;
				this._levelRankButton.transform.localPosition = depthup;
			}
			this._TotalRankButton.GetComponent<UISprite>().depth = 1;
			// Each button's child sprite gets the opposite depth to its button.
			this._TotalRankButton.transform.GetChild(0).GetComponent<UISprite>().depth = 2;
			this._levelRankButton.GetComponent<UISprite>().depth = 2;
			this._levelRankButton.transform.GetChild(0).GetComponent<UISprite>().depth = 1;
			this.CreateRankingPanels();
			// The raid image's contents list comes from RaidBossViewManager in an all-user event
			// and from RaidBossBattleApplication otherwise; the background always uses
			// RaidBossViewManager's.
			if (SingletonMonoBehaviourFast<RaidCombatReadyManager>.Instance._allUserEvent)
			{
				this._raidImage.GetComponent<UITexture>().mainTexture = this.GetTexture(RaidCombatReadyManager._fileID, 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidRankingImage.ToString());
			}
			else
			{
				this._raidImage.GetComponent<UITexture>().mainTexture = this.GetTexture(RaidCombatReadyManager._fileID, 373.ToString(), Api.RaidBossBattleApplication._localData.contents_list, UnitMotionType.RaidRankingImage.ToString());
			}
			this._background.GetComponent<UITexture>().mainTexture = this.GetTexture("bg_normal", 373.ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
		}

		public void CreateRankingPanels()
		{
			if (0 < this._rankingPanelList.Count)
			{
				foreach (GameObject obj in this._rankingPanelList)
				{
					UnityEngine.Object.Destroy(obj);
				}
				this._rankingPanelList.Clear();
			}
			// Resets the scroll view to its start and springs the panel back to the origin before
			// new rows are added.
			this._unitList.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
			this._unitList.GetComponent<SpringPanel>().enabled = true;
			this._unitList.GetComponent<SpringPanel>().target = new Vector3(0f, 0f, 0f);
			// Row y position starts at 0 and drops 45 per row across all groups, so rows sit at 0,
			// -45, -90 and so on.
			int index = 0;
			switch (this._rankingShowState)
			{
			case 0:
				for (int i = 0; i < Api.RaidBossBattleApplication._localData.my_ranking.Count; i++)
				{
					for (int j = 0; j < Api.RaidBossBattleApplication._localData.my_ranking[i].total_ranking.Count; j++)
					{
						GameObject raidRankingPanel = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidRankingPanel")) as GameObject;
						raidRankingPanel.transform.parent = this._uiGrid.transform;
						raidRankingPanel.transform.localScale = new Vector3(1f, 1f, 1f);
						raidRankingPanel.transform.localPosition = new Vector3(400f, 0f, 0f);
						raidRankingPanel.GetComponent<RaidBossRankingPanel>().Init(Api.RaidBossBattleApplication._localData.my_ranking[i].total_ranking[j].rank, Api.RaidBossBattleApplication._localData.my_ranking[i].total_ranking[j].user_name, Api.RaidBossBattleApplication._localData.my_ranking[i].total_ranking[j].battle_max_damage, Api.RaidBossBattleApplication._localData.my_ranking[i].total_ranking[j].unit_list);
						// The row's first child is shown only for the entry whose user_id equals
						// the local user's.
						if (Api.RaidBossBattleApplication._localData.my_ranking[i].total_ranking[j].user_id == Api.RaidBossBattleApplication._localData.user_id)
						{
							raidRankingPanel.transform.GetChild(0).gameObject.SetActive(true);
						}
						else
						{
							raidRankingPanel.transform.GetChild(0).gameObject.SetActive(false);
						}
						// The delay grows within a group: j 0 waits 0.3s, j 1 waits 0.4s and j 2
						// waits 0.6s, restarting for each my_ranking group.
						if (j == 0)
						{
							this.TweenPositionMove(raidRankingPanel, 0.3f, (float)index);
						}
						else
						{
							this.TweenPositionMove(raidRankingPanel, 0.2f * (float)(j + 1), (float)index);
						}
						this._rankingPanelList.Add(raidRankingPanel);
						index -= 45;
					}
				}
				break;
			case 1:
				for (int k = 0; k < Api.RaidBossBattleApplication._localData.my_ranking.Count; k++)
				{
					for (int l = 0; l < Api.RaidBossBattleApplication._localData.my_ranking[k].level_ranking.Count; l++)
					{
						GameObject raidRankingPanel = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidRankingPanel")) as GameObject;
						if (Api.RaidBossBattleApplication._localData.my_ranking[k].level_ranking[l].user_id == Api.RaidBossBattleApplication._localData.user_id)
						{
							raidRankingPanel.transform.GetChild(0).gameObject.SetActive(true);
						}
						else
						{
							raidRankingPanel.transform.GetChild(0).gameObject.SetActive(false);
						}
						raidRankingPanel.transform.parent = this._uiGrid.transform;
						raidRankingPanel.transform.localScale = new Vector3(1f, 1f, 1f);
						raidRankingPanel.transform.localPosition = new Vector3(400f, 0f, 0f);
						raidRankingPanel.GetComponent<RaidBossRankingPanel>().Init(Api.RaidBossBattleApplication._localData.my_ranking[k].level_ranking[l].rank, Api.RaidBossBattleApplication._localData.my_ranking[k].level_ranking[l].user_name, Api.RaidBossBattleApplication._localData.my_ranking[k].level_ranking[l].battle_max_damage, Api.RaidBossBattleApplication._localData.my_ranking[k].level_ranking[l].unit_list);
						// Here the delay is 0.2*(k*l+1). The very first row waits 0.3s, every
						// other row of group k 0 waits 0.2s, and k 1, l 2 waits 0.6s.
						if (k == 0 && l == 0)
						{
							this.TweenPositionMove(raidRankingPanel, 0.3f, (float)index);
						}
						else
						{
							this.TweenPositionMove(raidRankingPanel, 0.2f * (float)(k * l + 1), (float)index);
						}
						index -= 45;
						this._rankingPanelList.Add(raidRankingPanel);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Returns null when CriLocalFilePath gives an empty path. Otherwise LoadImage resizes the
		/// 4x4 texture to the file's image, and Apply(true, true) builds mipmaps and drops the CPU
		/// copy.
		/// </summary>
		private Texture GetTexture(string fileName, string type, List<Contents> contentsList, string motionType)
		{
			string bossSpritePath = ContentsHandler.CriLocalFilePath(fileName, type, contentsList, motionType);
			if (bossSpritePath == string.Empty)
			{
				Debug.Log("targetpanel loadCancel = " + fileName);
				return null;
			}
			Texture2D texture = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
			byte[] binaryLoad = ContentsHandler.GetBinaryLocalLoad(bossSpritePath);
			texture.LoadImage(binaryLoad);
			texture.Apply(true, true);
			return texture;
		}

		/// <summary>
		/// Rows without a TweenPosition stay at their spawn position. Otherwise the tween is set to
		/// run from x 400 to x 0 at the given y over 0.2s, with delay set to delayTime, before
		/// TweenPosition.Begin starts it.
		/// </summary>
		private void TweenPositionMove(GameObject targetG, float delayTime, float posy)
		{
			TweenPosition twp = targetG.GetComponent<TweenPosition>();
			if (twp == null)
			{
				return;
			}
			float posx = 400f;
			twp.from = new Vector3(posx, posy, 0f);
			twp.to = new Vector3(0f, posy, 0f);
			twp.value = new Vector3(posx, posy, 0f);
			twp.duration = 0.2f;
			twp.delay = delayTime;
			TweenPosition.Begin(targetG, twp.duration, twp.to);
		}
	}
}
