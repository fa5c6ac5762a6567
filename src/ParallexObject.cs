/*
 * Holds each layer's maximum parallax shift, which ParallexManager multiplies by the tilt offset.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/title/ParallexObject")]
public class ParallexObject : MonoBehaviour {

    public int xOffset;
    public int yOffset;

	void Start ()
    {
	}
}
