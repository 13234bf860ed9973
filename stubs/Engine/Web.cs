// Stands in for the Unity engine's WWW and WWWForm: a real HTTP request to the server that the
// GAME_SERVER setting names (the URL's own scheme and host are replaced); it is not the engine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW
	{
		static HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task<string> Request;
		string Text = "", Error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			var Server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(Server))
			{
				Error = "Cannot connect to destination host";
				return;
			}
			var Original = new Uri(url);
			var Target = new Uri(new Uri(Server), Original.PathAndQuery);
			Request = Fetch(Target, form);
		}

		static async Task<string> Fetch(Uri Target, WWWForm Form)
		{
			var Answer = Form == null ? await Client.GetAsync(Target) : await Client.PostAsync(Target, new FormUrlEncodedContent(Form.Fields));
			var Body = await Answer.Content.ReadAsStringAsync();
			if (!Answer.IsSuccessStatusCode) throw new HttpRequestException((int)Answer.StatusCode + " " + Answer.ReasonPhrase);
			return Body;
		}

		// Waits for the answer (at most the client's timeout), so each request ends within the
		// frame that first asks, whatever the pace of the loop
		public bool isDone
		{
			get
			{
				if (Request == null) return true;
				try
				{
					Text = Request.Result;
				}
				catch (AggregateException E)
				{
					Error = E.InnerException is TaskCanceledException ? "Request timeout" : E.InnerException.Message;
				}
				Request = null;
				return true;
			}
		}

		public string text { get { return isDone ? Text : ""; } }
		public string error { get { return isDone ? Error : null; } }
	}
}
