/*
 * One table row: the class key, the crystal price and the count of materials returned.
 */
using UnityEngine;

public class beyondDecomposeData
{
	private int _charType;
	private int _price;
	private int _returnvalue;

	public int charType { get { return _charType; } set { _charType = value; } }
	public int price { get { return _price; } set { _price = value; } }
	public int returnvalue { get { return _returnvalue; } set { _returnvalue = value; } }
}
