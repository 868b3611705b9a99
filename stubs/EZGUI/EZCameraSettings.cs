// Stand-in for EZ GUI's EZCameraSettings: a camera the UIManager takes input through.
using System;
using UnityEngine;

[Serializable]
public class EZCameraSettings
{
	public Camera camera;
}
