/*
 * Animated 2D object with empty lifecycle hooks whose default animation name is "sleeping".
 */
using UnityEngine;

public class TallyBoyImageResourceLoader : Resource2DAnimationObject {
	public TallyBoyImageResourceLoader () {}
	
	protected override void Init() {
		
	}
	
	protected override void FrameUpdate() {
		
	}
	
	protected override void DeInit() {
		
	}
	
	protected override string DefaultAnimnation () {
		return "sleeping";
	}
}
