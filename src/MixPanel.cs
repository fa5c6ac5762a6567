using UnityEngine;

/// <summary>
/// Exposes only the mix button; Start and Update are empty.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/enchant/MixPanel")]
public class MixPanel : MonoBehaviour
{
    public UIButton mixButton;
    
    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
}
