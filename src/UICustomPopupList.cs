/*
 * A drop-down selection control built on NGUI widgets. Clicking the control toggles a popup that
 * instantiates prefabItem once per entry in items, stacks the copies top-down inside a
 * soft-clipped scroll view over a background sprite, and adds a highlight sprite and a vertical
 * scrollbar. Hover, arrow keys and clicks move the highlight; selecting an item assigns value,
 * which runs the onChange delegates with current set to this list, and then force-closes the
 * popup. The popup root lives in the static dropDownList, so Show does nothing while any instance
 * has a popup open. Close destroys that root, after a fade when animated, and drops the sprite and
 * panel references that Show built.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup list -- a button that can be clicked to display a list of options.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Custom Popup List")]
[ExecuteInEditMode]
public class UICustomPopupList : UIWidgetContainer
{
	/// <summary>
	/// Duration in seconds of every fade, slide and scale tween. It is also the delay before a
	/// closed popup is destroyed, so the fade can finish first.
	/// </summary>
	private const float m_animSpeed = 0.15f;

	/// <summary>
	/// Points at the list whose onChange delegates are running; TriggerCallbacks restores the
	/// previous value afterwards.
	/// </summary>
	static public UICustomPopupList current;
	/// <summary>
	/// Static and shared by every instance, so isOpen reports true and Show refuses while any list
	/// has its popup open.
	/// </summary>
	static public GameObject dropDownList;

	public UIAtlas atlas;
	public string backgroundSprite;
	public string highlightSprite;
	
	/// <summary>
	/// Auto chooses above or below when the popup is shown, from the control's vertical position in
	/// the viewport.
	/// </summary>
	public Direction direction = Direction.Auto;

	public enum Direction
	{
		Auto,
		Above,
		Below,
	}

	/// <summary>
	/// Right shifts the popup so its right edge lines up with the control's right edge.
	/// </summary>
	public Pivot pivot = Pivot.Left;

	public enum Pivot
	{
		Left,
		Right,
	}

	/// <summary>
	/// Show instantiates this once per item and passes each copy its item through a SetData
	/// message.
	/// </summary>
	public GameObject prefabItem = null;
	public UIAtlas scrollbarAtlas = null;
	public string scrollbarSpriteName = null; 
	public string scrollbarForegroundName = null; 
	/// <summary>
	/// Created in Show and nulled in Close; an unforced Close checks touches against these sprites
	/// and stays open when one of them is hit.
	/// </summary>
	private UISprite scrollbarSprite = null;
	private UISprite scrForegroundSprite = null;

	/// <summary>
	/// List of items within the popup list.
	/// </summary>

	public List<object> items = new List<object>();

	/// <summary>
	/// Background color of the list when the mouse hovers over its children.
	/// </summary>

	public Color backgroundColor = Color.white;

	/// <summary>
	/// Color of the highlight sprite.
	/// </summary>

	public Color highlightColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1);

	/// <summary>
	/// x indents each item from the background's left border; y is the gap above the first item and
	/// between items, and it is added twice more to the background height.
	/// </summary>
	public Vector2 padding = new Vector2(0f, 0f);
	public Vector2 itemSize = new Vector2(100f, 20f);
	/// <summary>
	/// Caps the content height before vertical padding is added. A zero is replaced by the full
	/// content height on the first Show and then stays fixed.
	/// </summary>
	public int maxHeight = 100;
	/// <summary>
	/// Pixels reserved at the background's right edge for the scrollbar; also subtracted from the
	/// highlight width.
	/// </summary>
	public int scrollbarSize = 20;

	/// <summary>
	/// Whether the popup list is animated.
	/// </summary>

	public bool isAnimated = true;

	/// <summary>
	/// Whether the popup list will react to the mouse cursor hovering over its entries.
	/// </summary>

	public bool isItemHover = true;

	/// <summary>
	/// Event delegates triggered when the selection changes.
	/// </summary>

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// Instantiated items in list order, used by OnKey and by Close's touch test; both Show and
	/// Close clear it.
	/// </summary>
	List<GameObject> m_objectList = new List<GameObject>();
	/// <summary>
	/// Found above this control on the first Show; its next free depth puts the popup's sprites and
	/// clipping panel above the existing widgets.
	/// </summary>
	UIPanel m_panelParent;
	UIPanel m_panelClipping;
	UISprite m_spriteBackground;
	UISprite m_spriteHighlight;
	/// <summary>
	/// Last item Highlight accepted; OnKey steps from its index.
	/// </summary>
	GameObject m_objectHighlighted;
	/// <summary>
	/// The y component of the background sprite's border; AnimateScale adds it twice to the
	/// collapsed starting height.
	/// </summary>
	float mBgBorder = 0f;
	/// <summary>
	/// Writing this field directly skips onChange, unlike assigning value.
	/// </summary>
	public object mSelectedItem;

	/// <summary>
	/// Convenience function that checks if the popup menu list is open.
	/// </summary>

	static public bool isOpen { get { return dropDownList != null; } }

	bool isValid { get { return true; } }

	/// <summary>
	/// Current selection.
	/// </summary>

	public object value
	{
		// The setter has no equality check: any non-null value, even the current one, runs
		// TriggerCallbacks, while null is stored silently.
		get
		{
			return mSelectedItem;
		}
		set
		{
			mSelectedItem = value;
			
			if (mSelectedItem == null)
			{
				return;
			}

			// Trigger the change callbacks
			if (mSelectedItem != null) TriggerCallbacks();
		}
	}

	/// <summary>
	/// Convenience function that retrieves the text of the current selection, regardless of what's being used as data.
	/// </summary>
	[System.Obsolete("Use 'value' instead")]
	public object selection
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
		}
	}

	/// <summary>
	/// True when no enabled UIKeyNavigation is attached. Setting it to true disables that component
	/// so arrow keys reach OnKey. Without the component the getter is always true and the setter
	/// does nothing.
	/// </summary>
	bool handleEvents
	{
		get
		{
			UIKeyNavigation nav = GetComponent<UIKeyNavigation>();
			return (nav == null || !nav.enabled);
		}
		set
		{
			UIKeyNavigation nav = GetComponent<UIKeyNavigation>();
			if (nav != null) nav.enabled = !value;
		}
	}

	public virtual void Clear()
	{
		items.Clear();
	}

	public virtual void AddItem( object item_ )
	{
		items.Add( item_ );
	}

	/// <summary>
	/// Removes only the first entry that compares equal; a missing entry is ignored. An open popup
	/// keeps the items it was built from until the next Show.
	/// </summary>
	public virtual void RemoveItem( object data_ )
	{
		int index = items.IndexOf( data_ );
		if( index != -1 )
			items.RemoveAt( index );
	}

	public virtual int GetItemCount()
	{
		return items.Count;
	}

	/// <summary>
	/// Skips the callbacks when current is already this list, so a handler that changes this list's
	/// value does not re-enter its own delegates. Saving and restoring current keeps nested changes
	/// on other lists consistent.
	/// </summary>
	protected void TriggerCallbacks()
	{
		if( current != this )
		{
			UICustomPopupList previous = current;
			current = this;
			
			if (EventDelegate.IsValid(onChange))
			{
				EventDelegate.Execute(onChange);
			}

			current = previous;
		}
	}

	void OnEnable() { }

	void OnValidate() { }

	/// <summary>
	/// Re-apply an initial selection so that the listeners are notified.
	/// </summary>

	void Start ()
	{
		// Runs only in play mode, since the component also executes in the editor. It re-assigns a
		// selection made before Start through value so onChange fires for it.
		if (Application.isPlaying)
		{
			if (mSelectedItem != null)
			{
				object start = mSelectedItem;
				mSelectedItem = null;
				value = start;
			}
		}
	}

	/// <summary>
	/// An item whose TweenPosition is still enabled is still sliding in, so it is ignored and
	/// m_objectHighlighted stays unchanged. Otherwise the highlight snaps there when instant or not
	/// animated, and eases there over 0.1 s when animated. It moves only if its sprite name
	/// resolves in the atlas.
	/// </summary>
	void Highlight( GameObject go_, bool instant_ )
	{
		if( null != go_ )
		{
			TweenPosition tweenPosition_ = go_.GetComponent<TweenPosition>();
			if( null != tweenPosition_ && tweenPosition_.enabled ) return;
			
			m_objectHighlighted = go_;
			
			if( null != m_spriteHighlight )
			{
				UISpriteData cachedSprite = m_spriteHighlight.GetAtlasSprite();
				if( cachedSprite != null )
				{
					Vector3 localPosition = go_.transform.localPosition;
					
					if( instant_ || !isAnimated ) m_spriteHighlight.cachedTransform.localPosition = localPosition;
					else TweenPosition.Begin( m_spriteHighlight.gameObject, 0.1f, localPosition ).method = UITweener.Method.EaseOut;
				}
			}
		}
	}

	void OnItemHover( GameObject go_, bool isOver_ )
	{
		if( isOver_ ) Highlight( go_, false );
	}

	/// <summary>
	/// The listener's parameter is the item Show attached to this copy. Assigning value fires
	/// onChange, then every UIPlaySound on this control set to OnClick plays. The forced Close
	/// means keyboard selection also closes the popup.
	/// </summary>
	void Select( GameObject go_, bool instant_ )
	{
		Highlight( go_, instant_ );
		
		UIEventListener listener_ = go_.GetComponent<UIEventListener>();
		
		value = listener_.parameter;
		
		UIPlaySound[] sounds = GetComponents<UIPlaySound>();
		
		for (int i = 0, imax = sounds.Length; i < imax; ++i)
		{
			UIPlaySound snd = sounds[i];
			
			if (snd.trigger == UIPlaySound.Trigger.OnClick)
				NGUITools.PlaySound(snd.audioClip, snd.volume, 1f);
		}
		
		Close(true);
	}

	void OnItemPress( GameObject go_, bool isPressed_ ) { if( isPressed_ ) Select( go_, true ); }

	/// <summary>
	/// Wired as each item's onClick in Show.
	/// </summary>
	void OnItemClick( GameObject go_ ) { Select( go_, true ); }

	/// <summary>
	/// An unknown highlight counts as index 0. With nothing highlighted, Down selects the second
	/// item (index 1) and Up does nothing. Escape takes the unforced close path.
	/// </summary>
	void OnKey( KeyCode key_ )
	{
		if( enabled && NGUITools.GetActive( gameObject ) && handleEvents )
		{
			int index = m_objectList.IndexOf( m_objectHighlighted );
			
			if (index == -1) index = 0;
			
			if( key_ == KeyCode.UpArrow )
			{
				if( index > 0 ) Select( m_objectList[--index], false );
			}
			else if( key_ == KeyCode.DownArrow )
			{
				if( index + 1 < m_objectList.Count ) Select( m_objectList[++index], false );
			}
			else if( key_ == KeyCode.Escape ) OnSelect( false );
		}
	}

	void OnSelect( bool isSelected_ ) { if( !isSelected_ ) Close(); }

	/// <summary>
	/// An unforced close, from lost selection or Escape, is cancelled when the current touch is on
	/// the scrollbar, its foreground or any item, so clicking inside the popup does not dismiss it.
	/// When animated, every widget fades to alpha 0 and colliders are disabled so the fading copy
	/// ignores input. The references are cleared at once, so a new popup can be built while the old
	/// one fades.
	/// </summary>
	public void Close( bool force_ = false )
	{
		if( dropDownList != null )
		{
			if( !force_ && UICamera.currentTouch.current )
			{
				if( (null != scrollbarSprite && UICamera.currentTouch.current == scrollbarSprite.gameObject)
				|| ( null != scrForegroundSprite && UICamera.currentTouch.current == scrForegroundSprite.gameObject) 
				|| -1 < m_objectList.FindIndex( x => x == UICamera.currentTouch.current ) )
					return;
			}

			m_objectList.Clear();
			
			handleEvents = false;
			
			if( isAnimated )
			{
				foreach( UIWidget widget in dropDownList.GetComponentsInChildren<UIWidget>() )
				{
					Color c = widget.color;
					c.a = 0f;
					TweenColor.Begin( widget.gameObject, UICustomPopupList.m_animSpeed, c ).method = UITweener.Method.EaseOut;
				}
				
				Collider[] cols = dropDownList.GetComponentsInChildren<Collider>();
				
				for( int i = 0, imax = cols.Length; i < imax; ++i ) cols[i].enabled = false;
				
				Destroy( dropDownList, UICustomPopupList.m_animSpeed );
			}
			else
			{
				Destroy( dropDownList );
			}
			
			m_spriteBackground = null;
			m_spriteHighlight = null;
			dropDownList = null;
			m_panelClipping = null;
			scrollbarSprite = null;
			scrForegroundSprite = null;
		}
	}

	/// <summary>
	/// Starts the widget fully transparent and tweens it back to its own color.
	/// </summary>
	void AnimateColor( UIWidget widget )
	{
		Color c_ = widget.color;
		widget.color = new Color( c_.r, c_.g, c_.b, 0f );
		TweenColor.Begin( widget.gameObject, m_animSpeed, c_ ).method = UITweener.Method.EaseOut;
	}

	/// <summary>
	/// The widget starts at y = 0, the popup's top under the control, when opening below, or at
	/// bottom when opening above, and then slides to its laid-out position.
	/// </summary>
	void AnimatePosition( UIWidget widget, bool placeAbove, float bottom )
	{
		Vector3 v = widget.cachedTransform.localPosition;
		Vector3 o = placeAbove ? new Vector3( v.x, bottom, v.z ) : new Vector3( v.x, 0f, v.z );
		widget.cachedTransform.localPosition = o;
		UnityEngine.GameObject gameObject_ = widget.gameObject;
		TweenPosition.Begin( gameObject_, m_animSpeed, v).method = UITweener.Method.EaseOut;
	}

	/// <summary>
	/// The background starts collapsed to one item plus borders and grows to full size. With
	/// itemSize.y = 20 and mBgBorder = 4, ch_ = 28; a 100-high background starts at y-scale 0.28.
	/// With a top-left pivot it grows downward, so when opening above it is first lowered by 100 −
	/// 28 = 72, keeping its bottom in place while it tweens back up.
	/// </summary>
	void AnimateScale( UIWidget widget_, bool placeAbove_, float bottom_ )
	{
		GameObject gameObject_ = widget_.gameObject;
		Transform transform_ = widget_.cachedTransform;

		float ch_ = this.itemSize.y + this.mBgBorder * 2f;

		transform_.localScale = new Vector3( 1f, ch_ / (float)widget_.height, 1f );
		TweenScale.Begin( gameObject_, m_animSpeed, Vector3.one ).method = UITweener.Method.EaseOut;
		
		if( placeAbove_ )
		{
			Vector3 v_ = transform_.localPosition;
			transform_.localPosition = new Vector3( v_.x, v_.y - widget_.height + ch_, v_.z );
			TweenPosition.Begin( gameObject_, m_animSpeed, v_ ).method = UITweener.Method.EaseOut;
		}
	}

	/// <summary>
	/// Items and the highlight fade and slide; the background uses AnimateColor and AnimateScale
	/// instead.
	/// </summary>
	void Animate( UIWidget widget_, bool placeAbove_, float bottom_ )
	{
		if( null != widget_ )
		{
			AnimateColor( widget_ );
			AnimatePosition( widget_, placeAbove_, bottom_ );
		}
	}

	/// <summary>
	/// A click on the control toggles the popup; closing from here is forced.
	/// </summary>
	virtual public void OnClick() { if( dropDownList == null ) Show(); else Close( true ); }

	void Show()
	{
		// Does nothing unless the control is enabled and active, no popup is open anywhere, an
		// atlas is set and items is not empty. It also returns early when no parent panel is
		// found.
		if( enabled && NGUITools.GetActive( gameObject ) && dropDownList == null && atlas != null && isValid && items.Count > 0 )
		{
			m_objectList.Clear();
			
				// (re-)discover parent panel for proper widget depth calculations
			if( m_panelParent == null )
			{
				m_panelParent = UIPanel.Find( transform );
				if( null == m_panelParent ) return;
			}
			
				// Enable the event listeners
			handleEvents = true;
			
				// Estimate where the dropdown list will be positioned and how big it will be
			Transform myTrans = transform;
			// The control's bounds in its parent's space; bnd.min is where the popup root starts,
			// and bnd.size.x feeds the highlight width.
			Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds( myTrans.parent, myTrans );
			
				// Begin allocating (probably hidden) objects from here
			dropDownList = new GameObject( "Drop-down List" );
			dropDownList.layer = gameObject.layer;

			Transform t = dropDownList.transform;
			t.parent = myTrans.parent;
			t.localPosition = bnd.min;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			
			// The int.MaxValue depth is replaced on the next lines by the parent panel's next free
			// depth.
			m_spriteBackground = NGUITools.AddSprite( dropDownList, atlas, backgroundSprite, int.MaxValue );
			
			m_spriteBackground.pivot = UIWidget.Pivot.TopLeft;
			m_spriteBackground.depth = NGUITools.CalculateNextDepth( m_panelParent.gameObject );
			m_spriteBackground.color = backgroundColor;
			m_spriteBackground.name = "SpriteBackground";
			m_spriteBackground.gameObject.AddComponent<UIDragScrollView>();

				// This panel clips the items to the background
			GameObject ClippingPanel_ = new GameObject( "ClippingPanel" );
			ClippingPanel_.layer = this.gameObject.layer;
			ClippingPanel_.transform.parent = dropDownList.transform;
			ClippingPanel_.transform.localPosition = Vector3.zero;
			ClippingPanel_.transform.localRotation = Quaternion.identity;
			ClippingPanel_.transform.localScale = Vector3.one;
			m_panelClipping = ClippingPanel_.AddComponent<UIPanel>();
			m_panelClipping.clipping = UIDrawCall.Clipping.SoftClip;
			m_panelClipping.clipSoftness = new Vector2( 2f, 2f );
			// Anchoring all four sides to the background makes the clip region follow the
			// background as it is resized and scaled.
			m_panelClipping.leftAnchor.target = m_spriteBackground.transform;
			m_panelClipping.rightAnchor.target = m_spriteBackground.transform;
			m_panelClipping.topAnchor.target = m_spriteBackground.transform;
			m_panelClipping.bottomAnchor.target = m_spriteBackground.transform;
			m_panelClipping.ResetAnchors();
			m_panelClipping.UpdateAnchors();
			m_panelClipping.depth = NGUITools.CalculateNextDepth( m_panelParent.gameObject );
			
			UIScrollView scrollview_ = ClippingPanel_.AddComponent<UIScrollView>();
			scrollview_.contentPivot = UIWidget.Pivot.TopLeft;
			scrollview_.movement = UIScrollView.Movement.Vertical;
			scrollview_.scrollWheelFactor = 0.25f;
			scrollview_.disableDragIfFits = true;
			scrollview_.showScrollBars = UIScrollView.ShowCondition.Always;
			scrollview_.autoGridDragIfFits = true;
			scrollview_.ResetPosition();
			scrollview_.UpdatePosition();
			scrollview_.RestrictWithinBounds( true );

				// if highlighting our items, create an appropriate sprite
			Vector4 border_ = m_spriteBackground.border;
			mBgBorder = border_.y;
			m_spriteBackground.cachedTransform.localPosition = new Vector3( 0f, 0f, 0f );

			if( this.isItemHover )
			{
				m_spriteHighlight = NGUITools.AddSprite( ClippingPanel_, atlas, highlightSprite, int.MaxValue );
				m_spriteHighlight.pivot = UIWidget.Pivot.Left;
				m_spriteHighlight.color = highlightColor;
				m_spriteHighlight.name = "Highlighter";
			}
			
				// Go through the items and create actual labels
			float x_pos = 0f;
			// Items are laid out top-down, one step of itemSize.y + padding.y each. With 3 items,
			// itemSize.y = 20 and padding.y = 2, they sit at y = -2, -24 and -46, and y_pos ends
			// at -68.
			float y_pos = -this.padding.y;

			for( int i = 0, imax = items.Count; i < imax; ++i )
			{
				object item_ = items[i];
				
				GameObject newItem = (GameObject)Instantiate( prefabItem );
				newItem.transform.parent = m_panelClipping.transform;

				newItem.transform.localPosition = new Vector3( border_.x + padding.x, y_pos, 0f );
				newItem.transform.localScale = Vector3.one;
				NGUITools.SetLayer( newItem, gameObject.layer );
				newItem.SendMessage( "SetData", item_, SendMessageOptions.DontRequireReceiver );

				y_pos -= itemSize.y;
				y_pos -= padding.y;

				UIEventListener listener_ = UIEventListener.Get( newItem );
				if( this.isItemHover ) listener_.onHover = OnItemHover;
				listener_.onClick = OnItemClick;
				listener_.parameter = item_;
				listener_.onSelect = ( GameObject go, bool selected ) => { if( false == selected ) OnSelect( false ); };

					// This mimics the mutually exclusive toggle behavior when handling this manually
				if( this.mSelectedItem != item_ )
				{
					if( i == 0 && this.mSelectedItem == null ) Highlight( newItem, true );
				}
				else Highlight( newItem, true );

				this.m_objectList.Add( newItem );
			}
			
			// The wider of itemSize.x and the control's inner width, plus the insets. With
			// itemSize.x 100, a 150-wide control, border.x 4 and padding.x 3, the inner width is
			// max(100, 136) = 136 and x_pos = 150. The highlight then becomes 136 − scrollbarSize.
			// The background width comes from itemSize.x alone: 100 + 14 + scrollbarSize.
			x_pos = Mathf.Max( this.itemSize.x, bnd.size.x - ( border_.x + padding.x ) * 2f );
			x_pos += (border_.x + padding.x) * 2f;

			m_spriteBackground.width = (int)( this.itemSize.x + ( border_.x + padding.x ) * 2f ) + this.scrollbarSize;

			// Continuing the example, baseHeight_ = 68. Under a maxHeight of 100 the background is
			// 68 + 2·2 = 72 high.
			int baseHeight_ = Mathf.RoundToInt( -y_pos );

			if( this.maxHeight == 0 ) this.maxHeight = baseHeight_;
			m_spriteBackground.height = ( baseHeight_ > this.maxHeight ) ? this.maxHeight : baseHeight_;
			m_spriteBackground.height += (int)this.padding.y * 2;

				// Set only after trimming the background's height
			scrollview_.ResetPosition();
			scrollview_.UpdatePosition();
			scrollview_.RestrictWithinBounds( true, true, true );

			ClippingPanel_.transform.localPosition = Vector3.zero;
			
			if( null != m_spriteHighlight )
			{
				m_spriteHighlight.width = Mathf.RoundToInt( x_pos - (border_.x + padding.x) * 2f ) - this.scrollbarSize;
				m_spriteHighlight.height = Mathf.RoundToInt( itemSize.y + padding.y );
				m_spriteHighlight.depth = NGUITools.CalculateNextDepth( ClippingPanel_ );
			}

				// Determine what will happen with the popup list
			bool placeAbove = ( direction == Direction.Above );

			if( direction == Direction.Auto )
			{
				// Viewport y below 0.5 means the control is in the lower half, so the list opens
				// above. With no camera for the layer it opens below.
				UICamera cameraController_ = UICamera.FindCameraForLayer( gameObject.layer );
				if( null != cameraController_ )
				{
					Vector3 v_ = cameraController_.cachedCamera.WorldToViewportPoint( myTrans.position );
					placeAbove = ( v_.y < 0.5f );
				}
			}
			
				// If the list should be animated, let's animate it by expanding it
			if( isAnimated )
			{
				// Start y for sliding widgets when opening above; in the example, -68 + 20 = -48.
				float fDest = y_pos + this.itemSize.y;
				if( null != m_spriteHighlight ) Animate( m_spriteHighlight, placeAbove, fDest );
				
				for( int i = 0, imax = m_objectList.Count; i < imax; ++i )
					Animate( m_objectList[i].GetComponent<UIWidget>(), placeAbove, fDest );

				AnimateColor( m_spriteBackground );
				AnimateScale( m_spriteBackground, placeAbove, fDest );
			}
			
				// Finally set the background's position so the popup is where it's supposed to be
			Vector3 vLocalPos = new Vector3( bnd.min.x, bnd.min.y, bnd.min.z );
			// Opening above raises the root by the background height plus the control's own
			// UISprite height.
			if( placeAbove ) vLocalPos.y += m_spriteBackground.height + myTrans.GetComponent<UISprite>().height;
			if( pivot == Pivot.Right ) vLocalPos.x -= m_spriteBackground.width - myTrans.GetComponent<UISprite>().width;

			t.localPosition = vLocalPos;

			// The scrollbar is a child of the background, anchored to its rightmost scrollbarSize
			// pixels at full height. Its collider and onSelect handler close the popup when it
			// loses selection, unless Close finds the touch on it.
			this.scrollbarSprite = NGUITools.AddSprite( this.m_spriteBackground.gameObject, this.scrollbarAtlas, this.scrollbarSpriteName, int.MaxValue );
			scrollbarSprite.depth = NGUITools.CalculateNextDepth( this.m_panelParent.gameObject );
			scrollbarSprite.name = "Scrollbar";

			UIButtonColor btncolor_ = scrollbarSprite.gameObject.AddComponent<UIButtonColor>();
			btncolor_.defaultColor = scrollbarSprite.color;
			
			NGUITools.AddWidgetCollider( scrollbarSprite.gameObject );

			this.scrollbarSprite.leftAnchor.target = this.m_spriteBackground.transform;
			this.scrollbarSprite.leftAnchor.relative = 1.0f;
			this.scrollbarSprite.leftAnchor.absolute = -this.scrollbarSize;
			
			this.scrollbarSprite.rightAnchor.target = this.m_spriteBackground.transform;
			this.scrollbarSprite.rightAnchor.relative = 1.0f;
			this.scrollbarSprite.rightAnchor.absolute = -1;

			this.scrollbarSprite.topAnchor.target = this.m_spriteBackground.transform;
			this.scrollbarSprite.topAnchor.relative = 1.0f;
			this.scrollbarSprite.topAnchor.absolute = 0;
				
			this.scrollbarSprite.bottomAnchor.target = this.m_spriteBackground.transform;
			this.scrollbarSprite.bottomAnchor.relative = 0f;
			this.scrollbarSprite.bottomAnchor.absolute = 0;
			this.scrollbarSprite.ResetAnchors();
			this.scrollbarSprite.UpdateAnchors();

			UIEventListener scrollbarListener = UIEventListener.Get( scrollbarSprite.gameObject );
			scrollbarListener.onSelect = ( GameObject go, bool selected ) => { if( false == selected ) OnSelect( false ); };

			// The foreground is anchored to fill the scrollbar and gets the same collider and
			// close-on-deselect handling.
			this.scrForegroundSprite = NGUITools.AddSprite( this.scrollbarSprite.gameObject, this.scrollbarAtlas, this.scrollbarForegroundName, int.MaxValue );
			scrForegroundSprite.depth = NGUITools.CalculateNextDepth( this.m_panelParent.gameObject );
			scrForegroundSprite.name = "Foreground";
			
			UIButtonColor fgbtncolor_ = scrForegroundSprite.gameObject.AddComponent<UIButtonColor>();
			fgbtncolor_.defaultColor = scrForegroundSprite.color;
			
			NGUITools.AddWidgetCollider( scrForegroundSprite.gameObject );
			
			this.scrForegroundSprite.leftAnchor.target = this.scrollbarSprite.transform;
			this.scrForegroundSprite.rightAnchor.target = this.scrollbarSprite.transform;
			this.scrForegroundSprite.topAnchor.target = this.scrollbarSprite.transform;
			this.scrForegroundSprite.bottomAnchor.target = this.scrollbarSprite.transform;
			this.scrForegroundSprite.ResetAnchors();
			this.scrForegroundSprite.UpdateAnchors();

			UIEventListener scrforegroundListener = UIEventListener.Get( scrForegroundSprite.gameObject );
			scrforegroundListener.onSelect = ( GameObject go, bool selected ) => { if( false == selected ) OnSelect( false ); };

			// Filled top to bottom and bound as the scroll view's vertical bar. The final reset
			// with value 0 starts the list scrolled to its top.
			UIScrollBar scrBar = scrollbarSprite.gameObject.AddComponent<UIScrollBar>();
			
			scrBar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
			scrBar.backgroundWidget = scrollbarSprite;
			scrBar.foregroundWidget = scrForegroundSprite;

			scrollview_.verticalScrollBar = scrBar;
			
			scrollview_.ResetPosition();
			scrBar.value = 0f;
		}
	}
}
