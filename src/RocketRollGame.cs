/*
 * Steps through level prefabs, building each level fresh and wiring its RocketFollowController's
 * events for sounds, lives, reloads and level completion. A finished level raises
 * currentLevelIndex and starts a fade. The fade's VISIBLE event rebuilds the level at the current
 * index, and its INVISIBLE event re-enables play. A reload fades the same way, so the same level
 * is rebuilt from its prefab. Lost lives end the game with die(0), and the last level with die(1).
 */
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual.FadeScreen;
using UnityEngine;

public class RocketRollGame : CustomGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip flyFX;
    public LifeHUD lifeHud;

    public Transform[] Levels;
    public int currentLevelIndex;
    Transform CurrentLevel;

    public RocketFollowController RocketRoll;

    FadeScreen FSCreen;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip flyFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        flyFXClip = sManager.addSound(flyFX, "SFX");
        // The fly sound plays at a quarter of its relative volume.
        flyFXClip.RelativeVolume = 0.25f;

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "Foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        ShowLevel();
    }

    public void DoSound(int soundIndex, bool stop)
    {
        if (stop)
        {
            sManager.StopAll();
            return;
        }

        // soundIndex 0 plays the good sound, 1 the bad sound, and any other value the fly sound,
        // which is not restarted while it is already playing. stop stops every sound.
        if (soundIndex == 0)
        {
            sManager.Play(goodFXClip);
        }
        else if (soundIndex == 1)
        {
            sManager.Play(badFXClip);
        }
        else if (!sManager.IsPlaying(flyFXClip))
        {
            sManager.Play(flyFXClip);
        }
    }
    public void StopFlySound()
    {
        sManager.StopAll();
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            ShowLevel();
        }
        else if (state == FadeState.INVISIBLE)
        {
            // Play is enabled again once the fade has cleared.
            if (RocketRoll != null)
                RocketRoll.gameEnabled = true;
        }
    }

    private void ShowLevel()
    {
        if (CurrentLevel != null)
        {
            // The previous instance is destroyed so that only one level exists at a time.
            Destroy(CurrentLevel.gameObject);
        }
        // Each build instantiates from the prefab, so a reload starts the level from its initial
        // state.
        CurrentLevel = Instantiate(Levels[currentLevelIndex], Vector3.zero, Quaternion.identity);
        CurrentLevel.gameObject.SetActive(true);
        RocketRoll = CurrentLevel.GetComponentInChildren<RocketFollowController>();
        RocketRoll.LevelDone += RocketRoll_LevelDone;
        RocketRoll.gameEnabled = true;
        RocketRoll.Reload += ReloadLevel;
        RocketRoll.LifeEvent += RocketRoll_LifeEvent;
        RocketRoll.SoundEvent += DoSound;
    }

    private void RocketRoll_LifeEvent()
    {
        if (lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(0);
        }
    }

    void Update()
    {
    }

    private void ReloadLevel()
    {
        FSCreen.FadeInOut(0.7f, 0.5f);
    }

    private void RocketRoll_LevelDone()
    {
        // Example: with 3 levels, finishing index 2 raises it to 3, which ends the game.
        currentLevelIndex++;

        if (currentLevelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            // Play is disabled during the fade; the INVISIBLE event turns it back on.
            RocketRoll.gameEnabled = false;
            Debug.Log("Fade");
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
    }
}
