using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// The costume catalogues of the costume shop. Master holds the catalogue list
/// (getcostumecataloguelist, RequestMasterData); CheckMasterData makes sure one catalogue's
/// costumes are loaded (getcostumecataloguedetail) and then raises DetailLoaded, to which the
/// shop screen hands CostumeCatalogueMain.OnSuccessDetailLoadData.
/// </summary>
public class CostumeShopManager
{
	/// <summary>The catalogue list.</summary>
	public class MasterTable
	{
		private List<CatalogueMasterData> datas_ = new List<CatalogueMasterData>();

		public List<CatalogueMasterData> GetMasterDatas()
		{
			return datas_;
		}

		/// <summary>The first catalogue on sale now, null when none is.</summary>
		public CatalogueMasterData GetNowData()
		{
			return datas_.Find(x => x.isValid());
		}

		public CatalogueMasterData GetDataFromSN(int sn)
		{
			return datas_.Find(x => x.sn == sn);
		}

		public void SetDatas(List<CatalogueMasterData> datas)
		{
			datas_ = null != datas ? datas : new List<CatalogueMasterData>();
		}
	}

	private class ListReply
	{
		public class Detail { public List<CatalogueMasterData> catalogue_list; }
		public Detail detail;
	}

	private class DetailReply
	{
		public class Detail { public List<CatalogueDetailData> costume_list; }
		public Detail detail;
	}

	private static CostumeShopManager instance_;
	public static CostumeShopManager instance
	{
		get
		{
			if (null == instance_)
				instance_ = new CostumeShopManager();
			return instance_;
		}
	}

	public static MasterTable Master
	{
		get { return instance.master_; }
	}

	public event EventHandler DetailLoaded;

	private MasterTable master_ = new MasterTable();

	public void RequestMasterData(Action onLoaded)
	{
		StringBuilder sb = new StringBuilder(64);
		sb.Append("getcostumecataloguelist?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), WWWEventDelivery.CreateObject(delegate (string text)
		{
			ListReply reply = JsonMapper.ToObject<ListReply>(text);
			master_.SetDatas(null != reply && null != reply.detail ? reply.detail.catalogue_list : null);
			if (null != onLoaded)
				onLoaded();
		}, OnFailed));
	}

	/// <summary>Loads the catalogue's costumes unless they are loaded, then raises DetailLoaded.</summary>
	public void CheckMasterData(int sn)
	{
		CatalogueMasterData data = master_.GetDataFromSN(sn);
		if (null == data)
			return;

		if (null != data.details)
		{
			RaiseDetailLoaded();
			return;
		}

		StringBuilder sb = new StringBuilder(64);
		sb.Append("getcostumecataloguedetail?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&sn=").Append(sn);
		WWWUtil.instance.Get(sb.ToString(), WWWEventDelivery.CreateObject(delegate (string text)
		{
			DetailReply reply = JsonMapper.ToObject<DetailReply>(text);
			data.details = null != reply && null != reply.detail && null != reply.detail.costume_list
				? reply.detail.costume_list : new List<CatalogueDetailData>();
			RaiseDetailLoaded();
		}, OnFailed));
	}

	private void RaiseDetailLoaded()
	{
		if (null != DetailLoaded)
			DetailLoaded(this, EventArgs.Empty);
	}

	private void OnFailed(string reason)
	{
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), reason));
	}
}
