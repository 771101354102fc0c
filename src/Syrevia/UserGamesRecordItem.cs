/*
 * Holds the UI fields for one row of a player's per-game record and sets the row's icon from the
 * zone that game uses. Only the icon is set here, by comparing the zone name against the Config
 * zone constants in turn; the text fields are exposed for other code to fill.
 */
using Syrevia.Utility;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;

namespace Syrevia
{
	public class UserGamesRecordItem : MonoBehaviour
	{
		public Image GameIcon;
		public Text GameName;
		public Text TotalPlays;
		public Text TotalWins;
		public Text WinRate;
		public Text Level;
		public Text LevelLabel;

		/// <summary>
		/// Each branch loads a sprite from Resources by a fixed path. A zone name that matches no
		/// constant, or null, leaves the current sprite unchanged.
		/// </summary>
		public void SetIcon(string ZoneName)
		{
			if(ZoneName == Config.SFS_ZONE_BA_CAY)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_bacay");
			}
			else if(ZoneName == Config.SFS_ZONE_CHAN)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_chan");
			}
			else if(ZoneName == Config.SFS_ZONE_CO_TUONG)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_cotuong");
			}
			else if(ZoneName == Config.SFS_ZONE_CO_UP)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_coup");
			}
			else if(ZoneName == Config.SFS_ZONE_LIENG)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_lieng");
			}
			else if(ZoneName == Config.SFS_ZONE_MAU_BINH)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_maubinh");
			}
			else if(ZoneName == Config.SFS_ZONE_SAM_LOC)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_sam");
			}
			else if(ZoneName == Config.SFS_ZONE_TA_LA)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_tala");
			}
			else if(ZoneName == Config.SFS_ZONE_TLMN)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_tienlen");
			}
			else if(ZoneName == Config.SFS_ZONE_XI_TO)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_xito");
			}
			else if(ZoneName == Config.SFS_ZONE_XOC_DIA)
			{
				GameIcon.sprite = Resources.Load<Sprite>("Sprites/IconKing7Games/icon_xocdia");
			}
		}
	}
}
