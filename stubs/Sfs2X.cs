// Stand-in for the SmartFoxServer 2X client library (Sfs2X): only the members this project calls. It
// carries a login and each extension request as JSON over HTTP to the game-server stand-in
// (stubs/GameServer) and raises the reply as an event before Send returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public Dictionary<string, object> Params { get; }
		public BaseEvent(Dictionary<string, object> parameters) { Params = parameters; }
	}

	public class SFSEvent : BaseEvent
	{
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string EXTENSION_RESPONSE = "extensionResponse";
		public SFSEvent(Dictionary<string, object> parameters) : base(parameters) { }
	}
}

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		void PutUtfString(string key, string val);
		string GetUtfString(string key);
		bool GetBool(string key);
		string[] GetUtfStringArray(string key);
	}

	public class SFSObject : ISFSObject
	{
		internal readonly Dictionary<string, object> data = new Dictionary<string, object>();
		public static ISFSObject NewInstance() => new SFSObject();
		public void PutUtfString(string key, string val) => data[key] = val;
		public string GetUtfString(string key) => data.GetValueOrDefault(key) as string;
		public bool GetBool(string key) => data.GetValueOrDefault(key) is true;
		public string[] GetUtfStringArray(string key) => data.GetValueOrDefault(key) as string[];
	}
}

namespace Sfs2X.Entities.Variables
{
	public class UserVariable
	{
		private readonly object value;
		public UserVariable(object value) { this.value = value; }
		public double GetDoubleValue() => Convert.ToDouble(value);
		public string GetStringValue() => Convert.ToString(value);
	}
}

namespace Sfs2X.Entities
{
	public class User
	{
		public string Name { get; }
		private readonly Dictionary<string, UserVariable> variables;
		public User(string name, Dictionary<string, UserVariable> variables) { Name = name; this.variables = variables; }
		public UserVariable GetVariable(string varName) => variables.GetValueOrDefault(varName);
	}
}

namespace Sfs2X.Requests
{
	public interface IRequest { }

	public class LoginRequest : IRequest
	{
		public string UserName { get; }
		public LoginRequest(string userName) { UserName = userName; }
	}

	public class ExtensionRequest : IRequest
	{
		public string ExtCmd { get; }
		public ISFSObject Params { get; }
		public ExtensionRequest(string extCmd, ISFSObject parameters) { ExtCmd = extCmd; Params = parameters; }
	}
}

namespace Sfs2X
{
	public class SmartFox
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
		private string serverUrl;

		public User MySelf { get; private set; }

		public void Connect(string host, int port) { serverUrl = "http://" + host + ":" + port + "/"; }

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			listeners[eventType] = listeners.GetValueOrDefault(eventType) + listener;
		}

		/// <summary>The server answers a login with {variables} or {error}, an extension request with {cmd, params}.</summary>
		public void Send(IRequest request)
		{
			LoginRequest login = request as LoginRequest;
			ExtensionRequest ext = request as ExtensionRequest;
			string body = JsonSerializer.Serialize(new { user = login?.UserName ?? MySelf.Name, cmd = ext?.ExtCmd, @params = (ext?.Params as SFSObject)?.data });
			string reply = client.PostAsync(serverUrl + (login != null ? "login" : "extension"), new StringContent(body)).Result.Content.ReadAsStringAsync().Result;
			JsonElement root = JsonDocument.Parse(reply).RootElement;

			if (ext != null)
			{
				SFSObject pars = new SFSObject();
				foreach (JsonProperty p in root.GetProperty("params").EnumerateObject())
					pars.data[p.Name] = Value(p.Value);
				Dispatch(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", root.GetProperty("cmd").GetString() }, { "params", pars } });
			}
			else if (root.TryGetProperty("error", out JsonElement error))
			{
				Dispatch(SFSEvent.LOGIN_ERROR, new Dictionary<string, object> { { "errorMessage", error.GetString() } });
			}
			else
			{
				MySelf = new User(login.UserName, root.GetProperty("variables").EnumerateObject().ToDictionary(p => p.Name, p => new UserVariable(Value(p.Value))));
				Dispatch(SFSEvent.LOGIN, new Dictionary<string, object> { { "user", MySelf } });
			}
		}

		private void Dispatch(string eventType, Dictionary<string, object> parameters)
		{
			listeners.GetValueOrDefault(eventType)?.Invoke(new SFSEvent(parameters));
		}

		private static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array: return e.EnumerateArray().Select(x => x.GetString()).ToArray();
				default: return null;
			}
		}
	}
}
