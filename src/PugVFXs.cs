/*
 * Holds references to the pug's fight and resurrection visual effects.
 */
using UnityEngine;

public class PugVFXs : MonoBehaviour 
{
	public ParticleSystemSystem dogCatFight;
	public ResurrectionEffect resurrectionEffect;
	public ResurrectionNova resurrectionNova;
}
