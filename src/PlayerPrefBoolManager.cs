using UnityEngine.Events;
using UnityEngine;


/// <summary>
/// Allows playerprefs - that are bools - to be saved, loaded, and compared.
/// 
/// Is being used to have bosses only play bossCleanup dialogue the first time they're unlocked
/// </summary>
public class PlayerPrefBoolManager : MonoBehaviour
{

    [SerializeField] private UnityEvent onBoolTrueWhenChecked = null;
    [SerializeField] private UnityEvent onBoolFalseWhenChecked = null;

    public void SetPlayerPrefToTrue(string prefName)
    {
        PlayerPrefs.SetInt(prefName, 1);
    }

    public void SetPlayerPrefToFalse(string prefName)
    {
        PlayerPrefs.SetInt(prefName, 0);
    }

    public void CheckPlayerPref(string prefName)
    {
        // A missing key reads as 0, so prefs never set invoke the false event.
        if (PlayerPrefs.GetInt(prefName) == 1)
        {
            onBoolTrueWhenChecked.Invoke();
        }
        else if (PlayerPrefs.GetInt(prefName) == 0)
        {
            onBoolFalseWhenChecked.Invoke();
        }
    }
}
