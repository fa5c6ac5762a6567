/*
 * Holds event prices and bonuses for shop goods in a lazily created singleton dictionary keyed by
 * category * 10000 + goods_index. Parse walks a JSON array of objects token by token: it gathers
 * property values and writes one entry at each object's end. Init empties the table.
 */
using System.Collections.Generic;
using LitJson;

public class ShopEventItemData
{
	public int price = 0; // event price
	public int repurchase_price = 0; // repurchase price when event finished
	public List< System.Collections.Generic.KeyValuePair<SHOP_BONUS_TYPE, int> > bonusList = new List< System.Collections.Generic.KeyValuePair<SHOP_BONUS_TYPE, int> >();

	~ShopEventItemData()
	{
		bonusList.Clear();
	}
}

/// <summary>
/// markKey : category * 10000 + goods_index
/// </summary>
public class ShopDiscountTable
{
	private static ShopDiscountTable instance_ = null;
	public static ShopDiscountTable Instance {
		get {
			if (instance_ == null)
			{
				instance_ = new ShopDiscountTable();
			}
			return instance_;
		}
	}

	private Dictionary<int, ShopEventItemData> bonusTable_ = new Dictionary<int, ShopEventItemData> ();

	public void Init ()
	{
		bonusTable_.Clear();
	}

	public void Parse (JsonReader reader)
	{
		// goods_index and category are not reset per object, so an object without them reuses the
		// previous object's values.
		int goods_index 	= 0;
		int category 		= 0;
		int Price 			= -1;
		SHOP_BONUS_TYPE bonusType_a 	= SHOP_BONUS_TYPE.NONE;
		SHOP_BONUS_TYPE bonusType_b 	= SHOP_BONUS_TYPE.NONE;
		int bonusValue_a 	= 0;
		int bonusValue_b 	= 0;

		while ( reader.Read() )
		{
			if ( JsonUtil.IsArrayEndToken(reader) ) 
			{
				break;
			}
			else if ( JsonUtil.IsObjectStartToken(reader) )
			{
				// -1 marks the price as absent; the bonus types go back to NONE so that bonuses
				// from an earlier object are not carried over.
				Price = -1;
				bonusType_a 	= SHOP_BONUS_TYPE.NONE;
				bonusType_b 	= SHOP_BONUS_TYPE.NONE;
				bonusValue_a 	= 0;
				bonusValue_b 	= 0;
			}
			else if ( JsonUtil.IsObjectEndToken(reader) )
			{
				ShopEventItemData newBonus = null;
				// For example, category 3 and goods_index 25 give key 30025.
				int markKey = category*10000 + goods_index;
				// An existing entry is reused: its price fields are reset to 0 and new bonuses are
				// appended to its list.
				if (!bonusTable_.TryGetValue( markKey, out newBonus))
				{
					newBonus = new ShopEventItemData();
				}
				newBonus.price = 0;
				newBonus.repurchase_price = 0;

				// An absent price leaves the entry's price at 0; repurchase_price is never filled
				// from the JSON here.
				if(Price != -1)
				{
					newBonus.price = Price;
				}

				if(bonusType_a != SHOP_BONUS_TYPE.NONE)
				{
					newBonus.bonusList.Add(new System.Collections.Generic.KeyValuePair<SHOP_BONUS_TYPE, int>(bonusType_a, bonusValue_a));
				}

				if(bonusType_b != SHOP_BONUS_TYPE.NONE)
				{
					newBonus.bonusList.Add(new System.Collections.Generic.KeyValuePair<SHOP_BONUS_TYPE, int>(bonusType_b, bonusValue_b));
				}

				if (!bonusTable_.ContainsKey( markKey )) {
					bonusTable_.Add( markKey, newBonus );
				}
			
			}
			else if ( JsonUtil.IsPropertyToken(reader) )
			{
				if (JsonUtil.IsPropertyName(reader, "goods_index") )
					goods_index = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "category") )
					category = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "price") )
					Price = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "bonus_type_a") )
					bonusType_a = (SHOP_BONUS_TYPE)JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "bonus_value_a") )
					bonusValue_a = JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "bonus_type_b") )
					bonusType_b = (SHOP_BONUS_TYPE)JsonUtil.GetValueInt(reader);
				else if (JsonUtil.IsPropertyName(reader, "bonus_value_b") )
					bonusValue_b = JsonUtil.GetValueInt(reader);
			}
		}
	}
}
