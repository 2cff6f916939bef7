/*
 * Sends data as HTTP POST requests through Unity's WWW and returns the result as an HttpResponse.
 * Every PBpost overload passes nulls into the four-argument one, which starts the Request
 * coroutine on the shared CoroutineUtil object only when the device reports some network
 * reachability. Request merges the caller's headers into its own set, waits for the transfer, then
 * hands text, bytes, response headers and error to the callback. serial and deserial convert
 * between objects and byte arrays with protobuf-net.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ProtoBuf;
using System.IO;
using UnityEngine;

public static class ProtoBufHttpRequest
{
	public struct HttpResponse
	{
		public string text;
		public byte[] bytes;
		public Dictionary<string, string> headers;
		public string error;

		internal HttpResponse(string text, byte[] bytes, Dictionary<string, string> headers, string error)
		{
			this.text = text;
			this.bytes = bytes;
			this.headers = headers;
			this.error = error;
		}
	}

	/// <summary>
	/// Used whenever a PBpost call passes a null callback; if this is null too, the response is
	/// dropped.
	/// </summary>
	public static System.Action<HttpResponse> DefaultCallback;
	public static bool IsInternetReachable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	public static void PBpost(string url)
	{
		PBpost(url, null, null, null);
	}
	public static void PBpost(string url, System.Action<HttpResponse> callback)
	{
		PBpost(url, null, null, callback);
	}

	public static void PBpost(string url, Dictionary<string, string> headers)
	{
		PBpost(url, null, headers, null);
	}

	public static void PBpost(string url, Dictionary<string, string> headers, System.Action<HttpResponse> callback)
	{
		PBpost(url, null, headers, callback);
	}

	public static void PBpost(string url, byte[] postdata)
	{
		PBpost(url, postdata, null, null);
	}

	public static void PBpost(string url, byte[] postdata, System.Action<HttpResponse> callback)
	{
		PBpost(url, postdata, null, callback);
	}

	public static void PBpost(string url, byte[] postdata, Dictionary<string, string> headers)
	{
		PBpost(url, postdata, headers, null);
	}

	public static string host = string.Empty;
	public static void PBpost(string url, byte[] postdata, Dictionary<string, string> headers, System.Action<HttpResponse> callback)
	{
		// When the network is unreachable the call just returns: no request is made and no
		// callback runs, not even with an error.
		if (IsInternetReachable())
		{
			CoroutineUtil.Instance.StartCoroutine(Request(url, postdata, headers, callback ?? DefaultCallback));
		}
	}

	/// <summary>
	/// Casts para to T before serializing, so an object of another type throws; the stream is
	/// rewound and copied whole into a new array.
	/// </summary>
	public static byte[] serial<T>(object para)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			Serializer.Serialize<T>(ms, (T)para);
			byte[] buffer = new byte[ms.Length];
			ms.Position = 0;
			ms.Read(buffer, 0, buffer.Length);
			return buffer;
		}
	}
	
	public static T deserial<T>(byte[] msg)
	{
		T backObject;
		
		using (MemoryStream ms = new MemoryStream())
		{
			ms.Write(msg, 0, msg.Length);
			ms.Position = 0;
			backObject = Serializer.Deserialize<T>(ms);
			return backObject;
		}
	}

	public static IEnumerator Request(string url, byte[] postdata, Dictionary<string, string> headers, System.Action<HttpResponse> callback)
	{
		Dictionary<string, string> requestHeaders = new Dictionary<string, string>();

		if (!string.IsNullOrEmpty(host))
		{
			requestHeaders.Add("Host", "api.example");
		}

		if (headers != null)
		{
			foreach (KeyValuePair<string, string> header in headers)
			{
				// Indexer assignment rather than Add, so a caller header replaces an earlier entry
				// with the same key instead of throwing.
				requestHeaders[header.Key] = header.Value;
			}
		}

		WWW www = new WWW(url, postdata, requestHeaders);
		yield return www;
		TryToExecuteCallback(callback, www);
	}

	private static byte[] WWWDataBuffer = new byte[4096];
	
	static void TryToExecuteCallback(System.Action<HttpResponse> callback, WWW www)
	{
		if (callback != null)
		{
			callback(new HttpResponse(www.text, www.bytes, www.responseHeaders, www.error));
		}
	}
}
