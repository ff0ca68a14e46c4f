/*
 * Keeps level progress, crash counts, player health and steering flags in statics shared by all
 * scripts.
 */
using UnityEngine;

public class GlobalVariable : MonoBehaviour {

	static public int currentLevel = 1, crashCar = 0,crashRobot=0,playerHealth=100;
	static public bool isStart=false,levelFailed=false;
	static public bool isLeft=false,isRigh=false,speed=false;
	public  static bool reverseSp;
	public static bool showAd = false;
}
