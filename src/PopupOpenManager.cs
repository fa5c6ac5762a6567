using System.Collections.Generic;

/// <summary>
/// Opens queued popups one at a time: a popup that opens sets m_isShowPopup, and its close calls
/// Next, which opens the next queued one. A queued action returns false when it showed nothing, and
/// the queue then goes straight on.
/// </summary>
public class PopupOpenManager : GlobalReferencingMonoBehaviour_Destroyable<PopupOpenManager>
{
	public delegate bool ActionFunc();

	private class Entry
	{
		public ActionFunc action;
		public ActionFunc condition;
	}

	private static readonly LinkedList<Entry> s_queue = new LinkedList<Entry>();

	/// <summary>True while a popup of the queue is open.</summary>
	public bool m_isShowPopup;

	/// <summary>Nothing queued and nothing open.</summary>
	public static bool IsEmptyPopup()
	{
		return s_queue.Count == 0 && !Instance.m_isShowPopup;
	}

	/// <summary>Queues a popup (at the back, or at the front with first); condition, when given, must hold when its turn comes.</summary>
	public static void AddPopupType(ActionFunc action, ActionFunc condition = null, bool first = false)
	{
		if (action == null)
		{
			return;
		}
		Entry entry = new Entry { action = action, condition = condition };
		if (first)
		{
			s_queue.AddFirst(entry);
		}
		else
		{
			s_queue.AddLast(entry);
		}
		if (!Instance.m_isShowPopup)
		{
			Instance.Next();
		}
	}

	/// <summary>The open popup closed: opens the next queued one that shows something.</summary>
	public void Next()
	{
		m_isShowPopup = false;
		while (s_queue.Count > 0)
		{
			Entry entry = s_queue.First.Value;
			s_queue.RemoveFirst();
			if (entry.condition != null && !entry.condition())
			{
				continue;
			}
			if (entry.action())
			{
				m_isShowPopup = true;
				return;
			}
		}
	}

	void OnDestroy()
	{
		s_queue.Clear();
	}
}
