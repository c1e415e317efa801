using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Used for all unlockable game items, such as bosses/biomes, weapons, and landing zones.
/// UnlockableObjects work by having other UnlockableObjects attached to it - the higherTierUnlockable -> lowerTierUnlockable relationship
/// 
/// 
/// 
///     EXAMPLE CHAIN ON WEAPONS TITLE SCREEN: 
/// 
///      - there is an area of cleanup that is only cleaned up by tapping with a tool
///         - the tool will bounce around the screen, tapping on the cleanup zone
///         - the cleanup zone has the tool lowertierUnlockable attached to it - the tool
///             must be unlocked before this area can be tapped. If the tool isn't unlocked,
///             only the weak tool can be used.
///                 
///         - if the cleanup zone is at least 80% finished:
///             - then - 20% of all tap cleanup objects disappear
///             - then - the laser turret is unlocked 
///                 - the laser turret is a higherTierUnlockable for the cleanup zone
///                 
///                 
/// THIS IS THE WAY TO SET THIS CHAIN UP WITH THE UNLOCKABLE SCRIPT:
/// 
///     - create an empty gameobject, that is NOT a child of the Weapons Title. 
///         - probably a good idea to keep the unlockables next to each other in the hierarchy, so we can keep
///         track of an objects unlocked status with its identifier.
///         
///     - add the Unlockable and TimeStampUnlock scripts to this object. We'll add our higher tier unlockable
///     soon, so leave it null for now.
///     
///     - For our example, we want the tap cleanup to unlock when we use the low powered gun and the laser gun, so the tap gizmo
///     should be the lower tier unlockable for both the gun and laser.
///         - do that now.
///     
/// 
/// </summary>
public class UnlockableObject : MonoBehaviour
{
    public bool IsUnlocked = false;

    [SerializeField] private bool isTimeStampUnlocked = false;
    [SerializeField] private bool addsBuildIcons = false;

    [Tooltip("Unlockable directly above this object in the unlockable chain")]
    [SerializeField] private UnlockableObject higherTierUnlockable = null;
    [SerializeField] private string Name;

    [Tooltip("All lower tiered objects that must be unlocked before this object is unlocked")]
    [SerializeField] private UnlockableObject[] lowerTierUnlockables = null;

    [Header("Time-based Unlock Info")]

    // a countdown to show how long it will be until an object is unlocked
    [SerializeField] private Text timeCountdownText = null;
    
    // used to disable the unlock button if the item in question is wating to be unlocked
    [SerializeField] private Button unlockButton = null;

    // The build icon that gets instantiated when a player wait-unlocks an object
    [SerializeField] private GameObject buildIcon = null;
    [SerializeField] private Sprite buildIconSprite = null;

    // the UI vertical layout group that holds the build icons
    [Tooltip("UI Vertical layout group for fillable build icons on timestamp-unlocked objects")]
    [SerializeField] private VerticalLayoutGroup buildIconGroup = null;


    [SerializeField] private UnityEvent onEnableUnityEvent = null;
    [SerializeField] private UnityEvent onNotAvailableUnityEvent = null;
    [SerializeField] private UnityEvent onAvailableTimeStampSetUnityEvent = null;
    [SerializeField] private UnityEvent onAvailableUnityEvent = null;
    [SerializeField] private UnityEvent onUnlockTimeStampSetUnityEvent = null;
    [SerializeField] private UnityEvent onUnlockUnityEvent = null;

    private TimeStampUnlock timeStampUnlock;
    /// <summary>
    /// Saved prefs are keyed by this name chain, so renaming any object in the chain loses its
    /// saved state.
    /// </summary>
    private string identifier;
    private ImageFill currentFillImage;

    // used in landing zones - if these aren't available on startup, they're locked until the player
    // has beaten the biome challenge
    [SerializeField] private bool availableForUnlockAtStart = true;

    public delegate void Unlock();
    public event Unlock OnUnlock;

    public UnlockableObject HigherTierUnlockable
    {
        get
        {
            return higherTierUnlockable;
        }
        set
        {
            higherTierUnlockable = value;
        }
    }

    public void UnlockObject()
    {
        IsUnlocked = true;
        // Saved, so Initialize restores the unlock in later sessions.
        PlayerPrefs.SetString(identifier + "State", "Unlocked");

        onUnlockUnityEvent.Invoke();

        if(OnUnlock != null)
        {
            OnUnlock();
        }

        if(HigherTierUnlockable)
        {
            // Unlocking cascades upward: the higher tier re-checks now that this one is unlocked.
            HigherTierUnlockable.CheckUnlockedStatus();
        }

        if (currentFillImage)
        {
            Destroy(currentFillImage.gameObject);
            currentFillImage = null;
        }
    }

    /// <summary>
    /// Called from the purchasewithcurrency
    /// </summary>
    public void SetUnlockTimeStamp(System.DateTime time, float waitTime)
    {
        PlayerPrefs.SetString(identifier + "UnlockTime", time.ToString());
        PlayerPrefs.SetFloat(identifier + "WaitTime", waitTime);
        // The state is written before GetSecondsLeft, which picks UnlockTime or AvailableTime by
        // the state.
        PlayerPrefs.SetString(identifier + "State", "WaitingToBeUnlocked");

        int secondsLeft = GetSecondsLeft();

        if(addsBuildIcons)
            AddToBuildIcons(buildIcon, secondsLeft);
        
        // The unlock button must be assigned for a time-stamped unlock.
        unlockButton.interactable = false;

        onUnlockTimeStampSetUnityEvent.Invoke();
    }

    public void SetAvailableTimeStamp(System.DateTime time)
    {
        PlayerPrefs.SetString(identifier + "AvailableTime", time.ToString());
        PlayerPrefs.SetString(identifier + "State", "WaitingToBeMadeAvailable");

        // The state was set to waiting-to-be-made-available just above, so this reads
        // AvailableTime.
        int secondsLeft = GetSecondsLeft();

        if(addsBuildIcons)
            AddToBuildIcons(buildIcon, secondsLeft);

        onAvailableTimeStampSetUnityEvent.Invoke();
    }

    public void AddToBuildIcons(GameObject newIcon, float seconds)
    {
        // Only one build icon per unlockable.
        if (currentFillImage != null)
            return;

        currentFillImage = Instantiate(newIcon, buildIconGroup.transform).GetComponent<ImageFill>();
        if (currentFillImage)
        {
            currentFillImage.SetImage(buildIconSprite); 
            // A saved wait time is used as the total; otherwise the seconds left become the total,
            // so the fill starts empty.
            currentFillImage.SetBuildTime(PlayerPrefs.GetFloat(identifier + "WaitTime", 0) != 0 ? PlayerPrefs.GetFloat(identifier + "WaitTime", 0) : seconds);
        }

        // Rebuilds the layout group so the new icon is positioned in the group.
        LayoutRebuilder.MarkLayoutForRebuild(buildIconGroup.transform as RectTransform);
    }

    public bool CheckUnlockedStatus()
    {
        if (IsUnlocked)
        {
            return true;
        }

        // if this unlockable doesn't have an unlock timestamp associated with it, it should ust be manually unlocked this session
        if(!IsUnlocked && PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked" || 
            isTimeStampUnlocked && PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" && timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty)))
        {
            print("unlocking bc timestamp has passed");
            UnlockObject();
            return true;
        }

        // Assumed unlocked until a locked lower tier is found; with no lower tiers it unlocks at
        // once.
        IsUnlocked = true;

        foreach (UnlockableObject unlockable in lowerTierUnlockables)
        { 
            // Uses each lower tier's in-memory flag, not its saved state.
            if (!unlockable.IsUnlocked)
            {
                IsUnlocked = false;
                return false;
            }
        }

        if (IsUnlocked)
        {
            UnlockObject();
        }

        return true;
    }

    public void MakeAvailableForUnlock()
    {
        PlayerPrefs.SetString(identifier + "Available", "true");

        // Returns the object to plain Locked, which stops the countdown updates in Update.
        PlayerPrefs.SetString(identifier + "State", "Locked");

        if(currentFillImage)
        {
            Destroy(currentFillImage.gameObject);
            currentFillImage = null;
        }

        onAvailableUnityEvent.Invoke();
    }

    private void Update()
    {
        // Only time-stamped unlockables tick, and they need a TimeStampUnlock component on this
        // object.
        if(!isTimeStampUnlocked)
        {
            return;
        }

        if(!IsUnlocked)
        {
            if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                if(currentFillImage)
                {
                    currentFillImage.SetCurrentFill(GetSecondsLeft());
                }

                ShowTimeLeft();
            }

            if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" && 
                timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty)))
            {
                // UnlockObject sets IsUnlocked, so this branch runs once.
                UnlockObject();
            }
            else if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable" && 
                timeStampUnlock.CheckIfTimeStampHasPassed(PlayerPrefs.GetString(identifier + "AvailableTime", string.Empty)))
            {
                // Moves the state to Locked, so this branch runs once.
                MakeAvailableForUnlock();
            }
        }
    }

    private int GetSecondsLeft()
    {
        string storedTimeStamp = PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" ? PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty) : PlayerPrefs.GetString(identifier + "AvailableTime", string.Empty);

        System.TimeSpan timeLeft = timeStampUnlock.GetTimeSpanLeft(storedTimeStamp);
        // Only the minutes and seconds parts count; 1:02:05 left gives 125.
        return timeLeft.Minutes * 60 + timeLeft.Seconds;
    }

    private void ShowTimeLeft()
    {
        if(timeCountdownText == null)
            return;

        string storedTimeStamp = PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" ? PlayerPrefs.GetString(identifier + "UnlockTime", string.Empty) : PlayerPrefs.GetString(identifier + "AvailableTime", string.Empty);


        System.TimeSpan timeLeft = timeStampUnlock.GetTimeSpanLeft(storedTimeStamp);
        // Hours are not shown; 1:02:05 left displays "2:05".
        timeCountdownText.text = string.Format("{0:0}:{1:00}", timeLeft.Minutes, timeLeft.Seconds);
    }


	void Awake ()
    {
    }

    private void OnEnable()
    {
        // Invoked before the identifier and state are set up.
        onEnableUnityEvent.Invoke();
        Initialize();
    }

    void Initialize()
    {
        // Without the component the time-stamp checks have nothing to call.
        if(GetComponent<TimeStampUnlock>())
        {
            timeStampUnlock = GetComponent<TimeStampUnlock>();
        }
    
        // The object's name plus every higher tier's name; "Gun" under "Laser" gives "GunLaser".
        identifier = gameObject.name;
        UnlockableObject curUnlockable = this;
        while (curUnlockable.HigherTierUnlockable != null)
        {
            curUnlockable = curUnlockable.HigherTierUnlockable;
            identifier += curUnlockable.gameObject.name;
        }

        if(!availableForUnlockAtStart && PlayerPrefs.GetString(identifier + "Available", "false") == "false")
        {
            onNotAvailableUnityEvent.Invoke();
            // Returning early skips restoring any saved state until the object is made available.
            return;
        }
        else if(!availableForUnlockAtStart && PlayerPrefs.GetString(identifier + "Available", "false") == "true")
        {
            onAvailableTimeStampSetUnityEvent.Invoke();
            onAvailableUnityEvent.Invoke();
            
        }


        if (!IsUnlocked)
        {
            if(PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" || PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                ShowTimeLeft();
            
                // A fill image kept from an earlier enable is reused instead of adding a second
                // one.
                if (addsBuildIcons && currentFillImage == null)
                    AddToBuildIcons(buildIcon, GetSecondsLeft());

            }
        }
        
        
        if(unlockButton)
        {
            // The button stays disabled while waiting or once unlocked.
            if( PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeUnlocked" || 
                PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked" || 
                PlayerPrefs.GetString(identifier + "State", "Locked") == "WaitingToBeMadeAvailable")
            {
                unlockButton.interactable = false;
            }
            
        }

        if(timeCountdownText)
        {
            if( PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked" || 
                PlayerPrefs.GetString(identifier + "State", "Locked") == "Locked" )
            {
                // The countdown is only shown while waiting.
                timeCountdownText.gameObject.SetActive(false);
            }
        }

        if (PlayerPrefs.GetString(identifier + "State", "Locked") == "Unlocked")
        {
            // Restores a saved unlock, which re-fires the unlock events and cascades to the higher
            // tier.
            UnlockObject();
        }
    }
}
