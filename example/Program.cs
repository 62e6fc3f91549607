// Does the engine's part for the game's scripts, with the stand-in in stubs/UnityEngine: builds each
// level in code when it is loaded, runs frames, and plays every job of the game once, printing a
// line for each step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// the scripts' Debug.Log lines go to the engine's log, not to the steps printed here
TextWriter steps = Console.Out;
// steps holds the console writer from before this swap, so Say still prints while Debug.Log output
// goes nowhere; Debug.LogError writes to Console.Error and still shows.
Console.SetOut(TextWriter.Null);
// Scripts whose Start has run; HashSet.Add returns false for one already in the set, so Start runs
// once per script, and each clone from Instantiate is a new object that gets its own.
HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
bool playing = true;

// A prefab is kept out of the scene, so Find, FindObjectsOfType and Frame never reach it;
// Instantiate brings in copies named pauseMenu(Clone).
GameObject pauseMenuPrefab = GameObject.Prefab("pauseMenu");
pauseMenuPrefab.AddComponent<resumeGame>();
GameObject controllerPrefab = GameObject.Prefab("gameController");
// Instantiate copies components member by member, so every controller clone keeps this same
// pauseMenuPrefab.
controllerPrefab.AddComponent<gameController>().pauseMenuPrefab = pauseMenuPrefab;

// Indexes 0 and 1 are the menus and 2 and 3 the playable levels, which Build tells apart with
// loadedLevel < 2.
Application.levels = new[] { "mainMenu", "levelSelect", "level1", "level2" };
// LoadLevel destroys every object not kept by DontDestroyOnLoad before it raises levelLoaded, so
// Build adds to a cleared scene.
Application.levelLoaded += Build;
Application.quitting += () => playing = false;

Application.LoadLevel("mainMenu");
// Frame lists its scripts once at its start, so an object made during a frame, such as a clone
// made in a Start, gets its own Start only on the next frame.
Frames(2);
Say("menu started: gameControllers " + Object.FindObjectsOfType<gameController>().Length);
// OnMouseDown reaches both scripts on start: the startGame, and the goToLevel whose lvl 2 is
// level1 in the list above.
Click("start");
Frame();
// The cast uses Object's bool operator, which is false for null or destroyed objects.
Say("clicked start: level " + Application.loadedLevelName + ", gameController kept " + (bool)GameObject.Find("gameController(Clone)"));

GameObject player = GameObject.Find("Player");
Animator anim = player.GetComponent<Animator>();
Rigidbody2D body = player.GetComponent<Rigidbody2D>();
// Press stamps the current frameCount, so GetKeyDown holds only for the next Frame, while GetKey
// holds until Release.
Input.Press("d");
Frames(20);
Say("held D: player at " + player.transform.position + ", d " + anim.GetBool("d") + ", scale x " + player.transform.localScale.x);
Say("camera at " + Camera.main.transform.position + ", hills at " + GameObject.Find("hills").transform.position + ", clouds at " + GameObject.Find("clouds").transform.position);
Input.Release("d");
Input.Press("left");
Frames(5);
Say("held left: player at " + player.transform.position + ", a " + anim.GetBool("a") + ", scale x " + player.transform.localScale.x);
Input.Release("left");
Frame();
Say("let go of left: a " + anim.GetBool("a"));

GameObject fairy = GameObject.Find("fairy");
// On the 800 × 600 screen with orthographicSize 5 the view is 13.33 × 10, so (500, 300) maps to
// 0.125 × 13.33 ≈ 1.67 right of the camera and level with it.
Input.mousePosition = new Vector3(500, 300, 0);
Frame();
Say("mouse at (500, 300): fairy at " + fairy.transform.position);
GameObject shown = GameObject.Find("symbolShown"), hiddenSymbol = GameObject.Find("symbolHidden");
// Nothing detects overlaps here, so the contact is sent by hand, with the fairy's CircleCollider2D
// as the collider.
foreach (GameObject symbol in new[] { shown, hiddenSymbol })
	symbol.SendMessage("OnTriggerStay2D", fairy.GetComponent<Collider2D>());
Say("fairy's light on the symbols: alphas " + shown.GetComponent<SpriteRenderer>().color.a + " and " + hiddenSymbol.GetComponent<SpriteRenderer>().color.a);
foreach (GameObject symbol in new[] { shown, hiddenSymbol })
	symbol.SendMessage("OnTriggerExit2D", fairy.GetComponent<Collider2D>());
Say("fairy gone: alphas " + shown.GetComponent<SpriteRenderer>().color.a + " and " + hiddenSymbol.GetComponent<SpriteRenderer>().color.a);
Input.Press("space");
Touch("OnCollisionStay2D", player, GameObject.Find("ground"));
Frame();
Say("space on the ground: velocity y " + body.velocity.y + ", rising " + anim.GetBool("rising"));
Input.Release("space");
// Nothing pulls the body down, so a negative velocity is set by hand for the next frame to read.
body.velocity = new Vector2(0, -2);
Frame();
Say("coming down: falling " + anim.GetBool("falling"));

GameObject lift = GameObject.Find("movingPlatform");
player.transform.position = lift.transform.position + new Vector3(0, 1, 0);
Input.Press("w");
// The lift is tagged MovPlatform, which the tests pair with jumpForce2 rather than jumpForce.
Touch("OnCollisionStay2D", player, lift);
Say("w on the moving platform: velocity y " + body.velocity.y + ", falling " + anim.GetBool("falling"));
Input.Release("w");
// A contact without w; Touch also tells the lift, which the tests show taking a resting object as
// its child, and a child's position follows its parent's.
Touch("OnCollisionStay2D", player, lift);
Frames(10);
Say("resting on the moving platform: platform at " + lift.transform.position + ", player at " + player.transform.position + ", carried " + (player.transform.parent == lift.transform));
Touch("OnCollisionExit2D", player, lift);
Say("left the moving platform: carried " + (player.transform.parent != null));

GameObject hidden = GameObject.Find("hiddenPlatform");
Touch("OnCollisionEnter2D", player, hidden);
Say("touched the hidden platform: shown " + hidden.renderer.enabled);
Enter(GameObject.Find("switch"), player);
// Find skips inactive objects, so the bridge is reached through the switch's field.
Say("entered the switch: bridge on " + GameObject.Find("switch").GetComponent<cs_switch>().PlatformToActivate.activeSelf);
Enter(GameObject.Find("liftTrigger"), player);
Say("entered the lift trigger: lift on " + GameObject.Find("liftTrigger").GetComponent<VliftTrig>().PlatformToActivate.activeSelf);

GameObject revealed = GameObject.Find("symbolRevealed");
Enter(revealed, player);
Say("entered the revealed symbol: shown " + revealed.renderer.enabled);

// AddForce adds force × deltaTime, here 50 × 0.02 = 1 per call.
Rigidbody2D balloon = GameObject.Find("balloon").GetComponent<Rigidbody2D>();
float rise = balloon.velocity.y;
Input.Press("j");
Frames(5);
Input.Release("j");
Say("held J for 5 frames: balloon velocity y from " + rise + " to " + balloon.velocity.y);

GameObject spikes = GameObject.Find("spikes");
Enter(spikes, player);
Say("touched the spikes: sound " + spikes.GetComponent<AudioSource>().isPlaying + ", controller on " + player.GetComponent<PlatformerCharacter2D>().enabled
	+ ", trigger " + player.GetComponent<Collider2D>().isTrigger + ", velocity y " + body.velocity.y + ", dead " + anim.GetBool("dead"));
Enter(spikes, player);
// The reload destroyed the old player, so Find gets the new one that Build placed at (-4, 0, 0).
Say("touched them again: level " + Application.loadedLevelName + ", player reset to " + GameObject.Find("Player").transform.position);

// Both are looked up anew because the reload replaced them; the goal leads to level2, index 3,
// which Build fills the same way as level1.
Touch("OnCollisionEnter2D", GameObject.Find("Player"), GameObject.Find("goal"));
Frame();
Say("reached the goal: level " + Application.loadedLevelName);

// The lift found earlier belonged to the level that was destroyed, so it is looked up again in
// level2.
lift = GameObject.Find("movingPlatform");
Input.Press("escape");
// Frame raises frameCount at its end, so an escape pressed before it counts as down in this frame
// only.
Frame();
Input.Release("escape");
Vector3 before = lift.transform.position;
// With timeScale 0, Frame skips FixedUpdate and deltaTime, unscaledDeltaTime × timeScale, is 0, so
// any motion scaled by it stops.
Frames(10);
Say("escape: pause menu " + (bool)GameObject.Find("pauseMenu(Clone)") + ", timeScale " + Time.timeScale + ", platform still " + (lift.transform.position.x == before.x));
Frame();
Click("pauseMenu(Clone)");
Say("clicked resume: pause menu " + (bool)GameObject.Find("pauseMenu(Clone)") + ", timeScale " + Time.timeScale);
Input.Press("escape");
Frame();
Input.Release("escape");
Click("menuButton");
Frame();
Say("paused and clicked exit to menu: level " + Application.loadedLevelName + ", timeScale " + Time.timeScale + ", gameControllers " + Object.FindObjectsOfType<gameController>().Length);
Input.Press("escape");
Frame();
Input.Release("escape");
Say("escape in the menu: pause menu " + (bool)GameObject.Find("pauseMenu(Clone)") + ", timeScale " + Time.timeScale);
Click("quit");
Say("clicked quit: playing " + playing);

// builds the objects of the level just loaded
void Build()
{
	Say("loaded " + Application.loadedLevelName);
	if (Application.loadedLevelName == "mainMenu")
	{
		GameObject start = Make("start", 0, 1);
		start.AddComponent<startGame>().gameController = controllerPrefab;
		start.AddComponent<goToLevel>().lvl = 2;
		Make("quit", 0, -1).AddComponent<exitGame>();
	}
	if (Application.loadedLevel < 2)
		return;

	GameObject player = Make("Player", -4, 0, "Player");
	player.AddComponent<Animator>();
	player.AddComponent<Rigidbody2D>();
	player.AddComponent<BoxCollider2D>();
	// It is parented after being placed; the parent setter keeps its world position, so it stays
	// 0.5 below the player as the player moves.
	Make("GroundCheck", -4, -0.5f).transform.parent = player.transform;
	PlatformerCharacter2D controller = player.AddComponent<PlatformerCharacter2D>();
	controller.speed = 3;
	controller.jumpForce = 8;
	controller.jumpForce2 = 10;

	GameObject cam = Make("Main Camera", 0, 0, "MainCamera");
	cam.AddComponent<Camera>();
	// The collider matches the view: orthographicSize 5 gives a height of 10, and the 800 × 600
	// aspect of 1.333 gives a width of 13.33.
	cam.AddComponent<BoxCollider2D>().size = new Vector2(13.33f, 10);
	Camera2DFollow follow = cam.AddComponent<Camera2DFollow>();
	follow.target = player.transform;
	follow.limLeft = -10;
	follow.limRight = 40;
	follow.limTop = 10;
	follow.limBottom = -5;
	Parallax parallax = cam.AddComponent<Parallax>();
	parallax.cam = cam.transform;
	// z is each layer's depth; the parallax test expects a z 0 layer to stay put and a z 2 layer
	// to shift.
	parallax.backgrounds = new[] { Make("hills", 0, 0, z: 2).transform, Make("clouds", 0, 2, z: 5).transform };

	Make("ground", 0, -1, "Platform");
	cs_platformmov mover = Make("movingPlatform", 5, 0, "MovPlatform").AddComponent<cs_platformmov>();
	mover.distance = 2;
	mover.direction = 1;
	mover.speed = 2;
	GameObject hidden = Make("hiddenPlatform", 8, 1, "Platform");
	hidden.AddComponent<SpriteRenderer>().enabled = false;
	hidden.AddComponent<cs_platformappear>();
	GameObject bridge = Make("bridge", 10, 0, "Platform");
	// While inactive, it is skipped by Find and FindObjectsOfType, so Frame runs none of its
	// scripts.
	bridge.SetActive(false);
	Make("switch", 9, 0).AddComponent<cs_switch>().PlatformToActivate = bridge;
	GameObject liftPlatform = Make("lift", 12, 0, "MovPlatform");
	liftPlatform.SetActive(false);
	Make("liftTrigger", 11, 0).AddComponent<VliftTrig>().PlatformToActivate = liftPlatform;

	GameObject fairy = Make("fairy", 0, 0, "Fairy");
	fairy.AddComponent<fairy>();
	fairy.AddComponent<CircleCollider2D>().radius = 2;
	GameObject shown = Make("symbolShown", -1, 0.5f);
	shown.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
	shown.AddComponent<symbolApp>();
	Make("symbolHidden", -1, 0.5f).AddComponent<symbolDisapp>().gameObject.AddComponent<SpriteRenderer>();
	GameObject revealed = Make("symbolRevealed", 14, 1);
	revealed.AddComponent<SpriteRenderer>().enabled = false;
	revealed.AddComponent<symbolTrigApp>();

	Make("balloon", 16, 0).AddComponent<Rigidbody2D>().gameObject.AddComponent<jumpTest>().force = 50;
	GameObject spikes = Make("spikes", 18, 0);
	spikes.AddComponent<AudioSource>();
	spikes.AddComponent<restart>().jumpForce = 6;
	Make("goal", 20, 0).AddComponent<nextLevel>();
	Make("menuButton", 0, 4).AddComponent<exitToMenu>();
}

GameObject Make(string name, float x, float y, string tag = "Untagged", float z = 0)
{
	GameObject go = new GameObject(name);
	go.tag = tag;
	go.transform.position = new Vector3(x, y, z);
	return go;
}

// one frame: Start once for each enabled script, FixedUpdate while time runs, then Update
void Frame()
{
	MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
	foreach (MonoBehaviour script in scripts)
		if (script.enabled && started.Add(script))
			Call(script, "Start");
	// Paused time skips the physics step; the gameObject checks drop scripts whose object a load
	// destroyed earlier in this frame.
	if (Time.timeScale > 0)
		foreach (MonoBehaviour script in scripts)
			if (script.enabled && script.gameObject)
				Call(script, "FixedUpdate");
	foreach (MonoBehaviour script in scripts)
		if (script.enabled && script.gameObject)
			Call(script, "Update");
	Time.frameCount++;
}

void Frames(int count)
{
	for (int i = 0; i < count; i++)
		Frame();
}

// The method is found by name at any access level; a script without it gives null and is skipped,
// and Invoke wraps any thrown exception in TargetInvocationException.
void Call(MonoBehaviour script, string method) =>
	script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(script, null);

void Click(string name) => GameObject.Find(name).SendMessage("OnMouseDown");

// both objects hear of a collision
void Touch(string message, GameObject a, GameObject b)
{
	a.SendMessage(message, new Collision2D(b));
	b.SendMessage(message, new Collision2D(a));
}

// Only the trigger hears of the entry; the other object gets no message.
void Enter(GameObject trigger, GameObject other) => trigger.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

void Say(string line) => steps.WriteLine(line);
