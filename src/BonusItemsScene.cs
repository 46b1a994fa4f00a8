/*
 * Runs a bonus gallery scene with four pages selected by diffLevel 0 to 3, where 3 is a special
 * page showing only the super bonus. Each page shows the unlocked bonus objects and hides the
 * placeholder objects they replace. Arrows change page, clicking a placeholder offers details or a
 * purchase, and clicking a bonus item shows its info. Unlocks are GameState super vars named
 * "bonus_<difficulty>_<n>", "_A", "_B" and "bonus_super". Update builds the first page, staggers
 * the start of placeholder animations and holds back input for a moment after a message closes.
 * OnGUI raycasts the cached click to find the object hit.
 */
using UnityEngine;
using System;
using System.Collections;

public class BonusItemsScene : MonoBehaviour
{
	public TextMesh theText;
	public GameObject[] mainAwards;
	public GameObject[] mainBonuses;

	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject backArrow;

	bool initDone;
	bool firstUpdate;
	int diffLevel;

	/// <summary>
	/// Shared popup used for every item message; initialised in Start with the scene's
	/// ResHolderBonus resources.
	/// </summary>
	public MessageSystem Messages; //Bonus message
	bool showingMsg;
	protected float delayCount = -1f;
	private bool _cachedMouseButtonDown;
	private Vector3 _cachedMousePosition;

	void Start () 
	{
		AndroidStringsReader.LoadLocalization("system");
		initDone = false;
		firstUpdate = true;
		diffLevel = 0;
		showingMsg = false;
		delayCount = -1f;
		Font mainFont = Resources.Load<Font>("berylium bd");
		Messages.initMessageSystem (mainFont, GameObject.Find("ResHolderBonus").GetComponent<ResHolder>());
	}

	void Update () 
	{
		if(firstUpdate)
		{
			// Runs on the first frame, after Start has initialised the message system that later
			// clicks rely on.
			refreshArrows();
			instantiateBonusItems();
			firstUpdate = false;
		}

		if(!initDone)
		{
			// Each frame, every active award whose animator is still off gets a 20% chance to
			// switch on, so animations start at staggered times. initDone becomes true once every
			// award is inactive or animating.
			int awardCount = 0;
			for(int i = 0; i < mainAwards.Length; i++)
			{
				if(mainAwards[i].activeInHierarchy && !mainAwards[i].GetComponentInChildren<Animator>().enabled && UnityEngine.Random.value <0.2f)
					mainAwards[i].GetComponentInChildren<Animator>().enabled = true;

				if(!mainAwards[i].activeInHierarchy || mainAwards[i].GetComponentInChildren<Animator>().enabled)
					awardCount++;
			}
			if(awardCount == mainAwards.Length)
				initDone = true;
		}

		// Clicks are ignored while the post-message delay (0.3 s) runs down, so the click that
		// closed a popup does not also hit the object behind it.
		if(delayCount > 0)
		{
			delayCount -= Time.deltaTime;
			this._cachedMouseButtonDown = false;
		}
		else
		{							
			this._cachedMouseButtonDown = Input.GetMouseButtonDown(0);
			this._cachedMousePosition = Input.mousePosition;
		}
	}

	void OnGUI()
	{
		// No raycasts while a popup is showing; the popup's callbacks clear showingMsg.
		if(!showingMsg && _cachedMouseButtonDown)
		{
			RaycastHit hit;
			Ray perfectRay = Camera.main.ScreenPointToRay(_cachedMousePosition);
			if (Physics.Raycast(perfectRay, out hit, 100f))
			{
				if(hit.collider != null)
				{
					// Objects are matched by name; a back-arrow hit loads the main menu while the
					// rest of this handler still runs.
					if(hit.transform.name == backArrow.name)
					{
						Application.LoadLevel(MainConsts.SCENE_MAIN_MENU_S);
					}

					// diffLevel is not clamped here; refreshArrows hides the left arrow at 0 and
					// the right arrow at 3, which keeps it in range.
					if(hit.transform.name == rightArrow.name)
					{
						diffLevel++;
					}
					else if(hit.transform.name == leftArrow.name)
					{
						diffLevel--;
					}
					else if(hit.transform.name == "QuestionMark")
					{
						performHit(hit.transform.gameObject, true);
					}
					else if(hit.transform.tag == "bonus_item")
					{
						performHit(hit.transform.gameObject, false);
					}

					// A page change restores all placeholders, reapplies the new page's unlocks
					// and restarts the animation staggering.
					if(hit.transform.name == rightArrow.name || hit.transform.name == leftArrow.name)
					{
						refreshArrows();
						resetQuestionMarks();
						instantiateBonusItems();
						initDone = false;
					}
				}
			}
		}
		// Cleared so one click is handled at most once even though OnGUI runs several times per
		// frame.
		this._cachedMouseButtonDown = false;
	}

	void resetQuestionMarks()
	{
		for(int i = 0; i < mainAwards.Length; i++)
		{
			mainAwards[i].SetActive(true);
			// The first child carries the renderer and collider that make a placeholder visible
			// and clickable.
			mainAwards[i].transform.GetChild(0).renderer.enabled = true;
			mainAwards[i].transform.GetChild(0).collider.enabled = true;
		}
	}

	void instantiateBonusItems()
	{
		// Everything is activated first because GameObject.Find only locates active objects;
		// unlocked ones are gathered below and the rest hidden again.
		foreach(GameObject a in mainBonuses)
		{
			a.SetActive(true);
		}

		GameState gs = GameState.getInstance();
		if(!gs.isLoaded)
			gs.loadSuperVars();

		System.Collections.ArrayList theBonus = new System.Collections.ArrayList();

		// The special page shows only the super bonus and hides every numbered, A and B
		// placeholder.
		if(diffLevel == 3)
		{
			if(gs.getSuperVar("bonus_super") != null)
			{	
				theBonus.Add(GameObject.Find("bonus_super"));
				setOff("Super");
			}
			//NOTIN MORE BONUS
			for(int c = 1; c <= MainConsts.BONUS_CHAPTER_COUNT; c++)
				setOff(c.ToString());
			setOff("A");
			setOff("B");
		}
		else
		{
			setOff("Super");
			string key = gs.getDifficultyID(diffLevel);

			for(int i = 1; i <= MainConsts.BONUS_CHAPTER_COUNT; i++)
			{
				// E.g. if key is "easy" and i is 2, this checks "bonus_easy_2" and on a hit hides
				// the placeholder named "2".
				string bonusKey = "bonus_" + key + "_" + i;
				if(gs.getSuperVar(bonusKey) != null)
				{
					theBonus.Add(GameObject.Find(bonusKey));
					setOff(i.ToString());
				}
			}
			string bonusAKey = "bonus_" + gs.getDifficultyID(diffLevel) + "_A";
			if(gs.getSuperVar(bonusAKey) != null)
			{
				theBonus.Add(GameObject.Find(bonusAKey));
				setOff("A");
			}
			bonusAKey = "bonus_" + gs.getDifficultyID(diffLevel) + "_B";
			if(gs.getSuperVar(bonusAKey) != null)
			{
				theBonus.Add(GameObject.Find(bonusAKey));
				setOff("B");
			}
		}

		// Bonus objects not unlocked for this page are switched off again.
		foreach(GameObject a in mainBonuses)
		{
			if(!theBonus.Contains(a))
			{
				a.SetActive(false);
			}
		}
	}

	void setOff(string itName)
	{
		// A missing or already inactive object makes Find return null, so this does nothing.
		GameObject ite = GameObject.Find(itName);
		if(ite != null)
			ite.SetActive(false);
	}

	void refreshArrows()
	{
		string diffText = GameState.getInstance().getDifficultyLevelName(diffLevel);
		//refresh left arrow
		if(diffLevel == 0)
			leftArrow.SetActive(false);
		else
			leftArrow.SetActive(true);
		//refresh right arrow
		if(diffLevel == 3)
			rightArrow.SetActive(false);
		else
			rightArrow.SetActive(true);
		//refresh text
		if(diffLevel < 3)
			theText.text = AndroidStringsReader.GetString("general_bonuses") + diffText;
		else
			theText.text = AndroidStringsReader.GetString("general_bonuses_special");
	}

	/// <summary>
	/// Resolves the super var name for the clicked object: a placeholder under parent "3" on page
	/// "hard" gives "bonus_hard_3", a bonus item uses its own name, and the special page always
	/// gives "bonus_super".
	/// </summary>
	void performHit(GameObject questionMark, bool questionMarkClicked)
	{
		string diff = GameState.getInstance().getDifficultyID(diffLevel);
		string itName = string.Empty;
		if(diffLevel < 3)
		{
			if(questionMarkClicked)
				itName = "bonus_" + diff + "_" + questionMark.transform.parent.name;
			else
				itName = questionMark.transform.name;
		}
		else
		{
			itName = "bonus_super";
		}

		// Blocks further raycasts until one of the popup callbacks runs.
		showingMsg = true;
		PaymentManager pm = PaymentManager.getInstance();
		if(questionMarkClicked)
		{
			// Without FREE2PLAY only the item name is shown; otherwise it offers a purchase if
			// canBuy allows it, or a route to the main menu when it does not.
			if(!MainConsts.FREE2PLAY)
				Messages.showMessage(AndroidStringsReader.GetString(itName + "_name"), msgClose);
			else if(pm.canBuy(GameState.getInstance(), itName))
			{
				// Remembered for onBuyItem, which receives no arguments.
				itemToBuy = itName;
				Messages.showMessage(AndroidStringsReader.GetString(itName + "_name") + "\n\n ? \n\n" + AndroidStringsReader.GetString("general_price")
				                     + pm.getPrice(itName) + AndroidStringsReader.GetString("general_gold"), onBuyItem, msgClose, "general_buy_item", "btn_close");

			}
			else
			{
				Messages.showMessage(AndroidStringsReader.GetString(itName + "_name") + "\n\n ? \n\n" + AndroidStringsReader.GetString("general_price")
				                     + pm.getPrice(itName) + AndroidStringsReader.GetString("general_gold"), onMoreGold, msgClose, "general_you_need_more", "btn_close");

			}
		}
		else
		{
			Messages.showMessage(AndroidStringsReader.GetString(itName + "_name") + "\n\n" + AndroidStringsReader.GetString(itName + "_info"), msgClose);
		}
	}

	string itemToBuy;
	void onBuyItem()
	{
		_cachedMouseButtonDown = false;
		showingMsg = false;
		delayCount = 0.3f;
		PaymentManager pm= PaymentManager.getInstance();
		// An accepted purchase stores the var as "1" and rebuilds the page, so the bought item
		// replaces its placeholder.
		bool accepted = pm.buyItem(GameState.getInstance(), itemToBuy);
		if(accepted)
		{
			GameState.getInstance().addSuperVar(itemToBuy, "1");
			refreshArrows();
			resetQuestionMarks();
			instantiateBonusItems();
			initDone = false;
		}
	}

	void onMoreGold()
	{
		_cachedMouseButtonDown = false;
		showingMsg = false;
		delayCount = 0.3f;
		Application.LoadLevel(MainConsts.SCENE_MAIN_MENU_S);
	}

	void msgClose()
	{
		_cachedMouseButtonDown = false;
		showingMsg = false;
		delayCount = 0.3f;
	}

	/// <summary>
	/// Returns 3 * BONUS_CHAPTER_COUNT + 7 names; with 5 chapters that is 22.
	/// </summary>
	public static System.Collections.ArrayList getBonusVarsNames()
	{
		System.Collections.ArrayList result = new System.Collections.ArrayList();

		int COUNT = MainConsts.BONUS_CHAPTER_COUNT;
		for(int c = 1; c <= COUNT; c++)
			result.Add("bonus_easy_" + c);
		for(int c = 1; c <= COUNT; c++)
			result.Add("bonus_normal_" + c);
		for(int c = 1; c <= COUNT; c++)
			result.Add("bonus_hard_" + c);

		result.Add("bonus_easy_A");
		result.Add("bonus_easy_B");
		result.Add("bonus_normal_A");
		result.Add("bonus_normal_B");
		result.Add("bonus_hard_A");
		result.Add("bonus_hard_B");
		result.Add("bonus_super");

		return result;
	}

	/// <summary>
	/// Returns 3 * COIN_CHAPTER_COUNT coin var names, easy, normal, then hard.
	/// </summary>
	public static System.Collections.ArrayList getGoldVarsNames()
	{
		System.Collections.ArrayList result = new System.Collections.ArrayList();
		
		int COUNT = MainConsts.COIN_CHAPTER_COUNT;
		for(int c = 1; c <= COUNT; c++)
			result.Add("coin_easy_" + c);
		for(int c = 1; c <= COUNT; c++)
			result.Add("coin_normal_" + c);
		for(int c = 1; c <= COUNT; c++)
			result.Add("coin_hard_" + c);
		
		return result;
	}

	/// <summary>
	/// Grants a difficulty's B bonus once all of its chapter bonuses exist. The super bonus also
	/// needs all three A bonuses. It only ever adds vars and never removes any.
	/// </summary>
	public static void refreshSuperBonusState()
	{
		GameState gs = GameState.getInstance();
		int easyCount = 0;
		int normalCount = 0;
		int hardCount = 0;
		for(int c = 1; c <= MainConsts.BONUS_CHAPTER_COUNT; c++)
		{
			if(gs.getSuperVar("bonus_easy_" + c) != null)
				easyCount++;
			if(gs.getSuperVar("bonus_normal_" + c) != null)
				normalCount++;
			if(gs.getSuperVar("bonus_hard_" + c) != null)
				hardCount++;
		}
		if(easyCount == MainConsts.BONUS_CHAPTER_COUNT)
			gs.addSuperVar("bonus_easy_B", "1");
		if(normalCount == MainConsts.BONUS_CHAPTER_COUNT)
			gs.addSuperVar("bonus_normal_B", "1");
		if(hardCount == MainConsts.BONUS_CHAPTER_COUNT)
			gs.addSuperVar("bonus_hard_B", "1");

		if(easyCount == MainConsts.BONUS_CHAPTER_COUNT && normalCount == MainConsts.BONUS_CHAPTER_COUNT && hardCount == MainConsts.BONUS_CHAPTER_COUNT
		   && gs.getSuperVar("bonus_easy_A") != null && gs.getSuperVar("bonus_normal_A") != null && gs.getSuperVar("bonus_hard_A") != null)
			gs.addSuperVar("bonus_super", "1");
	}

}
