/*
 * Delegate for a passive hit, given a skill index and the target object.
 */
using UnityEngine;

public delegate void CallbackOnHitByPassiveProp(int skillIndex, GameObject target);
