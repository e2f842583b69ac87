/*
 * Drives a horizontally scrolling icon strip with one pointer. A press starts as a tap, and moving
 * past a small threshold turns it into a drag that slides the strip along x, with soft limits at
 * both ends. A release that is still a tap raycasts at the pointer and raises IconPressedEvent for
 * each object hit. Mouse callbacks and single-finger touch call the same begin, move and stop
 * steps. The strip's x is read from StateController at Start and saved back before each icon
 * press.
 */
using UnityEngine;

public class MultiControlEvent : MonoBehaviour {

	public delegate void IconPressedHandler(GameObject go);
	public static event IconPressedHandler IconPressedEvent;

	public Camera MyCam;
	private Vector3 screenSpace;
	private Vector3 offset;
	private Vector2 mouseStartPos;

	private bool isTap;
	
	Vector3 origPos;

	/// <summary>
	/// Percent of screen width; at 1080 px wide, 2 percent is 21.6 px.
	/// </summary>
	public float tapThresholdPercent = 2;

	public float gridSpace = 17;
	public int gridCount = 4;

	private void Start(){
		Vector3 pos = transform.position;
		pos.x = StateController.GetMainMenuX();
		transform.position = pos;
	}

	private void begin(){
		screenSpace = MyCam.WorldToScreenPoint(transform.position);
		// The offset keeps the grabbed point fixed under the pointer while the strip is dragged.
		offset = transform.position - MyCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
		mouseStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		isTap = true;
	}

	private void move(){
		
		if (isTap){
			float dist = Vector2.Distance(mouseStartPos, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			
			if (dist > (Screen.width * (tapThresholdPercent/100))){
				isTap = false;
				// The frame that crosses the threshold moves nothing; dragging starts on the next
				// move.
				return; //get out of here because we're too far away from tap ready.
			}
		}
		else{
			Vector3 curScreenspace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
			Vector3 worldPoint = MyCam.ScreenToWorldPoint(curScreenspace) + offset;
			if(worldPoint.x > 0){
				// Past the right end at x 0, the strip moves by the square root of the overshoot,
				// so 9 units of drag gives 3.
				worldPoint.x = Mathf.Pow(worldPoint.x, .5f);
			}
			if(worldPoint.x < -gridSpace * (gridCount-1)){
				float dif = -(gridSpace*(gridCount-1)) - worldPoint.x;
				// With the defaults the left end is -51, so an overshoot of 16 puts the strip at
				// -55.
				worldPoint.x = -Mathf.Pow(dif, .5f) - (gridSpace*(gridCount-1));
			}
			gameObject.transform.position = new Vector3(worldPoint.x,transform.position.y,transform.position.z);
		}
	}

	private void stop(){

		if (isTap){
			float z = 10;
			
			Vector3 pos  = MyCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z));
			Debug.DrawLine(pos, pos + Vector3.forward * 10, Color.red, 2);

			// The ray starts 10 units deep from the camera and runs along world +z, whatever the
			// camera's rotation.
			Ray ray = new Ray(pos, Vector3.forward * 10); 
			
			RaycastHit[] hits = Physics.RaycastAll(ray); 
			
			foreach (var h in hits)
			{
				StateController.SetMainMenuX(transform.position.x);
				// Raised once per hit collider, with the strip position saved first.
				IconPressedEvent(h.collider.gameObject);		
			}
			isTap = false;
		}
	}

	public void OnMouseDown(){
		begin();
	}

	public void OnMouseDrag(){
		move();
	}

	public void OnMouseUp(){
		stop();
	}

	private void Update(){
	
		// Touch is read once a frame, as its phases last a frame, and only with exactly one
		// finger; mouse events call the same steps.
		if ( Input.touchCount == 1 )
		{
			if( Input.touches[0].phase == TouchPhase.Began )
			{
				begin();
			}
			else if( Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled )
			{
				stop();
			}
			else if( Input.touches[0].phase == TouchPhase.Moved)
			{
				move();
			}
		}	
	}
}
