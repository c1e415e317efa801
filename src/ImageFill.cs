using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used for setting the image and the fill amount of a radial image.
/// Used for locked landing zones.
/// </summary>
public class ImageFill : MonoBehaviour
{
    public Image buildIconImage;
    public Image buildIconBackground;
    public Image lockedIcon;

    /// <summary>
    /// Defaults to 1 so the fill has a denominator before SetBuildTime is called.
    /// </summary>
    private float buildTime = 1;

    /// <summary>
    /// Sets the total build time for the image. This is used to calculate the fill amount
    /// of a radial image
    /// </summary>
    public void SetBuildTime(float time)
    {
        buildTime = time;
    }

    public void SetImage(Sprite newSprite)
    {
        buildIconImage.sprite = newSprite;
        // The locked icon shares the build sprite.
        lockedIcon.sprite = newSprite;
    }

    /// <summary>
    /// Sets the current fill amount - used to update the radial image for landing zones
    /// </summary>
    public void SetCurrentFill(float timeLeft)
    {
        // Fraction of the build already elapsed; with buildTime 60 and 15 left, the fill is 0.75.
        float currentFillAmt = (buildTime - timeLeft) / buildTime;
        
        buildIconImage.fillAmount = currentFillAmt;
        buildIconBackground.fillAmount = currentFillAmt;
    }
}
