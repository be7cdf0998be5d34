// Stand-in for the Unity engine, written from what src/, the example and the tests call: web
// requests. They are real HTTP requests, sent through the proxy that http_proxy names, if any.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A GET, or a POST of the form's fields, sent off the main thread as soon as it is made.
	/// </summary>
	public class WWW
	{
		// -- Members
		private volatile bool m_IsDone;
		private string m_Error = string.Empty;
		private string m_Text = string.Empty;

		// -- Constructors
		public WWW(string a_URL) : this(a_URL, null) { }

		public WWW(string a_URL, WWWForm a_Form)
		{
			Task.Run(() => Send(a_URL, a_Form));
		}

		// -- Getters/Setters
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Empty on success; otherwise the status or the failure.
		/// </summary>
		public string error { get { return m_Error; } }
		public string text { get { return m_Text; } }

		// -- Main Functions
		private async Task Send(string a_URL, WWWForm a_Form)
		{
			try
			{
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				HttpClientHandler handler = new HttpClientHandler { UseProxy = string.IsNullOrEmpty(proxy) == false, Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
				using (HttpClient client = new HttpClient(handler))
				{
					HttpResponseMessage response = a_Form == null ? await client.GetAsync(a_URL) : await client.PostAsync(a_URL, new FormUrlEncodedContent(a_Form.m_Fields));
					m_Text = await response.Content.ReadAsStringAsync();
					if (response.IsSuccessStatusCode == false)
					{
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception exception)
			{
				m_Error = exception.Message;
			}
			m_IsDone = true;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string a_Name, string a_Value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(a_Name, a_Value));
		}
	}
}
