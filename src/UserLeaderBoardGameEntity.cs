/*
 * Holds the inspector-assigned UI references for one per-game leaderboard row. It has no behavior
 * of its own.
 */
using Syrevia.Utility;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class UserLeaderBoardGameEntity : MonoBehaviour
{
	public Button button;
	public Text txtSTT;
	public Text txtUserName;
	public Text txtTotalGame;
	public Text txtWinGame;
	public Image avatar;
}
