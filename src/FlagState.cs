/*
 * Each frame, _gameObjState is shown only while the GameConfig voice-talk volume setting is on.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/FlagState")]
public class FlagState : MonoBehaviour 
{
	
	public GameObject _gameObjState;
	
	// Update is called once per frame
	void Update () 
	{
		if( _gameObjState == null )
			return;
		
		_gameObjState.SetActive( TManager<GameConfig>.Instance.volumeOnVoicetalk );
	}
}
