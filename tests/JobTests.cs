/*
 * Checks each game script on its own: a test builds only the objects the script touches, sends it
 * the engine's callbacks by name with SendMessage, sets Input and Time by hand, then asserts on
 * positions, velocities, Animator bools, activity and the loaded level. The engine's scene, keys,
 * levels, events and time are all static, so the constructor resets them before every test, and
 * the assembly attribute turns off parallel runs, which would share that state. Helpers such as
 * Player, Mover and Controller build the fixtures that several tests share and send them Start.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test for each job of the game, then the branches it rests on. Each test does
// the engine's part: it makes the objects, adds the scripts and sends their messages.
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this Reset runs before each one: an empty
	/// scene, no keys, no levels or handlers, timeScale 1, deltaTime 0.02 and frame 0.
	/// </summary>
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

	/// <summary>
	/// Assert.Equal on doubles with precision 3 rounds both values to three decimals, so 5.333f
	/// matches a computed 16/3 despite float error.
	/// </summary>
	static void Near(float x, float y, float z, Vector3 v)
	{
		Assert.Equal(x, v.x, 3);
		Assert.Equal(y, v.y, 3);
		Assert.Equal(z, v.z, 3);
	}

	// orthographicSize 4 at 800 × 600 gives halfWidth 5.333 and halfHeight 4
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
		// Start and then Update are sent once by hand, since no frame loop runs here; every caller
		// expects z -10 back.
		cam.SendMessage("Start");
		cam.SendMessage("Update");
		return cam.transform.position;
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		// Limits this far away leave the camera centred on the player.
		Assert.Equal(new Vector3(3, 4, -10), Follow(3, 4, -100, 100, 100, -100));
	}

	[Fact]
	public void CameraStaysInsideTheRightAndBottomLimits()
	{
		// Right limit 10 − halfWidth 5.333 = 4.667 and bottom −10 + halfHeight 4 = −6, so the
		// view's edges rest on the limits.
		Near(10 - 5.333f, -10 + 4, -10, Follow(50, -50, -100, 10, 100, -10));
	}

	[Fact]
	public void CameraInANarrowShortLevelKeepsLeftAndTop()
	{
		// The level is 1 × 1, smaller than the 10.67 × 8 view, so no position satisfies both pairs
		// of limits; the expected x 5.333 and y −3 put the view's left edge at 0 and its top at 1.
		Near(0 + 5.333f, 1 - 4, -10, Follow(0.5f, 0.5f, 0, 1, 1, 0));
	}

	[Fact]
	public void ParallaxMovesEachLayerByItsDepth()
	{
		Time.unscaledDeltaTime = 0.5f;
		GameObject cam = Make("Main Camera");
		GameObject far = Make("far"), flat = Make("flat");
		far.transform.position = new Vector3(0, 1, 2);
		flat.transform.position = new Vector3(0, 1, 0);
		Parallax parallax = cam.AddComponent<Parallax>();
		parallax.cam = cam.transform;
		parallax.backgrounds = new[] { far.transform, flat.transform };
		cam.SendMessage("Start");
		cam.transform.position = new Vector3(1, 0, 0);
		cam.SendMessage("Update");
		// target x 0 + (0 - 1)·-2 = 2, half way there at smoothing 1 and deltaTime 0.5
		Assert.Equal(new Vector3(1, 1, 2), far.transform.position);
		// For the z 0 layer the same sum gives 0 + (0 − 1)·0 = 0, so it stays put.
		Assert.Equal(new Vector3(0, 1, 0), flat.transform.position);
		cam.SendMessage("Update");
		// The camera has not moved since the last Update and the far layer is still expected at 1:
		// the shift comes from the camera's move since that Update, now zero, not from the earlier
		// target 2.
		Assert.Equal(new Vector3(1, 1, 2), far.transform.position);
	}

	// the player, and the main camera whose collider spans x -10 to 10
	static PlatformerCharacter2D Player()
	{
		GameObject cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<BoxCollider2D>().size = new Vector2(20, 10);
		GameObject player = Make("Player", "Player");
		player.AddComponent<Animator>();
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		PlatformerCharacter2D controller = player.AddComponent<PlatformerCharacter2D>();
		controller.speed = 2;
		controller.jumpForce = 5;
		controller.jumpForce2 = 7;
		// Start is sent before returning, so anim and the other fields the tests read are already
		// set.
		player.SendMessage("Start");
		return controller;
	}

	[Fact]
	public void WalkingMovesFlagsAndTurnsThePlayer()
	{
		// Speed 2 at deltaTime 0.5 gives a step of 1 per FixedUpdate: x goes from 0 to 1, then
		// back to 0 with left.
		Time.unscaledDeltaTime = 0.5f;
		PlatformerCharacter2D player = Player();
		Input.Press("d");
		player.gameObject.SendMessage("FixedUpdate");
		Assert.Equal(1, player.transform.position.x);
		Assert.True(player.anim.GetBool("d"));
		Assert.Equal(1, player.transform.localScale.x);
		Input.Release("d");
		// "left" walks the same way as "a" and sets the a flag; turning flips localScale.x to −1.
		Input.Press("left");
		player.gameObject.SendMessage("FixedUpdate");
		Assert.Equal(0, player.transform.position.x);
		Assert.False(player.anim.GetBool("d"));
		Assert.True(player.anim.GetBool("a"));
		Assert.Equal(-1, player.transform.localScale.x);
		Input.Release("left");
		player.gameObject.SendMessage("FixedUpdate");
		Assert.False(player.anim.GetBool("a"));
		// a key let go on a frame with no physics step still clears the flag
		Time.frameCount++;
		Input.Press("d");
		player.gameObject.SendMessage("FixedUpdate");
		Assert.True(player.anim.GetBool("d"));
		Input.Release("d");
		Time.frameCount++;
		player.gameObject.SendMessage("FixedUpdate");
		Assert.False(player.anim.GetBool("d"));
	}

	[Fact]
	public void WalkingStopsAtTheCameraBounds()
	{
		PlatformerCharacter2D player = Player();
		// x 10 is the collider's right edge; at the default deltaTime 0.02 a step would be 0.04,
		// yet x is expected to stay 10, and the same holds at −10.
		player.transform.position = new Vector3(10, 0, 0);
		Input.Press("right");
		player.gameObject.SendMessage("FixedUpdate");
		Assert.Equal(10, player.transform.position.x);
		Input.Release("right");
		player.transform.position = new Vector3(-10, 0, 0);
		Input.Press("a");
		player.gameObject.SendMessage("FixedUpdate");
		Assert.Equal(-10, player.transform.position.x);
	}

	[Fact]
	public void JumpingFromAPlatformClearsFallingAndSetsRising()
	{
		PlatformerCharacter2D player = Player();
		player.rigidbody2D.velocity = new Vector2(0, -1);
		player.gameObject.SendMessage("FixedUpdate");
		Assert.True(player.anim.GetBool("falling"));
		Input.Press("w");
		// With w held, the contact with a Platform-tagged object clears falling and sets the
		// velocity to jumpForce 5 at once, with no FixedUpdate in between.
		player.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(Make("ground", "Platform")));
		Assert.False(player.anim.GetBool("falling"));
		Assert.Equal(new Vector2(0, 5), player.rigidbody2D.velocity);
		player.gameObject.SendMessage("FixedUpdate");
		Assert.True(player.anim.GetBool("rising"));
		Assert.False(player.anim.GetBool("falling"));
	}

	[Fact]
	public void JumpDependsOnWhatIsTouchedAndRunsOnLeavingAPlatform()
	{
		PlatformerCharacter2D player = Player();
		Input.Press("space");
		// Space against a MovPlatform-tagged object jumps with jumpForce2, 7.
		player.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(Make("lift", "MovPlatform")));
		Assert.Equal(7, player.rigidbody2D.velocity.y);
		player.rigidbody2D.velocity = new Vector2(0, 0);
		player.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(Make("wall")));
		Assert.Equal(0, player.rigidbody2D.velocity.y);
		// Space is still held, so leaving a Platform jumps with jumpForce 5.
		player.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(Make("ground", "Platform")));
		Assert.Equal(5, player.rigidbody2D.velocity.y);
	}

	// distance 1, speed 2, and deltaTime 0.5 moves 1 a frame
	static cs_platformmov Mover(int direction)
	{
		Time.unscaledDeltaTime = 0.5f;
		GameObject go = Make("lift", "MovPlatform");
		cs_platformmov mover = go.AddComponent<cs_platformmov>();
		mover.direction = direction;
		mover.distance = 1;
		mover.speed = 2;
		// Start is sent by hand before any Update, as a frame loop would do.
		go.SendMessage("Start");
		return mover;
	}

	[Fact]
	public void MovingPlatformMovesInItsDirection()
	{
		// Directions 0 to 3 step up, right, down and left; each pass makes a fresh object at the
		// origin.
		Vector3[] ways = { new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(0, -1, 0), new Vector3(-1, 0, 0) };
		for (int direction = 0; direction < 4; direction++)
		{
			cs_platformmov mover = Mover(direction);
			mover.gameObject.SendMessage("Update");
			Assert.Equal(ways[direction], mover.transform.position);
		}
	}

	[Fact]
	public void MovingPlatformTurnsBackPastItsDistance()
	{
		cs_platformmov mover = Mover(1);
		for (int i = 0; i < 3; i++)
			mover.gameObject.SendMessage("Update");
		// Three steps of size 1 end at x 1 with the speed's sign flipped to −2, so the platform
		// has turned back.
		Assert.Equal(1, mover.transform.position.x);
		Assert.Equal(-2, mover.speed);
	}

	[Fact]
	public void MovingPlatformWithAnInvalidDirectionLogsAnErrorAndStays()
	{
		TextWriter stderr = Console.Error;
		StringWriter errors = new StringWriter();
		// Debug.LogError writes to Console.Error, so the message lands in errors; finally restores
		// the writer even when an assert fails, since later tests share the console.
		Console.SetError(errors);
		try
		{
			// Direction 4 lies outside 0 to 3, the range that the message names.
			cs_platformmov mover = Mover(4);
			mover.gameObject.SendMessage("Update");
			Assert.Equal(new Vector3(0, 0, 0), mover.transform.position);
			Assert.Contains("Enter a value between 0 and 3!", errors.ToString());
		}
		finally
		{
			Console.SetError(stderr);
		}
	}

	[Fact]
	public void MovingPlatformCarriesWhatRestsOnItAndLetsGo()
	{
		cs_platformmov mover = Mover(1);
		GameObject player = Make("Player", "Player");
		player.transform.position = new Vector3(0, 1, 0);
		// A stay from the player parents it to the platform, so one step of 1 carries it from (0,
		// 1, 0) to (1, 1, 0).
		mover.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(player));
		mover.gameObject.SendMessage("Update");
		Assert.Equal(new Vector3(1, 1, 0), player.transform.position);
		mover.gameObject.SendMessage("OnCollisionExit2D", new Collision2D(player));
		mover.gameObject.SendMessage("Update");
		Assert.Null(player.transform.parent);
		// The parent setter keeps the world position, so letting go leaves the player where it was
		// carried.
		Assert.Equal(new Vector3(1, 1, 0), player.transform.position);
	}

	[Fact]
	public void HiddenPlatformAppearsWhenThePlayerTouchesIt()
	{
		GameObject platform = Make("hidden", "Platform");
		platform.AddComponent<SpriteRenderer>().enabled = false;
		platform.AddComponent<cs_platformappear>();
		platform.SendMessage("OnCollisionEnter2D", new Collision2D(Make("Player", "Player")));
		Assert.True(platform.renderer.enabled);
	}

	[Fact]
	public void SwitchTurnsItsPlatformOn()
	{
		GameObject bridge = Make("bridge");
		bridge.SetActive(false);
		GameObject button = Make("switch");
		button.AddComponent<cs_switch>().PlatformToActivate = bridge;
		button.SendMessage("OnTriggerEnter2D", Collider("Player"));
		Assert.True(bridge.activeSelf);
	}

	[Fact]
	public void LiftTriggerTurnsItsPlatformOnForThePlayerOnly()
	{
		GameObject lift = Make("lift");
		lift.SetActive(false);
		GameObject trigger = Make("liftTrigger");
		trigger.AddComponent<VliftTrig>().PlatformToActivate = lift;
		// A Fairy-tagged collider leaves the lift off; only the Player one turns it on.
		trigger.SendMessage("OnTriggerEnter2D", Collider("Fairy"));
		Assert.False(lift.activeSelf);
		trigger.SendMessage("OnTriggerEnter2D", Collider("Player"));
		Assert.True(lift.activeSelf);
	}

	[Fact]
	public void HazardKillsThePlayerThenReloadsTheLevel()
	{
		Application.levels = new[] { "mainMenu", "level1" };
		// The level loads before the counter and the player exist, so this load is not counted and
		// does not destroy the player.
		Application.LoadLevel(1);
		int loads = 0;
		Application.levelLoaded += () => loads++;
		PlatformerCharacter2D player = Player();
		GameObject hazard = Make("spikes");
		hazard.AddComponent<AudioSource>();
		hazard.AddComponent<restart>().jumpForce = 6;
		hazard.SendMessage("OnTriggerEnter2D", player.collider2D);
		Assert.True(hazard.GetComponent<AudioSource>().isPlaying);
		Assert.False(player.enabled);
		Assert.True(player.collider2D.isTrigger);
		Assert.Equal(new Vector2(0, 6), player.rigidbody2D.velocity);
		Assert.True(player.anim.GetBool("dead"));
		Assert.Equal(0, loads);
		hazard.SendMessage("OnTriggerEnter2D", player.collider2D);
		Assert.Equal(1, loads);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void GoalLoadsTheNextLevelAndTheLastGoesToLevelZero()
	{
		Application.levels = new[] { "mainMenu", "levelSelect", "level1" };
		Application.LoadLevel(1);
		// From index 1 the goal loads 2; from 2, the last, it wraps to 0; each pass makes a new
		// goal because the load destroyed the previous one.
		foreach (int next in new[] { 2, 0 })
		{
			GameObject goal = Make("goal");
			goal.AddComponent<nextLevel>();
			goal.SendMessage("OnCollisionEnter2D", new Collision2D(Make("Player", "Player")));
			Assert.Equal(next, Application.loadedLevel);
		}
	}

	[Fact]
	public void MenuMakesOneGameControllerThatOutlivesLoads()
	{
		Application.levels = new[] { "mainMenu", "level1" };
		// A prefab sits outside the scene, so the Single check below counts only clones.
		GameObject prefab = GameObject.Prefab("gameController");
		prefab.AddComponent<gameController>();
		GameObject menu = Make("start");
		menu.AddComponent<startGame>().gameController = prefab;
		menu.SendMessage("Start");
		GameObject controller = GameObject.Find("gameController(Clone)");
		// The clone's Start is sent by hand; the test expects the clone to survive both loads
		// after it.
		controller.SendMessage("Start");
		Application.LoadLevel(1);
		Application.LoadLevel(0);
		// The load destroyed the first start object, so a new one runs the menu's Start again.
		menu = Make("start");
		menu.AddComponent<startGame>().gameController = prefab;
		menu.SendMessage("Start");
		Assert.Same(controller, GameObject.Find("gameController(Clone)"));
		Assert.Single(Object.FindObjectsOfType<gameController>());
	}

	static GameObject Controller(string level)
	{
		Application.levels = new[] { "mainMenu", "levelSelect", "level1" };
		// The level loads first, so the unkept controller made next survives that load.
		Application.LoadLevel(level);
		GameObject controller = Make("gameController");
		controller.AddComponent<gameController>().pauseMenuPrefab = GameObject.Prefab("pauseMenu");
		return controller;
	}

	// Escape pressed in a new frame
	static void Escape(GameObject controller)
	{
		// GetKeyDown is true only while the press's frame stamp equals frameCount, so each Escape
		// counts as a fresh press in a frame of its own.
		Time.frameCount++;
		Input.Press("escape");
		controller.SendMessage("Update");
		Input.Release("escape");
	}

	[Fact]
	public void EscapePausesAndResumesInALevel()
	{
		GameObject controller = Controller("level1");
		Escape(controller);
		Assert.NotNull(GameObject.Find("pauseMenu(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Escape(controller);
		Assert.Null(GameObject.Find("pauseMenu(Clone)"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapeDoesNothingInTheMenus()
	{
		foreach (string level in new[] { "mainMenu", "levelSelect" })
		{
			// Each pass loads a menu, which destroys the previous pass's controller.
			Escape(Controller(level));
			Assert.Null(GameObject.Find("pauseMenu(Clone)"));
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void ResumeClosesThePauseMenu()
	{
		// timeScale 0 stands for a paused game, and the menu carries the clone name that an
		// instantiated pause menu gets.
		Time.timeScale = 0;
		GameObject menu = Make("pauseMenu(Clone)");
		menu.AddComponent<resumeGame>();
		menu.SendMessage("OnMouseDown");
		// Find skips removed objects, so null means resume took its menu away.
		Assert.Null(GameObject.Find("pauseMenu(Clone)"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ExitToMenuLoadsTheMainMenu()
	{
		Application.levels = new[] { "mainMenu", "level1" };
		Application.LoadLevel(1);
		// The game is paused first, so the assert shows the exit setting timeScale back to 1.
		Time.timeScale = 0;
		Make("exit").AddComponent<exitToMenu>().gameObject.SendMessage("OnMouseDown");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GoToLevelLoadsItsLevel()
	{
		Application.levels = new[] { "mainMenu", "levelSelect", "level1" };
		Time.timeScale = 0;
		goToLevel button = Make("level1").AddComponent<goToLevel>();
		button.lvl = 2;
		button.gameObject.SendMessage("OnMouseDown");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void QuitEndsPlay()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Make("quit").AddComponent<exitGame>().gameObject.SendMessage("OnMouseDown");
		Assert.True(quit);
	}

	[Fact]
	public void FairyFollowsTheMouse()
	{
		GameObject cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(10, 5, -10);
		// ScreenToWorldPoint gives x 10 + 0.25 × 13.33 and y 5 + 0.25 × 10, but z −10 + 0; the
		// fairy is still expected at z 0.
		Input.mousePosition = new Vector3(600, 450, 0);
		GameObject sprite = Make("fairy", "Fairy");
		sprite.AddComponent<fairy>();
		sprite.SendMessage("Update");
		// a quarter of the 13.33 × 10 view right of and above the camera
		Near(13.333f, 7.5f, 0, sprite.transform.position);
	}

	[Fact]
	public void FairysLightShowsAndHidesSymbols()
	{
		GameObject light = Make("fairy", "Fairy");
		// The fairy is 0.5 from both symbols at the origin, inside its radius 2.
		light.transform.position = new Vector3(0.5f, 0, 0);
		CircleCollider2D circle = light.AddComponent<CircleCollider2D>();
		circle.radius = 2;
		GameObject shown = Make("shown"), hidden = Make("hidden");
		shown.AddComponent<symbolApp>();
		hidden.AddComponent<symbolDisapp>();
		SpriteRenderer shownSprite = shown.AddComponent<SpriteRenderer>(), hiddenSprite = hidden.AddComponent<SpriteRenderer>();
		foreach (GameObject symbol in new[] { shown, hidden })
			symbol.SendMessage("OnTriggerStay2D", circle);
		// The expected alphas equal 1 − 0.5/2 and 0.5/2, the distance over the radius.
		Assert.Equal(0.75f, shownSprite.color.a);
		Assert.Equal(0.25f, hiddenSprite.color.a);
		foreach (GameObject symbol in new[] { shown, hidden })
		{
			// Contacts from a Player-tagged collider leave the alphas as they were.
			symbol.SendMessage("OnTriggerStay2D", Collider("Player"));
			symbol.SendMessage("OnTriggerExit2D", Collider("Player"));
		}
		Assert.Equal(0.75f, shownSprite.color.a);
		Assert.Equal(0.25f, hiddenSprite.color.a);
		foreach (GameObject symbol in new[] { shown, hidden })
			symbol.SendMessage("OnTriggerExit2D", circle);
		// The fairy's exit puts the shown symbol back at alpha 0 and the hidden one at 1.
		Assert.Equal(0, shownSprite.color.a);
		Assert.Equal(1, hiddenSprite.color.a);
	}

	[Fact]
	public void SymbolAppearsWhenThePlayerEnters()
	{
		GameObject symbol = Make("symbol");
		symbol.AddComponent<SpriteRenderer>().enabled = false;
		symbol.AddComponent<symbolTrigApp>();
		symbol.SendMessage("OnTriggerEnter2D", Collider("Player"));
		Assert.True(symbol.renderer.enabled);
	}

	[Fact]
	public void JumpTestPushesUpWhileAKeyIsHeld()
	{
		Time.unscaledDeltaTime = 0.5f;
		GameObject body = Make("body");
		Rigidbody2D rigidbody = body.AddComponent<Rigidbody2D>();
		// Force 4 at deltaTime 0.5: AddForce adds 4 × 0.5 = 2 to the velocity for each Update with
		// a key held.
		body.AddComponent<jumpTest>().force = 4;
		body.SendMessage("Update");
		Assert.Equal(0, rigidbody.velocity.y);
		Input.Press("x");
		body.SendMessage("Update");
		Assert.Equal(2, rigidbody.velocity.y);
	}
}
