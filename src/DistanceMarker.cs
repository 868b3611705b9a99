/*
 * Holds the text, animation and animation names for the popup that DistanceMarkerGUI spawns at
 * plain distance milestones.
 */
using UnityEngine;

public class DistanceMarker : MonoBehaviour 
{
	public SpriteText distanceText;
	public Animation animationToPlay;
	public SpriteText MText;
	public string appearAnimationName = "Distance_Meter_Enter";
	public string disappearAnimationName = "Distance_Meter_Exit";
}
