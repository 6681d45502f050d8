/*
 * Plays from boot past the title into the first run and splits the log at the second movie: intro
 * movie, title music and title page before it, shop music and a launcher page after it, with no
 * exception anywhere.
 */
using Xunit;

public class StartTests {
	[Fact]
	public void theGameStartsToTheTitleAndOnIntoTheFirstRun() {
		string output = HostRun.once("wait 30; show; tap bt_exitTitle; wait 300; show");
		string[] parts = output.Split("movie: Intro(c2).mp4");
		Assert.Contains("movie: new_jb_intro(1024_768).mp4", parts[0]);
		Assert.Contains("music: Title", parts[0]);
		Assert.Contains("pages: sc_title", parts[0]);
		Assert.Contains("music: Shop", parts[1]);
		Assert.Matches("pages: .*launcher", parts[1]);
		Assert.DoesNotContain("exception", output);
	}
}
