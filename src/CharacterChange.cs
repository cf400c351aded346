/*
 * Runs the character-selection view. All player models are stacked on one point, only the chosen
 * one is shown, and swipes or left/right buttons cycle through them with wrap-around. Each change
 * deactivates the old model, raises NewCharacterCheck with the new index, and then activates the
 * new one. With isRotatePers set, swipes turn the shown model instead. Skins are materials taken
 * from one list per character index, applied to the model's SkinnedMeshRenderer and stored per
 * character in preferences. Setup runs in Awake and again on every enable, so stored skins and the
 * chosen character are reapplied each time the view reappears.
 */
using UnityEngine;
using System.Collections.Generic;


public class CharacterChange : MonoBehaviour {

    /// <summary>
    /// The empty default handler means raising it with no listeners does not throw.
    /// </summary>
    public static event NewCharacterEvent NewCharacterCheck = (_currentPlayer) => { }; 

    [Header("Points")]
    public Transform centrPosition;
    public Transform rightPosition;
    public Transform leftPosition;

    [Header("Swipe")]
    public bool isRotatePers = false;

    [Header("Players")]
    public List<GameObject> players = new List<GameObject>();
    /// <summary>
    /// Threshold in screen pixels. Rotation mode uses a tenth of it, so 5 becomes 0.5.
    /// </summary>
    public float minSwipe = 5f;

    [Header("Skins")]
    public List<Material> skinsGreenBoy = new List<Material>();
    public List<Material> skinsLilWayne = new List<Material>();
    public List<Material> skinsGirlBlack = new List<Material>();
    public List<Material> skinsGirlDread = new List<Material>();
    public List<Material> skinsChen = new List<Material>();
    

    /// <summary>
    /// Points at the renderer of the model ActiveSkin will change. Init, MoveLeft and MoveRight
    /// keep it in step with currentPlayer.
    /// </summary>
    SkinnedMeshRenderer meshRenderer;
    int currentPlayer;
    Vector3 swipeStartPos = Vector3.zero;
    float distSwip = 0;
    Vector3 normalRotation = new Vector3(0, 180, 0);
    Vector3 newRotation = new Vector3(0, 180, 0);


    #region [Event]
    //------------------------------------------------------------------------
    public delegate void NewCharacterEvent(int _currentPlayer);
    //------------------------------------------------------------------------
    #endregion


    #region [MonoBehaviours]
    //------------------------------------------------------------------------   
    void Awake()
    {
        Init();
    }

    void BackButton()
    {
        // Repeats the current index when the canvas raises its back-to-mode event, so listeners
        // can refresh for the character still shown.
        NewCharacterCheck(currentPlayer);
    }

    void OnEnable()
    {
        Subscribe();
        Init();
    }

    void Start()
	{
		
	}

    private void OnDisable()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        CanvasController.BackToModeCheck += BackButton;
    }

    void UnSubscribe()
    {
        CanvasController.BackToModeCheck -= BackButton;
    }

    //------------------------------------------------------------------------   
    #endregion

	void Init()
    {
        for (int i = 0; i < players.Count; i++)
        {
            // Every model is parked at the center point and hidden; the chosen one is shown after
            // the loop.
            players[i].transform.position = centrPosition.position;
            players[i].SetActive(false);

            // When skins are bought, currentPlayer and meshRenderer are pointed at each model in
            // turn, because ActiveSkin reads both. This applies that model's stored skin and
            // writes the same value back.
            if(PlayerPrefsHelper.GetInt("Skins_Bought", 0) == 1)
            {
                meshRenderer = players[i].GetComponentInChildren<SkinnedMeshRenderer>();
                currentPlayer = i;
                ActiveSkin(PlayerPrefsHelper.GetInt("Skin_Character" + i, 0));
            }            
        }

        // Overrides the loop's temporary index. The stored value must be a valid index into
        // players.
        currentPlayer = PlayerPrefsHelper.GetInt("ChosenCharacter", 0);
        players[currentPlayer].SetActive(true);

        meshRenderer = players[currentPlayer].GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void Update ()
	{
        if(!isRotatePers)
        {
            SwipeControl();
        }
        else
        {
            SwipeControlRotation();
        }
  
	}

    public void SwipeControl()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0]; //Первое касание на экране

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    swipeStartPos = touch.position; //Начальная точка свайпа
                    // Always zero here, because the start position was just set to this touch's
                    // position.
                    distSwip = Mathf.Abs(touch.position.x) - Mathf.Abs(swipeStartPos.x);
                    break;

                case TouchPhase.Moved:
                    distSwip = Mathf.Abs(touch.position.x) - Mathf.Abs(swipeStartPos.x);
                    break;
                   
                case TouchPhase.Ended:
                    // Only swipes ending in the left half of the screen and the middle 60% of its
                    // height count. On a 1080×1920 screen that is x below 540 and y between 384
                    // and 1536.
                    if (touch.position.x < Screen.width * 0.5f) //Проверка : тач в нужной области
                    { 
                        if (touch.position.y < Screen.height * 0.8f) //Проверка : тач в нужной области
                        { 
                            if (touch.position.y > Screen.height * 0.2f) //Проверка : тач в нужной области
                            {
                                if (Mathf.Abs(distSwip) >= minSwipe)//Проверка : расстояние
                                {
                                    // A rightward drag gives a positive distance and calls
                                    // ActiveMoveRight, which steps to the previous index.
                                    if (distSwip > 0)
                                    {
                                        ActiveMoveRight();
                                    }
                                    else if (distSwip < 0)
                                    {
                                        ActiveMoveLeft();
                                    }
                                    swipeStartPos = touch.position;
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }

    public void SwipeControlRotation()
    {
        if (Input.touchCount > 0)
        {
            // Logs on every frame that has a touch, even one outside the active area.
            Debug.LogError("Swipe");
            Touch touch = Input.touches[0]; //Первое касание на экране

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    swipeStartPos = touch.position; //Начальная точка свайпа
                    break;

                case TouchPhase.Moved:
                    if (touch.position.x < Screen.width * 0.5f) //Проверка : тач в нужной области
                    {
                        if (touch.position.y < Screen.height * 0.8f) //Проверка : тач в нужной области
                        {
                            if (touch.position.y > Screen.height * 0.2f) //Проверка : тач в нужной области
                            {
                                
                                // Measured from the last applied position rather than the swipe
                                // start, so each frame rotates only by the new movement.
                                float dist = Mathf.Abs(touch.position.x) - Mathf.Abs(swipeStartPos.x);

                                if (Mathf.Abs(dist) >= minSwipe / 10)//Проверка : расстояние
                                {
                                    // Moves the y angle toward its old value minus the drag, so a
                                    // rightward drag turns the model to a smaller angle.
                                    newRotation.y = Mathf.Lerp(newRotation.y, newRotation.y -= dist, Time.deltaTime * 100);
                                    
                                    swipeStartPos = touch.position;
                                    players[currentPlayer].transform.eulerAngles = newRotation;
                                }
                            }
                        }
                    }
                    break;

                case TouchPhase.Ended:
                    
                    break;
            }
        }
    }

    /// <summary>
    /// Метод, отвечающий за нажатие на кнопку
    /// </summary>
	public void ButtonLeft()
    {
        if (SoundPlayer.Instance != null)
        {
            SoundPlayer.Instance.PlayClick();
        }

        // Resets the accumulated swipe rotation so the next model starts from the default facing.
        newRotation = normalRotation;

        ActiveMoveLeft();
    }

    /// <summary>
    /// Метод, отвечающий за смену персонажа
    /// </summary>
    void ActiveMoveLeft()
	{
		// The old model is hidden before the index changes. At that moment the argument equals
		// currentPlayer, so the rotation and renderer lines in MoveLeft act on the same model.
		MoveLeft(currentPlayer, false);

		// Steps forward with wrap-around: with 5 players, index 4 goes to 0.
		if(currentPlayer < players.Count - 1)
		{
			currentPlayer++;
		}
		else
		{
			currentPlayer = 0;
		}

        // Raised after the index changes but before the new model is shown.
        NewCharacterCheck(currentPlayer);

        MoveLeft(currentPlayer, true);
	}

    public void ButtonRight()
    {
        if (SoundPlayer.Instance != null)
        {
            SoundPlayer.Instance.PlayClick();
        }

        newRotation = normalRotation;

        ActiveMoveRight();
    }

    /// <summary>
    /// Метод, отвечающий за смену персонажа
    /// </summary>
    void ActiveMoveRight()
	{
		MoveRight(currentPlayer, false);

		// Steps backward with wrap-around: with 5 players, index 0 goes to 4.
		if(currentPlayer > 0)
		{
			currentPlayer--;
		}
		else
		{
			currentPlayer = players.Count - 1;
		}

        NewCharacterCheck(currentPlayer);

        MoveRight(currentPlayer, true);
	}

    /// <summary>
    /// Метод, отвечающий за перемещение персонажа влево
    /// </summary>
	void MoveLeft(int _currentPlayer, bool _isActive)
	{
		players[_currentPlayer].SetActive(_isActive);
		players[_currentPlayer].transform.position = centrPosition.position;
        // Uses the field, not the argument. Both callers pass currentPlayer, so the same model is
        // affected.
        players[currentPlayer].transform.eulerAngles = normalRotation;

        meshRenderer = players[currentPlayer].GetComponentInChildren<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// Метод, отвечающий за перемещение персонажа вправо
    /// </summary>
    void MoveRight(int _currentPlayer, bool _isActive)
	{
		players[_currentPlayer].SetActive(_isActive);
		players[_currentPlayer].transform.position = centrPosition.position;
        players[currentPlayer].transform.eulerAngles = normalRotation;

        meshRenderer = players[currentPlayer].GetComponentInChildren<SkinnedMeshRenderer>();
    }

    //------------------------------------------------------------------------------
    #region [SKINS]
    //------------------------------------------------------------------------------
    public void ButtonActiveSkin1()
    {
        // Skin buttons work only when skins are bought. Buttons 1–3 map to skin indexes 0–2.
        // Otherwise a fail sound plays and nothing changes.
        if (PlayerPrefsHelper.GetInt("Skins_Bought", 0) == 1)
        {
            if (SoundPlayer.Instance != null)
            {
                SoundPlayer.Instance.PlayClick();
            }

            ActiveSkin(0);
        }        
        else
        {
            if (SoundPlayer.Instance != null)
            {
                SoundPlayer.Instance.PlayFail();
            }
        }
               
    }

    public void ButtonActiveSkin2()
    {
        if (PlayerPrefsHelper.GetInt("Skins_Bought", 0) == 1)
        {
            if (SoundPlayer.Instance != null)
            {
                SoundPlayer.Instance.PlayClick();
            }

            ActiveSkin(1);
        }
        else
        {
            if (SoundPlayer.Instance != null)
            {
                SoundPlayer.Instance.PlayFail();
            }
        }
    }

    public void ButtonActiveSkin3()
    {
        if (PlayerPrefsHelper.GetInt("Skins_Bought", 0) == 1)
        {
            if (SoundPlayer.Instance != null)
            {
                SoundPlayer.Instance.PlayClick();
            }

            ActiveSkin(2);
        }
        else
        {
            if (SoundPlayer.Instance != null)
            {
                SoundPlayer.Instance.PlayFail();
            }
        }
    }

    private void SkinNotBought()
    {
        InternetManager.instance.InternetRequest(CallPurchase, CallNoInternet);
    }

    private void CallPurchase()
    {
        // Sends a purchase request for product 9 as a non-consumable, tagged "character".
        CustomeIAP.instance.BuyRequest(9, false, "character");
    }

    private void CallNoInternet()
    {
        PanelManager.instance.OpenCooperativePanel(PanelID.NoInternetScreen);
    }

    public void ActiveSkin(int _skin)
    {
        // Indexes 0–4 each have their own material list, and _skin must be within that list. For
        // any other index no material changes, but the choice is still stored.
        switch(currentPlayer)
        {
            case 0:
                meshRenderer.material = skinsGreenBoy[_skin];
                break;
            case 1:
                meshRenderer.material = skinsLilWayne[_skin];
                break;
            case 2:
                meshRenderer.material = skinsGirlBlack[_skin];
                break;
            case 3:
                meshRenderer.material = skinsGirlDread[_skin];
                break;
            case 4:
                meshRenderer.material = skinsChen[_skin];
                break;
        }
        // Stored under a key built from the index, for example "Skin_Character2", which Init reads
        // back.
        PlayerPrefsHelper.SetInt("Skin_Character" + currentPlayer, _skin);
    }

    //------------------------------------------------------------------------------
    #endregion
    //------------------------------------------------------------------------------
}
