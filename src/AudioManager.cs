/*
 * Plays music and sound effects through four AudioSource components that Init adds to this object:
 * one for looping music and three for effects. Music clips are matched by name in the inspector
 * array bgmAudioClip. Effects are loaded from Resources under Audio/SFX, and both kinds are cached
 * per enum value. A music change fades out, swaps the clip and fades back in, and a change asked
 * for during a fade waits in onFadeFinish. Init must run before any play, pause or mute call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    #region "BGM handler"

    /// <summary>
    /// Effects use three sources because PlaySFX periodically disables and re-enables sfxSource,
    /// which stops whatever is sounding on it; sounds on the repeated and long sources are not cut
    /// off by that.
    /// </summary>
    AudioSource sfxSource;
    AudioSource sfxRepeatedSource;
    AudioSource sfxLongSource;
    AudioSource bgmSource;
    /// <summary>
    /// Set by Init. The first ChangeBGMClip that finds no clip plays at once, without a fade, and
    /// clears the flag; after that, a call that finds no clip does nothing.
    /// </summary>
    bool isFirstTime = false;

    // fading
    bool isInFadingProgress;
    /// <summary>
    /// Serves as both the volume step and the seconds between steps, so fading from 0.7 down to 0
    /// takes about seven steps, roughly 0.7 seconds.
    /// </summary>
    const float fadeModifier = 0.1f;
    /// <summary>
    /// Holds only one pending change. PrepareToFade overwrites it, so of several requests made
    /// during one fade, only the last is played.
    /// </summary>
    Action onFadeFinish;

    public AudioClip[] bgmAudioClip;

    private const float maxBgmVol = 0.7f;
    /// <summary>
    /// Sources are created only when missing, so a repeated Init reuses them and just refreshes the
    /// mutes and isFirstTime. The music volume and looping are set once, at creation.
    /// </summary>
    public void Init(bool isSFXEnabled, bool isBGMEnabled)
    {
        if(sfxSource == null)
        {
            sfxSource = this.gameObject.AddComponent<AudioSource>();
        }
        
        if(bgmSource == null)
        {
            bgmSource = this.gameObject.AddComponent<AudioSource>();  
            bgmSource.volume = maxBgmVol;
            bgmSource.loop = true;
        }

        if(sfxRepeatedSource == null)
        {
            sfxRepeatedSource = this.gameObject.AddComponent<AudioSource>(); 
        }

        if(sfxLongSource == null)
        {
            sfxLongSource = this.gameObject.AddComponent<AudioSource>(); 
        }
        
        //set Mute based on data prefs from main menu
        sfxSource.mute = !isSFXEnabled;
        sfxRepeatedSource.mute = !isSFXEnabled;
        sfxLongSource.mute = !isSFXEnabled;
        bgmSource.mute = !isBGMEnabled;
        isFirstTime = true;
    }

    public void ChangeBGMClip(BGM bgmSound)
    {
        if(bgmSource.clip != null)
        {
            if(isInFadingProgress)
            {
                PrepareToFade(bgmSound);
            }
            else
            {
                StartCoroutine(FadeOutIn(bgmSource, bgmSound));
            }            
        }
        else if(isFirstTime)
        {
            isFirstTime = false;
            bgmSource.clip = GetBGMClip(bgmSound);
            bgmSource.Play();
        }
    }

    public void PauseBGM()
    {
        bgmSource.Pause();
    }

    public void ResumeBGM()
    {
        bgmSource.UnPause();
    }

    #endregion "BGM handler"

    #region "fade"
    void PrepareToFade(BGM bgm)
    {
        onFadeFinish = () => {
            StartCoroutine(FadeOutIn(bgmSource, bgm));
        };
    }

    /// <summary>
    /// Both loops wait with WaitForSeconds, so the fade follows Time.timeScale. The assignments
    /// after each loop pin the volume to exactly 0 and exactly maxBgmVol, whatever the float steps
    /// left.
    /// </summary>
    IEnumerator FadeOutIn(AudioSource audioSourceParam, BGM bgmSoundParam)
    {
        isInFadingProgress = true;
        while(audioSourceParam.volume > 0)
        {
            audioSourceParam.volume -= fadeModifier;
            yield return new WaitForSeconds(fadeModifier);
        }

        audioSourceParam.volume = 0;
        bgmSource.clip = GetBGMClip(bgmSoundParam);
        audioSourceParam.volume = 0;
        if(!audioSourceParam.isPlaying)
        {
            audioSourceParam.Play();
        }
        
        while(audioSourceParam.volume < maxBgmVol)
        {
            audioSourceParam.volume += fadeModifier;
            yield return new WaitForSeconds(fadeModifier);
        }

        // The flag must be cleared before onFadeFinish runs: the queued FadeOutIn runs
        // synchronously up to its first yield and sets the flag back to true. onFadeFinish is
        // nulled only after that call, which does not reassign it.
        audioSourceParam.volume = maxBgmVol;
        isInFadingProgress = false;
        if(onFadeFinish != null)
        {
            onFadeFinish();
            onFadeFinish = null;
        }
    }
    #endregion "fade"

    #region "SFX handler"

    int sfxCounterWorkaround;
    const int maxSfxCounterWorkaround = 30;
    /// <summary>
    /// Play SFX once on source
    /// </summary>
    public void PlaySFX(SFX sfx)
    {

        var sfxClip = GetSFXClip(sfx);
        if (sfxClip != null)
        {

            // Every SFX played here needs an entry in SFXVolume, since the indexer throws for a
            // missing key. Trace: over the first 31 plays the counter rises from 0 to 31. On the
            // 32nd play it exceeds 30, so it resets to 0 and the source is disabled and
            // re-enabled, stopping its running one-shots, before the new sound plays.
            if (sfxCounterWorkaround > maxSfxCounterWorkaround)
            {
                sfxCounterWorkaround = 0;
                sfxSource.enabled = false;
                sfxSource.enabled = true;
                sfxSource.PlayOneShot(sfxClip, SFXVolume[sfx]);
            }
            else
            {
                sfxSource.PlayOneShot(sfxClip, SFXVolume[sfx]);
                sfxCounterWorkaround++;
            }
        }
        else
        {
            Debug.LogError("audioclip is null: " + sfx);
        }
    }

    /// <summary>
    /// Play SFX once on repeated source
    /// </summary>
    public void PlaySFXRepeatedly(SFX sfx)
    {

        var sfxClip = GetSFXClip(sfx);
        if (sfxClip != null)
        {
            sfxRepeatedSource.PlayOneShot(sfxClip, SFXVolume[sfx]);
        }
        else
        {
            Debug.LogError("audioclip is null: " + sfx);
        }
    }

    /// <summary>
    /// Play SFX once on source
    /// </summary>
    public void PlaySFXLong(SFX sfx)
    {

        var sfxClip = GetSFXClip(sfx);
        if (sfxClip != null)
        {
            sfxLongSource.PlayOneShot(sfxClip, SFXVolume[sfx]);
        }
        else
        {
            Debug.LogError("audioclip is null: " + sfx);
        }
    }

    bool isSFXsPreloaded;
    /// <summary>
    /// Loads a fixed list of effects one at a time into loadedSfx, polling each once per fixed
    /// update, so later GetSFXClip calls skip the synchronous Resources.Load. It waits one fixed
    /// update before starting, and once a preload has finished, running it again does nothing.
    /// </summary>
    public IEnumerator PreloadSFXs()
    {
        yield return new WaitForFixedUpdate();

        if(!isSFXsPreloaded)
        {
            SFX[] preloadSFXs = new SFX[]
            {SFX.activate_shield,
            SFX.collect_coin,
            SFX.collect_magnet,
            SFX.collect_orb,
            SFX.shield_break,
            SFX.bobskill_sheild_on,
            SFX.change_lane,
            SFX.charlesskill_off,
            SFX.charlesskill_on,
            SFX.charles_throw,
            SFX.obstacle_destroyed,
            SFX.hanaskill_poof_on,
            SFX.hit_enemy,
            SFX.hit_obstacle,
            SFX.hugoskill_off,
            SFX.hugoskill_on,
            SFX.jump,
            SFX.lose,
            SFX.muraskill_off,
            SFX.muraskill_on,
            SFX.muraskill_slice,
            SFX.noirskill_off,
            SFX.noirskill_on,
            SFX.oliverskill_air,
            SFX.oliverskill_landing,
            SFX.oliverskill_startjump,
            SFX.revive,
            SFX.run,
            SFX.slide,
            SFX.water_splash,
            SFX.start_dash,
            SFX.end_dash,
            SFX.countdown};

            ResourceRequest rr = null;
            for(int i = 0; i < preloadSFXs.Length; ++i)
            {
                rr = Resources.LoadAsync("Audio/SFX/" + preloadSFXs[i].ToString());
                while (!rr.isDone)
                {
                    yield return new WaitForFixedUpdate();
                }
                // Set, not added: GetSFXClip may have cached this SFX already, when it was played
                // during the preload.
                loadedSfx[preloadSFXs[i]] = rr.asset as AudioClip;
            }

            isSFXsPreloaded = true;
        }
    }

    /// <summary>
    /// Searches bgmAudioClip for a clip named exactly like the enum value and caches the result,
    /// null included, so a name that is not found is searched only once and then keeps returning
    /// null.
    /// </summary>
    AudioClip GetBGMClip(BGM bgmSound)
    {
        AudioClip audioClip = null;
        if(!loadedBgm.TryGetValue(bgmSound, out audioClip))
        {
            for(int i = 0; i < bgmAudioClip.Length; ++i)
            {
                if(bgmAudioClip[i].name == bgmSound.ToString())
                {
                    audioClip = bgmAudioClip[i];
                    break;
                }
            }
            loadedBgm.Add(bgmSound, audioClip);
        }

        return audioClip;
    }

    /// <summary>
    /// On a miss, loads synchronously from Resources and caches whatever it gets. A clip that fails
    /// to load is cached as null, so each later play logs an error without retrying the load.
    /// </summary>
    AudioClip GetSFXClip(SFX sfx)
    {
        AudioClip audioClip = null;
        if(!loadedSfx.TryGetValue(sfx, out audioClip))
        {
            audioClip = Resources.Load("Audio/SFX/" + sfx) as AudioClip;
            loadedSfx.Add(sfx, audioClip);
        }

        return audioClip;
    }

    Dictionary<SFX, AudioClip> loadedSfx = new Dictionary<SFX, AudioClip>();
    Dictionary<BGM, AudioClip> loadedBgm = new Dictionary<BGM, AudioClip>();

    /// <summary>
    /// lower/higher this volume if sfx too quiet/loud
    /// </summary>
    Dictionary<SFX, float> SFXVolume = new Dictionary<SFX, float>
    {
        {SFX.button_next, 0.5f},
        {SFX.button_back, 0.4f},
        {SFX.activate_shield, 0.8f},
        { SFX.bobskill_sheild_on, 0.8f },
        { SFX.change_lane, 0.8f },
        { SFX.buy_coin, 1f },        
        { SFX.buy_item, 0.8f },
        { SFX.charlesskill_off, 0.8f },
        { SFX.charlesskill_on, maxBgmVol },
        { SFX.charles_throw, 0.9f },
        { SFX.obstacle_destroyed, 0.5f },
        { SFX.collect_coin, 0.6f },
        { SFX.collect_magnet, 0.8f },
        { SFX.collect_orb, 0.8f },
        { SFX.hanaskill_poof_on, 0.85f },
        { SFX.hit_enemy, 0.9f },
        { SFX.hit_obstacle, 1f },
        { SFX.hugoskill_off, maxBgmVol },
        { SFX.hugoskill_on, maxBgmVol },
        { SFX.jump, maxBgmVol },
        { SFX.lose, 0.8f },
        { SFX.muraskill_off, 1f },
        { SFX.muraskill_on, 0.8f },
        { SFX.muraskill_slice, 1f },
        { SFX.noirskill_off, 0.8f },
        { SFX.noirskill_on, 0.8f },
        { SFX.oliverskill_air, maxBgmVol },
        { SFX.oliverskill_landing, maxBgmVol },
        { SFX.oliverskill_startjump, 0.9f },
        { SFX.revive, 0.8f },
        { SFX.run, 0.3f },
        { SFX.shield_break, 1f },
        { SFX.slide, 0.8f },
        { SFX.start_dash, 1f },
        { SFX.end_dash, 1f },
        { SFX.start_run, maxBgmVol },
        { SFX.water_splash, 1.9f },
        { SFX.countdown, 0.5f }
    };
    #endregion "SFX handler"

    #region "setter & getter"

    /// <summary>
    /// set mute or not
    /// </summary>
    public bool SFXEnabled
    {
        // Reports only sfxSource, while the setter changes all three effect sources; Init and the
        // setter keep the three in step.
        get { return !this.sfxSource.mute; }
        set 
        { 
            this.sfxSource.mute = !value;
            this.sfxRepeatedSource.mute = !value;
            this.sfxLongSource.mute = !value;
        }
    }

    /// <summary>
    /// Mutes without pausing, so the music keeps advancing while silent, unlike PauseBGM.
    /// </summary>
    public bool BGMEnabled
    {
        get { return !this.bgmSource.mute; }
        set { this.bgmSource.mute = !value; }
    }

    #endregion "setter & getter"
}
