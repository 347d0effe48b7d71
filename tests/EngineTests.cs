/*
 * Runs game components on the engine and checks them. One test copies a prefab at a spawn point,
 * one flies a bomb to its target, and two start level 1's hero, enemies and stage. The hand-built
 * tests clear the scene with Host.Reset, build inside Host.Build, and run one Host.Step before any
 * calls.
 */
using UnityEngine;
using Xunit;

/// <summary>Issues 3, 4 and 7: the game's own components on the engine stand-in, and the faults that stopped them starting.</summary>
public class EngineTests
{
	[Fact]
	public void SpawnPoint_InstantiatesAPrefabWhoseCopyRunsOnItsOwn()
	{
		Host.Reset();
		Host.echo = false;
		GameObject prefab = null;
		EnemySpawnPoint point = null;
		Host.Build(() =>
		{
			prefab = new GameObject("Effect");
			prefab.AddComponent<AutoDestroy>().time = 0.5f;
			Scenes.Child(prefab, "Spark");
			Host.Asset(prefab);
			point = new GameObject("Point").AddComponent<EnemySpawnPoint>();
			point.spawnRate = 1f;
			point.transform.position = new Vector3(3f, 0f, 2f);
		});
		Host.Step();
		point.Spawn(prefab);
		GameObject copy = GameObject.Find("Effect(Clone)");
		Assert.Equal(new Vector3(3f, 0f, 2f), copy.transform.position);
		Assert.NotNull(copy.transform.Find("Spark"));
		// The copy destroys itself after its 0.5 seconds, and the prefab keeps its own time of
		// 0.5.
		Host.Run(0.4f);
		Assert.True(copy);
		Assert.True(point.spawning);
		Host.Run(0.2f);
		Assert.False(copy);
		Assert.Equal(0.5f, prefab.GetComponent<AutoDestroy>().time);
		Host.Run(0.5f);
		// The point stays in spawning for its spawnRate of 1 second after Spawn.
		Assert.False(point.spawning);
	}

	[Fact]
	public void Bomb_ShotWithShootLandsOnItsTargetThenExplodes()
	{
		Host.Reset();
		Host.echo = false;
		Bomb bomb = null;
		Host.Build(() =>
		{
			GameObject go = new GameObject("Bomb");
			go.AddComponent<SphereCollider>().radius = 0.2f;
			go.AddComponent<Rigidbody>();
			bomb = go.AddComponent<Bomb>();
			bomb.travelTime = 1.1f;
			GameObject box = Scenes.Child(go, "Blast");
			box.AddComponent<SphereCollider>().radius = 1f;
			bomb.hitBox = box.AddComponent<HitBox>();
			go.transform.position = new Vector3(0f, 2f, 0f);
		});
		Host.Step();
		// The bomb is aimed at (4, 0.2, 1) with a travelTime of 1.1. At 0.5 seconds it is above
		// its start height, and at 1.02 seconds it is within 0.15 of the target.
		bomb.Shoot(new Vector3(4f, 0.2f, 1f), 1f, 0, 0);
		Host.Run(0.5f);
		Assert.True(bomb.transform.position.y > 2f);
		Host.Run(0.52f);
		Assert.True(Vector3.Distance(new Vector3(4f, 0.2f, 1f), bomb.transform.position) < 0.15f);
		HitBox blast = bomb.hitBox;
		Host.Run(0.2f);
		Assert.False(bomb);
		// After the explosion the bomb is gone, and its blast hit box remains, detached and
		// active.
		Assert.Null(blast.transform.parent);
		Assert.True(blast.gameObject.active);
	}

	[Fact]
	public void HeroEnemiesAndStage_StartThroughTheirOwnStart()
	{
		Play.Level(1);
		Host.Step();
		Host.Step();
		Assert.Empty(Play.Printed("Error"));
		Assert.Contains(HeroStates.DEAD, Hero.it.behaviorTable.Keys);
		Assert.All(Scenes.Enemies(), e => Assert.NotNull(e.behaviorTable));
		Assert.NotEmpty(ScreenRecord.lastFrame);
	}

	[Fact]
	public void Hero_FindsTheNavAreaUnderHimByRaycast()
	{
		Play.Level(1);
		Play.Do("wait 11");
		NavArea start = Hero.it.currentArea;
		Assert.NotNull(start);
		Play.Do("axis Horizontal 1 2");
		Assert.NotNull(Hero.it.currentArea);
		// Walking right for 2 seconds leaves a different NavArea under Rex.
		Assert.NotSame(start, Hero.it.currentArea);
	}
}
