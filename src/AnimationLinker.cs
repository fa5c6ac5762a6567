using UnityEngine;

public class AnimationLinker : MonoBehaviour
{
}
