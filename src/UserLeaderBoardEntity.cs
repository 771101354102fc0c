/*
 * Holds the inspector-assigned UI references for one leaderboard row, with a medal, name, VIP
 * label, two amount holders, five star images and an avatar. It has no behavior of its own.
 */
using Syrevia.Utility;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class UserLeaderBoardEntity : MonoBehaviour
{
	public Button button;
	public Image imgHuyChuong;
	public Text txtUserName;
	public Text txtVipName;
	public Text txtAmt_K;
	public Text txtAmt_S;
	public GameObject cashHolder;
	public GameObject cashHolder_K;
	public GameObject cashHolder_S;
	public GameObject starHolder;
	public Image imgStar1;
	public Image imgStar2;
	public Image imgStar3;
	public Image imgStar4;
	public Image imgStar5;
	public Image avatar;
}
