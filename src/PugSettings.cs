/*
 * Unity component holding movement tuning values; SettingsService keeps a reference to one.
 */
using UnityEngine;

public class PugSettings : MonoBehaviour 
{
	public float runSpeed;
	public float acceleration;
	public float gravity;


	public float slidingAccelerationModifier = 0.4f;
}
