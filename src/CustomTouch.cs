using UnityEngine;

// One touch of the frame, as Menus lists them
public class CustomTouch
{
	public Vector2 position;
	public TouchPhase phase;
}
