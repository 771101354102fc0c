using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

namespace Scripts.Network
{
	/// <summary>
	/// The one game-server connection of the client. It is initialized once the user has logged in.
	/// </summary>
	public static class ConnectionManager
	{
		public static SmartFox Connection { get; private set; }
		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// Connects to the game server and logs the user in; returns whether the login succeeded.
		/// </summary>
		public static bool Connect(string host, int port, string userName)
		{
			IsInitialized = false;
			Connection = new SmartFox();
			Connection.AddEventListener(SFSEvent.LOGIN, evt => IsInitialized = true);
			Connection.AddEventListener(SFSEvent.LOGIN_ERROR, evt => Debug.Log("Login failed: " + evt.Params["errorMessage"]));
			Connection.Connect(host, port);
			Connection.Send(new LoginRequest(userName));
			return IsInitialized;
		}

		public static void SendRequest(string cmd, ISFSObject pars)
		{
			Connection.Send(new ExtensionRequest(cmd, pars));
		}
	}
}
