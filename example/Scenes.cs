// The host's part that Unity's editor scenes play: the garage (level 1) and the play level (level 2)
// built out of the game's components with their fields set. The art is blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// This is the index last passed to Load: 1 is the garage and 2 the play level.
	/// </summary>
	public static int level;
	public static TruckScript truck;
	public static Joystick_Script joystick;
	public static ShootRocket turret;

	public static void Load(int index) {
		// Unload destroys every object and clears the invokes, pending destroys and the
		// Awake/Start records, so the new level's scripts get their Awake and Start again.
		Engine.Unload();
		// Without this reset, Program.Step would see the same request on every frame and load the
		// level again each time.
		Application.requestedLevel = -1;
		level = index;
		if (index == 1) Garage();
		// Any other index leaves the scene empty.
		if (index == 2) Play();
	}

	// The rockets the turret has fired that are still alive (the prefab itself is not one).
	public static GameObject[] Rockets() {
		// The tag search returns only objects active in the hierarchy. The prefab is active and
		// tagged "Rocket", so it is left out by reference.
		return GameObject.FindGameObjectsWithTag("Rocket").Where(g => g != turret.rlRocket).ToArray();
	}

	/// <summary>
	/// A new GameObject already has a Transform and has joined the scene list.
	/// </summary>
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
	static Sprite Blank(string name) { return new Sprite { name = name }; }
	/// <summary>
	/// Dialogs are built inactive, so they start closed.
	/// </summary>
	static GameObject Closed(string name) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	static void Garage() {
		truck = Add<TruckScript>("Garage");
		truck.gameObject.AddComponent<AudioSource>();
		// There are eight cars, indexed 0 to 7; GarageTests asks for index 8 as the one past the
		// last.
		truck.cars = new GameObject[8];
		for (int i = 0; i < truck.cars.Length; i++) truck.cars[i] = new GameObject("Car" + i);
		truck.noCashDialog = Closed("NoCashDialog");
		truck.buyCarDialog = Closed("BuyCarDialog");
		truck.loadingDialog = Closed("LoadingDialog");
		truck.gardgeGui = new GameObject("GarageGui");
		truck.cashText = Add<Text>("Cash");
		truck.priceText = Add<Text>("Price");
		// The price text sits under a panel because Program reports the price as shown or hidden
		// from this parent's activeSelf.
		truck.priceText.transform.parent = new GameObject("PricePanel").transform;
		truck.speedValue = Add<Text>("Speed");
		truck.accelrationValue = Add<Text>("Acceleration");
		truck.brakeValue = Add<Text>("Brake");
		truck.speeedSlider = Add<Slider>("SpeedSlider");
		truck.accelSlider = Add<Slider>("AccelSlider");
		truck.brakeSlider = Add<Slider>("BrakeSlider");
		truck.lockImage = Add<Image>("Lock");
		truck.playImage = Add<Image>("Play");
		truck.buyImage = Add<Image>("Buy");
		truck.pOn = Blank("pOn");
		truck.pOff = Blank("pOff");
		truck.bOn = Blank("bOn");
		truck.bOff = Blank("bOff");
		truck.store = Add<Purchaser>("Store");
		truck.store.gunLockImage = new GameObject[] { new GameObject("Gun1Lock"), new GameObject("Gun2Lock") };
	}

	static void Play() {
		// This resets the Global statics that PlayTests' ANewLevelStartsFromTheDefaults first sets
		// to other values.
		Global.loadDefluatValue();
		GameObject stick = new GameObject("Joystick") { tag = "joystick" };
		stick.AddComponent<AudioSource>();
		joystick = stick.AddComponent<Joystick_Script>();
		joystick.texture = stick.GetComponent<GUITexture>();
		joystick.texture.texture = new Texture { name = "blank" };
		joystick.mZone = Add<GUITexture>("JoystickZone");
		// The touch zone is the left half of the screen: 0 to 400 by 0 to 480 pixels at the
		// default 800 × 480. A touch at x 600 falls outside it.
		joystick.mZone.pixelInset = new Rect(0, 0, Screen.width / 2, Screen.height);

		// The robot is at (5, 0, 5) with the turret at the origin, so the turret faces 45° and its
		// forward x is about 0.707.
		new GameObject("Robot") { tag = "Player" }.transform.position = new Vector3(5, 0, 5);
		// The car is at (-10, 0, 0), straight along -x, where the turret turns once the robot is
		// off.
		new GameObject("Car") { tag = "PlayerCar" }.transform.position = new Vector3(-10, 0, 0);
		turret = Add<ShootRocket>("Turret");
		turret.rocketPoint = new GameObject("RocketPoint");
		turret.rocketPoint.transform.parent = turret.transform;
		// The rocket point is one unit up and one ahead of the turret.
		turret.rocketPoint.transform.localPosition = new Vector3(0, 1, 1);
		turret.rocketPoint.transform.localRotation = new Quaternion(0, 1, 0, 0); // turned round: a rocket is pushed along its -z
		// The prefab stays in the scene, active and tagged; Rockets() leaves it out.
		turret.rlRocket = new GameObject("Rocket") { tag = "Rocket" };
		turret.rlRocket.AddComponent<Rigidbody>();
		// The order of these two children matters: Program prints GetChild(1), which is "Owner" in
		// the prefab.
		new GameObject("Body").transform.parent = turret.rlRocket.transform;
		new GameObject("Owner").transform.parent = turret.rlRocket.transform;
	}
}
