/*
 * Drives a piggy-bank display on the domestic affairs screen, switching between a static sprite
 * and CRI Mana movie clips. Init loads a clip into a target object, renames that object after the
 * clip file and marks a file as set. Update then polls every frame and picks a branch from
 * _piggyBank's name. The looping idle clip plays only while the local data shows gold to collect.
 * The one-shot collect clip plays together with the splash clip and, when it ends, brings the
 * sprite back and clears _isGoldGetButton. Show and Hide toggle a stop flag that Update checks
 * first.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using CriMana;
using static Api.DomesticAffairsEntity;
using ViewLogic;
using Api;

namespace Helper
{
	public class DomesticAffeirsManaRender : SingletonMonoBehaviourFast<DomesticAffeirsManaRender>
	{
		[SerializeField] GameObject _piggyBankSprite;
		[SerializeField] GameObject _piggyBank;
		[SerializeField] GameObject _piggyBankSplash;

		/// <summary>
		/// Set by Hide and cleared by Show; while it is set and no collect clip runs, Update keeps
		/// only the sprite shown.
		/// </summary>
		private bool _isStop = false;
		public GameObject _renovationIcon;
		/// <summary>
		/// While true, Update skips the icon and stop checks and leaves the idle clip alone; only
		/// the collect clip's PlayEnd branch sets it back to false.
		/// </summary>
		public bool _isGoldGetButton = false;
		/// <summary>
		/// Stays false until the first Init and is never cleared, so Update drives no player before
		/// a file is set.
		/// </summary>
		private bool _setFileCheck = false;

		void Update()
        {
			if (DomesticAffairsViewManager.Instance != null)
			{
				// An active renovation icon or a Hide puts the sprite in front unless a collect
				// clip runs, and returning here starts no movie.
				if ((_renovationIcon != null && _renovationIcon.activeSelf && !_isGoldGetButton) || (_isStop && !_isGoldGetButton))
                {
                    if (!_piggyBankSprite.activeSelf)
                    {
                        _piggyBankSprite.SetActive(true);
                    }
					return;
				}

                if (!_setFileCheck)
                {
                    return;
                }
                
                if (_piggyBank.name == "gold_pig.usm")
				{
					if (!_isGoldGetButton)
					{
						if (isGetGold())
						{
							// Stop, Ready and Playing are checked in this order each frame, so the
							// clip moves on one step whenever the player reports a new status.
							if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.Stop)
							{
								_piggyBank.GetComponent<CriManaMovieController>().player.Prepare();
							}
							if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.Ready)
							{
								_piggyBank.GetComponent<CriManaMovieController>().Play();
							}
							if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.Playing)
							{
								if (_piggyBankSprite.activeSelf)
								{
									_piggyBankSprite.SetActive(false);
								}
								_piggyBank.GetComponent<MeshRenderer>().enabled = true;
							}
						}
						else
						{
							if (!_piggyBankSprite.activeSelf)
							{
								_piggyBankSprite.SetActive(true);
							}
						}
					}
				}
				else if (_piggyBank.name == "gold_get_pig.usm")
				{
					if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.Stop)
					{
						_piggyBank.GetComponent<CriManaMovieController>().player.Prepare();
					}
					if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.Ready)
					{
						_piggyBank.GetComponent<CriManaMovieController>().Play();
					}
					if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.Playing)
					{
						_piggyBank.GetComponent<CriManaMovieController>().Play();
						_piggyBank.GetComponent<MeshRenderer>().enabled = true;
						_piggyBankSplash.GetComponent<CriManaMovieController>().Play();
						_piggyBankSplash.GetComponent<MeshRenderer>().enabled = true;
					}
					else if (_piggyBank.GetComponent<CriManaMovieController>().player.status == Player.Status.PlayEnd)
					{
						// At the end of the one-shot clip, both movies are hidden and the sprite
						// returns. Clearing the flag lets the checks at the top of Update apply
						// again.
						_piggyBank.GetComponent<MeshRenderer>().enabled = false;
						_piggyBankSplash.GetComponent<MeshRenderer>().enabled = false;
                        if (!_piggyBankSprite.activeSelf)
                        {
                            _piggyBankSprite.SetActive(true);
                        }
						_isGoldGetButton = false;
					}
				}
			}
        }

        /// <summary>
        /// CRIMovieControllの初期化
        /// </summary>
        /// <param name="fileName">読み込むファイル名</param>
        public void Init(string fileName, GameObject targetObj)
		{
			String filepath = ContentsHandler.CriLocalFilePath(fileName, 332.ToString(), DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list);
			// Update branches on this name, and the renderer stays off until Update or Show turns
			// it on.
			targetObj.name = fileName;
			targetObj.GetComponent <MeshRenderer>().enabled = false;
			// Stops any earlier clip before a new file is set, an ended one included, so Update can
			// prepare the new clip from Stop; a player already stopped needs no Stop.
			if(targetObj.GetComponent<CriManaMovieController>().player.status != Player.Status.Stop) 
			{  
				targetObj.GetComponent<CriManaMovieController>().Stop();
			}

			// Only the idle clip loops, so the collect clip reaches PlayEnd; only the splash clip
			// is drawn additively.
			if ("gold_pig.usm" == fileName)
			{
				targetObj.GetComponent<CriManaMovieController>().player.Loop(true);
			}
			else
			{
				targetObj.GetComponent<CriManaMovieController>().player.Loop(false);
			}

			if ("gold_get_splash.usm" == fileName)
			{
				targetObj.GetComponent<CriManaMovieController>().player.additiveMode = true;
			}
			else
			{
				targetObj.GetComponent<CriManaMovieController>().player.additiveMode = false;
			}

			targetObj.GetComponent<CriManaMovieController>().player.SetFile(null, filepath);

            _setFileCheck = true;
        }

		/// <summary>
		/// 表示
		/// </summary>
		public void Show(GameObject targetObj)
		{
			_isStop = false;
			// A finished clip stays hidden so its last frame is not shown again.
			if(targetObj.GetComponent<CriManaMovieController>().player.status != Player.Status.PlayEnd) 
			{ 
  				targetObj.GetComponent<MeshRenderer>().enabled = true;
			}
		}

        /// <summary>
        /// 非表示
        /// </summary>
        public void Hide(GameObject targetObj)
		{
			_isStop = true;
			targetObj.GetComponent<MeshRenderer>().enabled = false;
		}

		/// <summary>
		/// ゴールド獲得判定
		/// </summary>
		private bool isGetGold()
		{
			// Reads only group "1" and its entry "101": a get_gold of "25" gives true, "0" gives
			// false, no match gives false, and int.Parse throws on a non-integer value.
			bool isCheck = false;

			//すべてのグループ情報を比較
			foreach(GrowGroupList growGroupInfo in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
			{
				if (growGroupInfo.grow_group_id == "1")
				{
					foreach(GrowList tempGrowInfo in growGroupInfo.grow_list)
					{
						if(tempGrowInfo.grow_id == "101")
						{
							if(int.Parse(tempGrowInfo.get_gold) > 0)
							{
								isCheck = true;
							}
						}
					}
					// Stops at the first group "1", so later groups with that id are not read.
					break;
				}
			}
			return isCheck;
		}
	}
}
