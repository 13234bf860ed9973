using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchShowsWeekOneAndTakesTheName()
	{
		var Game = Launch();
		Assert.Equal("TRAINING 1/6", Text("ScorePracticeSession"));
		Assert.Equal(1, Game.civData["kicker"].owned);
		Assert.True(Scene.Find("LoginMenu").activeSelf);
		Do("type LoginInput Jo Smith", "press LoginSubmit");
		Assert.Equal("Jo", Game.civData["kicker"].nameFirst);
		Assert.Equal("Smith", Game.civData["kicker"].nameLast);
		Assert.True(System.IO.File.Exists(SavePath));
	}
}
