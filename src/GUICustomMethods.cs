using UnityEngine;

public class GUICustomMethods {
	
	#region functions
	/// <summary>
	/// Draws the text eight times, offset by outlinePixelSize in each diagonal and cardinal
	/// direction, using outlineColour. It then draws it once more at the real position in
	/// inlineColour. GUIStyle is a reference type, so the passed style keeps inlineColour as its
	/// normal text colour after the call.
	/// </summary>
	public static void OutlineLabel ( Rect position, string text, GUIStyle style, Color outlineColour, Color inlineColour, int outlinePixelSize ) {
		
		//grab the our font colour and put it to one side for later
		GUIStyle backupStyle 	= style;
		Rect backupPosition 	= position;
		
		//then overwrite the colour
		style.normal.textColor = outlineColour;
		
		//and draw this text offset by a few pixels 4 times
		//first top left
		backupPosition.x			=	position.x 						- outlinePixelSize;
		backupPosition.y			=	position.y 						- outlinePixelSize;
		GUI.Label(backupPosition, text, style );
		
		//bottom left
		backupPosition.x			=	position.x 						- outlinePixelSize;
		backupPosition.y			=	position.y 						+ outlinePixelSize;
		GUI.Label(backupPosition, text, style );
		
		//bottom right
		backupPosition.x			=	position.x 						+ outlinePixelSize;
		backupPosition.y			=	position.y 						+ outlinePixelSize;
		GUI.Label(backupPosition, text, style );
		
		//top right
		backupPosition.x			=	position.x 						+ outlinePixelSize;
		backupPosition.y			=	position.y 						- outlinePixelSize;
		GUI.Label(backupPosition, text, style );
		
		//cardinal edges now
		//left
		backupPosition.x			=	position.x 						- outlinePixelSize;
		backupPosition.y			=	position.y;
		GUI.Label(backupPosition, text, style );
		
		//bottom
		backupPosition.x			=	position.x;
		backupPosition.y			=	position.y 						+ outlinePixelSize;
		GUI.Label(backupPosition, text, style );
		
		//right
		backupPosition.x			=	position.x 						+ outlinePixelSize;
		backupPosition.y			=	position.y;
		GUI.Label(backupPosition, text, style );
		
		//top
		backupPosition.x			=	position.x;
		backupPosition.y			=	position.y 						- outlinePixelSize;
		GUI.Label(backupPosition, text, style );
		
		//finally overwrite top with inline colour
		style.normal.textColor = inlineColour;
		GUI.Label(position, text, style );
		
		//now we make sure that the text is the right size
		style = backupStyle;
	}
	
	//overloads, for your ease of use
	public static void OutlineLabel ( Rect position, string text, Color outlineColour, Color inlineColour, int outlinePixelSize ) {
		OutlineLabel( position, text, GUIStyle.none, outlineColour, inlineColour, outlinePixelSize);
	}
	
	public static void OutlineLabel ( Rect position, string text, GUIStyle style, Color outlineColour, Color inlineColour ) {
		OutlineLabel( position, text, style, outlineColour, inlineColour, 1);
	}
	
	public static void OutlineLabel ( Rect position, string text, Color outlineColour, Color inlineColour ) {
		OutlineLabel( position, text, GUIStyle.none, outlineColour, inlineColour, 1);
	}
	
	public static void OutlineLabel ( Rect position, string text, GUIStyle style, Color inlineColour ) {
		OutlineLabel( position, text, style, Color.black, inlineColour, 1);
	}
	
	public static void OutlineLabel ( Rect position, string text, Color inlineColour ) {
		OutlineLabel( position, text, GUIStyle.none, Color.black, inlineColour, 1);
	}
	
	public static void OutlineLabel ( Rect position, string text, GUIStyle style ) {
		// The inline colour defaults to the style's current normal text colour, captured before
		// the main overload changes it.
		OutlineLabel( position, text, style, Color.black, style.normal.textColor, 1);
	}
	
	public static void OutlineLabel ( Rect position, string text ) {
		OutlineLabel( position, text, GUIStyle.none, Color.black, GUI.skin.label.normal.textColor, 1);
	}
	
	public static void OutlineLabel ( Rect position, string text, GUIStyle style, int outlinePixelSize ) {
		OutlineLabel( position, text, style, Color.black, style.normal.textColor, outlinePixelSize);
	}
	
	public static void OutlineLabel ( Rect position, string text, int outlinePixelSize ) {
		OutlineLabel( position, text, GUIStyle.none, Color.black, GUI.skin.label.normal.textColor, outlinePixelSize);
	}
	
	//returns the pixel co-ordinates for a Rect scaled to the current resolution
	public static Rect iOSAutoResizingRect(float x, float y, float width, float height, Anchor anchor){
		//auto sizing code that makes this iOS compatible
		var scaleX = Screen.width/(960f);
		var scaleY = Screen.height/(640f);
		var scale = Mathf.Min( scaleX, scaleY );
		scale *= 0.9f;
		scaleX = scale;
		scaleY = scale;
		
		x *= scaleX;
		y *= scaleY;
		width *= scaleX;
		height *= scaleY;
		
		// With Centre, x and y are offsets left and up from the screen centre to the rect's
		// top-left corner.
		if( anchor == Anchor.Centre ) {
			x = Screen.width/2 - x;
			y = Screen.height/2 - y;
		}
		
		// CentreTop and CentreBottom only measure x from the centre. y is then measured from the
		// top, or from the bottom for the bottom anchors.
		if( anchor == Anchor.CentreTop || anchor == Anchor.CentreBottom )
			x = Screen.width/2 - x;
		
		if( anchor == Anchor.CentreLeft || anchor == Anchor.CentreRight )
			y = Screen.height/2 - y;
		
		if( anchor == Anchor.TopRight || anchor == Anchor.BottomRight || anchor == Anchor.CentreRight )
			x = Screen.width - x;
		
		// For bottom anchors, y is the distance up from the bottom edge to the rect's top edge, so
		// it must include the height.
		if( anchor == Anchor.BottomLeft || anchor == Anchor.BottomRight || anchor == Anchor.CentreBottom )
			y = Screen.height - y;
		
		return new Rect(x,y, width, height);
	}
	
	//overload
	public static Rect iOSAutoResizingRect(float left, float top, float width, float height){
		return iOSAutoResizingRect( left, top, width, height, Anchor.TopLeft );
	}
	
	/// <summary>
	/// This uses no 0.9 factor, unlike iOSAutoResizingRect, so it gives a larger scale than the
	/// rects use.
	/// </summary>
	public static float autoResizingFloat(){
		//return a multiplier to use when resizing pixel assets
		float mult = 1;
		
		//auto sizing code that makes this iOS compatible
		var scaleX = Screen.width/(960f);
		
		var scaleY = Screen.height/(640f);
		
		mult = Mathf.Min( scaleX, scaleY );
		
		return mult;
	}
	
	public static float iOSAutoResizingFloat( float f ){
		//return a multiplier to use when resizing pixel assets
		
		//auto sizing code that makes this iOS compatible
		var scaleX = Screen.width/(960f);
		
		var scaleY = Screen.height/(640f);
		
		var mult = Mathf.Min( scaleX, scaleY );
		
		f *= mult;
		
		return f;
	}
	
	//should handle any int without needing to convert to a string and back again
	public static int iOSAutoResizingInt( int i ){
		//default GUI scale
		if( Screen.width == 480 ) {
			i /= 2;
		}
		//iPad retina scale
		if( Screen.width == 2048 ) {
			i *= 2;
		}
		return i;
	}
	#endregion
}
