/*
 * A serializable placement of one stamp. It compares by local x so arrays sort left to right, with
 * null or non-StampMetadata objects treated as smaller.
 */
using UnityEngine;

[System.Serializable]
public class StampMetadata : System.IComparable {
	public StampType type;
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public int CompareTo (object obj) {        
		if (obj == null) {
			return 1;
		}
		
		StampMetadata otherMetadata = obj as StampMetadata;
		if (otherMetadata == null) {
			return 1;
		}

		return localPosition.x.CompareTo(otherMetadata.localPosition.x);
	}
}
