/*
 * Holds the chosen level's settings across scene loads and builds the level-select grid. Awake
 * gives 100 reward on the first run and makes this object the persistent singleton. Start shows
 * the total reward and calls FillList. FillList unlocks buttons up to the saved level, marks the
 * current one with a border and an animated label, and scrolls the list to it. The mission fields
 * are filled in by the level button callbacks before loading, and later scenes read them through
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

	public GameObject MissionTargetPanel;
	public GameObject LevelScrolBar;

    [SerializeField] private GameObject LevelBtnBorder;

    /// <summary>
    /// DollerValue, TotalEnemy and SkipLevelAmount are hidden in the Inspector because they are set
    /// at runtime by the level buttons.
    /// </summary>
    [HideInInspector] public int DollerValue;
	[HideInInspector]public int TotalEnemy;
	[HideInInspector]public int SkipLevelAmount;
	public float MinEnemyRunSpeed;
	public float MaxEnemyRunSpeed;
	public float Missiontime;

	public GameObject[] LevelButtons;

	public Text TotalRewardText;

	bool firstTime;

	public Sprite UnlockSprite;

	public ScrollRect  scrollRect;
	public RectTransform contentPanel;

	[HideInInspector]public float currentHorizontalPosition;

    //Method to set Instance
	void Awake()
	{

		if (PlayerPrefs.GetInt ("FirstTime") == 0) 
		{
			TheGameController.instance.SetTotalReward (100);
			PlayerPrefs.SetInt ("FirstTime", 1);
		}

		// A copy kept from an earlier visit holds the old scene's objects, so the new one replaces it.
		if (instance != null)
		{
			Destroy (instance.gameObject);
		}
		instance = this;
		// Surviving scene loads lets gameplay scenes read the mission values set on the level
		// screen.
		DontDestroyOnLoad (instance);
	}

	void Start()
	{
		Time.timeScale = 1;

		TotalRewardText.text = TheGameController.instance.GetTotalReward ().ToString ();

		FillList ();
	}

    //Method to go Back
	public void Back()
	{
		AdjustVolumeLevelMap.instance.ClickSource.Play();
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MainMenu");
	}

    //Method to go Back to Level Scene
	public void BackToLevelPanel()
	{
		AdjustVolumeLevelMap.instance.ClickSource.Play();
		MissionTargetPanel.SetActive (false);
		LevelScrolBar.SetActive (true);
	}

    //Method to scroll To Last UnlockedLevel
	public void ScrollToLasTUnlockedLevel(RectTransform obj)
	{
		// Forcing a canvas update first means the positions read below reflect the current layout.
		Canvas.ForceUpdateCanvases ();
		Vector2 tempPos = contentPanel.anchoredPosition;

		// This is the vertical gap between the content's origin and the target button, measured in
		// the scroll rect's local space. Assigning it to the content's y brings the button to the
		// content origin, and the extra 100 offsets it from there.
		tempPos.y = (scrollRect.transform.InverseTransformPoint(contentPanel.position) - 
			scrollRect.transform.InverseTransformPoint(obj.position)).y;

		contentPanel.anchoredPosition = tempPos - new Vector2(0f,100);
		// The horizontal scroll position is stored after the move so other code can read it.
		currentHorizontalPosition = scrollRect.horizontalNormalizedPosition;
	}

    //Method to Fill List
	public void FillList()
	{

		// A saved level of 0 means nothing is completed yet, so button 0 gets the border. For any
		// other value except 100, button n-1 gets it; at 100 no border is added.
		if (TheGameController.instance.GetLevelnumber () == 0) 
		{
			GameObject obj = Instantiate (LevelBtnBorder, LevelButtons [0].transform.position, LevelButtons [0].transform.rotation);
			obj.transform.parent = LevelButtons [0].transform;
			obj.transform.localScale = Vector3.one;

			ScrollToLasTUnlockedLevel(LevelButtons[0].GetComponent<RectTransform>());

		}
		else if(TheGameController.instance.GetLevelnumber () != 100)
		{
			GameObject obj = Instantiate (LevelBtnBorder, LevelButtons [TheGameController.instance.GetLevelnumber()-1].transform.position, LevelButtons [TheGameController.instance.GetLevelnumber()-1].transform.rotation);
			obj.transform.parent = LevelButtons [TheGameController.instance.GetLevelnumber()-1].transform;
			obj.transform.localScale = Vector3.one;

			ScrollToLasTUnlockedLevel(LevelButtons[TheGameController.instance.GetLevelnumber()-1].GetComponent<RectTransform>());

		}



		// Button 0 is enabled for every saved level, including 0.
		LevelButtons [0].GetComponent<Button> ().interactable = true;

		// For saved level 3, buttons 1 and 2 get the unlocked sprite and the second child shown in
		// place of the first; the loop does nothing for 0 or 1.
		for (int i = 1; i <= TheGameController.instance.GetLevelnumber () - 1; i++) 
		{
			LevelButtons [i].GetComponent<Button> ().interactable = true;

			LevelButtons [i].GetComponent<Image> ().sprite = UnlockSprite;

			LevelButtons[i].transform.GetChild (0).gameObject.SetActive (true);
			LevelButtons[i].transform.GetChild (1).gameObject.SetActive (false);

		}


		if (TheGameController.instance.GetLevelnumber () > 0) 
		{
			// Saved levels above 0 animate the label on button n-1; level 0 animates button 0.
			LevelButtons [TheGameController.instance.GetLevelnumber () - 1].GetComponentInChildren<Text> ().GetComponent<Animator> ().enabled = true;
		} else {
			LevelButtons [TheGameController.instance.GetLevelnumber ()].GetComponentInChildren<Text> ().GetComponent<Animator> ().enabled = true;
		}
	}

    //Method to load Level
	public void LoadLevel()
	{
		AdjustVolumeLevelMap.instance.ClickSource.Play();
		InterstitialdForLvlClick.instance.ShowInterstitial (0);
	}


}
