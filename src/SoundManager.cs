/*
 * Central audio hub. It plays one-shot effects through the AudioSource on its own GameObject,
 * starts and stops the looping Lazer, Flame and Bird sources, sets BGM pitch and fades BGM out.
 * The On/Off methods mute music or effects and write the choice to DataManager, saving it
 * immediately. oneShotSource is taken from this GameObject in Start, which must run before the
 * one-shot methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource BGM;
    public AudioSource OpBGM;
    public AudioSource Lazer;
    public AudioSource Bird;
    public AudioSource Flame;
    public AudioClip timeOverClip;
    public AudioClip feverOnClip;
    public AudioClip explosionClip;
    public AudioClip scoreUpClip;
    public AudioClip fallInLoveClip;
    public AudioClip arrowButtonClip;
    public AudioClip claClip;
    public AudioClip hitClip;
    public AudioClip comboScoreUpClip;
    public AudioClip flameClip;
    public AudioClip youScoredClip;
    public AudioClip achieveClip;
    public AudioClip titleButtonClip;
    public AudioClip closeButtonClip;
    public AudioClip normalLazer;
    public AudioClip battleLazer;
    public AudioSource oneShotSource;
    void Start()
    {
        oneShotSource = GetComponent<AudioSource>();
    }
    public void SoundOncePlay(AudioClip onceSoundClip)
    {
        oneShotSource.PlayOneShot(onceSoundClip); 
    }
    public void Explosion()
    {
        oneShotSource.PlayOneShot(explosionClip);
    }
    /// <summary>
    /// Replaces the clip on oneShotSource and calls Play, so repeated calls restart the score sound
    /// instead of layering it.
    /// </summary>
    public void DingDong()
    {
        oneShotSource.clip = scoreUpClip;
        oneShotSource.Play();
    }
    public void LazerOn()
    {
        Lazer.Play();
    }
    public void LazerOff()
    {
        Lazer.Stop();
    }
    public void FlameOn()
    {
        Flame.Play();
    }
    public void FlameOff()
    {
        Flame.Stop();
    }
    public void BirdOn()
    {
        Bird.Play();
    }
    public void BirdOff()
    {
        Bird.Stop();
    }
    public void BGMPlay()
    {
        BGM.Play();
    }
    public void BGMSpeedChange(float speed)
    {
        BGM.pitch = speed;
    }
    public void BGMFadeOutStart()
    {
        StartCoroutine(BGMFadeOut());
    }
    /// <summary>
    /// Starts from full volume whatever the current level and lowers it by 0.25 per second, taking
    /// about four seconds. At zero it stops BGM and puts the volume back to 1 so the next play is
    /// audible.
    /// </summary>
    public IEnumerator BGMFadeOut()
    {
        float thisVolume = 1;
        float speed = 0.25f;
        while (true)
        {
            thisVolume -= Time.deltaTime * speed;
            if (thisVolume <= 0)
            {
                BGM.Stop();
                BGM.volume = 1;
                break;
            }
            BGM.volume = thisVolume;
            yield return null;
        }
    }
    /// <summary>
    /// The battle laser plays at pitch 3. NormalLazerOn sets pitch 2 and the normal clip without
    /// calling Play, leaving playback to LazerOn.
    /// </summary>
    public void BattleLazerOn()
    {
        Lazer.pitch = 3f;
        Lazer.clip = battleLazer;
        Lazer.Play();
    }
    public void NormalLazerOn()
    {
        Lazer.pitch = 2f;
        Lazer.clip = normalLazer;
    }
    /// <summary>
    /// Music covers both BGM and OpBGM, and the setting is saved on every toggle.
    /// </summary>
    public void BGMOn()
    {
        BGM.mute = false;
        OpBGM.mute = false;
        DataManager.GetInstance.BGMOn = true;
        DataManager.GetInstance.SaveUserSettingData();
    }
    public void BGMOff()
    {
        BGM.mute = true;
        OpBGM.mute = true;
        DataManager.GetInstance.BGMOn = false;
        DataManager.GetInstance.SaveUserSettingData();
    }
    /// <summary>
    /// Effects cover the three looping sources and oneShotSource; each toggle saves the setting.
    /// </summary>
    public void SEOn()
    {
        Lazer.mute = false;
        Bird.mute = false;
        Flame.mute = false;
        oneShotSource.mute = false;
        DataManager.GetInstance.SEOn = true;
        DataManager.GetInstance.SaveUserSettingData();
    }
    public void SEOff()
    {
        Lazer.mute = true;
        Bird.mute = true;
        Flame.mute = true;
        oneShotSource.mute = true;
        DataManager.GetInstance.SEOn = false;
        DataManager.GetInstance.SaveUserSettingData();
    }
}
