using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>05_UserStatus: the hero, decks and parties, unit detail, skills, accessories, character detail.</summary>
	public class UserStatusTests
	{
		const string Manager = "call ButtonManager.UserStatusButtonManager.";

		static Run AtUserStatus()
		{
			Run run = Run.AtMainQuest();
			run.GoTo("05_UserStatus");
			run.Frames(5);
			return run;
		}

		static string Text(Run run, string path) { return run.Host.Find(path).GetComponent<UILabel>().text; }

		[Fact]
		public void HeroShowsStatsSwitchesStyleAndLevelsItUp()
		{
			using (Run run = AtUserStatus())
			{
				Assert.Equal("1200", Text(run, "_userStatusView/_hp"));
				Assert.Equal("ファイター", Text(run, "_userStatusView/_styleSkillTitle"));
				run.Do(Manager + "ArcherIconButton");
				Assert.Equal("アーチャー", Text(run, "_userStatusView/_styleSkillTitle"));
				run.Do(Manager + "FighterIconButton");
				run.Do(Manager + "HeroStyleLvUpButton");
				Assert.Equal("13", Text(run, "_heroSkillLvUpConfirm/_nextStyleLv"));
				run.Do(Manager + "HeroStyleLvUpFixButton");
				run.Frames(150);
				Assert.Contains("\"style_type_id\":\"1\"", run.Sent("user_style_lv")[0]);
				Assert.Contains("cri movie " + "", run.Host.Reports.Find(r => r.EndsWith("CommonLevelUp.usm")));
				Assert.Equal("13", Text(run, "_userStatusView/_styleLv"));
				Assert.Equal("51000", Text(run, "Header/_gold"));
			}
		}
	}
}
