/*
 * On Start, logs a deprecation warning and passes either this object's renderer or, when
 * getRenderersInChildren is set, all renderers from GetComponentsInChildren to
 * SingleStateTextureLoaderService.instance.LoadRendererMaterial.
 */
using UnityEngine;

public class TextureResourceSwapper : MonoBehaviour {
    public bool getRenderersInChildren;

	void Start(){
        Debug.LogWarning("[" + Time.time + "] TextureResourceSwapper should be depreciated! Still found on GameObject " + gameObject.name + ".");

        // Any necessary swapping for current mode
        if( getRenderersInChildren == true ){
            SingleStateTextureLoaderService.instance.LoadRendererMaterial( GetComponentsInChildren<Renderer>() );
        }else{
            SingleStateTextureLoaderService.instance.LoadRendererMaterial( GetComponent<Renderer>() );
        }
	}
}
