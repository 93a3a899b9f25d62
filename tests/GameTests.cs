// The game's jobs and rules, played on the level that example/ builds with the commands that it reads.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts on a freshly built level. The
	/// scene and scripts keep static state, which is why the assembly turns off parallel runs.
	/// </summary>
	public GameTests() => Level.Build();

	static void Play(params string[] commands)
	{
		foreach (string command in commands)
		{
			// A command that Level.Run rejects fails the test instead of being skipped.
			Assert.True(Level.Run(command));
		}
	}

	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects, and it throws if the name is
	/// missing.
	/// </summary>
	static GameObject Get(string name) => Engine.objects.First(o => o.name == name);

	static Color ColorOf(string name) => Get(name).GetComponent<MeshRenderer>().material.color;

	static void Near(Vector3 expected, GameObject obj) => Assert.True(Vector3.Distance(expected, obj.transform.position) < 0.01f, $"{obj.name} at {obj.transform.position}");

	[Fact]
	public void MouseTurnsTheCamera()
	{
		Play("look 2 0");
		// (0.1736, 0, 0.9848) is (sin 10°, 0, cos 10°), so two mouse units turn the rig 10
		// degrees.
		Assert.True(Vector3.Distance(new Vector3(0.1736f, 0, 0.9848f), Get("Camera Rig").transform.forward) < 0.001f);
		Assert.False(Cursor.visible);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void TargetGlowsUntilItChanges()
	{
		Play("wait 1");
		Assert.Same(Get("Sphere Blue"), JumpPreview.target);
		Assert.Equal(Color.white, ColorOf("Sphere Blue"));
		Assert.True(Get("Cursor").activeSelf);
		Play("look -27 0");
		Assert.Null(JumpPreview.target);
		Assert.Equal(new Color(0, 0, 1), ColorOf("Sphere Blue"));
	}

	[Fact]
	public void JumpFliesToTheTargetAndTakesItOver()
	{
		Play("wait 5", "jump", "wait 10");
		Assert.True(Get("Deer").activeSelf);
		Assert.False(Get("Cursor").activeSelf);
		// The speed must round to 15.000. At Time.fixedDeltaTime 0.02 that is 0.3 a frame, so at a
		// steady speed the 15 units to Sphere Blue take 50 frames, within the 100 waited.
		Assert.Equal(15, Vector3.Distance(Vector3.zero, Get("Player").GetComponent<Rigidbody>().velocity), 3);
		Play("wait 90");
		Assert.Same(Get("Sphere Blue"), Jump.startingObj);
		Near(new Vector3(0, 0, 15), Get("Player"));
		Assert.False(Get("Deer").activeSelf);
		Assert.True(Get("Cursor").activeSelf);
	}

	[Fact]
	public void CameraRigFollowsTheDeer()
	{
		Play("jump", "wait 20");
		Assert.NotEqual(Vector3.zero, Get("Player").transform.position);
		Near(Get("Player").transform.position, Get("Camera Rig"));
	}

	[Theory]
	[InlineData("Sphere Yellow", "look 5 0")]
	[InlineData("Sphere Purple", "wait 540", "look -18 0")]
	public void ObstacleAndSpikesKillAndTheDeerRespawnsAtSphereRed(string target, params string[] aim)
	{
		// With the hedgehog at -70 degrees its Back faces the origin. After 540 frames it faces
		// +x, which puts Spikes at (-6.5, 0, 0) between the deer and Sphere Purple.
		Play(aim);
		Assert.Equal(target, JumpPreview.target.name);
		Play("jump", "wait 80");
		Assert.Same(Get("Sphere Red"), Jump.startingObj);
		Near(Vector3.zero, Get("Player"));
	}

	[Fact]
	public void BackTriggerDisarmsTheSpikes()
	{
		Play("look -18 0", "jump", "wait 80");
		Assert.True(Get("Spikes").GetComponent<KillOnContact>().isDisabled);
		Assert.Same(Get("Sphere Purple"), Jump.startingObj);
	}

	[Fact]
	public void EnemyVanishesOnceTheDeerLeavesIt()
	{
		Play("look 0 -4", "jump", "wait 40");
		Assert.Same(Get("Enemy"), Jump.startingObj);
		Play("look 0 4", "jump", "wait 10");
		Assert.False(Get("Enemy").activeSelf);
	}

	[Fact]
	public void BirdFliesToItsWaypoints()
	{
		Get("Waypoint 1").transform.position = new Vector3(12.2f, 8, -10);
		Play("wait 30");
		Near(new Vector3(12, 8, -10), Get("Bird"));
		Play("wait 40");
		Near(new Vector3(12, 8, 6), Get("Bird"));
	}

	[Fact]
	public void HedgehogTurnsToFaceTheDeer()
	{
		Play("wait 540");
		// A dot product above 0.999 keeps the forward within about 2.6 degrees of +x, the way from
		// the hedgehog at x -8 to the deer at the origin.
		Assert.True(Vector3.Dot(new Vector3(1, 0, 0), Get("Hedgehog").transform.forward) > 0.999f);
	}

	[Fact]
	public void WhatStandsBetweenCameraAndDeerTurnsSeeThrough()
	{
		Play("look -27 0");
		// At 5 degrees a unit, as look 2 gives 10, look -27 yaws the rig -135 degrees. That puts
		// the camera near (5.66, 2, 5.66), with the Obstacle at (3.5, 0, 3.5) on its line to the
		// deer.
		Assert.Equal(0.2f, ColorOf("Obstacle").a);
		Assert.Equal(1, ColorOf("Sphere Red").a);
		Play("look 27 0");
		Assert.Equal(1, ColorOf("Obstacle").a);
	}

	[Fact]
	public void CameraMovesForward()
	{
		Play("forward 10", "wait 49");
		// The camera starts at (0, 2, -8), so over the command's own frame and 49 more it has
		// moved 10 along +z.
		Near(new Vector3(0, 2, 2), Get("Camera"));
	}

	// At Sphere Red alone, Pink past 20, the Enemy on the camera's side, Green behind the obstacle.
	[Theory]
	[InlineData("look -27 0", null)]
	[InlineData("look -18 0", "Sphere Purple")]
	[InlineData("look 36 0", null)]
	[InlineData("look 9 0", null)]
	public void PreviewPassesOverSpheresThatCantBeReached(string look, string target)
	{
		Play(look);
		Assert.Equal(target, JumpPreview.target?.name);
	}

	[Fact]
	public void NoJumpWithoutTarget()
	{
		Play("look -27 0", "jump", "wait 10");
		Assert.False(Jump.isJumping);
		Near(Vector3.zero, Get("Player"));
	}

	[Theory]
	[InlineData(false, 12, -10)]
	[InlineData(true, 2.4f, -6.8f)]
	public void BirdTurnsBackAtItsLastWaypointOrCircles(bool isCircle, float x, float z)
	{
		Get("Bird").GetComponent<Bird>().isCircle = isCircle;
		Play("wait 110");
		Near(new Vector3(x, 8, z), Get("Bird"));
	}

	[Fact]
	public void EnemyStaysWhenTheDeerOnlyPassesThroughIt()
	{
		Play("jump", "wait 60");
		Assert.Same(Get("Sphere Blue"), Jump.startingObj);
		Assert.True(Get("Enemy").activeSelf);
	}

	[Fact]
	public void CullingPassesOverObjectsWithoutMeshRenderer()
	{
		GameObject post = new GameObject("Post");
		// The Post, with the default radius 0.5 and no renderer, lies on the line from the camera
		// near (5.66, 2, 5.66) to the deer: where x and z are 2.8, that line is at y 0.99.
		post.transform.position = new Vector3(2.8f, 1, 2.8f);
		post.AddComponent<SphereCollider>();
		Play("look -27 0");
		Assert.Equal(0.2f, ColorOf("Obstacle").a);
	}
}
