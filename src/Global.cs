/*
 * Holds game-wide state in static fields, so every script reads and writes the same values without
 * needing a Global instance; loadDefluatValue puts part of that state back to its starting values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Global : MonoBehaviour {
	static public bool isShoot = false,isMove=false,isPause=false,isEnemyDie=false,isConnectionAvail=false,touchBoundary=false,isDialog=false;
	static public float currentHealth = 500f, ForceShoot = 500f;
	static public GameObject gunHitPoint,player,truckPoint;
	static public int totEnemy=0,checkPoint=0,selGun=1;
	static public bool isLevelFailded = false;
	static public Vector3 hitPoint;
	/// <summary>
	/// Joystick_Script sets animationValue to 1 while a touch hits its textures and isFire is
	/// false, and to 0 otherwise; its FixedUpdate pauses the audio whenever the value is not 1.
	/// </summary>
	static public float animationValue = 0f, heliHealth = 5f, tankHealth = 3f;
	static public bool isTouch = true;
	static public bool isAllow = false;
	static public bool isBulletHit= false;
	static public bool isFire=false;
	static public bool isLastHit=false;
	static public bool isFailed=false;
	static public bool isEnemyAnimate=false;
	static public bool isHeadShoot=false;
	static public bool isEnemyFound=false;
	static public bool isHeliFire=false;
	static public bool isPlayerRange=false;
	static public bool isPointed=false;
	static public bool fireAllow=true;
	static public bool isHit=false,isEnemyHit=false,isPlayerDead=false ;

	/// <summary>
	/// Leaves isConnectionAvail, isFire, fireAllow, isHit, isLastHit, isPointed, isAllow,
	/// isLevelFailded, selGun, ForceShoot, hitPoint and the GameObject references as they were.
	/// </summary>
	public static void loadDefluatValue(){
		isHeadShoot = false;
		isShoot=false;
		isMove=false;
		isPause = false;
		touchBoundary = false;
		currentHealth = 500f;
		totEnemy=0;
		checkPoint=0;
		isEnemyDie=false;
		isDialog = false;
		isPlayerDead = false;
		isFailed=false;
		isEnemyAnimate = false;
		isTouch = true;
		animationValue=0f;
		heliHealth=5.0f;
		tankHealth=3.0f;
		isBulletHit = false;
		isEnemyFound=false;
		isHeliFire=false;
		isPlayerRange=false;
		isEnemyHit=false;
	}
}
