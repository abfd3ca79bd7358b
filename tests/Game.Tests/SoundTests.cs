/*
 * Checks sound and movie playback by counting the text lines the host reports, such as "cri play
 * <sheet>/<cue>" and "cri movie <path>", after driving a Run with taps, calls and frame steps.
 * Plays is the shared counter, and each test steps frames between actions because plays, restarts
 * and movie changes only show up as frames pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Sound and movies through the game's own managers (CriSoundManager, the scenes' movie players).</summary>
	public class SoundTests
	{
		/// <summary>
		/// Compares whole report lines, so a cue of the same name on another sheet is not counted,
		/// and each repeated play adds one.
		/// </summary>
		static int Plays(Run run, string cue) { return run.Host.Reports.Count(r => r == "cri play " + cue); }

		[Fact]
		public void TheTitlePlaysItsBgmRestartsItWhenItEndsAndATapPlaysTheTitleCall()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				run.Frames(1);
				Assert.Equal(1, Plays(run, "CueSheetBGMBase/bgm_30001"));
				CriSoundManager.bgmPlayCue("bgm_30001");
				// Runs CueLength times 30 frames plus 2; a CueLength of 2 gives 62 frames, and the
				// count below is taken after that span.
				run.Frames((int)(CriAtomSource.CueLength * 30) + 2);
				// A total of two means the repeat request and the cue's end together started the
				// cue only once more.
				Assert.Equal(2, Plays(run, "CueSheetBGMBase/bgm_30001"));

				run.Do("tap TouchScreen");
				run.Frames(1);
				// CRIADX2_TITLE_DW holds several ids; the check passes when any one of them was
				// played exactly once.
				Assert.Contains(SoundConstants.CRIADX2_TITLE_DW, id => Plays(run, "CueSheetSoundEffect/" + id) == 1);
			}
		}

		[Fact]
		public void ABgmRequestedWhileNoSoundManagerExistsIsPlayedByTheNextOneThatStarts()
		{
			using (Run run = new Run())
			{
				run.FramesUntilScene("01_Start");
				// Object.Destroy takes effect at the end of the frame, so one frame runs before
				// the BGM is requested with no manager.
				Object.Destroy(CriSoundManager.soundManager.gameObject);
				run.Frames(1);
				CriSoundManager.bgmPlayCue("bgm_50001");
				run.Frames(1);
				Assert.Equal(0, Plays(run, "CueSheetBGM/bgm_50001"));

				run.Do("tap TouchScreen");
				run.Frames(2);
				Assert.Equal(1, Plays(run, "CueSheetBGM/bgm_50001"));
			}
		}

		[Fact]
		public void VolumesSetInTheGameSettingsAreSavedAndThePlayingSourcesTakeThem()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call MainQuestButtonManager.MenuGameSettingButton");
				run.Do("input _bgmVolume 0.5");
				run.Do("input _seVolume 0.25");
				run.Do("call GameSettingView.VolumeAdjustSet");
				run.Frames(1);
				Assert.Equal("0.5", PlayerPrefs.GetString("BGM_VOLUME_KEY"));
				Assert.Equal("0.25", PlayerPrefs.GetString("SE_VOLUME_KEY"));
				// The sources do not take the entered values as they are: the expected volumes are
				// 1.2 times them (0.6 for 0.5, 0.3 for 0.25), compared to three decimal places.
				Assert.Equal(0.6f, CriSoundManager.soundManager.atomSourceBgm.volume, 3);
				Assert.Equal(0.3f, CriSoundManager.soundManager.atomSourceSE.volume, 3);

				run.Restart();
				run.FramesUntilScene("01_Start");
				Assert.Equal(0.6f, CriSoundManager.soundManager.atomSourceBgm.volume, 3);
				Assert.Equal(0.3f, CriSoundManager.soundManager.atomSourceSE.volume, 3);
			}
		}

		[Fact]
		public void TheStoryMoviesArePreparedPlayedToTheirEndAndThenTheSceneShowsWhatWasGained()
		{
			using (Run run = Run.AtMainQuest())
			{
				run.Do("call MainQuestButtonManager.StoryButton");
				run.FramesUntilScene("02_StoryBoard");
				run.Frames(20);
				Assert.Single(run.Host.Reports, r => r.StartsWith("cri movie ") && r.EndsWith("/movie/story_1_1.usm"));
				Assert.DoesNotContain("cri play CueSheetSoundEffect/9511", run.Host.Reports);

				// Waits twice the movie length, times 30 frames, plus 20; a MovieLength of 3 gives
				// 200 frames.
				run.Frames((int)(CriMana.Player.MovieLength * 30 * 2) + 20);
				Assert.Single(run.Host.Reports, r => r.StartsWith("cri movie ") && r.EndsWith("/movie/story_1_2.usm"));
				Assert.Contains("cri play CueSheetSoundEffect/9511", run.Host.Reports);
				Assert.Contains("label   \"スタミナ回復薬\"", run.Screen);
			}
		}

		/// <summary>An effect's movie prepared again and again, more times than the movie pool holds players, leaves the
		/// pool a player other than the prepared one for the next movie.</summary>
		[Fact]
		public void MoviesPreparedOverAndOverLeaveThePoolAPlayerForTheNextMovie()
		{
			using (Run run = Run.AtMainQuest())
			{
				GameObject effect = new GameObject("effect");
				effect.AddComponent<ManaPlayerPool.StopHandler>();
				// The inclusive bound runs PlayPrepare numPlayers + 1 times, one more than the
				// pool holds, with a frame after each.
				for (int i = 0; i <= ManaPlayerPool.instance.numPlayers; i++)
				{
					ManaPlayerPool.instance.PlayPrepare(effect, "video/cri_username_Result_usm.usm");
					run.Frames(1);
				}
				GameObject screen = new GameObject("screen");
				screen.AddComponent<MeshRenderer>();
				ManaPlayerPool.StopHandler movie = ManaPlayerPool.instance.PlayMovie(screen, "video/cri_username_TUTO_usm.usm", false, true, true, false);
				Assert.NotNull(movie);
				Assert.NotSame(effect.GetComponent<ManaPlayerPool.StopHandler>().player, movie.player);
				run.FramesUntilReport("cri movie video/cri_username_TUTO_usm.usm", 30);
			}
		}
	}
}
