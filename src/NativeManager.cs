/*
 * Abstract MonoBehaviour base that declares no members of its own.
 */
using NS_ITEM;
using Deliver;

public abstract class NativeManager : UnityEngine.MonoBehaviour
{
}
