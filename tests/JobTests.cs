using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test for each job in ../shared/jobs.md, then the branches it rests on. Each test does
// the engine's part: it makes the objects, adds the scripts and sends their messages.
public class JobTests
{
	public JobTests()
	{
		Application.Reset();
	}

	static GameObject Make(string name, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go;
	}

	// the collider that a trigger message passes, on a new object with this tag
	static Collider2D Collider(string tag) => Make(tag, tag).AddComponent<BoxCollider2D>();

	static void Near(float x, float y, float z, Vector3 v)
	{
		Assert.Equal(x, v.x, 3);
		Assert.Equal(y, v.y, 3);
		Assert.Equal(z, v.z, 3);
	}

	// 1: orthographicSize 4 at 800 × 600 gives halfWidth 2.667 and halfHeight 2
	static Vector3 Follow(float x, float y, float left, float right, float top, float bottom)
	{
		GameObject player = Make("Player", "Player");
		player.transform.position = new Vector3(x, y, 0);
		GameObject cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>().orthographicSize = 4;
		Camera2DFollow follow = cam.AddComponent<Camera2DFollow>();
		follow.target = player.transform;
		follow.limLeft = left;
		follow.limRight = right;
		follow.limTop = top;
		follow.limBottom = bottom;
		cam.SendMessage("Start");
		cam.SendMessage("Update");
		return cam.transform.position;
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		Assert.Equal(new Vector3(3, 4, -10), Follow(3, 4, -100, 100, 100, -100));
	}

	[Fact]
	public void CameraStaysInsideTheRightAndBottomLimits()
	{
		Near(10 - 2.667f, -10 + 2, -10, Follow(50, -50, -100, 10, 100, -10));
	}

	[Fact]
	public void CameraInANarrowShortLevelKeepsLeftAndTop()
	{
		Near(0 + 2.667f, 1 - 2, -10, Follow(0.5f, 0.5f, 0, 1, 1, 0));
	}
}
