using System;
using UnityEngine;
using Xunit;

// Puck visuals, and languages and units
public class VisualTests : GameTest
{
	static void Near(Vector3 Expected, Vector3 Actual)
	{
		Assert.Equal(Expected.x, Actual.x, 3);
		Assert.Equal(Expected.y, Actual.y, 3);
		Assert.Equal(Expected.z, Actual.z, 3);
	}

	[Fact]
	public void ShadowFollowsAndFadesWithThePuckAndTheReflectionMirrorsIt()
	{
		// As in a fresh start: the first shadow (the hidden template puck's) makes no reflection
		Shadow.FirstPuck = true;
		var Game = Launch();
		Do("wait 1");
		var Puck = Array.Find(Game.Balls, Each => Each.gameObject.activeSelf);
		var Shade = Puck.Find("BallShadow");
		// On the tee the shadow lies under the puck, fully dark
		Near(new Vector3(Puck.position.x, -0.8597317f, Puck.position.z), Shade.position);
		Assert.Equal(1f, Shade.renderer.material.color.a, 3);
		Assert.Equal(144.3f, Shade.localScale.x, 2);
		Puck.position = new Vector3(1, 0, 3);
		Puck.eulerAngles = new Vector3(10, 20, 30);
		EngineLoop.Frame();
		Near(new Vector3(1, -0.8597317f, 3), Shade.position);
		Near(new Vector3(165, 247.5f, 165), Shade.localScale);
		Assert.Equal(0.862f, Shade.renderer.material.color.a, 3);
		var Mirror = Puck.Find("Reflection");
		Near(new Vector3(1, -1.7154206f, 3), Mirror.position);
		Near(new Vector3(-10, -20, -30), Mirror.eulerAngles);
		// The scene's reflection mirrors its own target
		Game.Ball.position = new Vector3(-1, 0.5f, 2);
		EngineLoop.Frame();
		Near(new Vector3(-1, -2.2154206f, 2), Scene.Find("BallReflection").transform.position);

		// A kicked puck flies up the rink and its shadow follows it, lighter as it rises
		Do("tap", "wait 0.5");
		var Kicked = Array.Find(Game.Balls, Each => Each.gameObject.activeSelf && !Each.rigidbody.isKinematic);
		Assert.InRange(Kicked.position.z, 8, 29);
		Assert.True(Kicked.position.y > -0.69f);
		Shade = Kicked.Find("BallShadow");
		Near(new Vector3(Kicked.position.x, -0.8597317f, Kicked.position.z), Shade.position);
		Assert.Equal(1 - (Kicked.position.y + 0.69f) * 0.2f, Shade.renderer.material.color.a, 3);
	}

	[Fact]
	public void GermanTranslatesPositionsGoesMetricAndDropsEnglishOnlyTexts()
	{
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
		var Game = Launch();
		Do("type LoginInput Jo Smith", "press LoginSubmit", "wait 1");
		// The tutorials and the store's social texts are written in English only
		Assert.False(Menus.PopupMenu.activeSelf);
		Assert.Equal("", Text("StoreRateDescription"));
		Assert.Equal("Mittelstürmer", Game.civData["kicker"].name);
		Assert.Equal("MITTELSTÜRMER", Game.Rows["kicker"].Name.text);
		Assert.Equal("31.62K TAPS", Game.Rows["AchievementsRow5"].Name.text);
		Game.civData["kicker"].weight = 200;
		Game.civData["kicker"].height = 68;
		Do("click kicker info");
		Assert.Equal("90 KG", Text("PlayerWeight"));
		Assert.Equal("173 cm", Text("PlayerHeight"));
	}

	[Theory]
	[InlineData("English", "200 LBS", "5'8\"")]
	[InlineData("French", "90 KG", "1,73 m")]
	[InlineData("ChineseSimplified", "90 KG", "1.73 m")]
	public void WeightAndHeightTakeTheLanguagesUnits(string Language, string Weight, string Height)
	{
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", Language);
		var Game = Launch();
		Game.civData["kicker"].weight = 200;
		Game.civData["kicker"].height = 68;
		Do("click kicker info");
		Assert.Equal(Weight, Text("PlayerWeight"));
		Assert.Equal(Height, Text("PlayerHeight"));
	}
}
