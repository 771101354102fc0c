namespace Syrevia.Utility
{
	/// <summary>
	/// Zone names of the games on the game server.
	/// </summary>
	public class Config
	{
		public static string SFS_ZONE_BA_CAY = "BaCay";
		public static string SFS_ZONE_CHAN = "Chan";
		public static string SFS_ZONE_CO_TUONG = "CoTuong";
		public static string SFS_ZONE_CO_UP = "CoUp";
		public static string SFS_ZONE_LIENG = "Lieng";
		public static string SFS_ZONE_MAU_BINH = "MauBinh";
		public static string SFS_ZONE_SAM_LOC = "SamLoc";
		public static string SFS_ZONE_TA_LA = "TaLa";
		public static string SFS_ZONE_TLMN = "TLMN";
		public static string SFS_ZONE_XI_TO = "XiTo";
		public static string SFS_ZONE_XOC_DIA = "XocDia";
	}
}
