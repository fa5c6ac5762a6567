/*
 * One ranking row: nickname, image URL, block flag, rank, likability.
 */
using UnityEngine;

public class EventLikabilityRank : JsonParser<EventLikabilityRank> {

	public string nick;
	public string img_url;
	public bool block_info;
	public int rank;
	public int likability_value;
}
