/*
 * Holds inspector references to the labels of a newbie PVP display; the class has no methods, so
 * other code must fill these labels.
 */
using UnityEngine;
using SimpleJSON;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPNewbieLabel")]
public class PVPNewbieLabel : MonoBehaviour 
{	
	public UILabel scoreLabel;    
	public UILabel rankLabel;
	public UILabel winLabel;
	public UILabel winStreakLabel;
	public UILabel rankStaticLabel;
	public UILabel playCountLabel;
    public UILabel chargeLifeLabel;
    public UILabel lifeLabel;
}
