using UnityEngine;
using DinoRunner;

/// <summary>
/// The cave scene's GUI. ButtonClickCave hands every tap here: the four shop panels, the arrows
/// that walk the dinos, the dino tap, the info pop-up and the way back to the main menu.
/// </summary>
public class GUICave : MonoBehaviour
{
	// The open panel; at most one is open at a time.
	public bool buttonAbilities;
	public bool buttonCollection;
	public bool buttonItems;
	public bool buttonPowerups;
	public bool infoDialogOn;

	// The list generators lay their rows out at x = -20 while the panels are hidden there, so
	// showing a panel moves it to x = 0, into view.
	public Transform abilitiesPanel;
	public Transform collectionPanel;
	public Transform itemsPanel;
	public Transform powerupsPanel;
	public float hiddenPanelX = -20f;
	// Holds a PopupWindow; inactive until a row's info button is tapped.
	public GameObject infoDialog;

	private bool locked;
	private bool isGUIActive = true;
	private CaveCameraScript caveCameraScript;
	private ScrollController scrollController;
	private PointsManager pointsManager;

	void Start()
	{
		caveCameraScript = FindObjectOfType<CaveCameraScript>();
		scrollController = FindObjectOfType<ScrollController>();
		pointsManager = GameObject.Find("PointsFieldsManager").GetComponent<PointsManager>();
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && isGUIActive)
			BackAction();
	}

	/// <summary>
	/// Set while a purchase or the info pop-up is under way; buttons are ignored meanwhile.
	/// </summary>
	public void lockUI()
	{
		locked = true;
	}

	public void unlockUI()
	{
		locked = false;
	}

	public void ButtonClick(GameObject button)
	{
		string name = button.name;
		if (!isGUIActive)
			return;
		if (infoDialogOn)
		{
			if (name == "InfoDialogExit")
				closeInfo();
			return;
		}
		// The dino tap also works while a freshly unlocked dino holds the camera's UI lock: that
		// tap is what unlocks it.
		if (name == "DinoTapCollider")
		{
			if (!locked)
				tapDino();
			return;
		}
		if (locked || caveCameraScript.lockUI || caveCameraScript.zooming)
			return;

		GameManagerScript.Instance.PlaySoundEffect(SoundNames.BtnClickSound);
		switch (name)
		{
		case "ButtonBack":
			BackAction();
			break;
		case "abilities_btn":
			showPanel(!buttonAbilities, false, false, false);
			break;
		case "collection_btn":
			showPanel(false, !buttonCollection, false, false);
			// Seeing the collection clears its "new" mark.
			if (buttonCollection && GameManagerScript.Instance.heroGameState.lastCollectionObjectUnlocked != -1)
				CaveManager.markManageCollection(false);
			break;
		case "items_btn":
			showPanel(false, false, !buttonItems, false);
			break;
		case "powerups_btn":
			showPanel(false, false, false, !buttonPowerups);
			break;
		case "LeftArrow":
			if (!isPanelOpen())
				caveCameraScript.LeftArrow();
			break;
		case "RightArrow":
			if (!isPanelOpen())
				caveCameraScript.RightArrow();
			break;
		}
	}

	/// <summary>
	/// Fills the info pop-up for a list row and shows it over a UI lock.
	/// </summary>
	public void showInfo(string title, string description)
	{
		PopupWindow popup = infoDialog.GetComponent<PopupWindow>();
		popup.titleText = title;
		popup.descriptionText = description;
		infoDialog.SetActive(true);
		infoDialogOn = true;
		caveCameraScript.lockUIInfo(10);
	}

	/// <summary>
	/// Starts a purchase for money; CaveManager's purchase callbacks lift the lock again.
	/// </summary>
	public void buyForMoney(string purchaseID)
	{
		caveCameraScript.lockUIPurchase(20);
		IAP.Instance.Buy(purchaseID);
	}

	private void closeInfo()
	{
		infoDialog.SetActive(false);
		infoDialogOn = false;
		caveCameraScript.unlockUIInfo();
	}

	/// <summary>
	/// Back closes the innermost layer: the info pop-up, the meat dialog, an open panel; with
	/// nothing open it leaves for the main menu.
	/// </summary>
	private void BackAction()
	{
		if (infoDialogOn)
			closeInfo();
		else if (locked || caveCameraScript.lockUI)
			return;
		else if (pointsManager.GetCurrentState() == PointsManager.guiStates.buyMeatsDialog)
			pointsManager.closeMeatDialog();
		else if (isPanelOpen())
			showPanel(false, false, false, false);
		else
		{
			isGUIActive = false;
			FindObjectOfType<ScreenFaderController>().goToNextScene("MainMenuScene");
		}
	}

	private bool isPanelOpen()
	{
		return buttonAbilities || buttonCollection || buttonItems || buttonPowerups;
	}

	/// <summary>
	/// The dino walks out while a panel is open and the background zooms in; it comes back when
	/// the last panel closes.
	/// </summary>
	private void showPanel(bool abilities, bool collection, bool items, bool powerups)
	{
		bool wasOpen = isPanelOpen();
		buttonAbilities = abilities;
		buttonCollection = collection;
		buttonItems = items;
		buttonPowerups = powerups;
		movePanel(abilitiesPanel, abilities);
		movePanel(collectionPanel, collection);
		movePanel(itemsPanel, items);
		movePanel(powerupsPanel, powerups);

		// The scroll view works on the open list only; the collection has no list.
		if (abilities)
			scrollController.actualListOn = GameObject.Find("ListContainerAbilities");
		else if (items)
			scrollController.actualListOn = GameObject.Find("ListContainerItems");
		else if (powerups)
			scrollController.actualListOn = GameObject.Find("ListContainerPowerups");
		else
			scrollController.actualListOn = null;

		if (isPanelOpen() && !wasOpen)
		{
			caveCameraScript.actualDinoOutOfScreen();
			caveCameraScript.setBackgroundStatus = CaveCameraScript.BackgroundStatus.CLOSE;
		}
		else if (!isPanelOpen() && wasOpen)
		{
			caveCameraScript.actualDinoComeBackToScreen();
			caveCameraScript.setBackgroundStatus = CaveCameraScript.BackgroundStatus.NORMAL;
		}
		caveCameraScript.CheckDinoTap();
	}

	private void movePanel(Transform panel, bool show)
	{
		Vector3 position = panel.localPosition;
		position.x = show ? 0f : hiddenPanelX;
		panel.localPosition = position;
	}

	/// <summary>
	/// A freshly unlocked dino is revealed by its first tap; an unlocked dino jumps and roars, a
	/// locked one flinches.
	/// </summary>
	private void tapDino()
	{
		PlatformerController2dCave dino = caveCameraScript.actualHero.GetComponent<PlatformerController2dCave>();
		if (dino.unlockDino)
		{
			dino.unlockDino = false;
			dino.stateLocked = PlatformerController2dCave.ActveStatus.UNLOCKED;
			GameManagerScript.Instance.PlaySoundEffect(SoundNames.Fanfar);
			// Clears the saved new-dino flag and the camera's UI lock.
			caveCameraScript.CheckDinoTap();
		}
		else if (dino.stateLocked == PlatformerController2dCave.ActveStatus.LOCKED)
		{
			caveCameraScript.dinoHit();
		}
		else
		{
			caveCameraScript.dinoJump();
			GameManagerScript.Instance.PlayDinoSound(SoundNames.DinoRoar);
		}
	}
}
