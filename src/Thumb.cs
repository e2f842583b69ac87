using UnityEngine;

public class Thumb : MonoBehaviour {
	
	
	public Thumb () {
	}
	
	public void Awake () {
	}
	
	/// <summary>
	/// Entry point for a press; subclasses change behaviour by overriding Run.
	/// </summary>
	public void ThumbPressed () {
		Run();
	}
	
	//override me to run completely different things for each type of thumbnail
	public virtual void Run () {
	}
}
