/*
 * Turns this object to face a target on the horizontal plane every frame and, on a repeating
 * timer, fires short-lived rockets when that target is within 20 units. Update chooses the target
 * and stores it in targetBody, which rocketShoot reads. The Player-tagged object is preferred
 * while it is active, and the PlayerCar-tagged object is used otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootRocket : MonoBehaviour {

	public GameObject rocketPoint,rlRocket;
	GameObject player,robot;
	Transform targetBody;
	public int enemyHit=3;
	public Image health1;
	// Use this for initialization
	public void Start () {

		// The first fire check runs after 1 second, then every 3 seconds.
		InvokeRepeating("rocketShoot",1.0f,3.0f);
		robot = GameObject.FindGameObjectWithTag ("Player");
		player = GameObject.FindGameObjectWithTag ("PlayerCar");
	
	}
	
	// Update is called once per frame
	public void Update () {
		if(robot)
		{
			if(robot.activeSelf){
				targetBody = robot.transform;
				// Keeping this object's own y limits the turn to yaw.
				transform.LookAt(new Vector3(robot.transform.position.x,transform.position.y,robot.transform.position.z));
			}
			else
			{
				if(player)
				{	
					if(player.activeSelf){
						targetBody = player.transform;
						transform.LookAt(new Vector3(player.transform.position.x,transform.position.y,player.transform.position.z));
					}
				}else
					player = GameObject.FindGameObjectWithTag ("PlayerCar");
			}
		}
	}

	void rocketShoot()
	{
		
		if (targetBody) {
			
			if(Vector3.Distance(targetBody.position,transform.position)<20){
				GameObject go = (GameObject)Instantiate (rlRocket, rocketPoint.transform.position, rocketPoint.transform.rotation);
				// Child 1 of the rocket is renamed after this shooter.
				go.transform.GetChild (1).gameObject.name = gameObject.name;
								
				go.GetComponent<Rigidbody> ().AddForce (go.transform.TransformDirection (new Vector3 (0, 0, -1)));

				Destroy (go, 1.5f);
			}
		} else {
			// If no target was ever set, for example because no Player-tagged object was found,
			// CancelInvoke stops every repeating call on this script.
			CancelInvoke();
		}
	}

}
