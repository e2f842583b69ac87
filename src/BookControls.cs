/*
 * Raises a static event that tells listeners to move the book forward or back, one call per button
 * press.
 */
using UnityEngine;

public class BookControls : MonoBehaviour
{

    public delegate void BookControlEventHandler( ReadDirection direction ) ;
    public static event BookControlEventHandler BookControlEvent;
    public void Next()
    {
        BookControlEvent( ReadDirection.Forward );
    }

    public void Previous()
    {
        BookControlEvent( ReadDirection.Back );
    }

    public enum ReadDirection
    {
        Forward,
        Back
    }

}
