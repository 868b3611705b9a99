/*
 * Loads pug and accessory textures from Resources by name, adding a resolution suffix. Null or
 * empty names, and names that do not load, log a warning with the current time and return null.
 */
using UnityEngine;

public static class PugTextures
{
    private const string _hiResPostfix = "_HiRes";
    private const string _lowResPostfix = "_LowRes";
    
    public static Texture2D GetPugTexture( string pugId, bool highRes = false)
    {
        if ( string.IsNullOrEmpty(pugId) )
        {
            Debug.LogWarning("[" + Time.time + "] Cannot load a null or empty pug texture. Returning null.");
            return null;
        }
        
        // Only high resolution adds a suffix: "pugA" becomes "pugA_HiRes", and low resolution uses
        // "pugA" as it is.
        string textureResourceLocation = highRes ? pugId + _hiResPostfix : pugId;
        
        // Resources.Load returns null if nothing matches or the asset is not a Texture2D.
        Texture2D textureReturned = Resources.Load<Texture2D>(textureResourceLocation);
        if ( textureReturned == null )
        {
            Debug.LogWarning("[" + Time.time + "] Unable to load filename " 
                                             + textureResourceLocation 
                                             + " from Resources. Returning null.");
        }
        
        return textureReturned;
    }
    
    public static Texture2D GetAccessoryTexture(string accessorySlot, bool highRes = false )
    {
        if ( string.IsNullOrEmpty(accessorySlot) )
        {
            Debug.LogWarning("[" + Time.time + "] Cannot load a null or empty accessory texture. Returning null.");
            return null;   
        }
        
        // The suffix rule is the opposite of the pug rule: high resolution uses the bare slot
        // name, and low resolution adds "_LowRes", so "hat" becomes "hat_LowRes".
        string textureResourceLocation = highRes ? accessorySlot : accessorySlot + _lowResPostfix;
        
        Texture2D textureReturned = Resources.Load<Texture2D>(textureResourceLocation);
        if ( textureReturned == null )
        {
            Debug.LogWarning("[" + Time.time + "] Unable to load filename " 
                                             + textureResourceLocation 
                                             + " from Resources. Returning null.");
        }
        
        return textureReturned;
    }
    
}
