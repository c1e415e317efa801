using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LimitedShotGameManager : MonoBehaviour
{
    /// <summary>
    /// Receives the round's final point total.
    /// </summary>
    public delegate void Round(float score);

    /// <summary>
    /// When nothing subscribes, EndGameCo invokes onGameExit instead.
    /// </summary>
    public event Round OnRoundFinish;

    [Header("Targets")]
    [SerializeField] private ScaleToTargetScale[] targetsToScale;
    [SerializeField] private SpriteRenderer[] spriteRenderers;
    [SerializeField] private int startSortOrder;
    [SerializeField] private float scaleAmount = .8f;

    [Header("Scoring")]
    [SerializeField] private int maxPoints = 100;            //The maximum points the player can achieve
    [SerializeField] private float pointSliderFillSpeed=.5f;//Speed at which the point slider's filled up
    [SerializeField] private float fillDelay=1f;
    [SerializeField] private Slider pointSlider;             //Slider used to diplay points
    [SerializeField] private Text pointText;                 //text used to show numerical representation of points
    [SerializeField] private GameObject PlanetScoreCanvasObject;
    [SerializeField] private GameObject ArcadeScoreCanvasObject;

    [SerializeField] private Image[] shotImages;                  //Images that litup upon a shot landing
    [SerializeField] private Sprite hitSprite;                    //Image for shot that hit
    [SerializeField] private Sprite startSprite;                  //Image for shot that has not yet been taken
    [SerializeField] private Sprite missSprite;                   //Image for shot that missed
    [Header("Shots")]
    [SerializeField] private int numberOfShots=5;                 //Number of shots for Turn only, does not effect overall gameplay
    [SerializeField] private float delayToEndGameAfterLastShot=1;//The delay between when the last shot hits , and when the game actually ends
    [Tooltip("The delay between when one shot lands, and the shot counter is incremented")]
    [SerializeField] private float cycleShotDelay=1;              //The delay between when one shot lands, and the shot counter is incremented
    [SerializeField] private ShotNumberEvent[] shotEvents;        //Array that will contain events to invoke upon a certain shot hitting
    [SerializeField] private UnityEvent onShotHitUnityEvent;
    [SerializeField] private UnityEvent onShotMissedUnityEvent;
    [SerializeField] private UnityEvent onEnable;
    [SerializeField] private UnityEvent onGameExit;

    private bool isCurrentGameForPlanet = false;
    /// <summary>
    /// Counts completed shots, so after the first shot it reads 1.
    /// </summary>
    private int currentShotNumber =0;//ShotNumber for the current Turn
    private float currentPoints =0;  //Currenct points for the Turn
    public float currentGold = 0;

    /* Upon Enabling:
     * -Set the (currentPoints) to 0
     * -Set the (currentShotNumber) to 0
     * -Set the point slider's value to it's initial state
     * -Set all the shot images to their initial sprite
     */
    private void OnEnable()
    {
        // Invoked before the reset below, so listeners still see the last round's values.
        onEnable.Invoke();
        currentPoints = 0;
        currentShotNumber = 0;
        currentGold = 0;
        pointSlider.value = 0;
        foreach(Image xImage in shotImages)
        {
            xImage.sprite = startSprite;
        }
        ResetRenderSortOrders();
        pointText.text = "0";
    }

    /* Add points by incrementing (currentPoints) and fill the slider
     */
    public void AddPoints(int amount)
    {
        currentPoints += amount;
        pointText.text = string.Empty + currentPoints;
        // Coroutines can't start on an inactive object. Points are still counted, but the slider
        // is not filled.
        if (gameObject.activeInHierarchy) StartCoroutine(FillScoreSliderCo());
    }

    /* Initiate shot cycle
     */
    public void CycleToNextShot() {
        if (gameObject.activeInHierarchy) StartCoroutine(ShotCycleCo());
    }


    /* Mark the shotImages according to the sent in boolean 
     */
    public void MarkShotImage(bool hit)
    {
        // Uses the index before ShotCycleCo increments it. Modulo wraps extra shots, e.g. shot 5
        // with 5 images marks image 0.
        shotImages[currentShotNumber%shotImages.Length].sprite = hit? hitSprite : missSprite;
        if (hit)
        {
            onShotHitUnityEvent.Invoke();
        }
        else
        {
            onShotMissedUnityEvent.Invoke();
        }

        // The counter only advances after cycleShotDelay.
        CycleToNextShot();
    }

    /* Reset all targets render sort orders by the value of (startSortOrder)
     */
    public void ResetRenderSortOrders()
    {
        foreach(SpriteRenderer xRen in spriteRenderers)
        {
            xRen.sortingOrder = startSortOrder;
        }
    }

    /* Initiate point slider filling
     */
    public void FillSlider()
    {
        if(gameObject.activeInHierarchy)StartCoroutine(FillScoreSliderCo());
    }

    /* Scales all targetsToScale by (scaleAmount).
     */
    public void ScaleTargetsDown()
    {
        foreach (ScaleToTargetScale xScaler in targetsToScale)
        {
            xScaler.ScaleToTarget(scaleAmount);
        }
    }

    /* Reverts all targets back to their original scale
     */
    public void RevertTargetScales()
    {
        foreach (ScaleToTargetScale xScaler in targetsToScale)
        {
            xScaler.RevertToOriginalScale();
        }
    }

    /*Delay to give the arrow a chance to settle before incrementing the shot/round.
     * -Wait for the number of seconds specified by (cycleShotDelay)
     * -Increment (currentShotNumber)
     * -Go through (shotEvents) and check if the value has a match, invoking the function if it does
     * - Check to see if number of shots have been fired to end the game, end the game if they have
     */
    IEnumerator ShotCycleCo() {
        yield return new WaitForSeconds(cycleShotDelay);
        currentShotNumber++;

        foreach(ShotNumberEvent xEvent in shotEvents)
        {
            // Every event with a matching number fires, not just the first.
            if(currentShotNumber == xEvent.ShotNumber)
            {
                xEvent.ShotUnityEvent.Invoke();
            }
        }

        // Equality, so the end is triggered once, on exactly the numberOfShots-th shot.
        if (currentShotNumber == numberOfShots)
        {
            HandleGameEnd();
        }
    }

    /*Delay for (fillDelay), as per set in the inspector,and gradually fill the slider according to (pointSliderFillSpeed).
     *No speed/delay setting in inspector, enter 0 if none.
     * The gradual fill is show by incrementing (pointSlider.value) until it equals the current points dividing by the max amount of points
     */
    IEnumerator FillScoreSliderCo()
    {
        yield return new WaitForSeconds(fillDelay);
        // E.g. 40 of 100 points gives 0.4. At speed 0.5 this takes 0.8 s. The slider is only
        // raised here, never lowered.
        float target = currentPoints / maxPoints;
        // Fills started by AddPoints and FillSlider can run together, each adding its own step.
        while(pointSlider.value < target)
        {
            pointSlider.value += Time.deltaTime * pointSliderFillSpeed;
            yield return null;
        }
        
    }

    //called once number of shots are reached. Starts the EndGameCo
    private void HandleGameEnd()
    {
        StartCoroutine(EndGameCo());
    }

    /*Wait (delayToEndGameAfterLastShot) seconds to exit the game
     * -Call onRoundFinish, or onGameExit if nothing listens to it
     * -Activate the planet or arcade score canvas, set it's scoreText to (currentPoints) and goldText to (currentGold)
     */
    IEnumerator EndGameCo()
    {
        yield return new WaitForSeconds(delayToEndGameAfterLastShot);

        // Either OnRoundFinish or onGameExit runs, never both. A score canvas is shown either way.
        if(OnRoundFinish!=null)OnRoundFinish(currentPoints);
        else onGameExit.Invoke();
        // Defaults to false, so the arcade canvas is used unless SetIsForPlanet(true) ran first.
        if (isCurrentGameForPlanet)
        {
            ScoreCanvas.Instance.scoreText.text = string.Empty + currentPoints;
            ScoreCanvas.Instance.goldText.text = string.Empty + currentGold;
            PlanetScoreCanvasObject.gameObject.SetActive(true);
        } else
        {
            ArcadeScoreCanvas.Instance.scoreText.text = string.Empty + currentPoints;
            ArcadeScoreCanvas.Instance.goldText.text = string.Empty + currentGold;
            ArcadeScoreCanvasObject.gameObject.SetActive(true);
        }
    }


    public void SetIsForPlanet(bool forPlanet)
    {
        isCurrentGameForPlanet = forPlanet;
    }

    public void InvokeOnGameExit()
    {
        onGameExit.Invoke();
    }
}
