/*
 * Checks the pause menu keys and the splash screen through Engine frames, GUI.drawn and the log.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Scene
{
	[Fact]
	public void PauseKeysActOnlyWhilePaused()
	{
		GameObject menu = new GameObject("Pause");
		Pause pause = menu.AddComponent<Pause>();
		pause.enemyCollection = menu.AddComponent<EnemCol>();
		pause.enemyCollection.enCol = 7;
		// Level 1 is what R reloads, as the last assert shows.
		Application.loadedLevel = 1;
		Engine.Frame("E");
		Engine.Frame("R");
		Engine.Frame("T");
		Assert.Empty(Engine.log);
		Engine.Frame("Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(3, GUI.drawn.Count);
		Engine.Frame("E");
		Assert.Equal(1, Time.timeScale);
		Engine.Frame();
		Assert.Empty(GUI.drawn);
		Engine.Frame("Escape");
		Engine.Frame("T");
		// T saves enCol under the key en and quits; frames still run in the test after the quit.
		Assert.Equal(7, PlayerPrefs.GetInt("en"));
		Assert.True(Application.quit);
		Engine.Frame("Escape");
		Engine.Frame("R");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("LoadLevel 1 Level01", Engine.log[^1]);
	}

	[Fact]
	public void SplashCoversTheScreenAndSpaceLoadsLevelOne()
	{
		new GameObject("Splash").AddComponent<SplashScreen>().backgroundTexture = new Texture2D { name = "splash" };
		Engine.Frame();
		Engine.Frame();
		// 800x600 is the stub Screen's size.
		Assert.Equal("DrawTexture (0, 0, 800x600) splash", GUI.drawn[0]);
		Engine.Frame("Space");
		Assert.Equal("Level01", Application.loadedLevelName);
	}
}
