/*
 * Switches the archery, ring-toss and cleaning mini games on and off, and turns a finished round's
 * score into a wait timestamp for the current unlockable. A Toggle call records the game object
 * and subscribes a handler to that game's round-finish event. CalculateTime later hides that
 * object and detaches the unlock handler, so a Toggle must come before the round ends. Objects
 * hidden during a game are queued and reactivated together afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

//A Singleton class responsible for managing game play timing/state through delegate functions
public class MiniGameManager : MonoBehaviour
{
    public static MiniGameManager Instance;
    public LimitedShotGameManager currentShotMiniGame { get; private set; }
    [SerializeField] private GameObject ArcheryMiniGame;
    [SerializeField] private GameObject RingTossMiniGame;
    [SerializeField] private GameObject CleaningMiniGame;
    [SerializeField] private UnityEvent onFirstSetUnlockableUnityEvent;
    private UnlockableObject currentUnlockable;
    private GameObject currentMiniGameObject;
    [SerializeField] private List<GameObject> objectsToEnableAfterGame = new List<GameObject>();

    private void Awake()
    {
        // Only the first instance to wake is kept; later ones leave Instance pointing at it.
        if (Instance == null) Instance = this;
    }

    /*Add object to list to be  reenabled at the end of the mini game
     */
    public void AddObjectToEnable(GameObject newObj)
    {
        objectsToEnableAfterGame.Add(newObj);
    }


    /*Reenable all the objects in (objectsToEnableAfterGame) and clear the list
     */
    public void ReenablesObject()
    {
        foreach(GameObject xObj in objectsToEnableAfterGame)
        {
            xObj.SetActive(true);
        }
        // Cleared so the next game starts with an empty list and does not reactivate the same
        // objects again.
        objectsToEnableAfterGame.Clear();
    }

    /* Toggle the game manager's use
     */
    public void ToggleArcheryGame(bool isActive)
    {
        currentMiniGameObject = ArcheryMiniGame;
        ArcheryMiniGame.SetActive(isActive);
        // Assigned even when deactivating, so SetIsForPlanet and ring hits still find this game.
        currentShotMiniGame = ArcheryMiniGame.GetComponent<LimitedShotGameManager>();
        if (isActive) currentShotMiniGame.OnRoundFinish +=SetWaitTimeToUnlock;
    }

    public void ToggleRingTossGame(bool isActive)
    {
        currentMiniGameObject = RingTossMiniGame;
        RingTossMiniGame.SetActive(isActive);
        currentShotMiniGame = RingTossMiniGame.GetComponent<LimitedShotGameManager>();
        if (isActive) currentShotMiniGame.OnRoundFinish += SetWaitTimeToUnlock;
    }

    public void ToggleCleaningGame(bool isActive)
    {
        currentMiniGameObject = CleaningMiniGame;
        CleaningMiniGame.SetActive(isActive);
        if (isActive) CleaningMiniGame.GetComponent<TrackObjectsDestroyed>().OnRoundFinish += SetWaitTimeToMakeAvailable;
    }


    /* Set the (currentUnlockable)
     */
    public void SetCurrentUnlockable(UnlockableObject unlockable) {
        currentUnlockable = unlockable;
        // The key defaults to "true" when absent, so the event fires once until the stored flag is
        // removed.
        if (PlayerPrefs.GetString("FirstUnlockable", "true") == "true")
        {
            PlayerPrefs.SetString("FirstUnlockable", "false");
            onFirstSetUnlockableUnityEvent.Invoke();
        }
    }

    /* Sets the current game's time to unlock
     */
    public void SetWaitTimeToUnlock(float score)
    {
        DateTime waitTimeFromNow = CalculateTime(score);
        // Same seconds as CalculateTime uses: a score of 70 gives (int)30 * 2 = 60.
        float waitTime =  ((int)(100 - score))*2f;
        currentUnlockable.SetUnlockTimeStamp(waitTimeFromNow, waitTime);
    }
    public void SetWaitTimeToMakeAvailable(float score)
    {
        DateTime waitTimeFromNow = CalculateTime(score);
        currentUnlockable.SetAvailableTimeStamp(waitTimeFromNow);
    }

    private DateTime CalculateTime(float score)
    {
        // The cast truncates: a score of 75.5 gives (int)24.5 = 24, so 48 seconds; a score of 100
        // gives no wait.
        int waitTimeInSecs = ((int)(100 - score))*2;
        ScoreCanvas.Instance.waitTimeText.text = string.Empty + waitTimeInSecs;
        TimeSpan timeToWait = new TimeSpan(days: 0, hours: 0, minutes: 0, seconds: waitTimeInSecs);
        DateTime waitTimeFromNow = DateTime.Now.Add(timeToWait);

        // Hides the game that just finished and detaches the unlock handler, so the next Toggle
        // subscribes it afresh instead of stacking a second copy.
        currentMiniGameObject.SetActive(false);
        if(currentShotMiniGame) currentShotMiniGame.OnRoundFinish -= SetWaitTimeToUnlock;

        return waitTimeFromNow;
    }


    public void SetIsForPlanet(bool forPlanet)
    {
        currentShotMiniGame.SetIsForPlanet(forPlanet);
    }

    /// <summary>
    /// Unlike the Toggle methods, this attaches no OnRoundFinish handler and leaves
    /// currentMiniGameObject unchanged, so the round's end invokes the game's onGameExit event if
    /// nothing else listens.
    /// </summary>
    public void ActivateArcadeArchery()
    {
        ArcheryMiniGame.SetActive(true);
        currentShotMiniGame = ArcheryMiniGame.GetComponent<LimitedShotGameManager>();
    }
    public void ActivateArcadeRingToss()
    {
        RingTossMiniGame.SetActive(true);
        currentShotMiniGame =RingTossMiniGame.GetComponent<LimitedShotGameManager>();
    }
}
