// The start: plays the host's part (see README.md). It opens the garage, takes one command a line from
// standard input, runs frames of the loop, loads the level the game asks for and prints what the scene shows.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main() {
		// Five frames run before the first prompt, so the garage script's Awake and Start have
		// filled its texts before anything is printed.
		Scenes.Load(1);
		string line;
		if (!Step(5)) return;
		// Input ends at null. Each line is one command, and every command that succeeds is
		// followed by frames and a printout of the scene.
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			// RemoveEmptyEntries makes a blank line an empty array. Then w[0] throws, the catch
			// below prints it, and no frame runs.
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 5;
			try {
				switch (w[0]) {
				case "click":
					// Button methods are looked up by name on the garage's TruckScript in level 1,
					// and on the joystick script in any other level (for example "click Disable").
					// A third word is parsed as the single int argument; without one, the method
					// is called with no arguments.
					object script = Scenes.level == 1 ? Scenes.truck : Scenes.joystick;
					(script.GetType().GetMethod(w[1]) ?? throw new MissingMethodException("no button " + w[1])).Invoke(script, w.Length > 2 ? new object[] { int.Parse(w[2]) } : null);
					break;
				case "key":
					// The key lasts one frame only: Engine.Frame sets keyDown back to None at its
					// end, so only the first of the five frames sees it.
					Input.keyDown = Enum.Parse<KeyCode>(w[1], true);
					break;
				case "touch":
					Input.touches.Clear();
					// The touch replaces any earlier one. After one frame, Began or Moved becomes
					// Stationary, and an Ended touch is removed.
					Input.touches.Add(new Touch { position = new Vector2(float.Parse(w[1]), float.Parse(w[2])), phase = Enum.Parse<TouchPhase>(w[3], true) });
					break;
				case "wait":
					// The number of frames is the seconds divided by the frame time, truncated.
					// For example, "wait 1" gives about 50 frames at 0.02 s, while "wait 0.01"
					// gives 0 frames, so only the printout happens.
					frames = (int)(float.Parse(w[1]) / Time.deltaTime);
					break;
				case "move":
					// A name that matches no object gives null here, and the
					// NullReferenceException is printed by the catch below.
					GameObject.Find(w[1]).transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), float.Parse(w[4]));
					break;
				case "active":
					GameObject.Find(w[1]).SetActive(bool.Parse(w[2]));
					break;
				default:
					throw new ArgumentException("commands: click METHOD [INT], key escape, touch X Y began|moved|ended, wait SECONDS, move NAME X Y Z, active NAME true|false");
				}
			}
			catch (Exception e) {
				// Reflection's Invoke wraps what a button method throws, so the inner exception's
				// message is the one shown.
				Console.WriteLine("? " + (e.InnerException ?? e).Message);
				// A failed command skips Step, so time does not move.
				continue;
			}
			if (!Step(frames)) return;
		}
	}

	// Runs frames, loading each level asked for; false once the menu (level 0, not in this code) is asked for.
	static bool Step(int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Frame();
			// -1 means no level was asked for; Scenes.Load sets it back to -1 after each load.
			if (Application.requestedLevel == 0) {
				Console.WriteLine("level 0 asked for: the menu is not part of this code; the end");
				return false;
			}
			// The remaining frames of this call run in the newly loaded level.
			if (Application.requestedLevel > 0) Scenes.Load(Application.requestedLevel);
		}
		Console.WriteLine("level: " + Scenes.level);
		// Every level other than 1 is shown as the play level.
		if (Scenes.level == 1) ShowGarage();
		else ShowPlay();
		return true;
	}

	static void ShowGarage() {
		TruckScript t = Scenes.truck;
		Console.WriteLine("cash: " + t.cashText.text);
		// The price counts as hidden when its parent panel is turned off, not the text itself.
		Console.WriteLine("price: " + t.priceText.text + (t.priceText.transform.parent.gameObject.activeSelf ? " (shown)" : " (hidden)"));
		Console.WriteLine("lock: " + (t.lockImage.gameObject.activeSelf ? "locked" : "owned"));
		Console.WriteLine("speed: " + t.speedValue.text + ", slider " + t.speeedSlider.value);
		Console.WriteLine("acceleration: " + t.accelrationValue.text + ", slider " + t.accelSlider.value);
		Console.WriteLine("brake: " + t.brakeValue.text + ", slider " + t.brakeSlider.value);
		// A sprite the script has not assigned prints as empty instead of throwing.
		Console.WriteLine("play: " + t.playImage.sprite?.name + ", buy: " + t.buyImage.sprite?.name);
		Console.WriteLine("store locks: " + string.Join(" ", t.store.gunLockImage.Select(g => g.activeSelf ? "locked" : "owned")));
		Console.WriteLine("dialogs: " + (t.noCashDialog.activeSelf ? "no-cash " : "") + (t.buyCarDialog.activeSelf ? "buy-car" : ""));
		Console.WriteLine("sound volume: " + AudioListener.volume + ", showAd: " + GlobalVariable.showAd);
	}

	static void ShowPlay() {
		Console.WriteLine("joystick: " + Scenes.joystick.position + (Scenes.joystick.gameObject.activeSelf ? "" : " (off)"));
		Console.WriteLine("isMove: " + Global.isMove + ", animationValue: " + Global.animationValue);
		Console.WriteLine("walk sound: " + (Scenes.joystick.GetComponent<AudioSource>().isPlaying ? "playing" : "off"));
		// This is the turret's forward axis (0, 0, 1) turned into world space.
		Console.WriteLine("turret faces: " + Scenes.turret.transform.TransformDirection(new Vector3(0, 0, 1)));
		foreach (GameObject r in Scenes.Rockets())
			Console.WriteLine("rocket: " + r.name + ", second child " + r.transform.GetChild(1).gameObject.name + ", velocity " + r.GetComponent<Rigidbody>().velocity);
	}
}
