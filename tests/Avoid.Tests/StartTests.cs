/*
 * Runs the command-line entry point with a theme, mode, difficulty, level and seconds limit,
 * capturing console output to check for a crash, a respawn and a victory with the best score
 * saved. A locked theme must exit with code 2.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : GameTest {

	[Fact]
	public void playRunsAStoryLevelToVictoryAndSavesTheBestScore () {
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			Assert.Equal(0, Program.Main(new[] { "music", "story", "easy", "0", "--seconds", "30" }));
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("crash at row", output.ToString());
		Assert.Contains("respawn at row", output.ToString());
		Assert.Matches("victory: [1-4] stars, score ([0-9]+), best score saved \\1", output.ToString());
		Assert.Equal(2, Program.Main(new[] { "laserdance", "story", "easy", "0" }));
	}
}
