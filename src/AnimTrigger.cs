using QuameVio.Anim;
using UnityEngine;
using QuameVio.UI;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class AnimTrigger : MonoBehaviour {
  // Use this for initialization
  void Start() {
		
  }
	
  // Update is called once per frame
  void Update() {
		
  }
}
