/*
 * Toggle button for music (isMusicOrSound true) or sound effects. On enable it loads both flags
 * from PlayerPrefs. Click flips the chosen flag, saves it, updates the icon and calls
 * SoundManager.SetAllUp. states[0] is the on icon and states[1] the off icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

    public bool isMusicOrSound;
    public Sprite[] states;

    void OnEnable()
    {
        // The prefs store the inverse: 0, also returned for a missing key, means enabled, so a
        // first launch starts with both on.
        SoundManager.musicEnabled = PlayerPrefs.GetInt("Music") == 0;
        SoundManager.soundEnabled = PlayerPrefs.GetInt("Sound") == 0;

        SetIcon();
    }

    void SetIcon()
    {
        if (isMusicOrSound)
        {
            if (SoundManager.musicEnabled)
            {
                GetComponent<Image>().sprite = states[0];
            }
            else
            {
                GetComponent<Image>().sprite = states[1];
            }
        }
        else
        {
            if (SoundManager.soundEnabled)
            {
                GetComponent<Image>().sprite = states[0];
            }
            else
            {
                GetComponent<Image>().sprite = states[1];
            }
        }
    }
    public void Click() {
        if (isMusicOrSound)
        {
            if (SoundManager.musicEnabled){
                // Saves 1 when turning off, because the flag is flipped just after.
                PlayerPrefs.SetInt("Music", 1);
            }else{
                PlayerPrefs.SetInt("Music", 0);
            }
            SoundManager.musicEnabled = !SoundManager.musicEnabled;
        }
        else{
            if (SoundManager.soundEnabled)
            {
                PlayerPrefs.SetInt("Sound", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Sound", 0);
            }
            SoundManager.soundEnabled = !SoundManager.soundEnabled;
        }

        SetIcon();
        // Called after the flag flips so SetAllUp sees the new state.
        SoundManager.SetAllUp();
    }
}
