using UnityEngine;
using System;
using System.Collections.Generic;  // Required for Lists

[RequireComponent(typeof(GUITexture))]
public class Joystick_Script : MonoBehaviour 
{
	static string joysticksTag = "joystick";  // The tag used to identify joystick objects
	/// <summary>
	/// Static, so the first Awake builds the list and all later instances reuse it.
	/// </summary>
	static bool enumeratedJoysticks = false;  // Has the Joysticks list been populated for Update()?
	static float tapTimeDelta = 0.3f;         // Time allowed between taps
	
	public bool touchPad,					// Will the script operate like a Touch Pad?
	fadeGUI;                				// Should the joystick fade in and out (when touchPad is true)
	public Vector2 deadZone = Vector2.zero;	// Control when position is output
	public bool normalize = false;          // Normalize output after the dead-zone?
	public int tapCount = -1;				// Current tap count
	
	private int lastFingerId = -1;			// Finger last used for this joystick
	private Rect touchZone;					// The active touch area of the joystick
	private float tapTimeWindow; 			// How much time there is left for a tap to occur
	private Vector2 fingerDownPos;
	public GUITexture texture;
	private bool runOnce = false;
	private float firstDeltaTime;
	public GUITexture gui; 					// GUI Texture used to display the Joystick
	public GUITexture mZone; 				// GUI Texture in which a touch grabs the Joystick
	
	private Rect defaultRect;				// Default position / extents of the Joystick graphic
	private Boundary guiBoundary = new Boundary(); 	// Boundary for Joystick graphic
	private Vector2 guiTouchOffset;			// Offset to apply to touch input
	private Vector2 guiCenter;				// Center of Joystick
	
	static List<Joystick_Script> joysticks; // A list of Joysticks for ease of access and updating
	
	/// <summary>
	/// -1 marks "no finger". Any other value is the id of the touch currently holding the stick.
	/// </summary>
	public bool isFingerDown { get { return (lastFingerId != -1); } }
	/// <summary>
	/// Assigning the id of the finger this stick holds releases and recenters it. Any other id is
	/// ignored.
	/// </summary>
	public int latchedFinger { set {
			if (lastFingerId == value) 
			{
				Restart();
			}
		}
	}
	
	public Vector2 position { get; private set; }
	
	// Set this object with the tag
	void Reset() 
	{
		// Assigning a tag that is not defined in the Tag Manager throws. The error is logged and
		// then rethrown.
		try {
			gameObject.tag = joysticksTag;
		}
		catch (Exception) {
			Debug.LogError("The \"" + joysticksTag + "\" tag has not yet been defined in the Tag Manager.");
			throw;
		}
	}
	
	// Initializations
	void Awake() 
	{
		gui = GetComponent<GUITexture>();
		// The size depends only on screen width: a square 20% of the width, placed 5% of the width
		// from the left and 12% of the width up. On a 1920 px wide screen that is 96, 230.4, 384 x
		// 384.
		gui.pixelInset = new Rect(Screen.width*0.05f,Screen.width*0.12f,Screen.width*0.2f,Screen.width*0.2f);
		// Check for mis-assigned Textures
		if (gui.texture == null) {
			Debug.LogError("Joystick object requires a valid texture!");
			gameObject.active = false;
			return;
		}
		
		// Enumerate all Joysticks into a list if this is our first run through
		if (enumeratedJoysticks == false) {
			try {
				// Find all game Objects tagged "Joystick"
				GameObject[] joys = GameObject.FindGameObjectsWithTag(joysticksTag); 
				joysticks = new List<Joystick_Script>(joys.Length); // Create list for all objects
				
				foreach (GameObject gO in joys)
				{
					// Get the Joystick object component and add to our list
					Joystick_Script joyScript = gO.GetComponent<Joystick_Script>();
					
					// An object tagged joystick that lacks this script aborts the enumeration, and
					// the rethrow below ends this Awake.
					if(joyScript == null)
						throw new NullReferenceException("Joystick gameObject found without a suitable Joystick component.");
					
					// Add to the list
					joysticks.Add(joyScript);
				}
				// Let subsequent instances know that the list has been created
				enumeratedJoysticks = true;
			}
			catch (Exception e) {
				Debug.LogError("Error collecting Joystick objects: " + e.Message);
				throw;
			}
		}
		// Record the default rectangular extents of the GUI graphic
		defaultRect = gui.pixelInset;
		
		// The transform position is read as a screen fraction and folded into the pixel rect. It
		// is zeroed next so the offset is not applied twice.
		defaultRect.x += transform.position.x * Screen.width ;
		defaultRect.y += transform.position.y * Screen.height ;
		
		transform.position = new Vector3( 0, 0, transform.position.z );
		
		if(touchPad) {
			// Save current rect as the touch zone
			touchZone = defaultRect;
		}
		// Store the Touch offset
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		// Store the center init.pos of the GUI Joystick
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		
		// Calculate Joystick Boundary
		guiBoundary.min.x = defaultRect.x - guiTouchOffset.x;
		guiBoundary.max.x = defaultRect.x + guiTouchOffset.x;
		guiBoundary.min.y = defaultRect.y - guiTouchOffset.y;
		guiBoundary.max.y = defaultRect.y + guiTouchOffset.y;
	}
	
	// Enable the Joystick
	public void Enable() {
		enabled = true;
	}
	
	// Turn off the Joystick
	public void Disable() {
		enabled = false;
	}
	
	// Reset joystick to default
	public void Restart() {
		gui.pixelInset = defaultRect;  // Revert back to the default rect position
		
		// Reset default values
		lastFingerId = -1;
		position = Vector2.zero;
		fingerDownPos = Vector2.zero;
		
		if(touchPad && fadeGUI)
			gui.color = new Color(gui.color.r,gui.color.g,gui.color.b,0.025f);
	}
	
	/// <summary>
	/// Plays the movement sound once per press while animationValue is 1, and pauses it otherwise.
	/// Update clears runOnce when the latched finger lifts.
	/// </summary>
	void FixedUpdate()
	{
		if(Global.animationValue == 1.0f)
		{
			if(runOnce != true)
			{
				runOnce = true;
				GetComponent<AudioSource>().Play();
			}
		}
		else
		{
			GetComponent<AudioSource>().Pause();
		}

		
		
		int tCount = Input.touchCount;
		for(int h = 0; h < tCount; h++)
		{
			Touch touch = Input.GetTouch(h);
			
			// This uses the separate texture field, not gui, so it must be assigned in the
			// inspector.
			if(texture.HitTest(touch.position)){
				// While firing, touching the stick does not switch the movement animation on.
				if(!Global.isFire)
					Global.animationValue = 1.0f;
			}
			else{
				// This is evaluated for each touch in turn, so the last touch in the list decides
				// animationValue.
				GetComponent<AudioSource>().Pause();
				Global.animationValue = 0.0f;
			}
			if(touch.phase == TouchPhase.Ended || touch.phase ==TouchPhase.Canceled){
				if(texture.HitTest(touch.position))
				{
					GetComponent<AudioSource>().Stop();
				}
			}
		}

	}
	
	// Update the joystick graphic with the latest data
	void Update()
	{
		int count = Input.touchCount;
		
		// Adjust the tap time window while it still available
		if (tapTimeWindow > 0)
			tapTimeWindow -= Time.deltaTime;
		else
			tapCount = 0;
		
		// With no touches at all, the stick is released and recentered every frame.
		if(count == 0)
			Restart();
		else {
			for(int h=0;h<count;h++){
				Touch touch = Input.GetTouch(h);
				if(gui.HitTest(touch.position))
				{
					if(!Global.isFire)
						Global.animationValue = 1.0f;
					Global.isMove =true;
				}
				if(Input.GetTouch(h).phase == TouchPhase.Began )
				{
					// Only a touch that begins inside mZone latches. A finger that slides in later
					// is ignored.
					if(mZone.HitTest(touch.position)){
						lastFingerId = touch.fingerId;
					}
				}
				
				if(lastFingerId == touch.fingerId) {
					
					// Get an adjusted screen touch position from the GUI
					Vector2 guiTouchPos =  Input.GetTouch(h).position - guiTouchOffset;
					gui.pixelInset = new Rect(Mathf.Clamp(guiTouchPos.x, guiBoundary.min.x, guiBoundary.max.x),
					                          Mathf.Clamp(guiTouchPos.y, guiBoundary.min.y, guiBoundary.max.y),
					                          gui.pixelInset.width,
					                          gui.pixelInset.height);
					
					// Map the position to a joystick value
					position = new Vector2((gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x,
					                       (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y);
					
					// The absolute values are taken before x is adjusted, so the y test sees the
					// raw value.
					float absJoyPosX = Mathf.Abs(position.x);
					float absJoyPosY = Mathf.Abs(position.y);
					
					if(absJoyPosX < deadZone.x)
						position = new Vector2(0, position.y);
					else if(normalize)
					{
						// Rescales the range past the dead zone back to 0..1. With deadZone 0.2, a
						// raw 0.6 becomes (0.6-0.2)/0.8 = 0.5. deadZone must stay below 1.
						position = new Vector2(Mathf.Sign(position.x) * (absJoyPosX - deadZone.x) / (1 - deadZone.x),
						                       position.y);
					}
					
					if(absJoyPosY < deadZone.y)
						position = new Vector2(position.x, 0);
					else if(normalize)
					{
						position = new Vector2(position.x,
						                       Mathf.Sign(position.y) * (absJoyPosY - deadZone.y) / (1 - deadZone.y));
					}
					
					// Lifting the latched finger clears the shared move flags and recenters the
					// stick. Resetting runOnce lets the next press replay the sound.
					if(touch.phase == TouchPhase.Ended || touch.phase ==TouchPhase.Canceled){
						Global.animationValue = 0.0f;
						runOnce = false;
						Global.isMove = false;
						Restart();
					}
				}
			}
		}
	}
}
