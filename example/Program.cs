// Does the Unity engine's part for the game: builds the level in code on the stand-in engine, then plays it
// from commands read one a line from standard input, printing the level after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Builds the level once, then reads until ReadLine gives null at the end of input. A command that
// Level.Run rejects prints the usage line and runs no frame. An accepted one prints each object in
// Engine.objects, in creation order, and then a status line.
Level.Build();
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
	if (!Level.Run(line))
	{
		Console.WriteLine("commands: look X Y, jump, wait N, forward D");
		continue;
	}
	foreach (GameObject obj in Engine.objects)
	{
		MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
		Console.WriteLine($"{obj.name} {obj.transform.position} {obj.transform.forward}{(obj.activeInHierarchy ? "" : " inactive")}{(meshRenderer ? " " + meshRenderer.material.color : "")}");
	}
	Console.WriteLine($"on {Jump.startingObj.name} target {(JumpPreview.target ? JumpPreview.target.name : "none")} jumping {Jump.isJumping}");
}

public static class Level
{
	public static void Build()
	{
		// Jump and JumpPreview keep static state that outlives the scene, so it is reset here
		// along with the engine's objects, coroutines and contacts; each test calls Build again.
		Engine.Clear();
		Jump.isJumping = false;
		Jump.isJumpPreview = true;
		JumpPreview.target = null;

		// Spheres go on layer 3, which the stub's LayerMask names Platform; 6 is Enemy and 7
		// Obstacle, so the enemy, bird and hedgehog share layer 6.
		Make("Sphere Red", 3, 0, 0, 0, 1, new Color(1, 0, 0));
		Make("Sphere Blue", 3, 0, 0, 15, 1, new Color(0, 0, 1));
		Make("Sphere Yellow", 3, 5, 0, 11, 1, new Color(1, 1, 0));
		Make("Sphere Green", 3, 10, 0, 10, 1, new Color(0, 1, 0));
		Make("Sphere Purple", 3, -16, 0, 0, 1, new Color(0.5f, 0, 0.5f));
		Make("Sphere Pink", 3, -24, 0, 0, 1, new Color(1, 0.5f, 0.5f));
		Make("Obstacle", 7, 3.5f, 0, 3.5f, 1.5f, new Color(0.5f, 0.5f, 0.5f));
		Make("Enemy", 6, 0, 0, 8, 1, new Color(0.2f, 0.2f, 0.2f)).AddComponent<Enemy>();

		Bird bird = Make("Bird", 6, 0, 8, -10, 0, new Color(0, 0, 0)).AddComponent<Bird>();
		bird.gameObject.AddComponent<Rigidbody>();
		bird.transforms = new List<Transform> { Make("Waypoint 1", 0, 12, 8, -10).transform, Make("Waypoint 2", 0, 12, 8, 6).transform };

		GameObject hedgehog = Make("Hedgehog", 6, -8, 0, 0, 1, new Color(0.4f, 0.3f, 0.2f));
		// Turning the hedgehog by -70 degrees carries its children with it: Spikes at local z 1.5
		// end up near (-9.41, 0, 0.51) and Back near (-6.59, 0, -0.51), so Back is the side nearer
		// the origin.
		hedgehog.transform.rotation = Quaternion.Euler(0, -70, 0);
		hedgehog.AddComponent<Hedgehog>();
		KillOnContact spikes = Make("Spikes", 0, 0, 0, 1.5f, 1, null, hedgehog).AddComponent<KillOnContact>();
		Make("Back", 0, 0, 0, -1.5f, 1, null, hedgehog).AddComponent<DeactivateKillOnContact>().killOnContact = spikes;

		GameObject player = Make("Player", 0, 0, 0, 0, 0.5f);
		// A disabled solid sphere is left out by Engine.Colliders, so the player takes part in no
		// trigger pair and no cast.
		player.GetComponent<SphereCollider>().isTrigger = false;
		player.GetComponent<SphereCollider>().enabled = false;
		player.AddComponent<Rigidbody>();
		player.AddComponent<Player>();
		Jump jump = player.AddComponent<Jump>();
		// Radius 0 gives the deer no collider; it rides on the player and starts hidden.
		jump.deerMeshs = Make("Deer", 0, 0, 0, 0, 0, new Color(0.6f, 0.4f, 0.2f), player);
		jump.deerMeshs.SetActive(false);

		GameObject rig = Make("Camera Rig", 0, 0, 0, 0);
		rig.AddComponent<FollowObject>().obj = player;
		GameObject camera = Make("Camera", 0, 0, 2, -8, 0, null, rig);
		jump.cameraObj = camera;
		camera.AddComponent<CameraRotation>();
		camera.AddComponent<JumpPreview>().cursor = Make("Cursor", 0, 0, 0, 5, 0, null, camera);
		camera.AddComponent<CameraCulling>();
		camera.AddComponent<CameraMovements>();

		Make("Controls", 0, 0, 0, 0).AddComponent<Controls>();
	}

	// Plays one command; false, with nothing run, for one it doesn't know.
	public static bool Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = new float[words.Length];
		// Index 0 holds the verb, so parsing starts at 1 and numbers[0] stays 0; one non-numeric
		// argument rejects the whole command before any input is set.
		for (int i = 1; i < words.Length; i++)
		{
			if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
			{
				return false;
			}
		}
		int frames = 1;
		// The case key is the verb plus the argument count: "look 2 0" gives "look 2". A wrong
		// count therefore also falls to default, and so does a blank line, which has no words.
		switch (words.Length > 0 ? words[0] + " " + (words.Length - 1) : "")
		{
			case "look 2":
				// Engine.Frame clears the axes after each frame, so a look acts for one frame
				// only.
				Input.axes["Mouse X"] = numbers[1];
				Input.axes["Mouse Y"] = numbers[2];
				break;
			case "jump 0":
				Input.keysUp.Add(Controls.jump);
				break;
			case "wait 1":
				// The count is truncated, and "wait 0" or a negative count runs no frame but still
				// returns true.
				frames = (int)numbers[1];
				break;
			case "forward 1":
				CameraMovements movements = GameObject.Find("Camera").GetComponent<CameraMovements>();
				movements.StartCoroutine(movements.MoveForward(numbers[1]));
				break;
			default:
				return false;
		}
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
		}
		return true;
	}

	// An object at x, y, z in its parent, with a trigger sphere of the radius and a MeshRenderer of the colour.
	static GameObject Make(string name, int layer, float x, float y, float z, float radius = 0, Color? color = null, GameObject parent = null)
	{
		GameObject obj = new GameObject(name);
		obj.layer = layer;
		// A null parent leaves the object at the root, where its local position is its world
		// position.
		obj.transform.parent = parent?.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		if (radius > 0)
		{
			SphereCollider sphere = obj.AddComponent<SphereCollider>();
			sphere.radius = radius;
			sphere.isTrigger = true;
		}
		if (color != null)
		{
			obj.AddComponent<MeshRenderer>().material.color = color.Value;
		}
		return obj;
	}
}
