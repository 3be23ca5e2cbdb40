/*
 * Resets the Engine and the static GameStatus fields before every test, and gives helpers to run
 * frames, count log lines and find or place objects. Because the tests share these statics,
 * parallel runs are turned off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, as the example's host would, with the cursor locked.
public abstract class Scene
{
	protected Scene()
	{
		Engine.Reset();
		Application.levels = new[] { "StartMenu", "Level01" };
		Application.onLevelLoaded = null;
		Screen.lockCursor = true;
		GameStatus.projectors = 0;
		GameStatus.projectorsAllowed = true;
	}

	/// <summary>
	/// Matches by prefix, so "sound glass" counts any line that starts with those words.
	/// </summary>
	protected static int Count(string line) => Engine.log.Count(l => l.StartsWith(line));

	protected static void Frames(int count, params string[] held)
	{
		for (int i = 0; i < count; i++) Engine.Frame(held);
	}

	protected static GameObject Named(string name) => GameObject.scene.Single(g => g.name == name);

	protected static GameObject Box(string tag, float z, Vector3 size)
	{
		GameObject box = new GameObject(tag) { tag = tag };
		box.transform.position = new Vector3(0, 0, z);
		box.AddComponent<Collider>().size = size;
		return box;
	}
}
