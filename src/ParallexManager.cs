/*
 * Moves child layers with device tilt to give a parallax effect. Start records the starting local
 * x and y of each ParallexObject child. Every frame, Update adds accelerometer input to two
 * offsets clamped to -1..1, then places each child at its start position plus its own xOffset or
 * yOffset scaled by the matching offset, unless that axis is fixed.
 */
using UnityEngine;


[AddComponentMenu("Script/UI/title/ParallexManager")]
public class ParallexManager : MonoBehaviour {

    private ObjectData[] objs_;

    private float deltaX_;
    private float deltaY_;

    public bool fix_x;
    public bool fix_y;

    public struct ObjectData {
        public ParallexObject obj;
        public float x;
        public float y;
    }

	void Start ()
    {
        ParallexObject[] objList = GetComponentsInChildren<ParallexObject>();
        objs_ = new ObjectData[objList.Length];
        for (int i = 0; i < objList.Length; ++i) {
            ObjectData obj = new ObjectData();
            obj.obj = objList[i];
            obj.x = objList[i].transform.localPosition.x;
            obj.y = objList[i].transform.localPosition.y;
            objs_[i] = obj;
        }
	}

    // Update is called once per frame
    void Update()
    {
        // For example, an acceleration.x of 0.4 at a deltaTime of 0.02 adds 0.01 per frame.
        deltaX_ += Input.acceleration.x*Time.deltaTime*1.25f;
        deltaY_ += Input.acceleration.y*Time.deltaTime*1.25f;
        
        deltaX_ = Mathf.Clamp(deltaX_, -1, 1);
        deltaY_ = Mathf.Clamp(deltaY_, -1, 1);

        foreach (ObjectData obj in objs_) {
            Vector2 v = new Vector2(obj.x, obj.y);

            if (fix_x == false) {
                // At deltaX_ = 1 and xOffset = 20 the layer sits 20 units right of its start.
                v.x = obj.x + obj.obj.xOffset*deltaX_;        
            }

            if (fix_y == false) {
                v.y = obj.y + obj.obj.yOffset*deltaY_;
            }

            // Assigning a Vector2 sets local z to 0.
            obj.obj.transform.localPosition = v;
        }
    }


}
