/*
 * Empty subclass whose behaviour comes entirely from its generic base class.
 */
using UnityEngine;

public class EffectRootObject : GlobalReferencingMonoBehaviour_Destroyable<EffectRootObject>
{
}
