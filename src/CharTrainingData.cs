/*
 * One training effect row: start enchant level, raised type, id and raise amount.
 */
using LitJson;


public class CharTrainingData : JsonParser<CharTrainingData>
{
	public int						 enchant_lv;		// 付与開始鍛錬値			
	public TRAINING_TYPE			 training_type;		// どの属性を上げるか
	public int						 id;				
	public int						 value;				// 上げ幅
}
