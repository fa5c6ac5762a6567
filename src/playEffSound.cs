/*
 * Plays the sound effect named in sfxName_ once when the component awakes.
 */
using UnityEngine;

[AddComponentMenu("Script/Common/playEffSound")]
public class playEffSound : MonoBehaviour {

	public string	sfxName_;
	
	void Awake()
	{
		AudioManager.PlaySFX(sfxName_ , 0 , false);
	}
}
