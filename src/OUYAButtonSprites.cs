/*
 * Maps OUYA controller keys to UI sprites set up in the Inspector, so other components can copy
 * key icons. GetSpriteForKey returns the sprite of the first pair whose key matches; otherwise it
 * logs an error and returns spriteDefault.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OUYAButtonSprites : MonoBehaviour {

    protected static readonly Logger log = new Logger(typeof(OUYAButtonSprites));

	/////////////////////////////
	//Classes
	/////////////////////////////

	[Serializable]
	public class OuyaButtonSpritePair {
		/// <summary>
		/// The class is Serializable, so each key and sprite pair can be edited in the Inspector
		/// list.
		/// </summary>
		public UISprite sprite;
		public OuyaSDK.KeyEnum key = OuyaSDK.KeyEnum.BUTTON_A;
	}

	/////////////////////////////
	//Members
	/////////////////////////////
	public List<OuyaButtonSpritePair> ouyaButtonSprites;
	public UISprite spriteDefault;

	/////////////////////////////
	//Methods
	/////////////////////////////	
	public UISprite GetSpriteForKey(OuyaSDK.KeyEnum key) {
        if (ouyaButtonSprites != null) {
            // Find returns the first match, so with duplicate keys the earlier pair wins.
            OuyaButtonSpritePair tmp = ouyaButtonSprites.Find((item) => item.key == key);
            if (tmp != null) {
                return tmp.sprite;
            }

            log.Error(Logger.User.Fendario, "Couldn't find sprite pair for button '" + key + "'. Returning invalid default sprite.");
        } else {
            log.Error(Logger.User.Fendario, "ouyaButtonSprites == null. Returning invalid default sprite.");
        }

		return spriteDefault;
	}
}
