/*
 * Handles the Escape key as a back or exit action. It first closes the last open help popup or
 * canvas popup. Otherwise it toggles a five-star rating panel if no rating is stored, or shows an
 * interstitial ad and quits if one is. The rating flag lives in PlayerPrefs under
 * "GameAssessment", where 1 means rated. A four- or five-star click stores the rating, quits, and
 * opens the store page during quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FiveStar : MonoBehaviour
{
	public Transform trans_BgNode;
	public List<Transform> trans_EmptyStarList;
	public List<Transform> trans_SolidStarList;
	public Transform trans_Tip;
	public Transform trans_MaskNode;
	public Transform trans_LoadSprite;
	public UILabel uiLabel_Title;
	public UILabel uiLabel_Exit;

	private bool bRotate;
	private float fRotateSpeed=100;
	private bool bShown;
	private bool bShowUrl;

	private bool bAssessment;
	/// <summary>
	/// Both accessors create the key as 0 when absent, so a fresh install reads 0, meaning not yet
	/// rated.
	/// </summary>
	public int M_GameAssessment
	{
		set
		{			
			if(!PlayerPrefs.HasKey("GameAssessment"))
			{
				PlayerPrefs.SetInt("GameAssessment",0);
				PlayerPrefs.Save();
			}
			PlayerPrefs.SetInt("GameAssessment",value);
			PlayerPrefs.Save();
		}
		get
		{
			
			if(!PlayerPrefs.HasKey("GameAssessment"))
			{
				PlayerPrefs.SetInt("GameAssessment",0);
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetInt("GameAssessment");
		}
	}

	void Start()
	{
		// Starts hidden, with rotation off and any pending rating cleared.
		Show(false);
		if(Application.systemLanguage == SystemLanguage.Chinese)
		{
			uiLabel_Title.text="支持我们";
			uiLabel_Exit.text="退出";
		}
		else
		{
			uiLabel_Title.text="Support us";
			uiLabel_Exit.text="Exit";
		}
	}

	void Update()
	{
		if(bRotate)
		{
			// Turns 100 degrees per second around the z axis, only while the panel is shown.
			trans_LoadSprite.Rotate(Vector3.back*fRotateSpeed*Time.deltaTime);
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject gameObject_Help=GameObject.Find("Help"); 

			if(gameObject_Help!=null)
			{
				int childMaxNumber=gameObject_Help.transform.childCount;
				// Scans children from last to first, so the most recently added popup closes
				// first. Only one popup closes per key press.
				for(int i= childMaxNumber-1;i >=0;i--)
				{
					HelpPopup helpPopup_=gameObject_Help.transform.GetChild(i).GetComponent<HelpPopup>();
					if(helpPopup_!=null)
					{
						Help.instance.SelfDisactive();
						return;
					}
				}					
			}

			GameObject gameObject_Canvas=GameObject.Find("Canvas"); 
			if(gameObject_Canvas!=null)
			{
				int childMaxNumber=gameObject_Canvas.transform.childCount;
				for(int i= childMaxNumber-1;i >=0;i--)
				{
					Popup popup_=gameObject_Canvas.transform.GetChild(i).GetComponent<Popup>();
					if(popup_!=null)
					{
						popup_.Close();
						return;
					}
				}
			}


			// With no rating, the first press opens the panel. A second press hides it and shows
			// an ad without quitting.
			if(M_GameAssessment==0)
			{
				if(!bShown)
				{
					Show(true);
					bShown=true;
				}
				else
				{
					Show(false);
					bShown=false;
					AdmobManager.Instance.ShowInterstitialAds();
				}
			}
			else
			{
				ShowInterstitial();
			}					
		}
	}

	public void Show(bool bShow)
	{
		if(bShow)
		{
			foreach(Transform x in trans_SolidStarList)
			{
				x.gameObject.SetActive(false);
			}
			trans_Tip.gameObject.SetActive(false);
			trans_BgNode.gameObject.SetActive(true);
			bRotate=true;
		}
		else
		{
			trans_BgNode.gameObject.SetActive(false);
			bRotate=false;
			bAssessment=false;
		}
	}

	void SetActiveForward(int number)
	{
		// Clamps to the list size, so 7 with five stars lights all five. Stars past number keep
		// their state, which is why Show(true) turns every star off first.
		int max=number<=trans_SolidStarList.Count?number:trans_SolidStarList.Count;
		for(int i=0;i<max;i++)
		{
			trans_SolidStarList[i].gameObject.SetActive(true);
		}
	}

	void SetActiveBack(int number)
	{
		// A number above the star count skips the loop. For example, SetActiveBack(1) with five
		// stars hides indices 1 to 4 and keeps only the first star lit.
		for(int i=number;i<trans_SolidStarList.Count;i++)
		{
			trans_SolidStarList[i].gameObject.SetActive(false);
		}
	}

	public void OnStar1Click()
	{
		SetActiveForward(1);
		bAssessment=true;
	}
	public void OnStar2Click()
	{
		SetActiveForward(2);
		bAssessment=true;
	}
	public void OnStar3Click()
	{
		SetActiveForward(3);
		bAssessment=true;
	}
	public void OnStar4Click()
	{
		SetActiveForward(4);
		bAssessment=true;
		M_GameAssessment=1;
		bShowUrl=true;
		// Quits after 0.12 seconds. Because bShowUrl is now set, OnApplicationQuit opens the store
		// page.
		StartCoroutine(ApplicationQuit(0.12f));
	}
	public void OnStar5Click()
	{
		SetActiveForward(5);
		bAssessment=true;
		M_GameAssessment=1;
		bShowUrl=true;
		StartCoroutine(ApplicationQuit(0.12f));
	}
	IEnumerator ApplicationQuit(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		Application.Quit();
	}

	public void OnStar6Click()
	{
		SetActiveBack(1);
	}
	public void OnStar7Click()
	{
		SetActiveBack(2);
	}
	public void OnStar8Click()
	{
		SetActiveBack(3);
	}
		
	public void OnLeaveClick()
	{		
		// Stores the rating only if a star was clicked since the panel opened, because Show(false)
		// clears bAssessment.
		if(bAssessment)
			M_GameAssessment=1;
		ShowInterstitial();
	}
	public void ShowInterstitial()
	{
		AdmobManager.Instance.ShowInterstitialAds();
		// For 1.5 seconds the mask covers the hidden panel, then the app quits.
		StartCoroutine(WaitAndQuit(1.5f));
	}
		
	IEnumerator WaitAndQuit(float waitTime)
	{		
		trans_BgNode.gameObject.SetActive(false);
		trans_MaskNode.gameObject.SetActive(true);
		yield return new WaitForSeconds(waitTime);
		Application.Quit();
	}

	void OnApplicationQuit()
	{
		// Set only by the four- and five-star handlers.
		if(bShowUrl)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
		}
	}

	public void OnButtonClick_Back()
	{
		Show(false);
		// Clearing bShown makes the next Escape open the panel again rather than show an ad.
		bShown=false;
	}
}
