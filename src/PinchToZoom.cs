/*
 * Scales a set of transforms with a two-finger pinch and keeps a clipped NGUI scroll panel over
 * its content after zooming. Awake records each zoom object's starting x scale, which sets the
 * allowed range for both the pinch path in Update and UpdateZoom. Update resizes the objects on
 * each frame in which both touches move. When the scroll view raises mPinchToZoomEnded, Update
 * starts RestrictWithinBounds, which eases the panel back until its clip area lies within the
 * scroll view bounds. UpdateZoom also clamps the panel position using the initPanelPosY and
 * initPanelHeight values set from outside.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/Common/PinchToZoom")]
public class PinchToZoom : MonoBehaviour {

	/// <summary>
	/// Subtracted from each object's initial scale to give the smallest scale allowed; the pinch
	/// path caps the top at the initial scale itself.
	/// </summary>
	float zoomMin  	= 0.15f;
	/// <summary>
	/// Added to the initial scale only in UpdateZoom.
	/// </summary>
	float zoomMax;
	public UIPanel groundPanel;
	public Transform[] zoomObject;
	public float zoomSpeed;
	UIScrollView draggablePanel;
	ZoomData[] zoomData;

	float _initPanelPosY;
	float _initPanelHeight;

	// 월드맵 씬에서 사용합니다.
	// 두 좌~~표를 이어서 필 영역을 만들고 그 영역안에 
	// 비어있는 공간이 발생하지 않도록 하기 위한 값입니다.
	public float initPanelHeight	{ set{ _initPanelHeight = value;} }
	public float initPanelPosY		{ set{ _initPanelPosY = value;} }

	public float zoomMinValue
	{
		get{ return zoomMin;}
		set{ zoomMin = value;}
	}

	public float zoomMaxValue
	{
		get{ return zoomMax;}
		set{ zoomMax = value;}
	}


	void Awake()
	{
		// zoomData stays null when there are no zoom objects; otherwise it is built here, and
		// InitZoomData then leaves it alone.
		if (zoomObject.Length > 0)
		{
			zoomData = new ZoomData[zoomObject.Length];
		}

		for(var i = 0; i < zoomObject.Length; i++)
		{
			zoomData[i].ts = zoomObject[i].transform;
			zoomData[i].initScale = zoomObject[i].localScale.x;
		}

		draggablePanel = groundPanel.GetComponent<UIScrollView>();
	}

	//프로퍼티 설정되기전에 작동될 수 있음
	void InitZoomData()
	{
		//이전에 설정이 되었다면 초기화 하지 않음
		if (zoomData != null)
		{
			return;
		}

		if (zoomObject.Length > 0)
		{
			zoomData = new ZoomData[zoomObject.Length];
		}
		
		for(var i = 0; i < zoomObject.Length; i++)
		{
			zoomData[i].ts = zoomObject[i].transform;
			zoomData[i].initScale = zoomObject[i].localScale.x;
		}
	}

	//World맵 이외엔 사용하지 않음
	public void UpdateZoomData(int index, Transform tr)
	{
		InitZoomData();
		// An index beyond the array is ignored.
		if (zoomData.Length <= index)
		{
			return;
		}
		
		zoomData[index].ts = tr;
		zoomData[index].initScale = tr.localScale.x;
	}

	void UpdateZoom( float offset  )
	{
		Vector4 cr = groundPanel.baseClipRegion; 
		
		foreach( ZoomData  data in  zoomData  )
		{
			Vector3 scale = new Vector3(data.ts.localScale.x, data.ts.localScale.y, data.ts.localScale.z );
			// The range runs from initScale - zoomMin to initScale + zoomMax; with initScale 1,
			// zoomMin 0.15 and zoomMax 0.5 it is 0.85 to 1.5.
			float newScale = (Mathf.Clamp (data.ts.localScale.x + offset, (data.initScale - zoomMin ), (data.initScale + zoomMax)));
			data.ts.localScale = new Vector3( newScale, newScale, newScale  );

			// Runs before GetPanelPosition reads the scroll view bounds.
			draggablePanel.UpdateScrollbars(true);

			float maxLeft	= GetPanelPosition(0f, 0.5f, newScale / scale.x).x ;
			float maxRight	= GetPanelPosition(1f, 0.5f, newScale / scale.x).x ;

			// x is scaled by the same ratio as the objects and clamped between the rightmost and
			// leftmost panel positions. y stays between _initPanelPosY and that value plus the
			// scaled content height minus the clip height; for example, height 1000, scale 1.2 and
			// clip height 800 give a 400-unit range.
			groundPanel.transform.localPosition = new Vector3(Mathf.Clamp(groundPanel.transform.localPosition.x * newScale / scale.x,
                                                                          maxRight, maxLeft),
			                                                      Mathf.Clamp(groundPanel.transform.localPosition.y,
                                                                          _initPanelPosY,
                                                                          _initPanelPosY + ((_initPanelHeight * newScale) - cr.w)),
			                                                      groundPanel.transform.localPosition.z);

		}
	}
	
    //ScrollView.cs로 부터 가져옴
	private Vector2 GetPanelPosition( float offsetX, float offsetY, float scale )
	{
		Vector4 clipRange = groundPanel.baseClipRegion;
		Bounds bounds = draggablePanel.bounds;
		
		// Flat bounds return the origin, so UpdateZoom then clamps x to 0.
		if (bounds.min.x == bounds.max.x || bounds.min.y == bounds.max.y)
		{
			return Vector2.zero;
		}

		float hw = (clipRange.z * 0.5f) ;
        float hh = (clipRange.w * 0.5f) ;
		float left = bounds.min.x + hw;
		float right = bounds.max.x - hw;
		float bottom = bounds.min.y + hh;
		float top = bounds.max.y - hh;
		
		// offsetX 0 picks the position showing the left edge and 1 the right edge; the panel moves
		// by the clip center minus that point, only along axes where customMovement is nonzero.
		float vx = Mathf.Lerp(left, right, offsetX);
		float vy = Mathf.Lerp(top, bottom, offsetY);
		
		Vector3 cp = draggablePanel.transform.localPosition;

		if (draggablePanel.customMovement.x != 0f) 
			cp.x += clipRange.x - vx;
		if (draggablePanel.customMovement.y != 0f) 
			cp.y += clipRange.y - vy;

		return new Vector2(cp.x, cp.y);
	}

	// Update is called once per frame
	void Update () {
		// Acts only when exactly two touches both moved this frame.
		if (Input.touchCount == 2)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if (Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					// Store both touches.
					Touch touchZero = Input.GetTouch(0);
					Touch touchOne = Input.GetTouch(1);

					// Find the position in the previous frame of each touch.
					Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
					
					// Find the magnitude of the vector (the distance) between the touches in each frame.
					float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
					
					// Find the difference in the distances between each frame.
					float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                        foreach (ZoomData data in zoomData)
                        {
                            // The diff is positive when the fingers close in, which shrinks the
                            // objects. Example: a distance of 200 falling to 180 gives 20; with
                            // zoomSpeed 0.1 the scale drops by 0.2, from 1 to 0.8, and is clamped
                            // up to 0.85 by zoomMin 0.15.
                            float newScale = (Mathf.Clamp((data.ts.localScale.x - deltaMagnitudeDiff * zoomSpeed * 0.1f), data.initScale - zoomMin, data.initScale));
                            data.ts.localScale = new Vector3(newScale, newScale, newScale);
                        }

				}
			}
		}

		if (draggablePanel.mPinchToZoomEnded)
		{
			// The flag is cleared first so that the coroutine starts once per pinch end.
			draggablePanel.mPinchToZoomEnded = false;
			StartCoroutine("RestrictWithinBounds");
		}
	}
    
    //ScrollView
	IEnumerator RestrictWithinBounds()
    {
        Vector4 cr = groundPanel.clipRange;

        Vector3 _target = groundPanel.transform.localPosition;

        float _target_x_calc = _target.x;
        float _target_y_calc = _target.y;

        // The clip center is the negated panel position.
        cr.x = -_target.x;
        cr.y = -_target.y;

        float _cr_offsetX = (cr.z * 0.5f);
        float _cr_offsetY = (cr.w * 0.5f);


        if (null == draggablePanel)
        {
            draggablePanel = groundPanel.GetComponent<UIScrollView>();
        }
        if (null != draggablePanel)
        {
            Vector2 b_min = new Vector2( draggablePanel.bounds.min.x, draggablePanel.bounds.min.y);
            Vector2 b_max = new Vector2(draggablePanel.bounds.max.x, draggablePanel.bounds.max.y);

            Vector2 min_area = new Vector2(cr.x - _cr_offsetX, cr.y - _cr_offsetY);
            Vector2 max_area = new Vector2(cr.x + _cr_offsetX, cr.y + _cr_offsetY);

            // ConstrainRect returns the shift needed to bring the clip area inside the content
            // bounds; shifts under 0.001 are ignored.
            Vector3 constraint = NGUIMath.ConstrainRect(b_min, b_max, min_area, max_area);

            if (constraint.magnitude > 0.001f)
            {
                _target.x = _target_x_calc + constraint.x;
                _target.y = _target_y_calc + constraint.y;

                cr.x = -_target.x;
                cr.y = -_target.y;
            }
        }

        float _delta = 0.0f;

        float _x0 = groundPanel.transform.localPosition.x;
        float _y0 = groundPanel.transform.localPosition.y;

		while (true)
		{
            // _delta reaches 1 after about 1/7 of a second; Mathf.Lerp clamps at 1, so the final
            // pass lands on the target before the loop exits.
            _delta += Time.deltaTime * 7f;

            float _x1 = Mathf.Lerp(_x0, _target.x, _delta );
            float _y1 = Mathf.Lerp(_y0, _target.y, _delta );

            cr.x = -_x1;
            cr.y = -_y1;

            groundPanel.clipRange = cr;
            groundPanel.transform.localPosition = new Vector2(_x1, _y1);
            // Written again to keep the panel's current z.
            groundPanel.transform.localPosition = new Vector3(_x1, _y1, groundPanel.transform.localPosition.z);

			if(_delta  > 1.0f  )
			{
                break;
            }
            
			yield return 0;
		}
	}

}
