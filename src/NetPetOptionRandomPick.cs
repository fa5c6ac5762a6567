/*
 * Sends "pet/option/randomPick" with a pet number and a skill type, then maps the JSON reply to
 * ResPetOptionRandomPick for the success callback. On failure the failure callback receives null.
 * Its Detail has the same fields as the accept reply, including a key string.
 */
using System;
using System.Text;

public class NetPetOptionRandomPick : GenericPacket<NetPetOptionRandomPick>
{
	protected override string mPacketName
	{
		get
		{
			return "pet/option/randomPick";
		}
	}

	protected override StringBuilder MakePacketData(params object[] p)
	{
		StringBuilder sb = base.MakePacketData(p);

		// Unboxing casts: p[0] must be a boxed Int64 and p[1] a boxed int.
		Int64 pet_no = (Int64)Monster.Utility.SafeGet(p, 0);
		int skill_type = (int)Monster.Utility.SafeGet(p, 1);
		
		sb.Append("&pet_no=").Append(pet_no);
		sb.Append("&skill_type=").Append(skill_type);

		return sb;
	}

	protected override void ResponseSuccess(string text)
	{
		base.ResponseSuccess(text);

		var res = LitJson.JsonMapper.ToObject<ResPetOptionRandomPick>(text);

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

	public class ResPetOptionRandomPick : Monster.NetworkResult.NetworkResult
	{
		public class Detail
		{
			public string key;
			public WWWPacket.PetInfo petInfo;
			public int ticketQty;
		}

		public ResPetOptionRandomPick.Detail detail;
	}
}
