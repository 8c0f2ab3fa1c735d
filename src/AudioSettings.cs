/*
 * Restores and toggles the music and SFX levels of an audio mixer, and saves each as on or off in
 * PlayerPrefs under "Music" and "SFX", with 1 for on and 0 for off. On sets the exposed mixer
 * parameter to 0 dB and off sets it to -80 dB. The getters read the mixer, not the saved value. On
 * first run Start saves 1; after that, a saved 0 leads to a switch call.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettings : MonoBehaviour {

    public AudioMixer mainMixer;
    private AudioSource[] musics;
	
	void Start () 
    {
        // Gets every AudioSource on this object; playMusic and stopMusic index into this array, so
        // an index outside it throws.
        musics = gameObject.GetComponents<AudioSource>();

        if (!PlayerPrefs.HasKey("Music"))
            PlayerPrefs.SetInt("Music", 1);
        else
        {
            int music = PlayerPrefs.GetInt("Music");
            // switchMusic flips the current mixer value, so this mutes only if the parameter reads
            // 0 dB or more at startup.
            if (music == 0)
                switchMusic();
        }

        if (!PlayerPrefs.HasKey("SFX"))
            PlayerPrefs.SetInt("SFX", 1);
        else
        {
            int sfx = PlayerPrefs.GetInt("SFX");
            if (sfx == 0)
                switchSFX();
        }

	}
	
	void Update () {
	
	}

    public bool getMusic()
    {
        float db;
        mainMixer.GetFloat("MusicVol", out db);
        // Any negative value counts as off, so -10 dB returns false even though it isn't muted.
        if (db < 0)
            return false;
        return true;
    }

    public void switchMusic()
    {
        float db;
        mainMixer.GetFloat("MusicVol", out db);
        
        if (db < 0)
        {
            mainMixer.SetFloat("MusicVol", 0);
            PlayerPrefs.SetInt("Music", 1);
        }
        else
        {
            mainMixer.SetFloat("MusicVol", -80);
            PlayerPrefs.SetInt("Music", 0);
        }
    }

    public bool getSFX()
    {
        float db;
        mainMixer.GetFloat("SFXVol", out db);
        if (db < 0)
            return false;
        return true;
    }

    public void switchSFX()
    {
        float db;
        mainMixer.GetFloat("SFXVol", out db);
        
        if (db < 0)
        {
            mainMixer.SetFloat("SFXVol", 0);
            PlayerPrefs.SetInt("SFX", 1);
        }
        else
        {
            mainMixer.SetFloat("SFXVol", -80);
            PlayerPrefs.SetInt("SFX", 0);
        }
    }

    public void playMusic(int select)
    {
        musics[select].Play();
    }

    public void stopMusic(int select)
    {
        musics[select].Stop();
    }
}
