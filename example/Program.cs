// The example plays the engine's part for the scripts in src/, with the stand-in of
// stubs/UnityEngine: it makes the objects of the two levels, runs the frames and feeds the keys
// typed on standard input, a line a step: "[N] [names...]" runs N frames (1 without a number) with
// those keys (Space, Escape, E, R, T) and buttons (Fire1, BurstMode) held.
using System;
using System.Linq;
using UnityEngine;

UniversalGun gun = null;
Application.levels = new[] { "StartMenu", "Level01" };
Application.onLevelLoaded = level =>
{
	Screen.lockCursor = level == 1;
	if (level == 0)
	{
		new GameObject("Game Status").AddComponent<GameStatus>();
		new GameObject("Splash Screen").AddComponent<SplashScreen>().backgroundTexture = new Texture2D { name = "blank splash texture" };
		return;
	}
	GameObject player = new GameObject("Player") { tag = "Player" };
	player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
	GameObject view = Child("Main Camera", player, new Vector3(0, 0.8f, 0));
	view.tag = "MainCamera";
	view.AddComponent<Camera>();

	GameObject gunObject = Child("Gun", player, new Vector3(0.3f, 0.5f, 0.6f));
	gunObject.AddComponent<AudioSource>();
	gun = gunObject.AddComponent<UniversalGun>();
	gun.shotNearSound = Clip("shot near");
	gun.shotFarSound = Clip("shot far");
	gun.emptySound = Clip("empty click");
	gun.reloadSound = Clip("reload");
	gun.lightFlash = gunObject.AddComponent<Light>();
	gun.muzzleFlash = Child("Muzzle Flash", gunObject, gunObject.transform.position).AddComponent<Renderer>();
	gun.particleEffect = Child("Muzzle Particles", gunObject, gunObject.transform.position);
	gun.particleEffect.AddComponent<ParticleEmitter>();
	gun.throwPos = Child("Throw Position", gunObject, new Vector3(0.4f, 0.5f, 0.4f)).transform;
	gun.throwPos.rotation = Quaternion.AngleAxis(90, Vector3.up);
	gun.emptyHull = new GameObject("Empty Hull").Prefab().AddComponent<Rigidbody>();

	// The bullet keeps to a layer that its own rays leave out.
	GameObject bullet = new GameObject("Bullet") { layer = 2 };
	gun.bullet = new[] { bullet.AddComponent<Rigidbody>() };
	bullet.AddComponent<Collider>().size = new Vector3(0.1f, 0.1f, 0.1f);
	UniversalBullet flight = bullet.AddComponent<UniversalBullet>();
	flight.bulletLayerMask = ~(1 << 2);
	Child("Bullet Trail", bullet, Vector3.zero).AddComponent<ParticleEmitter>();
	flight.bulletGlassImpact = new[] { Blank("Glass Impact") };
	flight.bulletGlassHole = new[] { Blank("Glass Hole") };
	flight.bulletGlassSound = new[] { Clip("glass") };
	flight.bulletFleshImpact = new[] { Blank("Flesh Impact") };
	flight.bulletFleshSplat = new[] { Blank("Flesh Splat") };
	flight.bulletFleshSound = new[] { Clip("flesh") };
	bullet.Prefab();

	Box("Glass", new Vector3(0.3f, 0.5f, 5), new Vector3(4, 4, 0.1f));
	Box("Enemy", new Vector3(0.3f, 0.5f, 10), new Vector3(1, 2, 1));

	GameObject pause = new GameObject("Pause");
	EnemCol enemies = pause.AddComponent<EnemCol>();
	enemies.enCol = 3;
	pause.AddComponent<Pause>().enemyCollection = enemies;
	player.AddComponent<Trigger>().gun = gun;
};

Application.LoadLevel(0);
Run(1, new string[0]);
string line;
while (!Application.quit && (line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	bool counted = words.Length > 0 && int.TryParse(words[0], out _);
	Run(counted ? int.Parse(words[0]) : 1, words.Skip(counted ? 1 : 0).ToArray());
	foreach (string drawn in GUI.drawn) Console.WriteLine("  GUI " + drawn);
	if (gun) Console.WriteLine("  bullets " + gun.GetBulletsLeft() + ", clips " + gun.GetClips());
}

void Run(int frames, string[] held)
{
	for (int i = 0; i < frames && !Application.quit; i++)
	{
		Engine.Frame(held);
		foreach (string happened in Engine.log) Console.WriteLine(Time.frameCount + ": " + happened);
		Engine.log.Clear();
	}
}

GameObject Child(string name, GameObject parent, Vector3 position)
{
	GameObject child = new GameObject(name);
	child.transform.position = position;
	child.transform.parent = parent.transform;
	return child;
}

GameObject Box(string tag, Vector3 position, Vector3 size)
{
	GameObject box = new GameObject(tag) { tag = tag };
	box.transform.position = position;
	box.AddComponent<Collider>().size = size;
	return box;
}

GameObject Blank(string name) => new GameObject(name).Prefab();

AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };

// The example's only game part: as a player's weapon script would, it pulls the gun's trigger on
// each frame that Fire1 is held.
public class Trigger : MonoBehaviour
{
	public UniversalGun gun;

	public void Update()
	{
		if (Input.GetButton("Fire1")) gun.Fire();
	}
}
