/*
 * Tests drive the garage's TruckScript button methods directly and check its texts, sliders,
 * images, dialogs and saved prefs. Each test gets its own temporary prefs file, clears Purchaser's
 * static store controller, loads level 1 and runs one frame so the scripts' Awake and Start run
 * first. Parallel runs are turned off because the scene list, Input, Time, PlayerPrefs,
 * Application.requestedLevel and Console output are static state that every test shares.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GarageTests {
	// Opens the garage of the start with a saved game of its own, as a new run of the game: purchasing not yet set up.
	static TruckScript Garage(string prefs = "") {
		// A static field outlives a single test; setting it to null makes each garage begin with
		// no store controller, as a new run of the game does.
		typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PlayerPrefs.path = Path.GetTempFileName();
		// Prefs are written as key=value lines, so "\n" separates entries, and an empty string
		// leaves every key at its default.
		File.WriteAllText(PlayerPrefs.path, prefs);
		Scenes.Load(1);
		Engine.Frame();
		return Scenes.truck;
	}

	/// <summary>
	/// Cash is read from the saved prefs, independent of what the cash text shows.
	/// </summary>
	static int Cash() { return PlayerPrefs.GetInt("Cash", 0); }

	[Fact]
	public void OpenShowsTheSavedCarCashAndSound() {
		// Car=2 opens on car 2, which is locked and priced 100000. Sound=false is expected to turn
		// the listener volume down to 0.
		TruckScript t = Garage("Car=2\nCash=1234\nSound=false");
		Assert.Equal("1234", t.cashText.text);
		Assert.Equal("100000", t.priceText.text);
		Assert.True(t.lockImage.gameObject.activeSelf);
		Assert.Equal("1500", t.speedValue.text);
		Assert.Equal(7, t.speeedSlider.value);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void BrowseShowsEachCarAndNothingPastTheLast() {
		TruckScript t = Garage("Car1=yes");
		// The browse buttons take the car index to show: 3 shows car 3, and later 1 shows car 1,
		// which Car1=yes marks as owned.
		t.nextBtnScript(3);
		Assert.Equal("30000", t.priceText.text);
		Assert.Equal("4000", t.accelrationValue.text);
		Assert.Equal(4, t.brakeSlider.value);
		Assert.Equal("pOff", t.playImage.sprite.name);
		t.preBtnScript(1);
		Assert.False(t.lockImage.gameObject.activeSelf);
		Assert.False(t.priceText.transform.parent.gameObject.activeSelf);
		Assert.Equal("pOn", t.playImage.sprite.name);
		// Index 8 is past the last of the eight cars, and the test expects the acceleration text
		// to stay as it was. Buying an owned car, or car -1, must not open the buy dialog.
		t.nextBtnScript(8);
		Assert.Equal("2000", t.accelrationValue.text);
		t.buyCarScript();
		t.preBtnScript(-1);
		t.buyCarScript();
		Assert.False(t.buyCarDialog.activeSelf);
	}

	[Fact]
	public void BuyCarWithCash() {
		TruckScript t = Garage("Cash=60000");
		t.nextBtnScript(1);
		// Car 1 is bought here for 50000: 60000 cash leaves the 10000 that the asserts expect.
		t.buyCarScript();
		Assert.True(t.buyCarDialog.activeSelf);
		t.okBtnScript();
		Assert.False(t.buyCarDialog.activeSelf);
		Assert.Equal(10000, Cash());
		Assert.Equal("10000", t.cashText.text);
		Assert.False(t.lockImage.gameObject.activeSelf);
		Assert.Equal("pOn", t.playImage.sprite.name);
	}

	[Fact]
	public void BuyShortOfCashOrAnOwnedCar() {
		TruckScript t = Garage("Cash=100");
		// Car 0 is treated as already owned, so buying it opens no dialog. Car 1 at 100 cash gives
		// the no-cash dialog and leaves the cash unchanged.
		t.buyCarScript();
		Assert.False(t.buyCarDialog.activeSelf);
		t.nextBtnScript(1);
		t.buyCarScript();
		t.okBtnScript();
		Assert.True(t.noCashDialog.activeSelf);
		Assert.Equal(100, Cash());
		Assert.True(t.lockImage.gameObject.activeSelf);
		t.cancelBtnScript();
		Assert.False(t.noCashDialog.activeSelf);
	}

	[Fact]
	public void UpgradeAnOwnedCarUntilTheCashRunsOut() {
		TruckScript t = Garage("Cash=2000");
		// The speed and acceleration steps together spend exactly the 2000. The brake step then
		// finds no cash, shows the dialog and keeps the brake at 500.
		t.speedBtnClick();
		Assert.Equal("250", t.speedValue.text);
		Assert.Equal(1, t.speeedSlider.value);
		t.accelBtnClick();
		Assert.Equal("100", t.accelrationValue.text);
		Assert.Equal(0, Cash());
		t.brakeBtnClick();
		Assert.True(t.noCashDialog.activeSelf);
		Assert.Equal("500", t.brakeValue.text);
	}

	[Fact]
	public void NoUpgradePastTheLastStepNorOfALockedCar() {
		TruckScript t = Garage("Cash=100000\nCar0Speed=2\nCar0Accel=100\nCar0nitro=5");
		// With the saved steps as given, the three later clicks cost only 500 altogether (100000
		// to 99500). Upgrading the locked car 1 spends nothing and writes no speed pref.
		t.brakeBtnClick();
		Assert.Equal("12s", t.brakeValue.text);
		t.speedBtnClick();
		t.accelBtnClick();
		t.brakeBtnClick();
		Assert.Equal(99500, Cash());
		t.nextBtnScript(1);
		t.speedBtnClick();
		Assert.Equal(99500, Cash());
		Assert.Equal("0", PlayerPrefs.GetString("Car1Speed", "0"));
	}

	[Fact]
	public void PlayLoadsTheLevelWithAnOwnedCarOnly() {
		TruckScript t = Garage("Car3=yes");
		t.nextBtnScript(1);
		// Car 1 is not owned, so no level is requested. Owned car 3 requests level 2 and saves its
		// index under "Robot".
		t.playBtnScript();
		Assert.Equal(-1, Application.requestedLevel);
		t.nextBtnScript(3);
		t.playBtnScript();
		Assert.Equal(2, Application.requestedLevel);
		Assert.Equal(3, PlayerPrefs.GetInt("Robot", 0));
	}

	[Fact]
	public void EscapeClosesTheNoCashThenTheBuyDialogThenLeaves() {
		TruckScript t = Garage();
		t.noCashDialog.SetActive(true);
		t.buyCarDialog.SetActive(true);
		// Each Escape is seen for one frame only, so every press needs its own Frame. The press
		// closes the no-cash dialog first, then the buy dialog, and only then asks for level 0.
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.False(t.noCashDialog.activeSelf);
		Assert.True(t.buyCarDialog.activeSelf);
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.False(t.buyCarDialog.activeSelf);
		Assert.Equal(-1, Application.requestedLevel);
		Input.keyDown = KeyCode.Escape;
		Engine.Frame();
		Assert.Equal(0, Application.requestedLevel);
		// The request is reset so that what menuBtnScript asks for can be seen on its own.
		Application.requestedLevel = -1;
		GlobalVariable.showAd = false;
		t.menuBtnScript();
		Assert.Equal(0, Application.requestedLevel);
		Assert.True(GlobalVariable.showAd);
		Assert.True(t.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void StoreAnswersUnpaidAndAnApprovedPurchaseUnlocksTheCar() {
		TruckScript t = Garage();
		StringWriter log = new StringWriter();
		// Debug.Log in the stubs writes to the console, so capturing Console output catches the
		// store's log lines.
		Console.SetOut(log);
		t.nextBtnScript(1);
		// The stub controller fails every purchase, so OnPurchaseFailed is logged and the lock
		// stays.
		t.buyCarFromStoreBtnScript();
		Assert.Contains("OnPurchaseFailed", log.ToString());
		Assert.True(t.store.gunLockImage[0].activeSelf);
		t.nextBtnScript(1);
		Assert.True(t.lockImage.gameObject.activeSelf);
		// The test plays the store by handing ProcessPurchase a gun1 product: its lock image goes
		// off and car 1 becomes owned.
		t.store.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product(Purchaser.gun1Key) });
		Assert.False(t.store.gunLockImage[0].activeSelf);
		t.nextBtnScript(1);
		Assert.False(t.lockImage.gameObject.activeSelf);
		t.store.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = new Product(Purchaser.removeAdKey) });
		Assert.Equal("yes", PlayerPrefs.GetString("removeAd", "no"));
	}

	[Fact]
	public void ReceiptsFoundWhenTheStoreInitializesUnlockTheirCars() {
		TruckScript t = Garage();
		// Only gun2 and removeAd carry receipts, so only their locks lift during OnInitialized;
		// gun1 stays locked.
		StoreController c = new StoreController(t.store, new Product(Purchaser.gun1Key),
			new Product(Purchaser.gun2Key) { receipt = "test" }, new Product(Purchaser.removeAdKey) { receipt = "test" });
		t.store.OnInitialized(c, c);
		Assert.True(t.store.gunLockImage[0].activeSelf);
		Assert.False(t.store.gunLockImage[1].activeSelf);
		Assert.Equal("yes", PlayerPrefs.GetString("removeAd", "no"));
		t.nextBtnScript(2);
		Assert.False(t.lockImage.gameObject.activeSelf);
	}
}
