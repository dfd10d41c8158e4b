using UnityEngine;
using System.Collections;

[System.Serializable]
public class SwipeControlXY : MonoBehaviour
{
	
	public bool controlEnabled = true; 	// Disable the whole controller
	public bool skipAutoSetup = false;	// Skip the variable autosetup, when this is true, setup function has to be manually called
	public bool allowInput = true; 	// Disable editing of the values with touch input
	public bool clickEdgeToSwitch = true; // Clicking on left/right edge of control area goes a step lower/higher
		
	public Vector2 pxDistBetweenValues = new Vector2(200, 50); // Pixels for one swipe step
	private Vector2 partFactor = new Vector2(1, 1); // Calculated value to save calculation per frame
	
	public Vector2 startValue = Vector2.zero; // Start value of control
	public Vector2 currentValue = Vector2.zero; // Current value of control
	public Vector2 maxValue = new Vector2(10, 10); // Number of steps
	
	public Rect activeArea; // Rect for the area where you can control the value with touch input
	
	// Two optional rects where you can click/touch so the value is lowered/increased by one
	public Rect leftEdgeRectForClickSwitch;
	public Rect rightEdgeRectForClickSwitch;
	
	// Matrix used for scaling the control
	public Matrix4x4 matrix = Matrix4x4.identity;
	
	private bool touched = false;
	private int[] fingerStartArea = new int[5]; // Start area of touch. Movement outside this area won't control the value. -1 = up, 1 = down, 0 = no finger
	private int mouseStartArea = 0;
	
	public Vector2 smoothValue = Vector2.zero;
	private Vector2 smoothStartPos = Vector2.zero;
	private Vector2 smoothDragOffset = new Vector2(0.2f, 0.2f);
	private float lastSmoothValue = 0;
	/// <summary>
	/// The last five smoothValue samples, newest at index 0. Their average gives the flick velocity
	/// on release.
	/// </summary>
	private float[] prevSmoothValueX = new float[5];
	private float[] prevSmoothValueY = new float[5];
	private float realtimeStamp = 0;
	private float xVelocity = 0, yVelocity = 0;
	public Vector2 maxSpeed = new Vector2(20f, 20f);
	
	
	public float bufferZone = 0.12f;
	private Vector2 mStartPos;
	private Vector3 pos;
	private Vector2 tPos;
	
	public bool debug;
	
	/// <summary>
	/// Setup runs after a 0.2 s delay unless skipAutoSetup is set. Until it runs, partFactor stays
	/// (1,1).
	/// </summary>
	public IEnumerator  Start (){
		if(clickEdgeToSwitch && !allowInput)
			Debug.LogWarning("You have enabled clickEdgeToSwitch, but it will not work because allowInput is disabled!",this);
		
		if(pxDistBetweenValues.x == 0 && pxDistBetweenValues.y == 0)
			Debug.LogWarning("pxDistBetweenValues is zero - you won't be able to swipe with this setting...",this);
		
			yield return new WaitForSeconds(0.2f);
			if(!skipAutoSetup)
				Setup();
		
	}
	
	public void  Setup (){
		
		// Inverse of the pixels per step. With the default 200 px, a 200 px drag along x moves the
		// value by one step. A zero distance keeps that axis still.
		partFactor.x = pxDistBetweenValues.x == 0 ? 0 : (1f / pxDistBetweenValues.x);
		partFactor.y = pxDistBetweenValues.y == 0 ? 0 : (1f / pxDistBetweenValues.y);
		
		smoothValue.x = Mathf.Round(currentValue.x);
		smoothValue.y = Mathf.Round(currentValue.y);
		
		currentValue = startValue;
		
		// An all-zero rect counts as not set.
		if(activeArea != new Rect(0, 0, 0, 0))
			SetActiveArea(activeArea);
			
		// Edge rects are derived only when the left one was left at zero. They split the active
		// area into left and right halves.
		if(leftEdgeRectForClickSwitch == new Rect(0, 0, 0, 0))
			CalculateEdgeRectsFromActiveArea();
		
		if(matrix == Matrix4x4.zero)
			matrix = Matrix4x4.identity.inverse;
		

	}

	
	// Simple setter for the activeArea rect for touch input
	public virtual void  SetActiveArea ( Rect myRect  ){
		activeArea = myRect;
	}
	
	public virtual void  CalculateEdgeRectsFromActiveArea (){
		CalculateEdgeRectsFromActiveArea(activeArea);
	}
	
	public virtual void  CalculateEdgeRectsFromActiveArea ( Rect myRect  ){
		leftEdgeRectForClickSwitch.x = myRect.x;
		leftEdgeRectForClickSwitch.y = myRect.y;
		leftEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		leftEdgeRectForClickSwitch.height = myRect.height;
		
		rightEdgeRectForClickSwitch.x = myRect.x + (myRect.width * 0.5f);
		rightEdgeRectForClickSwitch.y = myRect.y;
		rightEdgeRectForClickSwitch.width = myRect.width * 0.5f;
		rightEdgeRectForClickSwitch.height = myRect.height;
	}
	
	// Setter for edge rects for click control. It might be more simple to assign those in the gui in the inspector ;)
	public virtual void SetEdgeRects ( Rect leftRect ,   Rect rightRect  ){
		leftEdgeRectForClickSwitch = leftRect;
		rightEdgeRectForClickSwitch = rightRect;
	}
	
	// Small array function to get the average of a float array
	public virtual float GetAvgValue ( float[] arr  ){
		float avg = 0;
		for ( int ai = 0; ai < arr.Length; ai++ )
			avg += arr[ai];
		
		return avg / arr.Length;
	}
	
	// Small array function to set all values of a float array to the passed value
	public virtual void  FillArrayWithValue ( float[] arr ,   float val  ){
		for ( int ai = 0; ai < arr.Length; ai++ )
			arr[ai] = val;
	}

	public virtual void Update (){
		if(controlEnabled)
		{
		touched = false; // Assume no touches until one read
		
		if(allowInput)
		{
		
		if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			// Generate unified position info
			pos = new Vector3(Input.mousePosition.x,(Screen.height-Input.mousePosition.y), 0);
			// Mouse y is flipped to GUI space (origin top left) and mapped through the inverse of
			// matrix, so hit tests match the rects drawn with GUI.matrix in OnGUI.
			tPos = matrix.inverse.MultiplyPoint3x4(pos);
			// If no finger is on the screen, check if one just hit the down, up or no area
			if(Input.GetMouseButtonDown(0) && activeArea.Contains(tPos))
				mouseStartArea = 1;
			
			// Only if a finger is on the screen and in the correct start area
			if(mouseStartArea == 1)
			{
				touched = true;
				// Setup new control on touch onset
				if(Input.GetMouseButtonDown(0))
				{
					mStartPos = tPos;
					// The anchor makes smoothValue unchanged at touch onset. Because tPos is
					// subtracted later, dragging right lowers x and dragging down lowers y.
					smoothStartPos.x = smoothValue.x + (tPos.x * partFactor.x);
					smoothStartPos.y = smoothValue.y + (tPos.y * partFactor.y);
					// Filling the history with the start value makes the flick velocity zero at
					// onset.
					FillArrayWithValue(prevSmoothValueX, smoothValue.x);
					FillArrayWithValue(prevSmoothValueY, smoothValue.y);
				}
					// Dragging may overshoot the range by bufferZone on each side, e.g. -0.12 to
					// 10.12 with the defaults.
					smoothValue.x = smoothStartPos.x - (tPos.x * partFactor.x);
					smoothValue.y = smoothStartPos.y - (tPos.y * partFactor.y);
					
					// Limit lower buffer
					if(smoothValue.x < -bufferZone)
						smoothValue.x = -bufferZone;
					else if(smoothValue.x > maxValue.x + bufferZone)
						smoothValue.x = maxValue.x + bufferZone;
					
					if(smoothValue.y < -bufferZone)
						smoothValue.y = -bufferZone;
					else if(smoothValue.y > maxValue.y + bufferZone)
						smoothValue.y = maxValue.y + bufferZone;
				
				// Touch ended - reset everything
				if(Input.GetMouseButtonUp(0))
				{
					//If finger swipe is less than 5 pixels, check if control is clicked
					if((tPos-mStartPos).sqrMagnitude < 25){
						// Under 5 px of movement (25 = 5 squared) counts as a click. Only x is
						// stepped, clamped to 0..maxValue.x.
						if(clickEdgeToSwitch &&leftEdgeRectForClickSwitch.Contains(tPos)){
							currentValue.x -= 1;
							if(currentValue.x < 0)
								currentValue.x = 0;
							
						}
						else if(clickEdgeToSwitch && rightEdgeRectForClickSwitch.Contains(tPos)){ 
							currentValue.x += 1;
							if(currentValue.x > maxValue.x)
								currentValue.x = maxValue.x;
						}
					}
					else
					{
						// Set new value
					// Set X value if not outside threshold
					if(((currentValue.x - (smoothValue.x + (smoothValue.x - GetAvgValue(prevSmoothValueX)))) > smoothDragOffset.x) || ((currentValue.x - (smoothValue.x + (smoothValue.x - GetAvgValue(prevSmoothValueX)))) < -smoothDragOffset.x)){
						// The target is the position plus its offset from the five-sample average,
						// rounded to a whole step. For example, smoothValue 3.4 with average 3.0
						// gives 3.8, which rounds to 4. It is applied only when it differs from
						// currentValue by more than smoothDragOffset.
						currentValue.x = Mathf.Round(smoothValue.x + (smoothValue.x - GetAvgValue(prevSmoothValueX)));
						// This difference seeds the SmoothDamp velocity so the glide continues
						// from the flick.
						xVelocity = smoothValue.x - GetAvgValue(prevSmoothValueX);
						if(currentValue.x > maxValue.x)
							currentValue.x = maxValue.x;
						else if(currentValue.x < 0)
							currentValue.x = 0;
						}
					
					// Set Y value if not outside threshold
					if(((currentValue.y - (smoothValue.y + (smoothValue.y - GetAvgValue(prevSmoothValueY)))) > smoothDragOffset.y) || ((currentValue.y - (smoothValue.y + (smoothValue.y - GetAvgValue(prevSmoothValueY)))) < -smoothDragOffset.y)){
						currentValue.y = Mathf.Round(smoothValue.y + (smoothValue.y - GetAvgValue(prevSmoothValueY)));
						yVelocity = smoothValue.y - GetAvgValue(prevSmoothValueY);
						if(currentValue.y > maxValue.y)
							currentValue.y = maxValue.y;
						else if(currentValue.y < 0)
							currentValue.y = 0;
						}
					
					}
					mouseStartArea = 0;
					
					
				}
				
				//Store previous smoothValue in an array to calculate average value
				for ( int ti = prevSmoothValueX.Length - 1; ti > 0; ti-- ){
					prevSmoothValueX[ti] = prevSmoothValueX[ti-1];
					prevSmoothValueY[ti] = prevSmoothValueY[ti-1];
				}
				prevSmoothValueX[0] = smoothValue.x;
				prevSmoothValueY[0] = smoothValue.y;
			}
			}
		}
		
		// No touches took place - damp value to currentValue
		if(!touched){
			// Uses real time since the last Update, so damping still runs when Time.timeScale is
			// zero. Smoothing time is 0.3 s and speed is capped by maxSpeed.
			smoothValue.x = Mathf.SmoothDamp(smoothValue.x, currentValue.x, ref xVelocity, 0.3f, maxSpeed.x, Time.realtimeSinceStartup - realtimeStamp);
			smoothValue.y = Mathf.SmoothDamp(smoothValue.y, currentValue.y, ref yVelocity, 0.3f, maxSpeed.y, Time.realtimeSinceStartup - realtimeStamp);
		}
		
		// Store time for frame independant damping
		realtimeStamp = Time.realtimeSinceStartup;
}
}
	
	public virtual void  OnGUI (){
		// Just a little debugger to show the active areas. For testing purposes only ;)
		if(debug){
			if(Input.touchCount>0)
				GUI.Label(new Rect(Input.GetTouch(0).position.x+15,Screen.height-Input.GetTouch(0).position.y-60,200,100),"pos : " + pos + "\ntPos: " + tPos);
			// Same matrix that Update inverts for input, so the box matches the hit area.
			GUI.matrix = matrix;
			GUI.Box(activeArea, GUIContent.none);
		}
	}
}
