/*
 * Declares a callback signature taking an animation name string and a target GameObject.
 */
using UnityEngine;

public delegate void CallbackOnHitByProp(string aniName, GameObject target);
