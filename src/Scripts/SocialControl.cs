/*
 * Shows a social panel as either a login view or a friends ranking. On enable it registers as
 * DataManager's FB event receiver and calls OnInit. With a live session the flow is OnAuth,
 * LoadUserData, then OnUserDataLoaded, LoadUserScore, OnUserScoreLoaded, setRankState,
 * LoadFriendsInfo, and finally OnFriendsDataLoaded, which builds one ranking row per friend. The
 * user-data, friend-data, score and post failure callbacks all return to the login view. The
 * static instance points at whichever component ran Awake last.
 */
using UnityEngine;

public class SocialControl : MonoBehaviour
{
	public static SocialControl instance;
	
	private bool IsAuntifivated;
	/// <summary>
	/// Becomes true only in requestFBLogin, so a session that already existed when OnInit ran never
	/// shows the login reward popup.
	/// </summary>
	private bool hOperatedFBLogin;
	
	public GameObject loginRoot;
	public GameObject rankRoot;
	
	public GameObject rankItem;
	public GameObject uiRankGrid;
	
	public GameObject popupPannel;
	public GameObject popupRequestFriend;
	
	public GameObject rewardDesc;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start ()
	{

	}

	void  OnEnable()
	{
		DataManager.i.FBEventReceiver = gameObject;
		OnInit();
	}

	void  OnDestroy()
	{

	}

	void setLoginState()
	{
		loginRoot.SetActive(true);
		rankRoot.SetActive(false);
		// The reward description stays visible until the login reward has been received.
		if(!DataManager.i.RcvFBLoginCps)
		{
			rewardDesc.SetActive(true);
		}else{
			rewardDesc.SetActive(false);
		}
	}
	
	void setRankState()
	{
		loginRoot.SetActive(false);
		rankRoot.SetActive(true);
		// Old rows and cached friend data are cleared before friends are requested again, so
		// setRanking starts from an empty list.
		removeRankList ();
		
		SPFacebook.instance.removeFriendsData ();
		SPFacebook.instance.LoadFriendsInfo (5000);
	}
	
	public void OnInit()
	{
		if(SPFacebook.instance.IsLoggedIn)
		{
			OnAuth();
		}
		else
		{
			setLoginState();
		}
	}
	
	public void OnAuth()
	{
		IsAuntifivated = true;
		
		// The popup needs both a login started from this panel and an unclaimed reward.
		if(hOperatedFBLogin && !DataManager.i.RcvFBLoginCps)
		{
			MenuControl.i.showRewardPopup(null, PopupReward.RewardType.Reward_FBLogin_Soul, DataManager.i.FbLoginRwVale, "소울 보상", "bonussoul", (DataManager.i.FbLoginRwVale+" 소울"), "soulbuttin", "보상받기");
		}
		
		SPFacebook.instance.LoadUserData();
	}

	public void requestFBLogin()
	{
		hOperatedFBLogin = true;
		SPFacebook.instance.Login("email,publish_actions,user_friends");
	}
	
	public void requestToFriends()
	{
		SPFacebook.instance.AppRequest();
		
		// The popup closes right after sending, without waiting for a result.
		closePopupRequestFriend();
	}
	
	public void requestToFriend(string _id)
	{
		SPFacebook.instance.AppRequest("Friend DarkCorridor2 is running! Check it out.",new string[] { _id },string.Empty,null,null,string.Empty,"Play Friend DarkCorridor2 with me!");
	}
	
	public void showPopupRequestFriend()
	{
		popupPannel.SetActive(true);
		popupRequestFriend.SetActive(true);
	}
	
	public void closePopupRequestFriend()
	{
		popupPannel.SetActive(false);
		popupRequestFriend.SetActive(false);
	}

	public void appRequestResult(bool isSuccess)
	{

	}

	void showLeaderBoard()
	{
		GooglePlayManager.instance.showLeaderBoardById (DataManager.LEADERBOARD_ID);
	}

	void submitScoreById(int score)
	{
		GooglePlayManager.instance.submitScoreById(DataManager.LEADERBOARD_ID, score);
	}

	void setRanking()
	{
		removeRankList ();
		
		int i = 0;
		foreach(FacebookUserInfo userInfo in SPFacebook.instance.friendsRank)
		{
			GameObject rankItem1 = NGUITools.AddChild(uiRankGrid, rankItem);
			rankItem1.SendMessage("setName", userInfo.name);
			rankItem1.SendMessage("setRank", userInfo.rank);
			rankItem1.SendMessage("setScore", userInfo.score);
			rankItem1.SendMessage("setPicture", userInfo.GetProfileUrl(FacebookProfileImageSize.large));
			// Rows stack downward 160 units apart: the third friend (i = 2) sits at y = -320.
			rankItem1.transform.localPosition = new Vector3(0, -160*i, 0);
			rankItem1.GetComponent<RankItem>().EventReceiver = gameObject;
			
			i++;
		}
	}
	
	private void removeRankList()
	{
		if(uiRankGrid.transform.childCount > 0)
		{
			// Walking from the last index keeps the remaining indices valid while children are
			// detached. Unparenting takes effect at once, whereas Destroy is deferred, so the grid
			// is empty immediately.
			for(int index = uiRankGrid.transform.childCount - 1; index >= 0; index--)
			{
				Transform child = uiRankGrid.transform.GetChild(index);
				child.parent = null;
				Destroy(child.gameObject);
			}
		}
	}

	void showAchivmentsUI()
	{
		GooglePlayManager.instance.showAchivmentsUI ();
	}
	
	public void OnUserDataLoaded()
	{
		// The receiver is set before LoadUserScore so that OnUserScoreLoaded is delivered to this
		// object.
		SPFacebook.instance.setEventReceiver (gameObject);
		SPFacebook.instance.LoadUserScore ();
	}

	public void OnUserScoreLoaded (bool isSuccess)
	{
		if(isSuccess)
		{
			setRankState ();
		}else{
			setLoginState ();
		}
	}

	public void OnUserDataLoadFailed()
	{
		setLoginState();
	}
	
	public void OnFriendDataLoadFailed()
	{
		setLoginState ();
	}
	
	public void OnFriendsDataLoaded()
	{
		setRanking ();
	}

	public void OnPost ()
	{

	}

	public void OnPostFailed()
	{
		setLoginState ();
	}

	public void OnFocusChanged (CEvent e)
	{
		// e.data must hold a bool, or the cast throws. Losing focus freezes game time, and
		// regaining it resumes at normal speed.
		bool focus = (bool)e.data;
		
		if (!focus){
			Time.timeScale = 0;
		}else{
			Time.timeScale = 1;
		}
	}

	public void receivedSoul(int rewardValue)
	{
		MenuControl.i.receivedSoul (rewardValue);
	}

	public void receivedRewardFBReqFriend ()
	{

	}
}
