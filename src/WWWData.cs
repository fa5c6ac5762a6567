using UnityEngine;
using System;

/// <summary>
/// WWW element
/// </summary>
public class WWWData : ICloneable
{
	/// <summary>
	/// One request: target url, optional form, and success/fail method names called on a weakly
	/// held receiver.
	/// </summary>
	public WWW www = null;
	public WWWForm form = null;
	public string url = null;
	public WeakReference receiver = null;
	public string successMethod = string.Empty;
	public string failMethod = string.Empty;
	public int retryCount = 0;
	public int failedReason = 0;

	/// <summary>
	/// Values of failedReason. Any nonzero reason reads as failed; the bundle download tells a full disk
	/// apart from other failures to offer only quitting.
	/// </summary>
	public static class FailedReason
	{
		public const int None = 0;
		public const int Failed = 1;
		public const int DiskFull = 2;
	}
	public bool isGamePacket = false;
	public bool isEncoded = false;
	public bool retry = true;
	public bool retryPopup = false;
	public bool errorPopup = false;
	public string text = string.Empty;
	public Type parseJsonClass = null;	// 지정되어 있으면 네트웍이 종료된 후 해당  클래스에 파싱을 진행한다.
	public IJsonPacket jsonPacket = null;
	public string parameters = string.Empty;


	public WWWData()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="WWWData"/> class.
	/// </summary>
	/// <param name='param'>
	/// Parameter.
	/// </param>
	public WWWData(string param)
	{
		www = null;

		string url = string.Empty;
		if ( param.StartsWith("http://") == true )
		{
			url = param;
			isGamePacket = false;

			// On direct addresses only nickname requests are marked encoded.
			isEncoded = RequiredUTF8DecodePakcket(param);

			Debug.Log(url);
		}
		else
		{
			// url
			url = ServerInfo.url;

			// form
			if (ServerInfo.encode)
			{
				// url 과 param 을 구분하고
				int questionPlace = param.IndexOf('?');
				// Without a query string the request goes out plain and isEncoded stays false,
				// even when encoding is on.
				if (questionPlace < 0)
				{
					// query string 이 없음
					url += param;
					Debug.Log(url);
				}
				else
				{
					// 리소스 정보 요청 중 리소스이름에 '?'가 있는경우가 있어 수정
					// query string 에 이상한 문자열을 추가해서 디바이스의 time 을 url decoded data 에 추가함.
					param += string.Format("&ckey={0}", Time.realtimeSinceStartup);

					Debug.Log(url + param);

					url			+= param.Substring(0, questionPlace);
					isEncoded	= true;
					parameters	= param.Substring(questionPlace + 1);

					// 중요!! => PacketEncode!!
					string encodedPacket = CryptUtil.PacketEncode(parameters);
					form = new WWWForm();
					// The whole query travels encoded in the single field "epp", and the url keeps
					// only the path.
					form.AddField("epp", encodedPacket);
				}
			}
			else
			{
				url += param;
				Debug.Log(url);
			}

			isGamePacket = true;
		}

		this.url = url;
	}

	/// <summary>
	/// decode UTF8 여부 판단.
	/// </summary>
	/// <param name="param"></param>
	/// <returns></returns>
	private static bool RequiredUTF8DecodePakcket(string param)
	{
		if (param.Contains("getusernickname?")) // userNickname 처리.
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="WWWData"/> is compressed.
	/// </summary>
	/// <value>
	/// <c>true</c> if compressed; otherwise, <c>false</c>.
	/// </value>
	private bool isCompressed
	{
		get
		{
			// A missing header, or the value "0", means plain text.
			if (null == www || www.responseHeaders.IsNullOrEmpty() || !www.responseHeaders.ContainsKey("COMPRESS"))
			{
				return false;
			}
			
			return (www.responseHeaders["COMPRESS"] != "0");
		}
	} // property isCompressed


	/// <summary>
	/// Gets the response data text.
	/// </summary>
	/// <value>
	/// The response data text.
	/// </value>
	public string responseDataText
	{
		get
		{
			if (null == www || www.text.IsNullOrEmpty())
			{
				return string.Empty;
			}
			
			if (isEncoded)
			{
				//	utf8 일 경우 우리가 파싱을 함.	Util/Packet/CryptUtil.cs
				//	스쿼시 일 경우 스쿼시 라이브러리가 파싱 함. 	PacketDecode => pakcketDecode 
				//	=> byteToStr(decipher.update(strToByte(packetBinary))) => decode
				if (isCompressed)
				{
					var compTextRaw = CryptUtil.PacketDecodeBytes(www.text);
					if (compTextRaw == null)
					{
						Debug.LogError("Decoded Data is Null");
						return string.Empty;
					}

					var uncompTextRaw = WWWUtil.Decompress(compTextRaw, compTextRaw.Length);
					if ( uncompTextRaw == null )
					{
						return string.Empty;
					}

					// Uses Encoding.Default, not the UTF-8 decoding of the uncompressed path.
					return System.Text.Encoding.Default.GetString(uncompTextRaw);
				}

				return CryptUtil.PacketDecode(www.text);
			}

			return www.text;
		}
	}


	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="WWWData"/> is failed.
	/// </summary>
	/// <value>
	/// <c>true</c> if failed; otherwise, <c>false</c>.
	/// </value>
	public bool failed
	{
		get
		{
			return (failedReason != 0);
		}

		set
		{
			// Setting true stores reason 1 and false clears any reason. Any other nonzero reason
			// also reads as failed.
			failedReason = (value == true ? 1 : 0);
		}
	}

	/// <summary>
	/// clone!!!!
	/// </summary>
	/// <returns></returns>
	public object Clone()
	{
		// www, failedReason and parameters are not copied, so a clone starts with no request and
		// not failed. form, receiver and jsonPacket are shared with the original.
		return new WWWData
	   	{
			form = this.form,
	    	url = this.url,
	    	receiver = this.receiver,
	    	successMethod = this.successMethod,
	    	failMethod = this.failMethod,
	    	isGamePacket = this.isGamePacket,
	    	isEncoded = this.isEncoded,
	    	retryCount = this.retryCount,
	    	retry = this.retry,
	    	parseJsonClass = this.parseJsonClass,
	    	jsonPacket = this.jsonPacket,
	    	text = this.text,
	    	retryPopup = this.retryPopup,
	    	errorPopup = this.errorPopup
		};
	}
} // class WWWData
