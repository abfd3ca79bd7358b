// Stand-in for CRI Sofdec2 (CriMana), the movie middleware: a player goes through its states one a frame
// (Stop -> Dechead -> WaitPrep -> Prep -> Ready -> Playing) and plays each file for a fixed time (MovieLength),
// then takes the next appended file, starts again when looping, or ends (PlayEnd). A player catches up with the
// engine's frame count whenever it is used, so a plain CriMana.Player needs no Update. Nothing is decoded or
// drawn: each file that starts playing is reported as "cri movie <path>" so a run can be read.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace CriMana
{
	public class Player
	{
		public enum Status { Stop, Dechead, WaitPrep, Prep, Ready, Playing, PlayEnd, Error, StopProcessing }
		public enum SetMode { New, Append }

		/// <summary>How long every movie file plays, in seconds at speed 1 (a test may lengthen the movies it waits on).</summary>
		public const float MovieLength = 4f;
		const int FrameRate = 30;

		public class MovieInfo
		{
			public uint width = 1280, height = 720, framerateN = FrameRate;
			public uint totalFrames = (uint)(MovieLength * FrameRate);
		}
		public class FrameInfo { public uint cntConcatenatedMovie; }

		internal object owner;
		readonly List<string> files = new List<string>();
		readonly FrameInfo frame = new FrameInfo();
		Status _status;
		int advancedTo = Engine.FrameCount;
		bool start, loop, paused;
		float speed = 1f, volume = 1f, time;
		int seekFrame;

		public bool additiveMode;
		public readonly MovieInfo movieInfo = new MovieInfo();

		public Status status { get { Advance(); return _status; } }
		public FrameInfo frameInfo { get { Advance(); return _status == Status.Playing || _status == Status.PlayEnd ? frame : null; } }
		/// <summary>Files appended and not yet started.</summary>
		public int numberOfEntries { get { Advance(); return files.Count > 0 ? files.Count - 1 : 0; } }

		/// <summary>Runs the frames that went by since the player was last used.</summary>
		internal void Advance()
		{
			for (; advancedTo < Engine.FrameCount; advancedTo++)
			{
				if (_status >= Status.Dechead && _status < Status.Ready) _status++;
				else if (_status == Status.Ready && start)
				{
					_status = Status.Playing;
					time = (float)seekFrame / FrameRate;
					frame.cntConcatenatedMovie = 0;
					Engine.Report("cri movie " + (files.Count > 0 ? files[0] : ""));
				}
				else if (_status == Status.Playing && !paused)
				{
					time += Engine.FrameTime * speed;
					if (time < MovieLength) continue;
					if (files.Count > 1)
					{
						files.RemoveAt(0);
						frame.cntConcatenatedMovie++;
						Engine.Report("cri movie " + files[0]);
					}
					else if (!loop)
					{
						_status = Status.PlayEnd;
						continue;
					}
					time = 0f;
				}
			}
		}

		public bool SetFile(object binder, string moviePath, SetMode setMode = SetMode.New)
		{
			Advance();
			if (setMode == SetMode.New) files.Clear();
			files.Add(moviePath);
			return true;
		}

		public void Prepare()
		{
			Advance();
			if (_status == Status.Stop || _status == Status.PlayEnd) { _status = Status.Dechead; start = false; }
		}

		public void Start()
		{
			Advance();
			if (_status == Status.Stop || _status == Status.PlayEnd) _status = Status.Dechead;
			start = true;
		}

		public void Stop()
		{
			Advance();
			_status = Status.Stop;
			start = paused = false;
		}

		public void Pause(bool sw) { Advance(); paused = sw; }
		public void Loop(bool sw) { Advance(); loop = sw; }
		public void SetSpeed(float speed) { Advance(); this.speed = speed; }
		public void SetVolume(float volume) { this.volume = volume; }
		public void SetSeekPosition(int frameNumber) { seekFrame = frameNumber; }
		/// <summary>Play time of the current file, in microseconds.</summary>
		public long GetTime() { Advance(); return _status == Status.Playing || _status == Status.PlayEnd ? (long)(time * 1000000) : 0; }
	}
}

/// <summary>A movie played onto a material: the component that owns a CriMana.Player.</summary>
public class CriManaMovieMaterial : MonoBehaviour
{
	CriMana.Player _player;
	string _moviePath;
	bool _loop;

	public Material material { get; set; }
	public bool additiveMode;

	/// <summary>Each component has its own player, also a copy made by Instantiate.</summary>
	public CriMana.Player player
	{
		get
		{
			if (_player == null || !ReferenceEquals(_player.owner, this))
			{
				_player = new CriMana.Player { owner = this };
				if (!string.IsNullOrEmpty(_moviePath)) _player.SetFile(null, _moviePath);
				_player.Loop(_loop);
			}
			return _player;
		}
	}

	public string moviePath
	{
		get { return _moviePath; }
		set { _moviePath = value; player.SetFile(null, value); }
	}

	public bool loop
	{
		get { return _loop; }
		set { _loop = value; player.Loop(value); }
	}

	public void Play() { player.Start(); }
	public void Stop() { player.Stop(); }
	public void Pause(bool sw) { player.Pause(sw); }

	void Update() { if (_player != null) _player.Advance(); }
}

/// <summary>The movie component the scenes use; it plays onto its object's renderer.</summary>
public class CriManaMovieController : CriManaMovieMaterial { }

/// <summary>The older movie component, kept for the code that still uses it.</summary>
public class CriManaPlayer : MonoBehaviour
{
	public enum Status { Stop, Dechead, WaitPrep, Prep, Ready, Playing, PlayEnd, Error, StopProcessing }
	public enum SetMode { New, Append }

	CriMana.Player _player;
	string _moviePath;
	float _speed = 1f;
	bool _loop;

	public bool additiveMode;
	public bool flipLeftRight;
	public bool flipTopBottom;
	public bool playOnStart;
	public Material movieMaterial;

	CriMana.Player player
	{
		get
		{
			if (_player == null || !ReferenceEquals(_player.owner, this))
			{
				_player = new CriMana.Player { owner = this };
				if (!string.IsNullOrEmpty(_moviePath)) _player.SetFile(null, _moviePath);
				_player.SetSpeed(_speed);
				_player.Loop(_loop);
			}
			return _player;
		}
	}

	public string moviePath
	{
		get { return _moviePath; }
		set { _moviePath = value; player.SetFile(null, value); }
	}

	public bool loop
	{
		get { return _loop; }
		set { _loop = value; player.Loop(value); }
	}

	public float speed
	{
		get { return _speed; }
		set { _speed = value; player.SetSpeed(value); }
	}

	public Status status { get { return (Status)player.status; } }
	/// <summary>A new frame is shown while the movie plays.</summary>
	public bool frameUpdated { get { return status == Status.Playing; } }

	public bool SetFile(object binder, string moviePath, SetMode setMode = SetMode.New)
	{
		if (setMode == SetMode.New) _moviePath = moviePath;
		return player.SetFile(binder, moviePath, (CriMana.Player.SetMode)setMode);
	}

	public void Prepare() { player.Prepare(); }
	public void Play() { player.Start(); }
	public void Stop() { player.Stop(); }
	public void Pause(bool sw) { player.Pause(sw); }
	/// <summary>Frees the movie's texture; nothing is drawn, so there is none.</summary>
	public void DestroyTexture() { }

	void Update() { if (_player != null) _player.Advance(); }
}
