/*
 * When ShouldRotate is set, starts an iTween rotation towards RotateTo over TimeToRotate at Start.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public bool ShouldRotate;
    public float TimeToRotate;
    public Vector3 RotateTo; 

	public void Start () {
        if( ShouldRotate )
        {
            iTween.RotateTo( gameObject, RotateTo, TimeToRotate );
        }
        
	}
	
	
}
