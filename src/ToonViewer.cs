/*
 * Shows a rolling slideshow: while the object is active, one texture at a time is shown for
 * m_delay seconds (at least 0.1), cycling back to the first after the last.
 */
using Monster;
using UnityEngine;

[AddComponentMenu("Script/UI/title/ToonViewer")]
public class ToonViewer : MonoBehaviour
{
	public UITexture[] m_textures;

	public float m_delay = 5f;

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	public bool IsShow()
	{
		return NGUITools.GetActive(base.gameObject);
	}

	private void OnEnable()
	{
		// Re-enabling restarts the routine, beginning again from the first texture.
		base.StartCoroutine("IRollingToonRoutine");
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
	}

	private System.Collections.IEnumerator IRollingToonRoutine()
	{
		if (m_textures != null && 0 < m_textures.Length)
		{
			// Every texture is hidden first so that only the current one is ever visible.
			for (int i = 0; i < m_textures.Length; i++)
				m_textures[i].gameObject.SetActive(false);

			WaitForSeconds delay = new WaitForSeconds(Mathf.Max(0.1F, m_delay));
			int showIdx = 0;

			while (true)
			{
				m_textures[showIdx].gameObject.SetActive(true);
				yield return delay;
				m_textures[showIdx].gameObject.SetActive(false);
				// With three textures the index goes 0, 1, 2, 0.
				showIdx = (m_textures.Length - 1 == showIdx ? 0 : showIdx + 1);
			}
		}

		yield return null;
	}
}
