/*
 * Builds the "pet/option/accept" request and decodes its reply. MakePacketData appends the pet
 * number, skill id, skill type and key to the base query string in that order. On success the JSON
 * becomes a ResPetOptionAccept passed to the success callback; on failure the failure callback
 * receives null.
 */
using System;
using System.Text;

public class NetPetOptionAccept : GenericPacket<NetPetOptionAccept>
{
	protected override string mPacketName
	{
		get
		{
			return "pet/option/accept";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);

		// These are unboxing casts, so p[0] must be a boxed Int64 and p[1], p[2] boxed ints, or
		// the cast throws.
		Int64 pet_no = (Int64)Monster.Utility.SafeGet(p, 0);
		int skill_id = (int)Monster.Utility.SafeGet(p, 1);
		int skill_type = (int)Monster.Utility.SafeGet(p, 2);
		string key = (string)Monster.Utility.SafeGet(p, 3);
		
		sb.Append("&pet_no=").Append(pet_no);
		sb.Append("&skill_id=").Append(skill_id);
		sb.Append("&skill_type=").Append(skill_type);
		sb.Append("&key=").Append(key);

		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);

		var res = LitJson.JsonMapper.ToObject<ResPetOptionAccept>(text);

		if (mSuccessCallbackFunc != null)
		{
			mSuccessCallbackFunc(res);
		}
	}
	protected override void ResponseFail(string text)
	{
		base.ResponseFail(text);

		if (mFailedCallbackFunc != null)
		{
			mFailedCallbackFunc(null);
		}
	}

	public class ResPetOptionAccept : Monster.NetworkResult.NetworkResult
	{
		public class Detail
		{
			public string key;
			public WWWPacket.PetInfo petInfo;
			public int ticketQty;
		}

		/// <summary>
		/// detail returns the key, the updated pet info and a ticket quantity.
		/// </summary>
		public ResPetOptionAccept.Detail detail;
	}
}
