/*
 * Tests load the play level with a fresh prefs file and no touches, then feed one touch per frame
 * or wait seconds' worth of frames. They check the joystick's position, GUI inset and sound, the
 * Global flags it sets, and the turret's aim and rockets. Input, Time, Global and the scene are
 * shared statics, so every test rebuilds the level first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests {
	// Loads the play level of the start; setup runs before its first frame, as the editor's fields would.
	static Joystick_Script Play(Action<Joystick_Script> setup = null) {
		PlayerPrefs.path = Path.GetTempFileName();
		Input.touches.Clear();
		Scenes.Load(2);
		setup?.Invoke(Scenes.joystick);
		Engine.Frame();
		return Scenes.joystick;
	}

	static void Touch(float x, float y, TouchPhase phase) {
		// Each call sends exactly one touch for one frame. The frame then turns it Stationary, or
		// drops it if it Ended.
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
		Engine.Frame();
	}

	static void Wait(float seconds) {
		// The loop advances in steps of deltaTime: Wait(0.9f) runs about 45 frames at 0.02 s each.
		for (float t = 0; t < seconds; t += Time.deltaTime) Engine.Frame();
	}

	[Fact]
	public void JoystickFollowsATouchInItsZoneAndResetsWhenLifted() {
		Joystick_Script j = Play();
		// The point (120, 176) lies inside the left-half joystick zone.
		Touch(120, 176, TouchPhase.Began);
		Assert.True(Global.isMove);
		Assert.Equal(1, Global.animationValue);
		Engine.Frame();
		Assert.True(j.GetComponent<AudioSource>().isPlaying);
		Touch(160, 196, TouchPhase.Moved);
		// 40 px right and 20 px up from where the touch began give (0.5, 0.25), and the inset x
		// moves from 40 to 80.
		Assert.Equal(new Vector2(0.5f, 0.25f), j.position);
		Assert.Equal(80, j.gui.pixelInset.x);
		Touch(160, 196, TouchPhase.Ended);
		Assert.Equal(Vector2.zero, j.position);
		Assert.Equal(40, j.gui.pixelInset.x);
		Assert.False(Global.isMove);
		Assert.Equal(0, Global.animationValue);
		Assert.False(j.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void JoystickDeadZoneNormalizeAndBounds() {
		Joystick_Script j = Play();
		j.deadZone = new Vector2(0.2f, 0.6f);
		j.normalize = true;
		Touch(120, 176, TouchPhase.Began);
		Touch(160, 196, TouchPhase.Moved);
		// The x value 0.375 equals (0.5 − 0.2) / (1 − 0.2). The y value of 0.25 lies inside the
		// 0.6 dead zone, so it gives 0.
		Assert.Equal(new Vector2(0.375f, 0), j.position);
		// A touch far outside the zone is clamped to (1, -1).
		Touch(400, 0, TouchPhase.Moved);
		Assert.Equal(new Vector2(1, -1), j.position);
		Assert.Equal(120, j.gui.pixelInset.x);
		Assert.Equal(16, j.gui.pixelInset.y);
	}

	[Fact]
	public void JoystickIgnoresTouchesOutsideItsZoneAndWhileDisabled() {
		Joystick_Script j = Play();
		// x = 600 lies outside the left-half zone, so the touch is ignored.
		Touch(600, 200, TouchPhase.Began);
		Touch(700, 200, TouchPhase.Moved);
		Assert.Equal(Vector2.zero, j.position);
		Touch(600, 200, TouchPhase.Ended);
		j.Disable();
		Touch(120, 176, TouchPhase.Began);
		Touch(160, 196, TouchPhase.Moved);
		Assert.Equal(Vector2.zero, j.position);
		j.Enable();
		Touch(120, 176, TouchPhase.Began);
		Touch(160, 196, TouchPhase.Moved);
		Assert.Equal(new Vector2(0.5f, 0.25f), j.position);
	}

	[Fact]
	public void JoystickAsAFadingTouchPadOrWithoutATexture() {
		Joystick_Script pad = Play(j => { j.touchPad = true; j.fadeGUI = true; });
		Assert.Equal(0.025f, pad.gui.color.a);
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// With no texture, the script is expected to log an error and turn its own object off.
		Joystick_Script blank = Play(j => j.GetComponent<GUITexture>().texture = null);
		Assert.Contains("requires a valid texture", log.ToString());
		Assert.False(blank.gameObject.activeSelf);
	}

	[Fact]
	public void TurretFacesTheRobotAndFiresEveryThreeSeconds() {
		Play();
		ShootRocket turret = Scenes.turret;
		// The robot at (5, 0, 5) puts the forward x at sin 45°, about 0.707.
		Assert.Equal(0.707f, turret.transform.TransformDirection(new Vector3(0, 0, 1)).x, 3);
		// The first rocket appears after 0.9 s and by 1.1 s, and it must be pushed toward the
		// robot in +x and +z.
		Wait(0.9f);
		Assert.Empty(Scenes.Rockets());
		Wait(0.2f);
		GameObject rocket = Assert.Single(Scenes.Rockets());
		Assert.Equal("Turret", rocket.transform.GetChild(1).gameObject.name);
		Vector3 push = rocket.GetComponent<Rigidbody>().velocity;
		Assert.True(push.x > 0 && push.z > 0);
		Wait(1.5f);
		// The implicit bool turns false once the rocket is destroyed, which the test expects
		// within 1.5 s.
		Assert.False(rocket);
		Assert.Empty(Scenes.Rockets());
		// About three seconds after the first rocket, the next one is fired.
		Wait(1.5f);
		Assert.Single(Scenes.Rockets());
	}

	[Fact]
	public void TurretTurnsToTheCarHoldsFireOutOfRangeAndStopsWithNoTarget() {
		Play();
		GameObject robot = GameObject.Find("Robot"), car = GameObject.Find("Car");
		// At (30, 0, 0) the robot is out of range, so no rocket is fired. With the robot off, the
		// turret turns to the car at -x and fires that way.
		robot.transform.position = new Vector3(30, 0, 0);
		Wait(1.1f);
		Assert.Empty(Scenes.Rockets());
		robot.SetActive(false);
		Wait(3);
		Assert.Equal(-1, Scenes.turret.transform.TransformDirection(new Vector3(0, 0, 1)).x, 3);
		Assert.True(Assert.Single(Scenes.Rockets()).GetComponent<Rigidbody>().velocity.x < 0);

		// With both targets off from the first frame, turning the robot back on later still brings
		// no rocket.
		Play(j => { GameObject.Find("Robot").SetActive(false); GameObject.Find("Car").SetActive(false); });
		Wait(1.1f);
		GameObject.Find("Robot").SetActive(true);
		Wait(3);
		Assert.Empty(Scenes.Rockets());
	}

	[Fact]
	public void ANewLevelStartsFromTheDefaults() {
		// These values are set first so that Play's reset to the defaults shows.
		Global.currentHealth = 1;
		Global.isMove = true;
		Global.totEnemy = 4;
		Global.animationValue = 1;
		Play();
		Assert.Equal(500, Global.currentHealth);
		Assert.False(Global.isMove);
		Assert.Equal(0, Global.totEnemy);
		Assert.Equal(0, Global.animationValue);
	}
}
