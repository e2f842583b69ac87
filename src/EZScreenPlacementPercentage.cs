/*
 * Extends EZScreenPlacement so that the horizontal offset for centre and relative-object alignment
 * is a percentage of screen width instead of pixels. ScreenPosToWorldPos turns a screen offset
 * into a world point and reads that percentage. WorldToScreenPos works the other way: from a world
 * point it stores the inherited pixel screenPos and ScreenPosPercent, then repositions the object.
 * Vertical offsets stay in pixels for every alignment.
 */
using UnityEngine;

public class EZScreenPlacementPercentage : EZScreenPlacement {

    public Vector3 ScreenPosPercent;

    /// <summary>
    /// Calls Start first if it has not run yet. With no render camera it logs an error and leaves
    /// the object where it is.
    /// </summary>
    public override Vector3 ScreenPosToWorldPos( Vector3 screenPos )
    {
        if( !m_started )
            Start();
        if( renderCamera == null )
        {
            Debug.LogError( "Render camera not yet assigned to EZScreenPlacement component of \"" + name +
                "\" when attempting to call PositionOnScreen()" );
            return transform.position;
        }

        // Set the screenpos pos to what it already is (captured when this script starts).
        Vector3 endPos = renderCamera.WorldToScreenPoint( transform.position );

        Vector3 offsetScreenPos = screenPos;
        // Left, and any alignment not listed here, keeps the pixel offset as it was passed in.
        switch( relativeTo.horizontal )
        {
            case HORIZONTAL_ALIGN.Right:
                offsetScreenPos.x = screenSize.x + offsetScreenPos.x;
                break;
            case HORIZONTAL_ALIGN.CenterHorizontal:
                // Centre reads the percentage and not screenPos.x. On an 800-pixel-wide screen, 25
                // gives 400 + 0.25 * 800 = 600.
                offsetScreenPos.x = screenSize.x/2 + ( ScreenPosPercent.x / 100 ) * screenSize.x;
                break;
            case HORIZONTAL_ALIGN.RelativePercent:
                // Without a relative object this axis falls back to the object's current screen x,
                // the same as None.
                if( relativeObject != null )
                {
                    // The result is the other object's screen x plus the percentage of screen
                    // width.
                    offsetScreenPos.x = renderCamera.WorldToScreenPoint( relativeObject.position ).x + ( ScreenPosPercent.x / 100 ) * screenSize.x;
                }
                else
                    offsetScreenPos.x = endPos.x;
                break;
            case HORIZONTAL_ALIGN.None:
                offsetScreenPos.x = endPos.x;
                break;
        }

        switch( relativeTo.vertical )
        {
            case VERTICAL_ALIGN.Top:
                offsetScreenPos.y = screenSize.y + offsetScreenPos.y;
                break;
            case VERTICAL_ALIGN.CenterVertical:
                // Half the height plus the pixel offset, so a 600-pixel-high screen with y of -50
                // gives 250.
                offsetScreenPos.y = screenSize.y * 0.5f + offsetScreenPos.y;
                break;
            case VERTICAL_ALIGN.RelativePercent:
                if( relativeObject != null )
                {
                    offsetScreenPos.y = renderCamera.WorldToScreenPoint( relativeObject.position ).y + offsetScreenPos.y;
                }
                else
                    offsetScreenPos.y = endPos.y;
                break;
            case VERTICAL_ALIGN.None:
                offsetScreenPos.y = endPos.y;
                break;
        }

        // The z of the passed-in screen position is kept, and ScreenToWorldPoint reads it as the
        // distance from the camera.
        return renderCamera.ScreenToWorldPoint( offsetScreenPos );
    }
    
    /// <summary>
    /// Reverse of ScreenPosToWorldPos. It derives screenPos from a world point, and also
    /// ScreenPosPercent for horizontal centre or relative alignment, then repositions the object.
    /// It does nothing without a render camera. Widths here come from the camera's pixelWidth.
    /// </summary>
    public void WorldToScreenPos(Vector3 worldPos)
    {
        if( renderCamera == null )
            return;

        Vector3 locPos = renderCamera.WorldToScreenPoint( worldPos );
        switch( relativeTo.horizontal )
        {
            case HORIZONTAL_ALIGN.CenterHorizontal:
                // Placement reads the percentage for this alignment, so the pixel offset is kept as one.
                screenPos.x = locPos.x - renderCamera.pixelWidth / 2;
                // On an 800-pixel camera, a point at x 600 gives screenPos.x 200 and a percentage
                // of 25.
                ScreenPosPercent.x = screenPos.x * 100 / renderCamera.pixelWidth;
                break;
            case HORIZONTAL_ALIGN.Left:
                screenPos.x = locPos.x;
                break;
            case HORIZONTAL_ALIGN.Right:
                screenPos.x = locPos.x - renderCamera.pixelWidth;
                break;
            case HORIZONTAL_ALIGN.RelativePercent:
                if( relativeObject != null )
                {
                    // Same offset from the other object as in ScreenPosToWorldPos, also stored as
                    // a percentage of width.
                    Vector3 sp = renderCamera.WorldToScreenPoint( relativeObject.transform.position );
                    screenPos.x = locPos.x - sp.x;
                    ScreenPosPercent.x = screenPos.x * 100 / renderCamera.pixelWidth;
                }
                break;
        }

        switch( relativeTo.vertical )
        {
            case VERTICAL_ALIGN.CenterVertical:
                // Vertical centre stores only pixels, which matches the pixel read in
                // ScreenPosToWorldPos.
                screenPos.y = locPos.y - renderCamera.pixelHeight / 2;
                break;
            case VERTICAL_ALIGN.Top:
                screenPos.y = locPos.y - renderCamera.pixelHeight;
                break;
            case VERTICAL_ALIGN.Bottom:
                screenPos.y = locPos.y;
                break;
            case VERTICAL_ALIGN.RelativePercent:
                if( relativeObject != null )
                {
                    Vector3 sp = renderCamera.WorldToScreenPoint( relativeObject.transform.position );
                    screenPos.y = locPos.y - sp.y;
                }
                break;
        }

        // The depth from the camera is kept, so the object stays at the same distance when it is
        // repositioned.
        screenPos.z = locPos.z;
        // Both calls apply the values just stored; the recursive one is used when alwaysRecursive
        // is set.
        if( alwaysRecursive )
            PositionOnScreenRecursively();
        else
            PositionOnScreen();
    }

    
}
