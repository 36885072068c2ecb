/*
 * Runs the spinner game's screens, shop and spin loop. Start does three things: it seeds unlock
 * flags in PlayerPrefs on first launch, restores the saved total, and builds three shop lists of
 * part buttons from Resources. Clicking an unlocked button sends its sprite to the InitPart
 * methods. Clicking a locked one opens a video prompt and stores a pending type and id, which
 * GiveReward later writes back before rebuilding the lists. Setting Speed starts a spin, which
 * Update slows each frame while PlayerHandler turns the spinner and adds to Count. When a spin
 * stops at turn 0, the score goes into Total and the name panel opens; AddScore then places it in
 * a ten-rank leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonMono<GameManager>
{
    public static GameManager instance;
    [Header("Canvas")]
    public PlayerHandler player;
    public GameObject previewSpinner;

    /// <summary>
    /// Parents of the generated shop buttons for each of the three spinner parts; the Limit setter
    /// empties and refills all three.
    /// </summary>
    public Transform part1Contain;
    public Transform part2Contain;
    public Transform part3Contain;
    /// <summary>
    /// Button prefab cloned once per part sprite; it must carry an ItemHandler with its btn field
    /// set, since every shop step goes through that component.
    /// </summary>
    public GameObject itemPre;
    /// <summary>
    /// Shown in place of the part's own sprite on locked buttons.
    /// </summary>
    public Sprite sprLock;

    [Header("Panels")]
    public GameObject homePanel;
    public GameObject spinnerPanel;
    public GameObject leaderboardPanel;
    public GameObject inputPanel;
    public GameObject quitPanel;
    public GameObject exitPanel;
    public GameObject infoPanel;
    public GameObject confirmationPanel;
    public GameObject confYes;
    public GameObject confNo;
    public GameObject confOK;

    [Header("Text Elements")]
    public InputField input;
    public Text leaderboardText;
    public Text inputPanelScore;
    public Text txtCount;
    public Text txtTurn;
    public Text txtTotal;
    public Text confirmationText;

    [Header("Audio")]
    public AudioClip click;

    /// <summary>
    /// Spin score in revolutions: PlayerHandler adds Speed / 360 per frame, so it is fractional
    /// until cast.
    /// </summary>
    private double count;

    public int Turn
    {
        get { return turn; }
        set
        {
            // The text is zero-padded to two digits, so 5 shows as "05".
            turn = value;
            txtTurn.text = turn.ToString("00");
        }
    }

    public int Total
    {
        get { return total; }
        // Every assignment also saves to PlayerPrefs under TOTAL, so Start's read-back writes the
        // same value again and the game-over addition is stored at once.
        set
        {
            total = value;
            txtTotal.text = total.ToString();
            PlayerPrefs.SetInt(TOTAL, total);
        }
    }

    public double Count
    {
        get { return count; }
        set
        {
            count = value;
            // The double is rounded for display, so 12.6 shows as "0013" while the (int) cast used
            // for scoring gives 12.
            txtCount.text = count.ToString("0000");
        }
    }

    public int Limit
    {
        get
        {
            return limit;
        }
        // Setting any value, even the same one, rebuilds all three shop lists so their lock state
        // is read again from PlayerPrefs; GiveReward uses Limit++ to trigger this.
        set
        {
            limit = value;

            // Destroy takes effect at the end of the frame, so the old buttons still sit beside
            // the new ones until then.
            foreach (Transform child in part1Contain.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in part2Contain.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in part3Contain.transform)
            {
                Destroy(child.gameObject);
            }

            InitPart1InShop();
            InitPart2InShop();
            InitPart3InShop();
        }
    }

    private float speed;
    public float Speed {
        get {
            return speed;
        }

        // Only assigning through the property starts a spin; methods here that write the speed
        // field directly to zero leave isPlay alone.
        set {
            speed = value;
            StartPlay();
        }
    }

    private float totalTime = 100;
    [HideInInspector]
    public bool canPlay;

    private float currentTime;
    private bool isPlay;

    private Sprite part1;
    private Sprite part2;
    private Sprite part3;

    private Sprite[] sprPart1;
    private Sprite[] sprPart2;
    private Sprite[] sprPart3;
    private int limit;

    const string TOTAL = "TOTAL";
    private int total;

    [HideInInspector]
    public int soundIndex;
    /// <summary>
    /// Turns left in the round; Update ends the round only when this is 0 as a spin stops.
    /// </summary>
    private int turn;
    private float friction;

    /// <summary>
    /// Marks that play was launched from the spinner screen, so its back button then only closes
    /// the panel instead of returning home; StopPlay clears it.
    /// </summary>
    private bool isSpinClicked;
    /// <summary>
    /// Pending unlock set by OnPlayShowVideoClick: tempType is the PlayerPrefs key prefix, for
    /// example "Part2", and partID the item index, which GiveReward joins into one key.
    /// </summary>
    private string tempType;
    private int partID;
    /// <summary>
    /// Counts spin-button presses; every fifth press shows an interstitial and the count starts
    /// again at zero.
    /// </summary>
    private int restartCounter;

    private Ray ray;
    private RaycastHit hit;

    void Start ()
    {
        instance = this;

        restartCounter = 0;

        // On first launch no part flags exist and PlayerPrefs.GetInt returns 0 for missing keys,
        // so without this seeding every shop item would show as locked; it must run before the
        // InitPart calls below.
        if(!PlayerPrefs.HasKey("SpinnersLocked"))
        {
            LockSpinners();
            PlayerPrefs.SetInt("SpinnersLocked", 1);
        }

        // Needs SoundManager's Awake to have loaded lstSound already, which Unity runs before any
        // Start for objects active at load.
        soundIndex = Random.Range(0, SingletonMono<SoundManager>.Instance.lstSound.Length);
        Total = PlayerPrefs.GetInt(TOTAL);
        Count = 0;

        // The field is set directly, so the turn text is not refreshed here.
        turn = 5;

        InitPart1InShop();
        InitPart2InShop();
        InitPart3InShop();

        AdvertisementsManager.instance.ShowAdMobBanner();
    }

    private void InitPart1InShop()
    {
        // Loads every sprite under the Resources folder Part1; the array index becomes the item id
        // and the number in its unlock key.
        sprPart1 = Resources.LoadAll<Sprite>("Part1");

        for (int i = 0; i < sprPart1.Length; i++)
        {
            GameObject go = Instantiate(itemPre);
            go.GetComponent<ItemHandler>().btn.image.sprite = sprPart1[i];
            go.GetComponent<ItemHandler>().type = ItemType.part1;
            go.GetComponent<ItemHandler>().id = i;
            // SetParent keeps the world transform by default, so scale and local position are
            // reset afterwards to fit the list layout.
            go.transform.SetParent(part1Contain);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            // Per-iteration copy: the loop variable i is shared by all iterations, so a lambda
            // capturing it would see its final value for every button.
            int tempId = i;
            go.GetComponent<ItemHandler>().btn.onClick.AddListener(go.GetComponent<ItemHandler>().OnItemClick);
            // Locked when the flag is 0 or missing, so ids of 50 and above, which LockSpinners
            // never writes, stay locked until rewarded.
            if(PlayerPrefs.GetInt("Part1"+i) == 0)
            {
                go.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
                // OnItemClick applies whatever sprite the button shows, which is now the lock
                // sprite, so that listener is removed before the unlock prompt is attached.
                go.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
                go.GetComponent<ItemHandler>().btn.onClick.AddListener(() => OnPlayShowVideoClick("Part1", tempId));
            }
        }
    }

    /// <summary>
    /// Same steps as InitPart1InShop for the Part2 folder, key prefix, item type and container.
    /// </summary>
    private void InitPart2InShop()
    {
        sprPart2 = Resources.LoadAll<Sprite>("Part2");

        for (int i = 0; i < sprPart2.Length; i++)
        {
            GameObject go = Instantiate(itemPre);
            go.GetComponent<ItemHandler>().btn.image.sprite = sprPart2[i];
            go.GetComponent<ItemHandler>().type = ItemType.part2;
            go.GetComponent<ItemHandler>().id = i;
            go.transform.SetParent(part2Contain);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            int tempId = i;
            go.GetComponent<ItemHandler>().btn.onClick.AddListener(go.GetComponent<ItemHandler>().OnItemClick);
            if (PlayerPrefs.GetInt("Part2" + i) == 0)
            {
                go.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
                go.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
                go.GetComponent<ItemHandler>().btn.onClick.AddListener(() => OnPlayShowVideoClick("Part2", tempId));
            }
        }
    }
    
    /// <summary>
    /// Same steps as InitPart1InShop for the Part3 folder, key prefix, item type and container.
    /// </summary>
    private void InitPart3InShop()
    {
        sprPart3 = Resources.LoadAll<Sprite>("Part3");

        for (int i = 0; i < sprPart3.Length; i++)
        {
            GameObject go = Instantiate(itemPre);
            go.GetComponent<ItemHandler>().btn.image.sprite = sprPart3[i];
            go.GetComponent<ItemHandler>().type = ItemType.part3;
            go.GetComponent<ItemHandler>().id = i;
            go.transform.SetParent(part3Contain);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            int tempId = i;
            go.GetComponent<ItemHandler>().btn.onClick.AddListener(go.GetComponent<ItemHandler>().OnItemClick);
            if (PlayerPrefs.GetInt("Part3" + i) == 0)
            {
                go.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
                go.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
                go.GetComponent<ItemHandler>().btn.onClick.AddListener(() => OnPlayShowVideoClick("Part3", tempId));
            }
        }
    }

    public void OnChooseSpinnerClick()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.HideAdMobBanner();
        // Writes the field, not Speed, so no spin is started while choosing.
        speed = 0;
        homePanel.SetActive(false);
        spinnerPanel.SetActive(true);
        canPlay = false;
        // Draws a fresh spin sound each time the chooser opens; picking a shop item replaces it
        // with that item's own random index.
        soundIndex = Random.Range(0, SingletonMono<SoundManager>.Instance.lstSound.Length);
    }

    /// <summary>
    /// Only locked shop buttons call this; the stored type and id stay pending until GiveReward
    /// runs or the next call replaces them.
    /// </summary>
    public void OnPlayShowVideoClick(string type, int id)
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        tempType = type;
        partID = id;
        // Restores the two-button layout, since NoAdsMethod may have left only OK visible.
        confYes.SetActive(true);
        confNo.SetActive(true);
        confOK.SetActive(false);
        confirmationText.text = "Do you want to watch Video to unlock this item?";
        confirmationPanel.SetActive(true);
    }

    /// <summary>
    /// The spinner hierarchy is fixed: part 1 is the first child of both the player and the
    /// preview, part 2 that child's first child, and part 3 one level deeper; InitPart2 and
    /// InitPart3 depend on the same nesting.
    /// </summary>
    public void InitPart1(Sprite spr)
    {
        part1 = spr;
        player.transform.GetChild(0).GetComponent<Image>().sprite = part1;
        previewSpinner.transform.GetChild(0).GetComponent<Image>().sprite = part1;
    }

    public void InitPart2(Sprite spr)
    {
        part2 = spr;
        player.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = part2;
        previewSpinner.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = part2;
    }

    public void InitPart3(Sprite spr)
    {
        part3 = spr;
        player.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = part3;
        previewSpinner.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = part3;
    }

    void StartPlay()
    {
        // currentTime is assigned but never read.
        currentTime = totalTime;
        isPlay = true;
    }

    void StopPlay()
    {
        Turn = 5;
        Count = 0;
        speed = 0;
        canPlay = false;
        isSpinClicked = false;
    }
	
	void Update ()
    {
        // Escape closes whichever screen is on top, checked in this order: the leaderboard wins
        // over the spinner panel, and the home exit prompt opens only when neither exit nor info
        // is showing. Any other state, such as being in play, opens the quit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(leaderboardPanel.activeSelf)
            {
                LeaderboardButtonBack();
            }
            else if(spinnerPanel.activeSelf)
            {
                OnSpinerPanelButtonBack();
            }
            else if (homePanel.activeSelf && !exitPanel.activeSelf && !infoPanel.activeSelf)
            {
                OnExitButtonClicked();
            }
            else if(exitPanel.activeSelf && homePanel.activeSelf)
            {
                OnNoButtonExitPanelClicked();
            }
            else if (quitPanel.activeSelf)
            {
                DeactivateQuitPanel();
            }
            else if(infoPanel.activeSelf && homePanel.activeSelf)
            {
                OnInfoPanelBackButton();
            }
            else
            {
                ActivateQuitPanel();
            }
        }        

        // Spin decay: speed drops by 5 per second plus 1 every frame the first touch is moving. At
        // 60 fps with no touch that is about 0.083 per frame, so a speed of 20 lasts about 4
        // seconds; dragging raises it to about 1.083 per frame, stopping it in roughly 19 frames.
        if(isPlay)
        {
            if(Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    friction = 1;
                }
                else
                {
                    friction = 0;
                }
            } else
            {
                friction = 0;
            }

            speed -= Time.deltaTime * 5 + friction;

            // Clamped to 0 so PlayerHandler, which only acts while Speed is above 0, stops
            // rotating and counting.
            if (speed <= 0)
            {
                player.effect.FadeIn(0);
                isPlay = false;
                speed = 0;

                // Turn 0 ends the round: the shown score keeps the fraction but Total only gets
                // the truncated value, so 12.9 shows as 12.9 and adds 12; Count is left for
                // AddScore to read.
                if (Turn == 0)
                {
                    canPlay = false;
                    inputPanelScore.text = Count.ToString();
                    Total += (int) Count;
                    inputPanel.SetActive(true);
                    Turn = 5;
                }
            }
        }
    }

    public void OnSpinButtonClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.HideAdMobBanner();
        restartCounter++;

        // Presses 5, 10, 15 and so on show the interstitial; the counter is back to 0 after each.
        if(restartCounter == 5)
        {
            restartCounter = 0;
            AdvertisementsManager.instance.ShowGameRestartInterstitial();
        }

        isSpinClicked = true;
        spinnerPanel.SetActive(false);
        canPlay = true;
    }

    public void OnSpinerPanelButtonBack()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        spinnerPanel.SetActive(false);

        // Before the spin button is pressed there is no game to return to, so the round is reset
        // and home shown; after it, closing the panel leaves the game running.
        if (!isSpinClicked)
        {
            AdvertisementsManager.instance.ShowAdMobBanner();
            homePanel.SetActive(true);
            StopPlay();
        }
    }

    public void OnLeaderboardButtonClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.ShowAdMobBanner();
        leaderboardPanel.SetActive(true);
        leaderboardText.text = "LEADERBOARD\n\n";
        // Ranks 1 to 10 use keys such as "3HScore" and "3HScoreName"; a missing rank prints an
        // empty name and 0.
        for(int i=1; i<=10; i++)
        {
            leaderboardText.text += (i + ". " + PlayerPrefs.GetString(i + "HScoreName") + "  -----  " + PlayerPrefs.GetInt(i + "HScore"))+ "\n";
        }
    }

    public void LeaderboardButtonBack()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        leaderboardPanel.SetActive(false);
        // Home not showing means the leaderboard was opened during play, so play is allowed again
        // and the banner stays hidden.
        if (!homePanel.activeSelf)
        {
            canPlay = true;
            AdvertisementsManager.instance.HideAdMobBanner();
        }
        else
        {
            AdvertisementsManager.instance.ShowAdMobBanner();
        }
    }

    /// <summary>
    /// Inserts the current score by carrying a candidate down the ten ranks: where a stored score
    /// is strictly lower, the candidate takes that place and the displaced entry becomes the new
    /// candidate. Ranks 50, 30 with a new 40 become 50, 40, 30. An equal score goes below the
    /// existing one, and whatever is carried past rank 10 is dropped.
    /// </summary>
    public void AddScore()
    {
        int checkScore = (int) Count;
        string checkName = input.text;

        for (int i=1; i <= 10; i++)
        {
            if (PlayerPrefs.HasKey(i + "HScore"))
            {
                if (PlayerPrefs.GetInt(i + "HScore") < checkScore)
                {
                    int tempScore = PlayerPrefs.GetInt(i + "HScore");
                    string tempName = PlayerPrefs.GetString(i + "HScoreName");

                    PlayerPrefs.SetInt(i + "HScore", checkScore);
                    PlayerPrefs.SetString(i + "HScoreName", checkName);

                    checkScore = tempScore;
                    checkName = tempName;
                }
            }
            else
            {
                // An empty rank takes the candidate, and then 0 with an empty name is carried on,
                // so every later empty rank gets a 0 entry and all ten keys exist after the first
                // save.
                PlayerPrefs.SetInt(i + "HScore", checkScore);
                PlayerPrefs.SetString(i + "HScoreName", checkName);

                checkScore = 0;
                checkName = string.Empty;

            }
        }

        inputPanel.SetActive(false);
        OnLeaderboardButtonClicked();
        // StopPlay resets Count, so it must come after Count is read at the start.
        StopPlay();
    }

    public void OnExitButtonClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        ShowExitPanel();
    }

    public void OnYesButtonExitPanelClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.DestroyInterstitials();
        Application.Quit();
    }

    public void OnNoButtonExitPanelClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.ShowAdMobBanner();
        exitPanel.SetActive(false);
    }

    public void ShowExitPanel()
    {
        AdvertisementsManager.instance.HideAdMobBanner();
        exitPanel.SetActive(true);
    }

    public void ShowExitPanelWithDelay()
    {
        // Invoke finds the method by its name string, so renaming ShowExitPanel silently stops
        // this delayed call.
        Invoke("ShowExitPanel", 0.3f);
    }

    public void ActivateQuitPanel()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.HideAdMobBanner();
        quitPanel.SetActive(true);
    }

    public void DeactivateQuitPanel()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        quitPanel.SetActive(false);
    }

    /// <summary>
    /// Returns home from any state: resets the round and closes every game panel.
    /// </summary>
    public void OnYesButtonClickedQuitPanel()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.ShowAdMobBanner();
        StopPlay();
        quitPanel.SetActive(false);
        homePanel.SetActive(true);
        spinnerPanel.SetActive(false);
        leaderboardPanel.SetActive(false);
        inputPanel.SetActive(false);
    }

    public void OnInfoButtonClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.ShowAdMobBanner();
        infoPanel.SetActive(true);
    }

    public void OnInfoPanelBackButton()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.ShowAdMobBanner();
        infoPanel.SetActive(false);
    }

    public void OnYesButtonConfirmationPanelClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        AdvertisementsManager.instance.HideAdMobBanner();
        confirmationPanel.SetActive(false);
        AdvertisementsManager.instance.ShowRewardedVideo();
    }

    public void OnNoButtonConfirmationPanelClicked()
    {
        SingletonMono<SoundManager>.Instance.PlaySound(click);
        confirmationPanel.SetActive(false);        
    }

    /// <summary>
    /// Switches the confirmation panel to a single OK button with a message; OnPlayShowVideoClick
    /// switches it back.
    /// </summary>
    public void NoAdsMethod()
    {
        confYes.SetActive(false);
        confNo.SetActive(false);
        confOK.SetActive(true);
        confirmationText.text = "There are no ads currently, please try again later!";
        confirmationPanel.SetActive(true);
    }

    /// <summary>
    /// Writes flags for ids 0 to 49 of all three parts: ids 0 to 4 unlocked (1), the rest locked
    /// (0). Start calls this only when the SpinnersLocked key is absent.
    /// </summary>
    private void LockSpinners()
    {
        for (int i=0; i<50; i++)
        {
            if(i<5)
            {
                PlayerPrefs.SetInt("Part1" + i, 1);
                PlayerPrefs.SetInt("Part2" + i, 1);
                PlayerPrefs.SetInt("Part3" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("Part1" + i, 0);
                PlayerPrefs.SetInt("Part2" + i, 0);
                PlayerPrefs.SetInt("Part3" + i, 0);
            }
        }
    }

    /// <summary>
    /// Marks the pending item unlocked under the key built from tempType and partID, so "Part2"
    /// with 7 gives "Part27". It then rebuilds the shop through Limit so the item shows its own
    /// sprite.
    /// </summary>
    public void GiveReward()
    {
        PlayerPrefs.SetInt(tempType + partID, 1);
        Limit++;
    }
}
