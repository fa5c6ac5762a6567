using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the guild war field: one tile object (from the tile prefab, under the field root) for
/// each tile the server reports that the tile table knows, placed by its grid position, and finds
/// them again by grid position or tile number.
/// </summary>
public class GuildBattleFieldGenerator
{
	/// <summary>Distance between two grid positions on screen.</summary>
	const float CellWidth = 70f;
	const float CellHeight = 100f;

	readonly Dictionary<int, GuildBattleFieldTile> byIndex = new Dictionary<int, GuildBattleFieldTile>();
	readonly Dictionary<long, GuildBattleFieldTile> byPos = new Dictionary<long, GuildBattleFieldTile>();
	readonly List<List<GuildBattleFieldTile>> rows = new List<List<GuildBattleFieldTile>>();

	static long Key(int x, int y)
	{
		return ((long)y << 32) | (uint)x;
	}

	public void Create(GuildBattleFieldManager manager, ref List<GwFieldTile> tiles, GameObject fieldRoot, GameObject tilePrefab, UICustomDraggableCamera draggableCamera)
	{
		ClearAll();
		SortedDictionary<int, List<GuildBattleFieldTile>> byRow = new SortedDictionary<int, List<GuildBattleFieldTile>>();
		foreach (GwFieldTile meta in tiles)
		{
			GuildBattleFieldTileData data = GuildBattleFieldTileDataMgr.Instance.GetDataByIndex(meta.tile_index);
			if (data == null)
			{
				continue;
			}
			GameObject go = NGUITools.AddChild(fieldRoot, tilePrefab);
			go.name = "tile" + meta.tile_index;
			go.transform.localPosition = new Vector3(data.pos_x * CellWidth, -data.pos_y * CellHeight, 0f);
			GuildBattleFieldTile tile = CommonUtil.AttachTile(go, data.type);
			tile.CreateTileProb(data.type, data.skillbook);
			tile.Setup(data, meta, (GUILD_BF_TEAM)meta.owner_team_color == manager.MyTeam);

			byIndex[meta.tile_index] = tile;
			byPos[Key(data.pos_x, data.pos_y)] = tile;
			List<GuildBattleFieldTile> row;
			if (!byRow.TryGetValue(data.pos_y, out row))
			{
				row = new List<GuildBattleFieldTile>();
				byRow.Add(data.pos_y, row);
			}
			row.Add(tile);
		}
		rows.AddRange(byRow.Values);
	}

	public void ClearAll()
	{
		foreach (GuildBattleFieldTile tile in byIndex.Values)
		{
			if (tile != null)
			{
				Object.Destroy(tile.gameObject);
			}
		}
		byIndex.Clear();
		byPos.Clear();
		rows.Clear();
	}

	public GuildBattleFieldTile GetTile(int x, int y)
	{
		GuildBattleFieldTile tile;
		return byPos.TryGetValue(Key(x, y), out tile) ? tile : null;
	}

	public GuildBattleFieldTile GetTileByIndex(int index)
	{
		GuildBattleFieldTile tile;
		return byIndex.TryGetValue(index, out tile) ? tile : null;
	}

	public List<List<GuildBattleFieldTile>> GetTileList()
	{
		return rows;
	}

	public void UpdateTileStatusUI(GUILD_BF_UI_STATUS status)
	{
		foreach (GuildBattleFieldTile tile in byIndex.Values)
		{
			tile.UpdateStatusUI(status);
		}
	}

	/// <summary>Zoomed in, the tiles show at twice their size.</summary>
	public void ZoomInOut(bool isZoomed)
	{
		foreach (GuildBattleFieldTile tile in byIndex.Values)
		{
			tile.transform.localScale = isZoomed ? new Vector3(2f, 2f, 1f) : Vector3.one;
		}
	}
}
