/*
 * Holds two materials and a cutoff value as inspector fields; Start does nothing.
 */
using UnityEngine;

public class MaterialSwapper : MonoBehaviour {
	
	public Material highQualityMaterial;
	public Material lowQualityMaterial;
	public int lowQualityCutoff;
	// Use this for initialization
	void Start () {
	}
}
