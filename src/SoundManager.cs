/*
 * Plays the game's sound effects and music through one Unity AudioSource per clip, all attached to
 * this GameObject. Awake publishes the component as the static Instance and builds every source,
 * so playback calls are expected after that. Each call maps a Sound value to its source through
 * GetAudioSource, and GetSoundVolume supplies the default volume. The play entry points first
 * check LocalUserAccount's SoundOn flag and do nothing when it is off. One background track is
 * remembered in mCurrentBackgroundMusic and paused and resumed around celebrations and timed
 * sounds, while the looping Level1RealSlow source is paused around sounds played during level
 * animations, with coroutines handling timed playback and fade-outs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Clips are assigned in the Unity inspector, and each is handed to its own AudioSource in
    /// InitAudioSources. Reassigning one of these fields after Awake therefore does not change what
    /// the matching source plays.
    /// </summary>
    public AudioClip NormalClick;
    public AudioClip SpinClick;
    public AudioClip SmallWin;
    public AudioClip NormalWin;
    public AudioClip BigWin;
    public AudioClip HugeWin;

    public AudioClip WheelMoving;
    public AudioClip BonusEffectBegin;
    public AudioClip BonusEffectLoop;
    public AudioClip BonusEffectEnd;
    public AudioClip SpinStop;
    public AudioClip CoinFly;
    public AudioClip CoinIncrease;
    public AudioClip BigHugeWinBgm;
    public AudioClip BigHugeWinCoinsFall;
    public AudioClip HugeWinFireworks;

    public AudioClip PuppyBark;
    public AudioClip KingAttack;
    public AudioClip UnderSea;
    public AudioClip SelectBackground;
    public AudioClip Level1FeatherDuster;
    public AudioClip Level2Coin;
    public AudioClip Level3PuppyGrowls;
    public AudioClip Level47KingGulp;
    public AudioClip Level5LobsterAttack;
    public AudioClip Level6PirateBoo;
    public AudioClip Level9DogGrowls;
    public AudioClip Level10CleanPoster;

    public AudioClip StrikeBackBigDog;
    public AudioClip StrikeBackKetchup;
    public AudioClip StrikeBackWaterBucket;

    public AudioClip Level1SpinClick;
    public AudioClip Level2SpinClick;
    public AudioClip Level3SpinClick;
    public AudioClip Level4SpinClick;
    public AudioClip Level5SpinClick;
    public AudioClip Level6SpinClick;
    public AudioClip Level7SpinClick;
    public AudioClip Level8SpinClick;
    public AudioClip Level9SpinClick;
    public AudioClip Level10SpinClick;
    public AudioClip Level1Background;
    public AudioClip Level2Background;
    public AudioClip Level3Background;
    public AudioClip Level4Background;
    public AudioClip Level5Background;
    public AudioClip Level6Background;
    public AudioClip Level7Background;
    public AudioClip Level8Background;
    public AudioClip Level9Background;
    public AudioClip Level10Background;

    public AudioClip LevelUpStart;
    public AudioClip LevelUpEnd;
    public AudioClip Level1RealSlow;

    public AudioClip WinlineIconZooming;
    public AudioClip WinlineIconFlashing;
    public AudioClip WinlineKingInteractionAnimation;
    public AudioClip WinlineRegularIconAnimation;

    /// <summary>
    /// One source per clip lets sounds overlap and keeps each sound's playing, paused and volume
    /// state apart. Every method here reaches these fields only through GetAudioSource.
    /// </summary>
    private AudioSource normalClickAudioSource;
    private AudioSource spinClickAudioSource;
    private AudioSource smallWinAudioSource;
    private AudioSource normalWinAudioSource;
    private AudioSource bigWinAudioSource;
    private AudioSource hugeWinAudioSource;

    private AudioSource wheelMovingAudioSource;
    private AudioSource bonusWheelSoundSource;
    private AudioSource bonusEffectBeginSource;
    private AudioSource bonusEffectLoopSource;
    private AudioSource bonusEffectEndSource;
    private AudioSource spinStopAudioSource;
    private AudioSource coinFlyAudioSource;
    private AudioSource coinIncreaseAudioSource;
    private AudioSource bigHugeWinBgmAudioSource;
    private AudioSource bigHugeWinCoinsFallAudioSource;
    private AudioSource hugeWinFireworksAudioSource;

    private AudioSource puppyBarkAudioSource;
    private AudioSource kingAttackAudioSource;
    private AudioSource underSeaAudioSource;
    private AudioSource selectBackgroundSource;
    private AudioSource Level1FeatherDusterSource;
    private AudioSource Level2CoinSource;
    private AudioSource Level3PuppyGrowlsSource;
    private AudioSource Level47KingGulpSource;
    private AudioSource Level5LobsterAttackSource;
    private AudioSource Level6PirateBooSource;
    private AudioSource Level9DogGrowlsSource;
    private AudioSource Level10CleanPosterSource;

    private AudioSource StrikeBackBigDogSource;
    private AudioSource StrikeBackKetchupSource;
    private AudioSource StrikeBackWaterBucketSource;

    private AudioSource Level1SpinClickSource;
    private AudioSource Level2SpinClickSource;
    private AudioSource Level3SpinClickSource;
    private AudioSource Level4SpinClickSource;
    private AudioSource Level5SpinClickSource;
    private AudioSource Level6SpinClickSource;
    private AudioSource Level7SpinClickSource;
    private AudioSource Level8SpinClickSource;
    private AudioSource Level9SpinClickSource;
    private AudioSource Level10SpinClickSource;

    private AudioSource Level1BackgroundSource;
    private AudioSource Level2BackgroundSource;
    private AudioSource Level3BackgroundSource;
    private AudioSource Level4BackgroundSource;
    private AudioSource Level5BackgroundSource;
    private AudioSource Level6BackgroundSource;
    private AudioSource Level7BackgroundSource;
    private AudioSource Level8BackgroundSource;
    private AudioSource Level9BackgroundSource;
    private AudioSource Level10BackgroundSource;

    private AudioSource LevelUpStartSource;
    private AudioSource LevelUpEndSource;
    private AudioSource Level1RealSlowSource;

    private AudioSource WinlineIconZoomingSource;
    private AudioSource WinlineIconFlashingSource;
    private AudioSource WinlineKingInteractionAnimationSource;
    private AudioSource WinlineRegularIconAnimationSource;

    public int CurrentIndex;

    /// <summary>
    /// Holds the background track chosen by InitBackgroundMusic. Sound.None means no track is
    /// chosen, which turns the pause, resume and stop helpers into no-ops and makes
    /// PlayBackgroundMusic choose a track again.
    /// </summary>
    private Sound mCurrentBackgroundMusic = Sound.None;

    /// <summary>
    /// Holds the most recent SoundManager to run Awake. InitBackgroundMusic writes its choice
    /// through this property rather than through this.
    /// </summary>
    public static SoundManager Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Sources are built in Awake rather than Start so they exist before other scripts' Start
    /// methods call PlaySound. Unity runs Awake on loaded objects before any Start.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        InitAudioSources();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Adds one AudioSource component per clip to this GameObject. Loop is set on UnderSea,
    /// WheelMoving, BonusEffectLoop, HugeWinFireworks, SelectBackground, the ten level backgrounds
    /// and Level1RealSlow, so these keep playing until stopped or paused, while the rest play once
    /// per Play. Running this again would add another set of components and repoint the fields at
    /// them.
    /// </summary>
    private void InitAudioSources()
    {
        underSeaAudioSource = gameObject.AddComponent<AudioSource>();
        underSeaAudioSource.clip = UnderSea;
        underSeaAudioSource.loop = true;

        normalClickAudioSource = gameObject.AddComponent<AudioSource>();
        normalClickAudioSource.clip = NormalClick;

        spinClickAudioSource = gameObject.AddComponent<AudioSource>();
        spinClickAudioSource.clip = SpinClick;

        smallWinAudioSource = gameObject.AddComponent<AudioSource>();
        smallWinAudioSource.clip = SmallWin;

        normalWinAudioSource = gameObject.AddComponent<AudioSource>();
        normalWinAudioSource.clip = NormalWin;

        bigWinAudioSource = gameObject.AddComponent<AudioSource>();
        bigWinAudioSource.clip = BigWin;

        hugeWinAudioSource = gameObject.AddComponent<AudioSource>();
        hugeWinAudioSource.clip = HugeWin;

        wheelMovingAudioSource = gameObject.AddComponent<AudioSource>();
        wheelMovingAudioSource.clip = WheelMoving;
        wheelMovingAudioSource.loop = true;

        bonusEffectBeginSource = gameObject.AddComponent<AudioSource>();
        bonusEffectBeginSource.clip = BonusEffectBegin;

        bonusEffectLoopSource = gameObject.AddComponent<AudioSource>();
        bonusEffectLoopSource.clip = BonusEffectLoop;
        bonusEffectLoopSource.loop = true;

        bonusEffectEndSource = gameObject.AddComponent<AudioSource>();
        bonusEffectEndSource.clip = BonusEffectEnd;

        spinStopAudioSource = gameObject.AddComponent<AudioSource>();
        spinStopAudioSource.clip = SpinStop;

        coinFlyAudioSource = gameObject.AddComponent<AudioSource>();
        coinFlyAudioSource.clip = CoinFly;

        coinIncreaseAudioSource = gameObject.AddComponent<AudioSource>();
        coinIncreaseAudioSource.clip = CoinIncrease;

        bigHugeWinBgmAudioSource = gameObject.AddComponent<AudioSource>();
        bigHugeWinBgmAudioSource.clip = BigHugeWinBgm;

        bigHugeWinCoinsFallAudioSource = gameObject.AddComponent<AudioSource>();
        bigHugeWinCoinsFallAudioSource.clip = BigHugeWinCoinsFall;

        hugeWinFireworksAudioSource = gameObject.AddComponent<AudioSource>();
        hugeWinFireworksAudioSource.clip = HugeWinFireworks;
        hugeWinFireworksAudioSource.loop = true;

        puppyBarkAudioSource = gameObject.AddComponent<AudioSource>();
        puppyBarkAudioSource.clip = PuppyBark;

        kingAttackAudioSource = gameObject.AddComponent<AudioSource>();
        kingAttackAudioSource.clip = KingAttack;

        selectBackgroundSource = gameObject.AddComponent<AudioSource>();
        selectBackgroundSource.clip = SelectBackground;
        selectBackgroundSource.loop = true;

        Level1FeatherDusterSource = gameObject.AddComponent<AudioSource>();
        Level1FeatherDusterSource.clip = Level1FeatherDuster;

        Level2CoinSource = gameObject.AddComponent<AudioSource>();
        Level2CoinSource.clip = Level2Coin;

        Level3PuppyGrowlsSource = gameObject.AddComponent<AudioSource>();
        Level3PuppyGrowlsSource.clip = Level3PuppyGrowls;

        Level47KingGulpSource = gameObject.AddComponent<AudioSource>();
        Level47KingGulpSource.clip = Level47KingGulp;

        Level5LobsterAttackSource = gameObject.AddComponent<AudioSource>();
        Level5LobsterAttackSource.clip = Level5LobsterAttack;

        Level6PirateBooSource = gameObject.AddComponent<AudioSource>();
        Level6PirateBooSource.clip = Level6PirateBoo;

        Level9DogGrowlsSource = gameObject.AddComponent<AudioSource>();
        Level9DogGrowlsSource.clip = Level9DogGrowls;

        Level10CleanPosterSource = gameObject.AddComponent<AudioSource>();
        Level10CleanPosterSource.clip = Level10CleanPoster;

        StrikeBackKetchupSource = gameObject.AddComponent<AudioSource>();
        StrikeBackKetchupSource.clip = StrikeBackKetchup;

        StrikeBackWaterBucketSource = gameObject.AddComponent<AudioSource>();
        StrikeBackWaterBucketSource.clip = StrikeBackWaterBucket;

        StrikeBackBigDogSource = gameObject.AddComponent<AudioSource>();
        StrikeBackBigDogSource.clip = StrikeBackBigDog;

        Level1BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level1BackgroundSource.clip = Level1Background;
        Level1BackgroundSource.loop = true;

        Level2BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level2BackgroundSource.clip = Level2Background;
        Level2BackgroundSource.loop = true;

        Level3BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level3BackgroundSource.clip = Level3Background;
        Level3BackgroundSource.loop = true;

        Level4BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level4BackgroundSource.clip = Level4Background;
        Level4BackgroundSource.loop = true;

        Level5BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level5BackgroundSource.clip = Level5Background;
        Level5BackgroundSource.loop = true;

        Level6BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level6BackgroundSource.clip = Level6Background;
        Level6BackgroundSource.loop = true;

        Level7BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level7BackgroundSource.clip = Level7Background;
        Level7BackgroundSource.loop = true;

        Level8BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level8BackgroundSource.clip = Level8Background;
        Level8BackgroundSource.loop = true;

        Level9BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level9BackgroundSource.clip = Level9Background;
        Level9BackgroundSource.loop = true;

        Level10BackgroundSource = gameObject.AddComponent<AudioSource>();
        Level10BackgroundSource.clip = Level10Background;
        Level10BackgroundSource.loop = true;

        
        Level1SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level1SpinClickSource.clip = Level1SpinClick;

        Level1SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level1SpinClickSource.clip = Level1SpinClick;

        Level2SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level2SpinClickSource.clip = Level2SpinClick;

        Level3SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level3SpinClickSource.clip = Level3SpinClick;

        Level4SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level4SpinClickSource.clip = Level4SpinClick;

        Level5SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level5SpinClickSource.clip = Level5SpinClick;

        Level6SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level6SpinClickSource.clip = Level6SpinClick;

        Level7SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level7SpinClickSource.clip = Level7SpinClick;

        Level8SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level8SpinClickSource.clip = Level8SpinClick;

        Level9SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level9SpinClickSource.clip = Level9SpinClick;

        Level9SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level9SpinClickSource.clip = Level9SpinClick;

        Level10SpinClickSource = gameObject.AddComponent<AudioSource>();
        Level10SpinClickSource.clip = Level10SpinClick;

        LevelUpStartSource = gameObject.AddComponent<AudioSource>();
        LevelUpStartSource.clip = LevelUpStart;

        LevelUpEndSource = gameObject.AddComponent<AudioSource>();
        LevelUpEndSource.clip = LevelUpEnd;

        Level1RealSlowSource = gameObject.AddComponent<AudioSource>();
        Level1RealSlowSource.clip = Level1RealSlow;
        Level1RealSlowSource.loop = true;

        WinlineIconZoomingSource = gameObject.AddComponent<AudioSource>();
        WinlineIconZoomingSource.clip = WinlineIconZooming;

        WinlineIconFlashingSource = gameObject.AddComponent<AudioSource>();
        WinlineIconFlashingSource.clip = WinlineIconFlashing;

        WinlineKingInteractionAnimationSource = gameObject.AddComponent<AudioSource>();
        WinlineKingInteractionAnimationSource.clip = WinlineKingInteractionAnimation;

        WinlineRegularIconAnimationSource = gameObject.AddComponent<AudioSource>();
        WinlineRegularIconAnimationSource.clip = WinlineRegularIconAnimation;
    }

    /// <summary>
    /// Maps a Sound value to its source with a switch. Any value without a case, Sound.None
    /// included, yields null. PlaySound, PauseSound, UnPauseSound and StopSound check for that null
    /// before touching the source.
    /// </summary>
    private AudioSource GetAudioSource(Sound sound)
    {
        AudioSource s = null;

        switch (sound)
        {
            case Sound.NormalClick:
                s = normalClickAudioSource;
                break;
            case Sound.SpinClick:
                s = spinClickAudioSource;
                break;
            case Sound.SmallWin:
                s = smallWinAudioSource;
                break;
            case Sound.NormalWin:
                s = normalWinAudioSource;
                break;
            case Sound.BigWin:
                s = bigWinAudioSource;
                break;
            case Sound.HugeWin:
                s = hugeWinAudioSource;
                break;
            case Sound.WheelMoving:
                s = wheelMovingAudioSource;
                break;
            case Sound.BonusEffectBegin:
                s = bonusEffectBeginSource;
                break;
            case Sound.BonusEffectLoop:
                s = bonusEffectLoopSource;
                break;
            case Sound.BonusEffectEnd:
                s = bonusEffectEndSource;
                break;
            case Sound.SpinStop:
                s = spinStopAudioSource;
                break;
            case Sound.CoinFly:
                s = coinFlyAudioSource;
                break;
            case Sound.CoinIncrease:
                s = coinIncreaseAudioSource;
                break;
            case Sound.BigHugeWinBgm:
                s = bigHugeWinBgmAudioSource;
                break;
            case Sound.BigHugeWinCoinsFall:
                s = bigHugeWinCoinsFallAudioSource;
                break;
            case Sound.HugeWinFireworks:
                s = hugeWinFireworksAudioSource;
                break;
            case Sound.PuppyBark:
                s = puppyBarkAudioSource;
                break;
            case Sound.KingAttack:
                s = kingAttackAudioSource;
                break;
            case Sound.UnderSea:
                s = underSeaAudioSource;
                break;
            case Sound.SelectBackground:
                s = selectBackgroundSource;
                break;
            case Sound.Level1FeatherDuster:
                s = Level1FeatherDusterSource;
                break;
            case Sound.Level2Coin:
                s = Level2CoinSource;
                break;
            case Sound.Level3PuppyGrowls:
                s = Level3PuppyGrowlsSource;
                break;
            case Sound.Level47KingGulp:
                s = Level47KingGulpSource;
                break;
            case Sound.Level5LobsterAttack:
                s = Level5LobsterAttackSource;
                break;
            case Sound.Level6PirateBoo:
                s = Level6PirateBooSource;
                break;
            case Sound.Level9DogGrowls:
                s = Level9DogGrowlsSource;
                break;
            case Sound.Level10CleanPoster:
                s = Level10CleanPosterSource;
                break;
            case Sound.StrikeBackBigDog:
                s = StrikeBackBigDogSource;
                break;
            case Sound.StrikeBackKetchup:
                s = StrikeBackKetchupSource;
                break;
            case Sound.StrikeBackWaterBucket:
                s = StrikeBackWaterBucketSource;
                break;
            case Sound.Level1SpinClick:
                s = Level1SpinClickSource;
                break;
            case Sound.Level2SpinClick:
                s = Level2SpinClickSource;
                break;
            case Sound.Level3SpinClick:
                s = Level3SpinClickSource;
                break;
            case Sound.Level4SpinClick:
                s = Level4SpinClickSource;
                break;
            case Sound.Level5SpinClick:
                s = Level5SpinClickSource;
                break;
            case Sound.Level6SpinClick:
                s = Level6SpinClickSource;
                break;
            case Sound.Level7SpinClick:
                s = Level7SpinClickSource;
                break;
            case Sound.Level8SpinClick:
                s = Level8SpinClickSource;
                break;
            case Sound.Level9SpinClick:
                s = Level9SpinClickSource;
                break;
            case Sound.Level10SpinClick:
                s = Level10SpinClickSource;
                break;
            case Sound.Level1Background:
                s = Level1BackgroundSource;
                break;
            case Sound.Level2Background:
                s = Level2BackgroundSource;
                break;
            case Sound.Level3Background:
                s = Level3BackgroundSource;
                break;
            case Sound.Level4Background:
                s = Level4BackgroundSource;
                break;
            case Sound.Level5Background:
                s = Level5BackgroundSource;
                break;
            case Sound.Level6Background:
                s = Level6BackgroundSource;
                break;
            case Sound.Level7Background:
                s = Level7BackgroundSource;
                break;
            case Sound.Level8Background:
                s = Level8BackgroundSource;
                break;
            case Sound.Level9Background:
                s = Level9BackgroundSource;
                break;
            case Sound.Level10Background:
                s = Level10BackgroundSource;
                break;
            case Sound.LevelUpStart:
                s = LevelUpStartSource;
                break;
            case Sound.LevelUpEnd:
                s = LevelUpEndSource;
                break;
            case Sound.Level1RealSlow:
                s = Level1RealSlowSource;
                break;
            case Sound.WinlineIconZooming:
                s = WinlineIconZoomingSource;
                break;
            case Sound.WinlineIconFlashing:
                s = WinlineIconFlashingSource;
                break;
            case Sound.WinlineKingInteractionAnimation:
                s = WinlineKingInteractionAnimationSource;
                break;
            case Sound.WinlineRegularIconAnimation:
                s = WinlineRegularIconAnimationSource;
                break;
        }

        return s;
    }

    /// <summary>
    /// Gives the volume used when a caller passes none. The result is 1.0 except for three sounds:
    /// Level2SpinClick and Level2Background get 0.6, and Level6Background gets 0.6 only while
    /// SceneManager's target scene is named "BoxesGame". For example, Level6Background in
    /// "MainGame" gets 1.0.
    /// </summary>
    private float GetSoundVolume(Sound sound)
    {
        float volume = 1.0f;

        switch (sound)
        {
            case Sound.Level2SpinClick:
                volume = 0.6f;
                break;
            case Sound.Level6Background:
                if (SceneManager.TargetScene.SceneName.Equals("BoxesGame"))
                {
                    volume = 0.6f;
                }
                else
                {
                    volume = 1.0f;
                }
                break;
            case Sound.Level2Background:
                volume = 0.6f;
                break;
            default:
                volume = 1.0f;
                break;
        }

        return volume;
    }

    /// <summary>
    /// Stopping first rewinds the source and clears isPlaying. The following PlaySound then passes
    /// its idle check and starts from the beginning without needing force.
    /// </summary>
    public void PlaySoundFromBeginning(Sound sound)
    {
        StopSound(sound);
        PlaySound(sound);
    }

    /// <summary>
    /// Plays only when sound is on, the Sound has a source, and either force is set or the source
    /// is idle. With force, a playing source restarts from the beginning. A volume of exactly -1
    /// means use GetSoundVolume, and any other value is applied as given.
    /// </summary>
    public void PlaySound(Sound sound, bool force = false, float volume = -1f)
    {
        if (!LocalUserAccount.GetInstance().SoundOn)
        {
            return;
        }
        AudioSource audioSource = GetAudioSource(sound);
        if (audioSource != null)
        {
            
            if (force || !audioSource.isPlaying)
            {
                // SpinStop goes through PlayOneShot, which layers a new copy over any still
                // sounding rather than restarting the source. With force, stops called in quick
                // succession therefore overlap.
                if (sound == Sound.SpinStop)
                {
                    audioSource.PlayOneShot(audioSource.clip);
                }
                else
                {
                    audioSource.Play();
                }
                
                // The volume is set after Play and only on the branch that plays. A call skipped
                // because the source is busy leaves its volume unchanged.
                if (volume == -1)
                {
                    audioSource.volume = GetSoundVolume(sound);
                }
                else
                {
                    audioSource.volume = volume;
                }
            }

        }
    }

    /// <summary>
    /// Plays the sound for playTime seconds, optionally pausing the background track meanwhile.
    /// Volume is set here before the coroutine runs, so it changes even when the coroutine then
    /// finds the source already playing and does nothing.
    /// </summary>
    public void PlaySound(Sound sound, float playTime, bool bPauseBackgroundMusic = false, float volume = -1f)
    {
        if (!LocalUserAccount.GetInstance().SoundOn)
        {
            return;
        }
        AudioSource audioSource = GetAudioSource(sound);
        if (volume == -1)
        {
            audioSource.volume = GetSoundVolume(sound);
        }
        else
        {
            audioSource.volume = volume;
        }
        
        StartCoroutine(PlaySoundEnumerator(audioSource, playTime, bPauseBackgroundMusic));
    }

    /// <summary>
    /// Starts the source only if it is idle, waits playTime seconds, then stops it. A longer clip
    /// is cut short, and a shorter non-looping clip leaves silence for the remainder. The
    /// background track is paused and resumed only on the path that played, so a busy source leaves
    /// it untouched.
    /// </summary>
    private IEnumerator PlaySoundEnumerator(AudioSource audioSource, float playTime, bool bPauseBackgroundMusic = false)
    {
        if (audioSource != null && !audioSource.isPlaying)
        {
            if (bPauseBackgroundMusic)
            {
                PauseBackgroundMusic();
            }

            audioSource.Play();
            yield return new WaitForSeconds(playTime);
            audioSource.Stop();

            if (bPauseBackgroundMusic)
            {
                UnPauseBackgroundMusic();
            }
        }
    }
    /// <summary>
    /// Stopping LevelUpStart first leaves it idle, so the timed coroutine's isPlaying check passes.
    /// The clip then plays for 7 seconds with the background track paused, and the track resumes
    /// afterwards.
    /// </summary>
    public void PlayCelebrationMusic()
    {
        StopSound(Sound.LevelUpStart);
        PlaySound(Sound.LevelUpStart, 7, true);
    }

    /// <summary>
    /// Pauses the background track with no timer. The track stays paused until
    /// EndCelebrationPopUpMusic or another resume call.
    /// </summary>
    public void StartCelebrationPopUpMusic()
    {
        PauseBackgroundMusic();
        StopSound(Sound.LevelUpStart);
        PlaySound(Sound.LevelUpStart);
    }

    public void EndCelebrationPopUpMusic()
    {
        UnPauseBackgroundMusic();
    }

    /// <summary>
    /// Pausing keeps the playback position, so a later UnPauseBackgroundMusic continues the track
    /// where it stopped.
    /// </summary>
    public void PauseBackgroundMusic()
    {
        if (mCurrentBackgroundMusic != Sound.None)
        {
            PauseSound(mCurrentBackgroundMusic);
        }
    }

    /// <summary>
    /// Also checks SoundOn, so with sound off the track stays paused instead of resuming.
    /// </summary>
    public void UnPauseBackgroundMusic()
    {
        if (mCurrentBackgroundMusic != Sound.None && LocalUserAccount.GetInstance().SoundOn)
        {
            UnPauseSound(mCurrentBackgroundMusic);
        }
    }

    /// <summary>
    /// Clearing the field makes the next PlayBackgroundMusic choose a track for the current scene
    /// again instead of resuming the old one.
    /// </summary>
    public void StopBackgroundMusic()
    {
        if (mCurrentBackgroundMusic != Sound.None)
        {
            StopSound(mCurrentBackgroundMusic);
            mCurrentBackgroundMusic = Sound.None;
        }
    }

    /// <summary>
    /// With no track chosen, picks one for the current scene and plays it; with a track already
    /// chosen, only resumes it. SoundOn is checked before choosing, so with sound off the field
    /// stays None and a later call can still choose. In a scene other than "Pre" or "MainGame" the
    /// field stays None, and PlaySound then finds no source and plays nothing.
    /// </summary>
    public void PlayBackgroundMusic()
    {
        if (mCurrentBackgroundMusic == Sound.None )
        {
            if (!LocalUserAccount.GetInstance().SoundOn)
            {
                return;
            }

            InitBackgroundMusic();
            PlaySound(mCurrentBackgroundMusic);
        }
        else
        {
            UnPauseBackgroundMusic();
        }
    }

    /// <summary>
    /// "Pre" maps to SelectBackground. "MainGame" reads the track from Constants.episodeDefinition
    /// at the current level's Index, so that index must lie within the array. Any other scene name
    /// leaves the field as it was.
    /// </summary>
    public void InitBackgroundMusic()
    {
        if (SceneManager.TargetScene.SceneName.Equals("Pre"))
        {
            Instance.mCurrentBackgroundMusic = Sound.SelectBackground;
        }
        else if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
        {
            Instance.mCurrentBackgroundMusic = Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].backgroundMusic;
        }
    }

    /// <summary>
    /// Level1RealSlow is a looping source used as level-animation music, and these four methods
    /// start, stop, pause and resume it. Only starting goes through PlaySound and so respects
    /// SoundOn; pausing and resuming act on the source directly.
    /// </summary>
    public void PlayLevelAnimationMusic()
    {
        PlaySound(Sound.Level1RealSlow);
    }

    public void StopLevelAnimationMusic()
    {
        StopSound(Sound.Level1RealSlow);
    }

    public void PauseLevelAnimationMusic()
    {
        PauseSound(Sound.Level1RealSlow);
    }

    public void UnPauseLevelAnimationMusic()
    {
        UnPauseSound(Sound.Level1RealSlow);
    }

    /// <summary>
    /// Pauses the animation music, plays the sound, and resumes the music afterwards. It resumes
    /// after playTime seconds or, when playTime is 0 or less, once the source stops playing,
    /// checked once per frame. With playTime 0 the sound must not loop, or the wait does not end.
    /// Play is called without an idle check or a volume, so a busy source restarts at whatever
    /// volume it last had.
    /// </summary>
    private IEnumerator PlaySoundInLevelAnimationCoroutine(Sound sound, float playTime = 0f)
    {
        AudioSource audioSource = GetAudioSource(sound);
        // An unmapped Sound exits before the pause, so this path never leaves the animation music
        // paused.
        if (audioSource == null)
        {
            yield break;
        }

        PauseLevelAnimationMusic();
        audioSource.Play();

        if (playTime > 0)
        {
            yield return new WaitForSeconds(playTime);
        }
        else
        {
            while(audioSource.isPlaying)
            {
                yield return null;
            }
        }
        
        UnPauseLevelAnimationMusic();
    }

    public void PlaySoundInLevelAnimation(Sound sound, float playTime = 0f)
    {
        if (!LocalUserAccount.GetInstance().SoundOn)
        {
            return;
        }

        StartCoroutine(PlaySoundInLevelAnimationCoroutine(sound, playTime));
    }

    /// <summary>
    /// Pause keeps the playback position, so UnPauseSound resumes from there. Neither this nor
    /// UnPauseSound checks SoundOn.
    /// </summary>
    public void PauseSound(Sound sound)
    {
        AudioSource audioSource = GetAudioSource(sound);
        if (audioSource != null)
        {
            audioSource.Pause();
        }
    }
    /// <summary>
    /// Restarts LevelUpEnd from the beginning with the same stop-then-play steps as
    /// PlaySoundFromBeginning.
    /// </summary>
    public void PlayChime()
    {
        StopSound(Sound.LevelUpEnd);
        PlaySound(Sound.LevelUpEnd);
    }
    public void UnPauseSound(Sound sound)
    {
        AudioSource audioSource = GetAudioSource(sound);
        if (audioSource != null)
        {
            audioSource.UnPause();
        }
    }

    /// <summary>
    /// Returns the source, or null for an unmapped Sound, so a caller can adjust it after stopping.
    /// </summary>
    public AudioSource StopSound(Sound sound)
    {
        AudioSource audioSource = GetAudioSource(sound);
        if (audioSource != null)
        {
            audioSource.Stop();
        }
        return audioSource;
    }

    /// <summary>
    /// Fades the sound out over several frames and then stops it. The source is returned at once,
    /// before the fade finishes.
    /// </summary>
    public AudioSource StopSoundContinous(Sound sound, float delayVelocity)
    {
        AudioSource audioSource = GetAudioSource(sound);
        StartCoroutine(StopContinous(audioSource, delayVelocity));
        return audioSource;
    }

    /// <summary>
    /// Each frame moves the volume delayVelocity of the way toward 0, with Mathf.Lerp clamping that
    /// fraction to 0..1, and stops once the volume is at most 0.05. With delayVelocity 0.1 from
    /// volume 1, the volume goes 0.9, 0.81 and so on, falling to about 0.047 on the 29th frame. A
    /// value of 1 stops in one frame. delayVelocity must be above 0, since 0 leaves the volume
    /// unchanged and the loop would not end.
    /// </summary>
    IEnumerator StopContinous(AudioSource audioSource, float delayVelocity)
    {
        if (audioSource != null)
        {
            while (true)
            {
                float volume = Mathf.Lerp(audioSource.volume, 0f, delayVelocity);
                audioSource.volume = volume;
                if (audioSource.volume <= 0.05f)
                {
                    break;
                }
                yield return null;
            }
            audioSource.Stop();
            // The volume is reset to 1 after stopping so the faded level does not carry over.
            // Otherwise a later Play that sets no volume, such as the one in
            // PlaySoundInLevelAnimationCoroutine, would be nearly silent.
            audioSource.volume = 1f;
        }
        StopCoroutine("StopContinous");
    }
}
