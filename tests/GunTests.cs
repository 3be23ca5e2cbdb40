/*
 * Builds a gun under a player moving along x, pulls it through Trigger while Fire1 is held, and
 * checks bullets, effects, fire modes, spread, reloading and optics from the engine log and the
 * gun's state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests : Scene
{
	// A gun held by a player who moves along x, pulled by the example's trigger while Fire1 is held.
	static UniversalGun Gun(int startBullets, int clips)
	{
		GameObject player = new GameObject("Player");
		player.AddComponent<CharacterController>().velocity = new Vector3(1, 0, 0);
		GameObject view = new GameObject("Camera") { tag = "MainCamera" };
		view.AddComponent<Camera>();
		GameObject held = new GameObject("Gun");
		held.transform.parent = player.transform;
		held.AddComponent<AudioSource>();
		held.AddComponent<ParticleEmitter>();
		UniversalGun gun = held.AddComponent<UniversalGun>();
		gun.startBullets = startBullets;
		gun.clips = clips;
		gun.baseInaccuracy = 0;
		gun.shotNearSound = new AudioClip { name = "near" };
		gun.shotFarSound = new AudioClip { name = "far" };
		gun.emptySound = new AudioClip { name = "click" };
		gun.reloadSound = new AudioClip { name = "reload" };
		gun.lightFlash = held.AddComponent<Light>();
		gun.muzzleFlash = held.AddComponent<Renderer>();
		gun.particleEffect = held;
		gun.throwPos = held.transform;
		gun.emptyHull = new GameObject("Hull").Prefab().AddComponent<Rigidbody>();
		gun.bullet = new[] { new GameObject("Bullet").Prefab().AddComponent<Rigidbody>() };
		player.AddComponent<Trigger>().gun = gun;
		return gun;
	}

	[Fact]
	public void BulletsLeaveAtTheirSpeedPlusTheCarriersAtTheFireRateWithEffectsOnTheirFrame()
	{
		UniversalGun gun = Gun(30, 0);
		Engine.Frame("Fire1");
		Vector3 velocity = ((Rigidbody)Named("Bullet").GetComponent(typeof(Rigidbody))).velocity;
		// (1, 0, 20) is the bullet's own speed of 20 along z plus the carrier's 1 along x.
		Assert.Equal((1f, 0f, 20f), (velocity.x, velocity.y, velocity.z));
		Assert.True(gun.lightFlash.enabled && gun.muzzleFlash.enabled && gun.GetComponentInChildren(typeof(ParticleEmitter)) is ParticleEmitter { emit: true });
		Assert.Equal(1, Count("Instantiate Hull"));
		Frames(4, "Fire1");
		Assert.False(gun.lightFlash.enabled || gun.muzzleFlash.enabled);
		// The first shot came at frame 1 and no second came by frame 5, so the gap is over 0.08 s;
		// the second comes within frames 6 to 8.
		Assert.Equal(1, Count("Instantiate Bullet"));
		// Moving the camera 10 away makes the second shot's sound the far one.
		Camera.main.transform.position = new Vector3(0, 0, 10);
		Frames(3, "Fire1");
		Assert.Equal(2, Count("Instantiate Bullet"));
		Assert.Equal((1, 1), (Count("sound near"), Count("sound far")));
	}

	[Theory]
	[InlineData(BurstMode.Single, 2)]
	[InlineData(BurstMode.Burst, 5)]
	[InlineData(BurstMode.Auto, 5)]
	public void ShotsPerTriggerPullFollowTheMode(BurstMode mode, int shotsInTwoPulls)
	{
		UniversalGun gun = Gun(5, 0);
		gun.burstMode = mode;
		// With 5 bullets and no clips, Burst and Auto reach all 5 over the two pulls, while Single
		// fires once a pull; the bare Frame between the pulls releases Fire1.
		Frames(60, "Fire1");
		Engine.Frame();
		Frames(60, "Fire1");
		Assert.Equal(shotsInTwoPulls, Count("Instantiate Bullet"));
	}

	[Fact]
	public void BurstModeButtonCyclesTheModes()
	{
		UniversalGun gun = Gun(5, 0);
		BurstMode[] seen = Enumerable.Range(0, 3).Select(i =>
		{
			// The bare frame after each press releases the button so the next counts as a new
			// press; the first press lands on Single.
			Engine.Frame("BurstMode");
			Engine.Frame();
			return gun.burstMode;
		}).ToArray();
		Assert.Equal(new[] { BurstMode.Single, BurstMode.Burst, BurstMode.Auto }, seen);
	}

	[Fact]
	public void SpreadGrowsWhileFireIsHeldWithTheCursorLockedAndFallsAfter()
	{
		UniversalGun gun = Gun(0, 0);
		Frames(10, "Fire1");
		// 0.3 after 10 held frames is 0.03 a frame; two idle frames drop it by 0.09 each to 0.12,
		// and with the cursor unlocked it falls again and stops at 0.
		Assert.Equal(0.3, gun.triggerTime, 3);
		Frames(2);
		Assert.Equal(0.12, gun.triggerTime, 3);
		Screen.lockCursor = false;
		Frames(2, "Fire1");
		Assert.Equal(0, gun.triggerTime);
	}

	[Fact]
	public void EmptyMagazineReloadsOneClipAfterTheReloadTime()
	{
		UniversalGun gun = Gun(0, 2);
		gun.reloadTime = 1;
		Engine.Frame();
		// GetBulletsLeft gives "*" for the empty gun after a frame, and 0 while its object is
		// inactive.
		Assert.Equal("*", gun.GetBulletsLeft());
		gun.gameObject.active = false;
		Assert.Equal(0, gun.GetBulletsLeft());
		gun.gameObject.active = true;
		Frames(10, "Fire1");
		Assert.Equal(1, Count("message Reloading 1 to Gun"));
		Assert.Equal(1, Count("sound reload"));
		Assert.Equal(0, Count("sound click"));
		// At 0.02 s a frame, reloadTime 1 is 50 frames: the clip is still unused at frame 51 and
		// taken by frame 61.
		Frames(40);
		Assert.Equal(2, gun.GetClips());
		Frames(10);
		Assert.Equal(30, gun.GetBulletsLeft());
		Assert.Equal(1, gun.GetClips());
	}

	[Fact]
	public void WithNoClipsTheGunIsEmptyAndClicksOnceAPull()
	{
		UniversalGun gun = Gun(0, 0);
		Frames(3, "Fire1");
		Engine.Frame();
		Engine.Frame("Fire1");
		// Every held frame sends GunIsEmpty, but the click plays only once per press.
		Assert.Equal(4, Count("message GunIsEmpty"));
		Assert.Equal(2, Count("sound click"));
		Assert.Equal(0, gun.GetBulletsLeft());
	}

	[Fact]
	public void WeaponChangedClearsAReloadCutShort()
	{
		UniversalGun gun = Gun(0, 2);
		Frames(2, "Fire1");
		gun.WeaponChanged();
		Engine.Frame("Fire1");
		// After WeaponChanged, the next pull starts a fresh reload, so Reloading is sent twice.
		Assert.Equal(2, Count("message Reloading"));
	}

	[Fact]
	public void OpticsNeedAScopeTexture()
	{
		UniversalGun gun = Gun(0, 0);
		gun.ShowOptics();
		Assert.False(gun.inScope);
		gun.scopeTexture = new Texture();
		gun.ShowOptics();
		Assert.True(gun.inScope);
		gun.HideOptics();
		Assert.False(gun.inScope);
	}
}
