/*
 * Summarizes a planet's restoration progress for the UI: it counts unlocked biomes, works out a
 * completion fraction and label, reloads the latest species name saved under the planet's name,
 * and raises onInfoUpdate so listeners can redraw. The summary is recomputed on Awake, OnEnable
 * and every Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlanetInfo : MonoBehaviour
{
    public string planetName;
    public string biomeCompletionString;
    public string latestSpeciesString;
    public float completionValue;
    public Sprite planetImage;

    [SerializeField] private UnlockableObject[] biomes = null;
    [SerializeField] private UnityEvent onInfoUpdate = null;

    private int biomesComplete = 0;

    void Awake()
    {
        GetInfo();
        // The object is deactivated right after its first refresh, so it starts hidden until
        // something enables it.
        gameObject.SetActive(false);
    }

    void Update()
    {
        GetInfo();
    }

    private void GetInfo()
    {
        biomesComplete = 0;
        foreach(UnlockableObject biome in biomes)
        {
            if(biome.IsUnlocked)
            {
                biomesComplete++;
            }
        }

        latestSpeciesString = PlayerPrefs.GetString(planetName + "LatestSpecies", "");
        // The count is cast to float before dividing, so 3 unlocked of 4 gives 0.75 instead of
        // integer 0.
        completionValue = (float) biomesComplete / biomes.Length;
        biomeCompletionString = biomesComplete + "/" + biomes.Length + " Biomes Restored";
        onInfoUpdate.Invoke();
    }

    public void OnEnable()
    {
        GetInfo();
    }

    // //called on OnButtonClick for a biome, causes the progress circle to fill up for the 
    // currently unlocked biome
    public void IncrementBiomes()
    {
        biomesComplete = 0;
        foreach(UnlockableObject biome in biomes)
        {
            if(biome.IsUnlocked)
            {
                biomesComplete++;
            }
        }
        
        biomeCompletionString = biomesComplete + "/" + biomes.Length + " Biomes Restored";
        completionValue = (float) biomesComplete / biomes.Length;
        onInfoUpdate.Invoke();
    }

    public void SetLatestSpecies(string name)
    {
        latestSpeciesString = name;
        // This is saved under planetName + "LatestSpecies", the same key GetInfo reads back each
        // frame.
        PlayerPrefs.SetString(planetName + "LatestSpecies", latestSpeciesString);
        onInfoUpdate.Invoke();
    }
}
