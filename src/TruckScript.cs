/*
 * Runs the car selection and garage screen, storing all progress in PlayerPrefs. The key
 * "Car"+index holds "yes" once a car is bought, "Cash" holds the balance, and "Car"+index+option
 * holds each upgrade level. The UI buttons call the public methods, which all act on the shared
 * carIndex. setLockImage refreshes the lock, price and stat display whenever the selection
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TruckScript : MonoBehaviour {
	public GameObject[] cars;
	public GameObject noCashDialog,buyCarDialog,loadingDialog,gardgeGui;

	/// <summary>
	/// These are parallel tables indexed by car. buyCar parses price with int.Parse. speed, accel
	/// and brake are also the upgrade costs in setTruckDetail, and the SValue tables set the
	/// starting slider positions.
	/// </summary>
	string[] price = {"0","50000","100000","30000","40000","60000","80000","100000"};
	int[] speed = {1000,1200,1500,1700,1800,2000,2500,3000};
	int[] accel = {1000,2000,3000,4000,5000,6000,7000,8000};
	int[] brake = {500,700,1000,1200,1500,1800,2000,2500};
	int[] speedSValue = {2,5,7,8,9,8,7,10};
	int[] accelSValue = {2,4,3,6,7,5,8,10};
	int[] brakeSValue = {3,2,5,4,8,6,7,10};
	int carIndex;
	public Text accelrationValue,speedValue,brakeValue,cashText,priceText;
	public Slider speeedSlider,accelSlider,brakeSlider;
	public Image lockImage,playImage,buyImage;
	public Sprite pOn,pOff,bOn,bOff;
	int nitro = 0;
	public Purchaser store;

	// Use this for initialization
	void Start () {

		// Restores the last selected car, or car 0 if none was saved.
		carIndex = PlayerPrefs.GetInt ("Car", 0);
		cashText.text = "" + PlayerPrefs.GetInt("Cash",0);
		setLockImage (carIndex);

		// Any stored value other than "true" mutes all audio.
		if (PlayerPrefs.GetString("Sound", "true").Equals("true"))
		{
			AudioListener.volume = 1.0f;
		}
		else
		{
			AudioListener.volume = 0.0f;
		}
	}

	void Update(){
		// Escape closes the no-cash dialog first, then the buy dialog, and returns to scene 0 only
		// when neither dialog is open.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (noCashDialog.activeSelf)
			{
				noCashDialog.SetActive(false);
			}
			else if (buyCarDialog.activeSelf)
			{
				buyCarDialog.SetActive(false);
			}
			else {
				Application.LoadLevel(0);
			}
		}
	}
	
	void setLockImage(int index)
	{

		// Car 0 counts as owned even without a stored "yes".
		if (PlayerPrefs.GetString ("Car" + index, "no").Equals ("yes") || index == 0) {
			lockImage.gameObject.SetActive(false);
			priceText.gameObject.transform.parent.gameObject.SetActive(false);
			playImage.sprite = pOn;
			buyImage.sprite = bOff;
		} else {
			lockImage.gameObject.SetActive(true);
			playImage.sprite = pOff;
			buyImage.sprite = bOn;
			priceText.gameObject.transform.parent.gameObject.SetActive(true);
			if(index >= 0)
			{
				priceText.text =  price[index];
			}
		}
		// The stats shown here always come from the base tables, not from saved upgrade levels.
		if (index >= 0) {
			speedValue.text = "" + speed [index];
			accelrationValue.text = "" + accel [index];
			brakeValue.text = "" + brake [index];
			speeedSlider.value = speedSValue [index];
			accelSlider.value = accelSValue [index];
			brakeSlider.value = brakeSValue [index];
		}
	}

	void setTruckDetail(String option)
	{
		// Upgrades are only possible for owned cars.
		if (PlayerPrefs.GetString ("Car" + carIndex, "no").Equals ("yes") || carIndex == 0) {
			int cash = PlayerPrefs.GetInt ("Cash", 0);
			if (option.Equals ("Speed")) {
				// The speed level is stored as a string and stops at 2. Each step costs
				// speed[carIndex]; for car 1, that is 1200. The display shows 200+level*50, so
				// level 1 shows 250.
				if (!(PlayerPrefs.GetString ("Car" + carIndex + option, "0").Equals ("2"))) {
					if (cash >= speed [carIndex]) {
						int tempSpeed = int.Parse (PlayerPrefs.GetString ("Car" + carIndex + option, "0"));
						tempSpeed++;
						PlayerPrefs.SetString ("Car" + carIndex + option, "" + tempSpeed);
						cash = cash - speed [carIndex];
						PlayerPrefs.SetInt ("Cash", cash);
						speedValue.text = "" + (200 + (tempSpeed * 50));
						speeedSlider.value = tempSpeed;
						cashText.text =  "" + cash;
					} else {
						noCashDialog.SetActive (true);
					}
				}
			}else if (option.Equals("Accel")) {

				// Acceleration is a single purchase that defaults to "50" and is stored as "100"
				// once bought.
				if (!((PlayerPrefs.GetString ("Car" + carIndex + option, "50").Equals ("100"))))
				{
					if(cash >= accel[carIndex])
					{
						PlayerPrefs.SetString ("Car" + carIndex + option, ""+ 100);
						cash = cash - accel [carIndex];
						PlayerPrefs.SetInt ("Cash", cash);
						accelrationValue.text = "" + 100;
						accelSlider.value = 100;
						cashText.text =  "" + cash;
					}
					else
					{
						noCashDialog.SetActive(true);
					}
				}

			}else if (option.Equals("nitro")) {
				
				// Nitro goes up to level 6. Each level is charged from the brake table and shown
				// in the brake fields as level*2 seconds, so level 3 shows "6s".
				if (!(PlayerPrefs.GetString ("Car" + carIndex + option, "0").Equals ("6"))) {
					if (cash >= brake [carIndex]) {
						nitro = int.Parse (PlayerPrefs.GetString ("Car" + carIndex + option, "0"));
						nitro++;
						PlayerPrefs.SetString ("Car" + carIndex + option, "" + nitro);
						cash  =  cash - brake [carIndex];
						PlayerPrefs.SetInt ("Cash", cash);
						brakeValue.text = "" + (nitro * 2) + "s";
						brakeSlider.value = nitro;
						cashText.text =  "" + cash;
					} else {
						noCashDialog.SetActive (true);
					}
				}


			}
		}
	}

	void playAudio(){
		GetComponent<AudioSource>().Play ();
		// Every button sound also sets GlobalVariable.showAd.
		GlobalVariable.showAd = true;
	}

	public void nextBtnScript(int index){
		// The button passes the target index. An index past the end is ignored here, and a
		// negative one is ignored in preBtnScript.
		if (index < cars.Length) {
			carIndex = index;
			setLockImage (index);
		}
	}
	
	public void preBtnScript(int index){
		if (index >= 0) {
			carIndex = index;
			setLockImage (index);
		}
	}
	
	public void playBtnScript(){

		string boughtStr = PlayerPrefs.GetString("Car"+carIndex,"no");

		GetComponent<AudioSource>().Play ();

		if(boughtStr.Equals("yes") || carIndex == 0)
		{
			Application.LoadLevel(2);
			PlayerPrefs.SetInt("Robot",carIndex);
		}
		playAudio();
		GlobalVariable.showAd = true;
	}

	void buyCar(){

		if ((PlayerPrefs.GetString ("Car" + carIndex, "no").Equals ("no")) || (carIndex != 0)) {
			int mCash = PlayerPrefs.GetInt("Cash",0);
			// For example, buying car 2 for 100000 with 120000 cash leaves 20000.
			if (mCash >= int.Parse (price [carIndex])) {
				PlayerPrefs.SetString ("Car" + carIndex, "yes");
				mCash = mCash - int.Parse (price [carIndex]);
				PlayerPrefs.SetInt ("Cash", mCash);
				cashText.text =  "" + mCash;
				lockImage.gameObject.SetActive(false);
				priceText.gameObject.transform.parent.gameObject.SetActive(false);
				playImage.sprite = pOn;

			} else {
				noCashDialog.SetActive(true);
				playImage.sprite = pOff;
			}
		}
		playAudio ();
	}

	public void okBtnScript()
	{
		buyCar ();
		buyCarDialog.SetActive (false);
		playAudio ();
	    
	}
	
	public void cancelBtnScript()
	{
		noCashDialog.SetActive (false);
		playAudio ();
	}

	public void buyCarFromStoreBtnScript()
	{
		store.BuyGun (carIndex);
		noCashDialog.SetActive (false);
		playAudio ();

	}
	
	public void buyCarScript(){
		GetComponent<AudioSource> ().Play ();

		// The buy dialog opens only for an unowned car other than car 0; its OK button then runs
		// buyCar.
		if ((PlayerPrefs.GetString ("Car" + carIndex, "no").Equals ("no")) && (carIndex != 0)) {
			buyCarDialog.SetActive (true);
		}
		playAudio ();
	
	}	

	public void menuBtnScript(){
		Application.LoadLevel(0);
		playAudio ();
		GlobalVariable.showAd = true;
	}

	public void speedBtnClick()
	{
		setTruckDetail ("Speed");
		playAudio ();
	}
	
	public void accelBtnClick()
	{
		setTruckDetail ("Accel");
		playAudio ();
	}

	public void brakeBtnClick()
	{
		setTruckDetail ("nitro");
		playAudio ();
	}
}
