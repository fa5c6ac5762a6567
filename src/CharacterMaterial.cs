using UnityEngine;

public class CharacterMaterial : MonoBehaviour
{
}
