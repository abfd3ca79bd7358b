// Stand-in for CRI ADX2 (CriAtom), the sound middleware: CriAtom keeps the cue sheets registered by name; a
// CriAtomSource that plays a cue is Playing for a fixed time (CueLength), then PlayEnd. Nothing is decoded or
// heard: each cue played is reported as "cri play <cueSheet>/<cue>", and each change of a source's volume, so a
// run can be read.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
}

public static class CriAtom
{
	static readonly Dictionary<string, CriAtomCueSheet> cueSheets = new Dictionary<string, CriAtomCueSheet>();

	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile)
	{
		CriAtomCueSheet sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, awbFile = awbFile };
		cueSheets[name] = sheet;
		return sheet;
	}

	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return cueSheets.TryGetValue(name, out sheet) ? sheet : null;
	}

	public static void RemoveCueSheet(string name) { cueSheets.Remove(name); }
}

public class CriAtomAcfInfo
{
	public class AcbInfo { }
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Playing, PlayEnd }

	/// <summary>How long every cue plays, in seconds.</summary>
	public const float CueLength = 3f;

	public string cueSheet = string.Empty;
	public string cueName = string.Empty;
	float _volume = 1f;

	/// <summary>A change of volume is reported as "cri volume <cueSheet> <volume>".</summary>
	public float volume
	{
		get { return _volume; }
		set { if (value != _volume) Engine.Report("cri volume " + cueSheet + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); _volume = value; }
	}

	bool playing, paused;
	float played, since;

	public Status status
	{
		get
		{
			if (!playing) return Status.Stop;
			return played + (paused ? 0f : Engine.Time - since) < CueLength ? Status.Playing : Status.PlayEnd;
		}
	}

	public void Play(string cueName) { Begin(cueName); }
	public void Play(int cueId) { Begin(cueId.ToString()); }

	void Begin(string cue)
	{
		playing = true; paused = false; played = 0f; since = Engine.Time;
		Engine.Report("cri play " + cueSheet + "/" + cue);
	}

	public void Stop() { playing = false; }

	public void Pause(bool sw)
	{
		if (sw == paused) return;
		if (sw) played += Engine.Time - since; else since = Engine.Time;
		paused = sw;
	}
}
