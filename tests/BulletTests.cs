/*
 * Fires one bullet from the origin along z into tagged boxes and reads the outcome from the engine
 * log. Glass lets it through up to a limit, flesh stops and pushes it, metal may turn it aside,
 * and other tags end it. Shoot supplies the mask, child emitter and effect prefabs whose
 * Instantiate and sound lines the asserts count.
 */
using UnityEngine;
using Xunit;

public class BulletTests : Scene
{
	// A bullet already in flight from the origin, on a layer its rays leave out.
	static UniversalBullet Shoot(Vector3 velocity)
	{
		GameObject shot = new GameObject("Bullet") { layer = 2 };
		shot.AddComponent<Rigidbody>().velocity = velocity;
		shot.AddComponent<Collider>().size = new Vector3(0.1f, 0.1f, 0.1f);
		GameObject trail = new GameObject("Trail");
		trail.transform.parent = shot.transform;
		trail.AddComponent<ParticleEmitter>();
		UniversalBullet bullet = shot.AddComponent<UniversalBullet>();
		bullet.bulletLayerMask = ~(1 << 2);
		bullet.explosion = new GameObject("Explosion").Prefab();
		bullet.bulletGlassHole = new[] { new GameObject("Glass Hole").Prefab() };
		bullet.bulletGlassSound = new[] { new AudioClip { name = "glass", length = 0.1f } };
		bullet.bulletFleshImpact = new[] { new GameObject("Flesh Impact").Prefab() };
		bullet.bulletFleshSplat = new[] { new GameObject("Splat").Prefab() };
		return bullet;
	}

	[Fact]
	public void BulletPassesGlassAndStopsInTheEnemyItDamagesAndPushes()
	{
		GameObject glass = Box("Glass", 2, new Vector3(4, 4, 0.1f));
		Rigidbody enemy = Box("Enemy", 4, new Vector3(1, 2, 1)).AddComponent<Rigidbody>();
		// At 0.02 s a frame, a z speed of 20 moves 0.4 a frame, so the glass at z 2 is reached in
		// about 5 frames and the enemy at 4 in about 10, well within the 15 frames run.
		UniversalBullet bullet = Shoot(new Vector3(0, 0, 20));
		// Equal bounds leave the pitch a single value.
		bullet.pitchMin = bullet.pitchMax = 0.25f;
		Frames(15);
		Assert.Equal(1, Count("message ApplyDamage 20 to Glass"));
		Assert.Equal(1, Count("sound glass"));
		Assert.Same(glass.transform, Named("Glass Hole").transform.parent);
		Assert.Equal(1, Count("message ApplyDamage 20 to Enemy"));
		Assert.Equal(1, Count("Instantiate Flesh Impact"));
		Assert.Equal(1, GameStatus.projectors);
		// The stub's AddForce adds the force straight to velocity, so 10 is the whole push.
		Assert.Equal(10, enemy.velocity.z);
		Assert.Equal("Instantiate Explosion at (0, 0, 3)", Engine.log.Find(l => l.StartsWith("Instantiate Explosion")));
		Assert.False(bullet);
		Assert.Equal(0, Count("Destroy One shot audio"));
		Frames(15);
		Assert.Equal(1, Count("Destroy One shot audio"));
	}

	[Fact]
	public void SplatsAreNeitherSpawnedNorCountedWhileProjectorsAreDisallowed()
	{
		Box("Enemy", 2, new Vector3(1, 2, 1));
		Shoot(new Vector3(0, 0, 20));
		GameStatus.projectorsAllowed = false;
		Frames(10);
		Assert.Equal(1, Count("Instantiate Flesh Impact"));
		Assert.Equal(0, Count("Instantiate Splat"));
		Assert.Equal(0, GameStatus.projectors);
	}

	[Fact]
	public void GlassStopsTheBulletAfterGlassWallsPlusOnePanes()
	{
		for (int z = 1; z <= 4; z++) Box("Glass", z, new Vector3(4, 4, 0.1f));
		UniversalBullet bullet = Shoot(new Vector3(0, 0, 20));
		bullet.glassWalls = 1;
		Frames(20);
		// With glassWalls 1, three of the four panes, at z 1, 2 and 3, take damage, and the bullet
		// ends with the one explosion.
		Assert.Equal(3, Count("message ApplyDamage 20 to Glass"));
		Assert.Equal(1, Count("Instantiate Explosion"));
		Assert.False(bullet);
	}

	[Theory]
	[InlineData(30, 1, 10, true)]
	[InlineData(30, 2, 20, false)]
	[InlineData(0, 1, 20, false)]
	public void MetalRicochetsHalfOfGlancingHitsAtHalfDamage(float sideways, int seed, int damage, bool flies)
	{
		// At 30 along x the bullet drifts 0.6 a frame, about 3 by the time it reaches z 2, so the
		// 100-wide plate is still hit.
		Box("Metal", 2, new Vector3(100, 4, 0.1f));
		UniversalBullet bullet = Shoot(new Vector3(sideways, 0, 20));
		// Seeding after Shoot but before the frames fixes the random draw: seed 1 keeps the
		// glancing bullet flying at half damage, and seed 2 does not.
		Random.InitState(seed);
		Frames(10);
		Assert.Equal(1, Count("message ApplyDamage " + damage + " to Metal"));
		Assert.Equal(flies, (bool)bullet);
	}

	[Fact]
	public void OtherTagsEndTheBulletAtOnce()
	{
		Box("Wood", 2, new Vector3(4, 4, 0.1f));
		Box("Glass", 3, new Vector3(4, 4, 0.1f));
		UniversalBullet bullet = Shoot(new Vector3(0, 0, 20));
		Frames(15);
		Assert.Equal(1, Count("message ApplyDamage 20 to Wood"));
		Assert.Equal(0, Count("message ApplyDamage 20 to Glass"));
		Assert.False(bullet);
	}

	[Fact]
	public void EmitterStopsAfterEmitTimeAndTheBulletGoesAfterItsLife()
	{
		UniversalBullet bullet = Shoot(new Vector3(0, 0, 20));
		// At 0.02 s a frame, emitTime 0.1 is 5 frames and life 0.5 is 25, so 7 frames find the
		// emitter off and 27 find the bullet gone.
		bullet.emitTime = 0.1f;
		bullet.life = 0.5f;
		Frames(7);
		Assert.True(bullet && !((ParticleEmitter)bullet.GetComponentInChildren(typeof(ParticleEmitter))).emit);
		Frames(20);
		Assert.False(bullet);
	}
}
