using Scripts.Network;
using Sfs2X.Entities.Variables;

namespace Syrevia
{
	/// <summary>
	/// What the game server gave the logged-in user.
	/// </summary>
	public static class GameUserData
	{
		/// <summary>
		/// The reward web URL from the user's variables; empty when the server gives none.
		/// </summary>
		public static string GetWebDoiThuongUrl()
		{
			UserVariable url = ConnectionManager.IsInitialized ? ConnectionManager.Connection.MySelf.GetVariable("WebDoiThuongUrl") : null;
			return url == null ? string.Empty : url.GetStringValue();
		}
	}
}
