/*
 * Runs a menu and garage screen that shows one car model at a time, orbits the camera around it,
 * shows its stats and price, and sells it for in-game coins or through a store purchase, keeping
 * ownership and the coin balance in PlayerPrefs. The index temp ties it all together: Awake reads
 * it from the "Player No" key, Next and Previous cycle it, and Vehical_lock, Detail, the purchase
 * methods and garage_to_Level all branch on it. Start shows the menu and, one second later, begins
 * loading scene 1 in the background with activation held back; Level_To_Play later releases that
 * load, either directly or after an interstitial ad. Update runs every frame to refresh the coin
 * text, ease the stat bars, handle the Escape key, and drive the camera orbit and zoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Vehicle_selection : MonoBehaviour
{
    /// <summary>
    /// buy_button and car_select_button are shown in turn, depending on whether the current car is
    /// owned. IAP is switched on only for an unowned car, and only while Show_AIP is true.
    /// </summary>
    public GameObject buy_button, not_enough_cash, back, car_select_button, IAP, Loading;
    public GameObject MainMenuPanel, VehicleSelectionPanel, LevelSelectionPanel, LevelLockWarning, QuitPanel, DummyLoading, SoundOff, NotAvailable, RewardPanel, loading_advert_panel;


    /// <summary>
    /// Index of the car shown from cars_in_garage; Next and Previous wrap it within the array.
    /// Index 0 is the free car, and indices 1 to 9 map to the PlayerPrefs keys buyCar2 to buyCar10,
    /// one above the index.
    /// </summary>
    private int temp;
    private GameObject main_cam;
    /// <summary>
    /// One object per level; Locking hides the first Level_Unlocked entries and shows the rest.
    /// </summary>
    public GameObject[] Locks;
    public Transform player_lookat;
    public Text Cash_text, Price_text,IAP_PriceText;  
    private AsyncOperation asyn;
    private GameObject player;
    private bool zoomin;
    private bool zoomout;
    /// <summary>
    /// x is the angle in degrees that Update passes to RotateAround each frame, eased toward a
    /// target rather than set directly.
    /// </summary>
    private float x, y;
    private Vector3 mouseReference;
    private Vector3 mouseOffset;
    private Vector3 rotation;
    /// <summary>
    /// Stat bars whose fillAmount (0 to 1) Detail eases toward per-car targets every frame.
    /// </summary>
    public Image speed, handling, brake;
    public GameObject[] cars_in_garage;
    private Color color_value;
    private float time_to_rotate;
    public float sensitivity = 1f;
    private Camera maincamera;
    public float cameraRotateSpeed = 5f;
    /// <summary>
    /// Points at this component so other scripts can reach it statically; each Awake overwrites it.
    /// </summary>
    public static Vehicle_selection instance;
    /// <summary>
    /// Store prices cached by InappPriceUpdate, one per car index 1 to 9 (Price2 is index 1). Each
    /// stays 0 until fetched, and Vehical_lock writes it into IAP_PriceText.
    /// </summary>
    private float Price2, Price3, Price4, Price5, Price6, Price7, Price8, Price9, Price10;
    /// <summary>
    /// Static flag checked before the store button is shown or store prices are refreshed.
    /// </summary>
    public static bool Show_AIP;
    /// <summary>
    /// Turned on when the vehicle panel opens and off when returning to the menu; gates the whole
    /// orbit block in Update.
    /// </summary>
    bool CameraMovement;
    /// <summary>
    /// Handle to the background load of scene 1 begun by LoadNextScene; it stays null for about the
    /// first second after Start.
    /// </summary>
    private AsyncOperation async;
   
    /// <summary>
    /// Sets timeScale to 1 so that the Time.deltaTime easing and the Invoke delays in this scene
    /// actually advance. Also shows the saved car before Start runs.
    /// </summary>
    void Awake()
    {
        Time.timeScale = 1;
        instance = GetComponent<Vehicle_selection>();
        main_cam = gameObject;
        // With no saved key GetInt returns 0, so the free car is shown.
        temp = PlayerPrefs.GetInt("Player No");
        cars_in_garage[temp].SetActive(true);
        // main_cam is this same object, so the orbit in Update moves this camera.
        maincamera = main_cam.GetComponent<Camera>();
        if (GoogleAnalyticsV3.instance)
           GoogleAnalyticsV3.instance.LogScreen("Garage ");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    /// <summary>
    /// Finds the Player-tagged object and refreshes the buy and select buttons for the current car.
    /// </summary>
    public void find_target()
    {

        player = GameObject.FindGameObjectWithTag("Player");
        Vehical_lock();
        
    }
    public void reward_panel_open()
    {
        RewardPanel.SetActive(true);
    }
    public void My_Back()
    {
        RewardPanel.SetActive(false);
    }
    /// <summary>
    /// Order matters here: IAP is hidden first, then find_target runs Vehical_lock, which may show
    /// IAP again for an unowned car when Show_AIP is set.
    /// </summary>
    void Start()
    {
        DummyLoading.SetActive(true);
        Loading.SetActive(false);
        MainMenuPanel.SetActive(true);
        VehicleSelectionPanel.SetActive(false);
        Sound_check();
        IAP.SetActive(false);
        rotation = Vector3.up;
        find_target();
        not_enough_cash.SetActive(false);
       
        // Invoke delays use scaled time, which Awake has just reset to 1. The preload starts at
        // one second, and the dummy loading panel lifts at five.
        Invoke("LoadNextScene", 1f);
        Invoke("DummyLoadingOff", 5f);
        if(IAS_Manager.Instance)
        IAS_Manager.Instance.ResetMainBanners();
        // "Stop Ads" becomes 1 once Iap_Purchase_Complete runs, after which later sessions request
        // no banner.
        if (PlayerPrefs.GetInt("Stop Ads",0)==0)
        {
            AdmobManager.instance.RequestBanner();
        }  
        // Requests an interstitial up front so that Level_To_Play can find one ready.
        Load_admob();
    }

    /// <summary>
    /// Loads build index 1 in the background but holds activation, so it loads while the menu is in
    /// use and switches only when allowSceneActivation is set in Level_To_Play or wait_advert.
    /// While activation is held, Unity reports progress up to 0.9.
    /// </summary>
    void LoadNextScene()
    {
        async = SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;
    }

    void DummyLoadingOff()
    {
        DummyLoading.SetActive(false);
        MainMenuPanel.SetActive(true);
    }

    void Update()
    {
        // Reads Coins every frame, so a balance changed anywhere shows on the next frame.
        Cash_text.text = PlayerPrefs.GetInt("Coins").ToString();
        Detail();
        // Escape closes the innermost screen: the vehicle panel returns to the menu, and the level
        // panel returns to the garage. Otherwise it toggles the quit panel, unless the loading
        // screen is up.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (VehicleSelectionPanel.activeInHierarchy)
            {
                Back_garage_to_menu();
            }
            else if (LevelSelectionPanel.activeInHierarchy)
            {
                Level_To_Garage();
            }
            else if (!Loading.activeInHierarchy)
            {
                Quit();
            }
        }

        
        if (CameraMovement == true)
        {
            if (Input.touchCount == 1)
            {
                switch (Input.GetTouch(0).phase)
                {
                    case TouchPhase.Moved:
                        {
                            // For a swipe, the horizontal delta is clamped to ±2 and then scaled,
                            // so with cameraRotateSpeed 5 the target is at most 10 degrees per
                            // frame. At 60 fps the factor is 3 × 0.0167 ≈ 0.05, so x closes about
                            // 5% of the gap each frame.
                            x = Mathf.Lerp(x, Mathf.Clamp(Input.GetTouch(0).deltaPosition.x, -2, 2) * cameraRotateSpeed, Time.deltaTime * 3);
                            // Clamping first pulls a zoomed view (say 38) straight up to 50 before
                            // easing. An active zoomin later in this same frame still pulls it
                            // back toward 38.
                            maincamera.fieldOfView = Mathf.Clamp(maincamera.fieldOfView, 50, 60);
                            maincamera.fieldOfView = Mathf.Lerp(maincamera.fieldOfView, 50, Time.deltaTime);
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                // With no single-finger touch, the camera drifts slowly. With cameraRotateSpeed 5
                // it eases toward 0.1 degrees per frame, and the view widens back toward 60 unless
                // a zoom-in is under way.
                x = Mathf.Lerp(x, cameraRotateSpeed * 0.02f, Time.deltaTime * 3);
                if (!zoomin)
                maincamera.fieldOfView = Mathf.Lerp(maincamera.fieldOfView, 60, Time.deltaTime);
            }
            // Turns about the vertical axis through player_lookat by x degrees per frame, so orbit
            // speed grows with frame rate.
            main_cam.transform.RotateAround(player_lookat.position, Vector3.up, x);
        }

        // The else keeps the two zooms apart; if both flags were set, zoomin would run first. Zoom
        // sets only one of them.
        if (zoomin == true)
        {

            // Lerp only approaches 38 from above, so zoom-in counts as done once the value passes
            // 38.5.
            maincamera.fieldOfView = Mathf.Lerp(maincamera.fieldOfView, 38, 1.2f * Time.deltaTime);
            if (maincamera.fieldOfView < 38.5f)
            {
                zoomin = false;
            }
        }else
      if (zoomout == true)
        {

            // Mirrors the zoom-in: Lerp approaches 60 from below, so passing 59.5 ends the
            // zoom-out.
            maincamera.fieldOfView = Mathf.Lerp(maincamera.fieldOfView, 60, 1.2f * Time.deltaTime);
            if (maincamera.fieldOfView > 59.5f)
            {
                zoomout = false;
            }
        }
    }

    /// <summary>
    /// Shows the current car again, since leaving for the menu hides it, and turns the orbit on.
    /// </summary>
    public void Menu_To_Garage()
    {
        MainMenuPanel.SetActive(false);
        cars_in_garage[temp].SetActive(true);
        VehicleSelectionPanel.SetActive(true);    
        CameraMovement = true;
    }
    /// <summary>
    /// Hides the car so it doesn't show behind the menu, and stops the orbit.
    /// </summary>
    public void Back_garage_to_menu()
    {
        MainMenuPanel.SetActive(true);
        cars_in_garage[temp].SetActive(false);
        VehicleSelectionPanel.SetActive(false);
        CameraMovement = false;
    }
    /// <summary>
    /// Saves the shown index as the chosen car under "Player No", then reads it back into temp,
    /// which gives the same value, and hides that car. Locking then refreshes the level locks from
    /// Level_Unlocked. CameraMovement is left as it was.
    /// </summary>
    public void garage_to_Level()
    {
        LevelSelectionPanel.SetActive(true);
        VehicleSelectionPanel.SetActive(false);
        PlayerPrefs.SetInt("Player No", temp);
        cars_in_garage[temp].SetActive(false);
        temp = PlayerPrefs.GetInt("Player No", 0);
        cars_in_garage[temp].SetActive(false);
        Locking();
    }
    /// <summary>
    /// Returns from levels to the garage and re-shows the car at the saved index.
    /// </summary>
    public void Level_To_Garage()
    {
        LevelSelectionPanel.SetActive(false);
        cars_in_garage[temp].SetActive(true);
        VehicleSelectionPanel.SetActive(true);
        CameraMovement = true;
    }
    /// <summary>
    /// Wraps forward: with ten cars, index 9 goes to 0. The old car is hidden before temp changes
    /// so the right object is switched off, and Vehical_lock then re-derives the buttons for the
    /// new index.
    /// </summary>
    public void Next()
    {
        cars_in_garage[temp].SetActive(false);
        

        if (temp < cars_in_garage.Length-1)
        {
            temp++;
        }
        else
        {
            temp = 0;
        }
        cars_in_garage[temp].SetActive(true);
        Vehical_lock();
    }

    /// <summary>
    /// Wraps backward: index 0 goes to Length − 1, which is 9 with ten cars.
    /// </summary>
    public void Previous()
    {
        cars_in_garage[temp].SetActive(false);
        if (temp >0)
        {
            temp--;
        }
        else
        {
            temp = cars_in_garage.Length - 1;
        }
        cars_in_garage[temp].SetActive(true);
        Vehical_lock();
    }

    /// <summary>
    /// Sets the buttons and price labels for temp. For indices 1 to 9, a buyCar key of 1 means
    /// owned: select is shown and buy and IAP are hidden. Otherwise buy is shown with a coin price
    /// of 2500 × temp (index 4 → 10000) plus the cached store price. An index outside 0 to 9 only
    /// hides buy.
    /// </summary>
    void Vehical_lock()
    {        
        buy_button.SetActive(false);
        if(temp == 0)
        {
            buy_button.SetActive(false);
            IAP.SetActive(false);
            car_select_button.SetActive(true);
            Price_text.text = "Free";
        }
        else if (temp == 1)
        {
            if (PlayerPrefs.GetInt("buyCar2") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
               
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "2500";
                // The cached field is 0 until InappPriceUpdate has fetched it, so the label reads
                // 0 before then.
                IAP_PriceText.text = Price2.ToString();
                car_select_button.SetActive(false);
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
            }
        }else
         if (temp == 2)
        {
            if (PlayerPrefs.GetInt("buyCar3") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
               
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "5000";
                IAP_PriceText.text = Price3.ToString();
                car_select_button.SetActive(false);
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
            }
        }
        else
         if (temp == 3)
        {
            if (PlayerPrefs.GetInt("buyCar4") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
               
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "7500";
                IAP_PriceText.text = Price4.ToString();
                car_select_button.SetActive(false);
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
            }
        }
        else if (temp == 4)
        {
            if (PlayerPrefs.GetInt("buyCar5") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
               
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "10000";
                IAP_PriceText.text = Price5.ToString();
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
                car_select_button.SetActive(false);
            }
        }
        else if(temp == 5)
        {
            if (PlayerPrefs.GetInt("buyCar6") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
               
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "12500";
                IAP_PriceText.text = Price6.ToString();
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
                car_select_button.SetActive(false);
            }
        }
        else if(temp == 6)
        {
            if (PlayerPrefs.GetInt("buyCar7") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
              
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "15000";
                IAP_PriceText.text = Price7.ToString();
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
                car_select_button.SetActive(false);
            }
        }
        else if (temp == 7)
        {
            if (PlayerPrefs.GetInt("buyCar8") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
               
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "17500";
                IAP_PriceText.text = Price8.ToString();
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
                car_select_button.SetActive(false);
            }
        }
        else if (temp == 8)
        {
            if (PlayerPrefs.GetInt("buyCar9") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
              
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "20000";
                IAP_PriceText.text = Price9.ToString();
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
                car_select_button.SetActive(false);
            }
        }
        else if (temp == 9)
        {
            if (PlayerPrefs.GetInt("buyCar10") == 1)
            {
                buy_button.SetActive(false);
                IAP.SetActive(false);
                car_select_button.SetActive(true);
                Price_text.text = "O";
              
            }
            else
            {
                buy_button.SetActive(true);
                Price_text.text = "22500";
                IAP_PriceText.text = Price10.ToString();
                if (Show_AIP)
                {
                    IAP.SetActive(true);
                }
                car_select_button.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the cash warning; Purchase_vehical schedules it 2.5 seconds after each failed try.
    /// </summary>
    void warning_off()
    {
        not_enough_cash.SetActive(false);
    }
    /// <summary>
    /// Coin purchase for temp, using the same 2500 × temp table as Vehical_lock. If the balance
    /// covers the price, the ownership key is set and the price subtracted; 12000 coins buying
    /// index 4 leaves 2000. Otherwise a warning animates, and CancelInvoke restarts its 2.5-second
    /// timer so an older timer can't hide a newer warning early. Index 0 only refreshes.
    /// </summary>
    public void Purchase_vehical()
    {
        if (temp == 1)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 2500)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar2", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 2500);
            }
            else
            {
                not_enough_cash.SetActive(true);
               
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
        if (temp == 2)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 5000)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar3", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 5000);
            }
            else
            {
                not_enough_cash.SetActive(true);
               
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 3)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 7500)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar4", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 7500);
            }
            else
            {
                not_enough_cash.SetActive(true);
                
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 4)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 10000)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar5", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 10000);
            }
            else
            {
                not_enough_cash.SetActive(true);

               
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 5)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 12500)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar6", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 12500);
            }
            else
            {
                not_enough_cash.SetActive(true);

           
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 6)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 15000)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar7", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 15000);
            }
            else
            {
                not_enough_cash.SetActive(true);
              
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 7)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 17500)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar8", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 17500);
            }
            else
            {
                not_enough_cash.SetActive(true);
               
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 8)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 20000)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar9", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 20000);
            }
            else
            {
                not_enough_cash.SetActive(true);
               
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }else
       if (temp == 9)
        {
            if (PlayerPrefs.GetInt("Coins", 50) >= 22500)
            {
                buy_button.SetActive(false);
                car_select_button.SetActive(true);
                PlayerPrefs.SetInt("buyCar10", 1);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - 22500);
            }
            else
            {
                not_enough_cash.SetActive(true);
               
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().SetText("You don't have enough cash.");
                not_enough_cash.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
                CancelInvoke("warning_off");
                Invoke("warning_off", 2.5f);
            }
        }
        // Updates the text at once instead of waiting for Update. Vehical_lock then rebuilds the
        // buttons from the stored keys, so they match what was saved.
        Cash_text.text = PlayerPrefs.GetInt("Coins", 0).ToString();
        Vehical_lock();
    }

    /// <summary>
    /// Starts a store purchase for the product id "{temp+1}.plane"; ownership is not recorded here
    /// but in Iap_Purchase_Complete. Vehical_lock runs while the car is still unowned, and a price
    /// fetched by InappPriceUpdate reaches IAP_PriceText only on the next Vehical_lock call.
    /// </summary>
    public void Purchase_vehical_Via_InApp()
    {
        if(temp == 1)
        {
            GoogleIAB.Instance().Purchase("2.plane");
        } else if (temp == 2)
        {
            GoogleIAB.Instance().Purchase("3.plane");
        }
        else if (temp == 3)
        {
            GoogleIAB.Instance().Purchase("4.plane");
        }
        else if (temp == 4)
        {
            GoogleIAB.Instance().Purchase("5.plane");
        }
        else if (temp == 5)
        {
            GoogleIAB.Instance().Purchase("6.plane");
        }
        else if (temp == 6)
        {
            GoogleIAB.Instance().Purchase("7.plane");
        }
        else if (temp == 7)
        {
            GoogleIAB.Instance().Purchase("8.plane");
        }
        else if (temp == 8)
        {
            GoogleIAB.Instance().Purchase("9.plane");
        }
        else if (temp == 9)
        {
            GoogleIAB.Instance().Purchase("10.plane");
        }


        Vehical_lock();
        if (Show_AIP)
        {
            InappPriceUpdate();
        }

    }

    /// <summary>
    /// Fetches the store price only for the current car, and only while its key is 0 or missing,
    /// caching it in the matching Price field; owned cars keep their old value.
    /// </summary>
    void InappPriceUpdate()
    {
        if (temp==1 && PlayerPrefs.GetInt("buyCar2") == 0)
        {
            Price2 = GoogleIAB.Instance().GetItemPrice("2.plane");
        }
        else if (temp == 2 && PlayerPrefs.GetInt("buyCar3") == 0)
        {
            Price3 = GoogleIAB.Instance().GetItemPrice("3.plane");
        }
        else if (temp == 3 && PlayerPrefs.GetInt("buyCar4") == 0)
        {
            Price4 = GoogleIAB.Instance().GetItemPrice("4.plane");
        }else
        if (temp == 4 && PlayerPrefs.GetInt("buyCar5") == 0)
        {
            Price5 = GoogleIAB.Instance().GetItemPrice("5.plane");
        }else
        if (temp == 5 && PlayerPrefs.GetInt("buyCar6") == 0)
        {
            Price6 = GoogleIAB.Instance().GetItemPrice("6.plane");
        }else
        if (temp == 6 && PlayerPrefs.GetInt("buyCar7") == 0)
        {
            Price7 = GoogleIAB.Instance().GetItemPrice("7.plane");
        }else
        if (temp == 7 && PlayerPrefs.GetInt("buyCar8") == 0)
        {
            Price8 = GoogleIAB.Instance().GetItemPrice("8.plane");
        }else
        if (temp == 8 && PlayerPrefs.GetInt("buyCar9") == 0)
        {
            Price9 = GoogleIAB.Instance().GetItemPrice("9.plane");
        }else
        if (temp == 9 && PlayerPrefs.GetInt("buyCar10") == 0)
        {
            Price10 = GoogleIAB.Instance().GetItemPrice("10.plane");
        }
    }

    /// <summary>
    /// Marks the car at the current temp as owned, so temp must not change between Purchase and
    /// this call. It also sets "Stop Ads" and hides the banner, so finishing any store purchase
    /// ends banners here and in later sessions.
    /// </summary>
    public void Iap_Purchase_Complete()
    {

        if (temp == 1)
        {
            PlayerPrefs.SetInt("buyCar2", 1);
        }
        else if (temp == 2)
        {
            PlayerPrefs.SetInt("buyCar3", 1);
        }
        else if (temp == 3)
        {
            PlayerPrefs.SetInt("buyCar4", 1);
        }
        else if (temp == 4)
        {
            PlayerPrefs.SetInt("buyCar5", 1);
        }
        else if (temp == 5)
        {
            PlayerPrefs.SetInt("buyCar6", 1);
        }
        else if (temp == 6)
        {
            PlayerPrefs.SetInt("buyCar7", 1);
        }
        else if (temp == 7)
        {
            PlayerPrefs.SetInt("buyCar8", 1);
        }
        else if (temp == 8)
        {
            PlayerPrefs.SetInt("buyCar9", 1);
        }
        else if (temp == 9)
        {
            PlayerPrefs.SetInt("buyCar10", 1);
        }
        IAP.SetActive(false);
        buy_button.SetActive(false);
        car_select_button.SetActive(true);
        PlayerPrefs.SetInt("Stop Ads", 1);
        AdmobManager.instance.HideBannerAd();
     }

    /// <summary>
    /// Toggles the zoom. Above 40 degrees it zooms in toward 38; otherwise it zooms out toward 60.
    /// From 60 a tap zooms in; the zoom stops near 38.5, which is at most 40, so the next tap zooms
    /// out.
    /// </summary>
    public void Zoom()
    {
        if(maincamera.fieldOfView>40)
        {
            zoomin = true;
            zoomout = false;
        }
        else
        {
            zoomin = false;
            zoomout = true;
        }
    }
 
    /// <summary>
    /// Eases each bar toward fixed targets for temp at a rate of 5 × deltaTime, about 8% of the gap
    /// per frame at 60 fps. A bar at 0.2 heading to 0.45 gains about 0.02 in the first frame. An
    /// index with no branch leaves the bars where they are.
    /// </summary>
    void Detail()
    {
        int speed_seed = 5, handling_seed = 5 , brake_seed = 5;

        if (temp == 0)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.2f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.4f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.2f, brake_seed * Time.deltaTime);
        }
        else if (temp == 1)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.45f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.3f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.4f, brake_seed * Time.deltaTime);
        }
        else if (temp == 2)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.65f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.45f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.7f, brake_seed * Time.deltaTime);
        }

        else if (temp == 3)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.4f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.55f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.6f, brake_seed * Time.deltaTime);
        }

        else if (temp == 4)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.65f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.73f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.4f, brake_seed * Time.deltaTime);
        }

        else if (temp == 5)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.7f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.85f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.5f, brake_seed * Time.deltaTime);
        }

        else if (temp == 6)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.8f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.85f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.7f, brake_seed * Time.deltaTime);
        }

        else if (temp == 7)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.85f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.9f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.75f, brake_seed * Time.deltaTime);
        }
        else if (temp == 8)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.7f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.8f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.9f, brake_seed * Time.deltaTime);
        }
        else if (temp == 9)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.85f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.95f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.7f, brake_seed * Time.deltaTime);
        }
        else if (temp == 10)
        {
            speed.fillAmount = Mathf.Lerp(speed.fillAmount, 0.98f, speed_seed * Time.deltaTime);
            handling.fillAmount = Mathf.Lerp(handling.fillAmount, 0.75f, handling_seed * Time.deltaTime);
            brake.fillAmount = Mathf.Lerp(brake.fillAmount, 0.93f, brake_seed * Time.deltaTime);
        }

    }

    /// <summary>
    /// "Sound" defaults to 1 (on). A value of 0 mutes the global AudioListener and shows SoundOff,
    /// and any other stored value changes nothing.
    /// </summary>
    void Sound_check()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            AudioListener.volume = 0;
            SoundOff.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            AudioListener.volume = 1;
            SoundOff.SetActive(false);
        }
    }

    /// <summary>
    /// The else-if makes a single flip per call; Sound_check then applies the new value to the
    /// listener and the icon.
    /// </summary>
    public void Sound_set()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        else if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        Sound_check();
    }

    /// <summary>
    /// Runs the ad-then-load sequence as a coroutine so the waits don't block the frame.
    /// </summary>
    void show_admob()
    {
        StartCoroutine(wait_advert());
    }

    /// <summary>
    /// After one second, while loading_advert_panel is up, shows the ad. 0.1 seconds later it
    /// releases the preload, or loads scene 1 directly if the preload hasn't begun yet. Three
    /// seconds after that it requests the next interstitial.
    /// </summary>
    IEnumerator wait_advert()
    {
        yield return new WaitForSeconds(1f);
        AdmobManager.instance.ShowInterstitial();
        yield return new WaitForSeconds(.1f);
        if (async != null) async.allowSceneActivation = true;
        else SceneManager.LoadScene(1);
        yield return new WaitForSeconds(3f);
        Load_admob();
    }

    void Load_admob()
    {
        AdmobManager.instance.RequestInterstitial(false);
    }

    /// <summary>
    /// Level no is playable when no ≤ Level_Unlocked, which defaults to 1, so level 1 is open on a
    /// first run. CurrentLevel is stored before any load begins. A locked level shows a warning
    /// whose 4-second hide timer is restarted on each tap.
    /// </summary>
    public void Level_To_Play(int no)
    {
        if (PlayerPrefs.GetInt("Level_Unlocked", 1) >= no)
        {
            PlayerPrefs.SetInt("CurrentLevel", no);

            if (AdmobManager.instance.IsInterstitialReady())
            {
                loading_advert_panel.SetActive(true);
                show_admob();
            }
            else
            {
                Loading.SetActive(true);
                // Once the preload has begun, a direct load would wait behind it, so the preload
                // is let in instead.
                if (async != null) async.allowSceneActivation = true;
                else SceneManager.LoadScene(1);
            }
        }
        else
        {
            LevelLockWarning.SetActive(true);
            LevelLockWarning.GetComponent<TextFx.TextFxUGUI>().SetText("Please complete previous missions to unlock next ones.");
            LevelLockWarning.GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0f, 0);
            CancelInvoke("WaringOff");
            Invoke("WaringOff", 4f);
        }
    }

    void WaringOff()
    {
        LevelLockWarning.SetActive(false);
    }

    /// <summary>
    /// With Level_Unlocked 3, Locks[0] to Locks[2] are hidden and Locks[3] onward are shown, so the
    /// count of open locks equals Level_Unlocked.
    /// </summary>
    void Locking()
    {
        int lock_count = PlayerPrefs.GetInt("Level_Unlocked", 1);
        for (int i = 0; i < Locks.Length; i++)
        {
            if (i < lock_count)
            {
                Locks[i].SetActive(false);
            }
            else
            {
                Locks[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Toggles the quit panel; Update also calls this on Escape, so one key press opens it and the
    /// next closes it.
    /// </summary>
    public void Quit()
    {
        if (QuitPanel.activeInHierarchy)
        {
            QuitPanel.SetActive(false);
        }
        else
        {
            QuitPanel.SetActive(true);
        }
    }
    public void Quit_Yes()
    {
        Application.Quit();
    }
    /// <summary>
    /// Logs a Rate Us screen to analytics when that instance exists, then opens the store page in
    /// the platform browser or store app.
    /// </summary>
    public void RateUs()
    {
        if (GoogleAnalyticsV3.instance)
            GoogleAnalyticsV3.instance.LogScreen("Quit: Rate Us");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Zenvatia.AirplaneFlySimulator");
    }
}
