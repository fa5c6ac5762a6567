/*
 * Filter sets for a region effect; the lists start empty and stageTheme at -1.
 */
using System.Collections.Generic;

public class RegionEffectData
{
	public int stageTheme = -1;
	public List<int> characterClass = new List<int>();
	public List<int> characterGroup = new List<int>();
	public List<int> attacktype = new List<int>();
	public List<int> buffid = new List<int>();
}
