using UnityEngine;


public class Page : MonoBehaviour {

	public delegate void PageTurnEventHandler(BookControls.ReadDirection direction);
	public static event PageTurnEventHandler PageTurnEvent;
	public Material FrontMat;
	public Material BackMat;
	 // we will cache the animatiom
	Animation myAnim;
	MeshMorpher morpher;


	
	public void Awake(){
		this.myAnim = GetComponent<Animation>();	
		this.morpher = GetComponent<MeshMorpher>();

	}

	/// <summary>
	/// Raises a forward turn only while the reader is MovingForward.
	/// </summary>
	public void PageTurnForwardFinished(){
		if(BookReaderController.State == BookReaderController.ControlState.MovingForward)
			Page.PageTurnEvent(BookControls.ReadDirection.Forward);
			
	}
	
	/// <summary>
	/// Raises a backward turn only while the reader is MovingBack.
	/// </summary>
	public void PageTurnBackFinished() {
		if(BookReaderController.State == BookReaderController.ControlState.MovingBack)
			Page.PageTurnEvent(BookControls.ReadDirection.Back);
	}

	internal void SetTexture(Texture texture) {
		this.FrontMat.mainTexture = texture;
		this.BackMat.mainTexture = texture;
	}
	
	internal void PlayForward() {
		myAnim.Rewind();
		myAnim["PageTurn"].speed = 1;
		myAnim.Play();	
		morpher.m_AnimateAutomatically = true;
		renderer.enabled = true;	
			 
	}
	
	internal void PlayBackwards() {
		myAnim["PageTurn"].speed = -1;	 // this will cause an animation to go from the last to the first frame
		// Start from the clip's end so negative speed plays the full turn in reverse.
		myAnim["PageTurn"].time = myAnim["PageTurn"].length;
		myAnim.Play();	
		morpher.m_AnimateAutomatically = true;
		renderer.enabled = true;
		
		
			 
	}
	
	internal void Reset() {

		morpher.m_AnimateAutomatically = true;
		morpher.time = 0;
		myAnim["PageTurn"].time = .01f; // 0 collides with earlier frames?? offset
		myAnim["PageTurn"].speed = -1;
		myAnim.Play();
		// Reset leaves the page hidden until MakeVisible or a Play call.
		renderer.enabled = false;	
	}

	internal void MakeVisible() {
		renderer.enabled = true;
	}
	
}    
