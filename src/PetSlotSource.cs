/*
 * Pet slot variant for choosing source pets. Besides the base drawing, it toggles the filled and
 * empty objects and disables its collider when empty, and a click hands the slot itself to the
 * stored listener. The flag and listener arrive either through a PetSlotSourceData passed as
 * PetData or through the nested PetSlotData.
 */
using UnityEngine;

public class PetSlotSource : PetSlotBase, Monster.IEventListener
{
	public GameObject _baseObj;
	public GameObject _emptyObj;
	public UISprite _labelSprite;
	public GameObject _outlineSelectObj;
	public GameObject _newObj;

	protected BoxCollider2D _collider;

	private bool _isUsing;
	private OnClickDelegate _onSlotClickListener;

	public delegate void OnClickDelegate(PetSlotSource slot);

	public class PetSlotData
	{
		public PetData m_data;
		public bool m_isUsing;
		public OnClickDelegate m_clickListener;

		public PetSlotData()
		{
		}

		public PetSlotData(PetData data, bool isUsing = false, OnClickDelegate listener = null)
		{
			m_data = data;
			m_isUsing = isUsing;
			m_clickListener = listener;
		}
	}

	public override void SetData(PetData data)
	{
		mData = data;

		// A plain PetData keeps the previous flag and listener.
		if( data is PetSlotSourceData )
		{
			PetSlotSourceData sourceData = data as PetSlotSourceData;
			_isUsing = sourceData.IsUsing;
			_onSlotClickListener = sourceData.ClickListener;
		}

		base.SetData(data);
	}

	public virtual void SetData(PetSlotData data)
	{
		mData = data.m_data;
		_isUsing = data.m_isUsing;
		_onSlotClickListener = data.m_clickListener;

		base.SetData(data.m_data);
	}

	protected void Awake()
	{
		if( _collider == null )
			_collider = this.gameObject.GetComponent<BoxCollider2D>();
	}

	protected override void UpdateUI()
	{
		if(_baseObj != null)	_baseObj.SetActive(mData != null);
		if(_emptyObj != null)	_emptyObj.SetActive(mData == null);
		// With the collider off, an empty slot takes no clicks; OnClick also checks for data.
		if(_collider != null)	_collider.enabled = (mData != null);

		if(mData == null)	return ;

		base.UpdateUI();
	}

	[NGUIEventHandler]
	protected virtual void OnClick()
	{
		if( mData != null && _onSlotClickListener != null )
			_onSlotClickListener(this);
	}
}
