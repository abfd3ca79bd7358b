/*
 * Plays a looping reel of unit introduction movies on one player and plays the matching unit voice
 * as each movie begins. Init first pairs each recommended unit with its voice cue. It then picks
 * that unit's type 341 movie, preferring the introduce_up_ file over the plain one, and registers
 * the unit's cue sheet. All chosen files go onto the player as one concatenated queue. Update
 * starts the player when it is Ready and resizes the display once. It follows the
 * concatenated-movie counter to play each movie's voice, and appends the whole list again when the
 * last movie starts so the reel keeps looping.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using ViewLogic;
using static Api.ContentsEntity;
using static Api.RecomendInfoEntity;
using Helper;
using Extention;

public class GachaController : SingletonMonoBehaviourFast<GachaController>
{
	[SerializeField]
	private GameObject _introductionPlayer;
	
	public CriSoundEffectManager soundEffectManager;
	
	private CriMana.Player criManaPlayer;
	private MeshRenderer meshRenderer;

	/// <summary>
	/// playUnitList holds one entry per recommended unit. playList holds only the units that have a
	/// movie, in contentsList order.
	/// </summary>
	private List<PlayInfo> playUnitList;
	private List<PlayInfo> playList;
	/// <summary>
	/// Index into playList of the movie the concatenated-movie counter last pointed to.
	/// </summary>
	private int playNo;
	private bool resizeFlag;
	/// <summary>
	/// These two values set the display area. Only their ratio (280/210, or 4/3) affects the
	/// result, in the portrait branch of DisplayReSize.
	/// </summary>
	private float playerWidth = 280f;
	private float playerHeight = 210f;

	public void Init(List<RecomendInfo> recomendList, List<Contents> contentsList)
	{
		playNo = 0;
		this.criManaPlayer = this._introductionPlayer.GetComponent<CriManaMovieController>().player;
		this.meshRenderer = this._introductionPlayer.GetComponent<MeshRenderer>();
		this.meshRenderer.enabled = false;
		
		this.playUnitList = new List<PlayInfo>();
		this.playList = new List<PlayInfo>();
		var isUp = false;
		foreach(RecomendInfo recomend in recomendList)
		{
			foreach(UnitInfo unit in recomend.unit_info)
			{
				PlayInfo info = new PlayInfo();
				info.unitId = unit.unit_id;
				info.cueId = int.Parse(unit.voice_id);
				this.playUnitList.Add(info);
			}
		}
		
		foreach(Contents contents in contentsList)
		{
			isUp = false;
			// The first pass adds the "up" movie. The plain movie is added only if this content
			// was not an up match and no up movie for that unit exists anywhere in contentsList.
			if (contents.file_type_id == 341.ToString())
			{
				foreach(PlayInfo unit in this.playUnitList)
				{
					if (contents.org_name == "introduce_up_" + unit.unitId + ".usm")
					{
						PlayInfo info = new PlayInfo();
						info.filePath = WWW.UnEscapeURL(contents.file_path);
						info.unitId = unit.unitId;
						info.cueId = unit.cueId;
						this.playList.Add(info);
						
						CriSoundEffectManager.addUnitCueSheet(contentsList, unit.unitId, false, false);
						isUp = true;
					}
				}
				
				foreach(PlayInfo unit in this.playUnitList)
				{
					if (contents.org_name == "introduce_" + unit.unitId + ".usm" && !isUp
					    && !contentsList.Exists(c => c.file_type_id == 341.ToString() && c.org_name == "introduce_up_" + unit.unitId + ".usm"))
					{
						PlayInfo info = new PlayInfo();
						info.filePath = WWW.UnEscapeURL(contents.file_path);
						info.unitId = unit.unitId;
						info.cueId = unit.cueId;
						this.playList.Add(info);
						CriSoundEffectManager.addUnitCueSheet(contentsList, unit.unitId, false, false);
					}
				}				
			}
		}
		
		var seVolumeLocal = CommonPlayerPrefs.CommonGetString("SE_VOLUME_KEY");
		var seVolume = 0.75f;
		
		if (seVolumeLocal != null)
		{
			seVolume = 0.75f * float.Parse(seVolumeLocal);
		}
		
		this.criManaPlayer.SetVolume(seVolume);
		
		Debug.Log("再生数 : " + this.playList.Count);
		
		if (this.playList.Count != 0)
		{
			this.PlayMovieList(this.playList);
		}
	}
	
	void Update()
	{
		if (null != this.criManaPlayer)
		{
			if (null != this.criManaPlayer.frameInfo)
			{
				// With one movie, the counter modulo 1 is always 0, so changes cannot be seen. The
				// file is appended again whenever the queue's entry count drops to 0.
				if (this.playList.Count == 1)
				{
					if (this.criManaPlayer.numberOfEntries == 0)
					{
						Debug.Log("Next Restart Set");
						var path = string.Empty;
						for (int i = 0; i < this.playList.Count; i++)
						{
							var info = this.playList[i];
							path = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), info.filePath);
							if (!File.Exists(path))
							{
								Debug.LogError("File not found : "+path);
							}
							else
							{
								var isResult = this.criManaPlayer.SetFile(null, path, CriMana.Player.SetMode.Append);
								if (!isResult)
								{
									Debug.LogError("No SetFile : "+path);
								}
							}
						}
					}
				}
				else
				{
					// The counter keeps rising across loops, so it is wrapped: with 3 movies,
					// counter 4 gives 1 and counter 3 gives 0.
					var cntConcatenated = (int)this.criManaPlayer.frameInfo.cntConcatenatedMovie;
					if (this.playList.Count <= cntConcatenated)
					{
						cntConcatenated = cntConcatenated % this.playList.Count;
					}
					
					if (this.playNo != cntConcatenated)
					{
						this.playNo = cntConcatenated;
						Debug.Log("PlayInfo : " + cntConcatenated);

						this.soundEffectManager = CriSoundEffectManager.unitVoicePlayCueReturn(this.playList[this.playNo].unitId, this.playList[this.playNo].cueId);
						
						// When the last movie starts, every file is appended again so that
						// playback runs on into the next loop.
						if (this.playNo + 1 == this.playList.Count)
						{
							Debug.Log("Next Restart Set");
							var path = string.Empty;
							for (int i = 0; i < this.playList.Count; i++)
							{
								var info = this.playList[i];
								path = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), info.filePath);
								if (!File.Exists(path))
								{
									Debug.LogError("File not found : "+path);
								}
								else
								{
									var isResult = this.criManaPlayer.SetFile(null, path, CriMana.Player.SetMode.Append);
									if (!isResult)
									{
										Debug.LogError("No SetFile : "+path);
									}
								}
							}
						}
					}
				}
			}
			
			// On Ready, playback starts and the voice for playNo plays, which is index 0 after
			// Init.
			if (this.criManaPlayer.status == CriMana.Player.Status.Ready)
			{
				Debug.Log("Ready to Display");
				this.criManaPlayer.Start();
				this.DisplayReSize();
				this.meshRenderer.enabled = true;
				this.soundEffectManager = CriSoundEffectManager.unitVoicePlayCueReturn(this.playList[this.playNo].unitId, this.playList[this.playNo].cueId);
			}
		}
	}
	
	private void PlayMovie(string path)
	{
		string newPath = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), path);
		if (!File.Exists(newPath))
		{
			Debug.LogError("File not found : "+newPath);
		}
		this.criManaPlayer.SetFile(null, newPath, CriMana.Player.SetMode.New);
		
		// By C# precedence this reads as (PlayEnd and playNo is not 1) or Ready; in any other case
		// the player is stopped and prepared again.
		if (this.criManaPlayer.status == CriMana.Player.Status.PlayEnd 
		    && this.playNo != 1 || this.criManaPlayer.status == CriMana.Player.Status.Ready)
		{
			Debug.Log("Start");
			this.criManaPlayer.Start();

			this.soundEffectManager = CriSoundEffectManager.unitVoicePlayCueReturn(this.playList[this.playNo].unitId, this.playList[this.playNo].cueId);
		}
		else
		{
			Debug.Log("Prepare");
			this.criManaPlayer.Stop();
			this.criManaPlayer.Prepare();
			
			this.meshRenderer.enabled = false;	
		}
	}
	
	/// <summary>
	/// The first entry replaces the queue and each later one is appended. Missing files are logged
	/// and skipped. Update starts the player once Prepare makes it Ready.
	/// </summary>
	private void PlayMovieList(List<PlayInfo> list)
	{
		var path = string.Empty;
		for (var count = 0; count < this.playList.Count; count++)
		{
			var info = list[count];
			path = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), info.filePath);
			
			if (!File.Exists(path))
			{
				Debug.LogError("File not found : "+path);
				continue;
			}
			
			if (count == 0)
			{
				this.criManaPlayer.SetFile(null, path, CriMana.Player.SetMode.New);
			}
			else
			{
				var isResult = this.criManaPlayer.SetFile(null, path, CriMana.Player.SetMode.Append);
				if (!isResult)
				{
					Debug.LogError("No SetFile : "+path);
				}
			}
		}
		
		this.meshRenderer.enabled = false;
		this.criManaPlayer.Prepare();
	}
	
	/// <summary>
	/// Runs only once. A landscape movie keeps the x scale and sets y = x × h / w, so 640×480 at x
	/// 280 gives 210. A portrait movie scales from y by the playerWidth/playerHeight ratio, so
	/// 480×640 at y 210 gives width 210 and height 280.
	/// </summary>
	private void DisplayReSize()
	{
		if (!this.resizeFlag)
		{
			this.resizeFlag = true;
			var width = this.playerWidth;
			var height = this.playerHeight;
			var regularMovieWidth = (float)this.criManaPlayer.movieInfo.width;
			var regularMovieHeight= (float)this.criManaPlayer.movieInfo.height;
			
			
			if (regularMovieHeight <= regularMovieWidth)
			{
				var wh = regularMovieHeight / regularMovieWidth;
				width = this._introductionPlayer.transform.localScale.x;
				height = this._introductionPlayer.transform.localScale.x * wh;
			}
			else
			{
				var wh = regularMovieWidth / regularMovieHeight;
				width = this._introductionPlayer.transform.localScale.y * wh * (this.playerWidth / this.playerHeight);
				height = this._introductionPlayer.transform.localScale.y * (this.playerWidth / this.playerHeight);
			}
			
			this._introductionPlayer.transform.localScale = new Vector3(width, height , this._introductionPlayer.transform.localScale.z);
		}
	}
	
	private class PlayInfo
	{
		public string filePath;
		public string unitId;
		public int cueId;
	}
}
