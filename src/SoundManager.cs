/*
 * Plays music and sound effects through four AudioSource components on this object, assigned by
 * component order in Start: a looping main track, a looping overlay, a one-shot effects source and
 * a non-looping source for sounds scheduled to follow another. Other code calls the On handlers
 * through the static instance. Most handlers use sources assigned in Start, so Start must have run
 * before they are called. Music changes by swapping the main source's clip, and level changes pick
 * among backgroundLoops by difficulty tier.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    AudioSource backgroundPlayer;
    AudioSource backgroundPlayerOver;
    AudioSource backgroundPlayerOnce;
    AudioSource backgroundPlayerOnceLater;

    public AudioClip mainMenuLoop;
    public AudioClip mainMenuLoopOver;
    public List<AudioClip> backgroundLoops;
    public AudioClip gameOverLoop;
    public AudioClip gameWinLoop;
    public AudioClip gameOverOnce;
    public AudioClip gameLevelUp;
    public AudioClip placeBlock;
    public AudioClip paddleMiss;
    public AudioClip hitBlock;
    public AudioClip hitBlockDamaged;
    public AudioClip hitBlockDead;
    public AudioClip hitBlockDead2;
    public AudioClip hitBlockCrumble;
    public AudioClip hitHardBlock;
    public AudioClip hitHardBlock2;
    public AudioClip hitPaddle;
    public AudioClip hitWall;
    public AudioClip buttonPress;

    /// <summary>
    /// Current music tier from 1 to 3. It starts at 0, so the first difficulty call always picks a
    /// loop.
    /// </summary>
    int currentSoundSpeed;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Needs at least four AudioSource components, and their order decides each one's role.
        AudioSource[] audioSources = this.GetComponents<AudioSource>();
        this.backgroundPlayer = audioSources[0];
        this.backgroundPlayer.loop = true;
        this.backgroundPlayerOver = audioSources[1];
        this.backgroundPlayerOver.loop = true;
        this.backgroundPlayerOnce = audioSources[2];
        this.backgroundPlayerOnce.loop = false;
        this.backgroundPlayerOnceLater = audioSources[3];
        this.backgroundPlayerOnceLater.loop = false;
        this.backgroundPlayer.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
        this.backgroundPlayerOnce.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;

        // Menu music starts by default when the object starts.
        OnMainMenu();
    }

    public void OnMainMenu()
    {
        // Cuts off any pending one-shot effects before the menu music resumes.
        this.backgroundPlayerOnce.Stop();

        this.backgroundPlayer.clip = this.mainMenuLoop;
        this.backgroundPlayerOver.clip = this.mainMenuLoopOver;
        this.backgroundPlayer.Play();
        this.backgroundPlayerOver.Play();
    }

    public void OnGameEvent(EGameEventType gameEvent)
    {
        switch (gameEvent)
        {
            case EGameEventType.START:
                // Passing 0 skips the level-up sound and selects tier 1 music.
                OnDifficultyChange(0);
                break;
            case EGameEventType.GAME_OVER:
                OnGameOver();
                break;
            case EGameEventType.GAME_WIN:
                OnGameWin();
                break;
            case EGameEventType.CONTINUE:
            case EGameEventType.PAUSE:
                this.backgroundPlayerOnce.PlayOneShot(buttonPress);
                break;
        }
    }

    public void OnGameOver()
    {
        this.backgroundPlayerOver.Stop();
        // The one-shot source keeps the sting playing while the music sources are stopped.
        this.backgroundPlayerOnce.PlayOneShot(gameOverOnce);

        this.backgroundPlayer.Stop();
        this.backgroundPlayer.clip = this.gameOverLoop;
        // The game-over loop starts one second before the sting ends on the DSP clock. For
        // example, a 4 s sting gives a 3 s delay.
        this.backgroundPlayer.PlayScheduled(AudioSettings.dspTime + this.gameOverOnce.length - 1);
    }

    public void OnGameWin()
    {
        this.backgroundPlayerOver.Stop();

        this.backgroundPlayer.clip = this.gameWinLoop;
        this.backgroundPlayer.Play();
    }

    public void OnPlaceBlock(EBlockType type, int life, int startLife)
    {
        // Only this handler checks that the effects source is assigned.
        if (this.backgroundPlayerOnce != null)
        {
            this.backgroundPlayerOnce.PlayOneShot(placeBlock);
        }
    }

    public void OnHitBlock(EBlockType type, int life, int startLife)
    {
        // Life exactly one below startLife, for example 4 of 5, plays the plain hit sound.
        if (life == startLife - 1)
        {
            this.backgroundPlayerOnce.PlayOneShot(this.hitBlock);
        } else {
            // Blocks still at 4 or more life get one of two hard-hit sounds at random. Lower life
            // plays the damaged sound.
            if (life >= 4) {

                if (UnityEngine.Random.value > 0.5f)
                {
                    this.backgroundPlayerOnce.PlayOneShot(this.hitHardBlock);
                } else {
                    this.backgroundPlayerOnce.PlayOneShot(this.hitHardBlock2);
                }
            } else {
                this.backgroundPlayerOnce.PlayOneShot(this.hitBlockDamaged);
            }
        }
    }

    public void OnPaddleMiss()
    {
        this.backgroundPlayerOnce.PlayOneShot(paddleMiss);
    }

    public void OnHitWall()
    {
        this.backgroundPlayerOnce.PlayOneShot(hitWall);
    }

    public void OnHitPaddle()
    {
        this.backgroundPlayerOnce.PlayOneShot(hitPaddle);
    }

    public void OnDestroyedBlock(EBlockType type, int life, int startLife)
    {
        AudioClip clip = hitBlockDead;
        if (UnityEngine.Random.value > 0.5)
        {
            clip = hitBlockDead2;
        }

        this.backgroundPlayerOnce.PlayOneShot(clip);

        this.backgroundPlayerOnceLater.clip = hitBlockCrumble;
        // The crumble is scheduled to start 0.3 s before the chosen death clip ends, so the two
        // overlap.
        this.backgroundPlayerOnceLater.PlayScheduled(AudioSettings.dspTime + clip.length - 0.3);
    }

    public void OnDifficultyChange(int difficulty)
    {
        // Splits the difficulty range into thirds. Example: MaxDifficulty 9 gives an interval of
        // 3, so 0 to 3 is tier 1, 4 to 6 is tier 2 and 7 and above is tier 3.
        int difficultyInterval = GameDifficultyManager.instance.MaxDifficulty / 3;
        // Levels 0 and 1 play no level-up sound.
        if (difficulty > 1)
        {
            this.backgroundPlayerOnce.PlayOneShot(this.gameLevelUp);
        }

        // The overlay track stops on every difficulty change, even when the tier is unchanged.
        this.backgroundPlayerOver.Stop();

        int newDifficulty = 1;
        if (difficulty > difficultyInterval * 2)
        {
            newDifficulty = 3;
        } else if (difficulty > difficultyInterval)
        {
            newDifficulty = 2;
        }

        // The loop restarts only when the tier changes, so the music keeps playing across levels
        // within a tier.
        if (newDifficulty != currentSoundSpeed)
        {
            currentSoundSpeed = newDifficulty;
            // Each tier has two loops at indices 2 × (tier − 1) and the next one, so
            // backgroundLoops needs six entries. Example: tier 2 picks index 2 or 3.
            int baseIndex = (newDifficulty - 1) * 2;
            if (UnityEngine.Random.value > 0.5)
            {
                baseIndex++;
            }
            
            this.backgroundPlayer.clip = this.backgroundLoops[baseIndex];
            this.backgroundPlayer.Play();
        }
    }
}
