/*
 * Drives the menus and the in-game pause and game-over screens. Start resets time, caches the
 * objects tagged ShowOnPause and ShowOnFinish, and hides them along with the three panels. The
 * remaining public methods toggle panels, mute audio, reload or load scenes, or quit. Only in the
 * MainGame scene does it find the player. Update then pauses on Escape and shows the finish screen
 * once PlayerLogic has stopped time and cleared alive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    GameObject[] pauseObjects;
    GameObject[] finishObjects;
    PlayerLogic playerController;

    public GameObject HowToPlayPanel;
    public GameObject CreditsPanel;
    public GameObject OptionsPanel;
    public GameObject cameraAudio;
    public AudioClip MenuMusic;
    bool mute;
    bool finished;

    void Start()
    {
        // timeScale persists across scene loads, so a Reload after death would otherwise start
        // frozen.
        Time.timeScale = 1;
        // FindGameObjectsWithTag returns only active objects, so these screens must be active in
        // the scene until this code caches and hides them.
        pauseObjects = GameObject.FindGameObjectsWithTag("ShowOnPause");
        finishObjects = GameObject.FindGameObjectsWithTag("ShowOnFinish");
        hidePaused();
        hideFinished();
        HowToPlayPanel.SetActive(false);
        CreditsPanel.SetActive(false);
        OptionsPanel.SetActive(false);
        mute = false;
        if (Application.loadedLevelName == "MainGame")
        {
            playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerLogic>();
        }
    }

    private void Update()
    {
        // Outside MainGame no player is found, so Escape and the finish check do nothing.
        if (playerController == null)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored after death, so it cannot unfreeze a finished run.
            if (Time.timeScale == 1 && playerController.alive)
            {
                Time.timeScale = 0;
                showPaused();
            }

            else if (Time.timeScale == 0 && playerController.alive)
            {
                Time.timeScale = 1;
                hidePaused();
            }
        }

        // Shown once after death, so the menu music starts a single time.
        if (Time.timeScale == 0 && !playerController.alive && !finished)
        {
            finished = true;
            showFinished();
        }
    }

    public void Reload()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Options()
    {
        OptionsPanel.SetActive(true);
    }
    /// <summary>
    /// mute tracks the current AudioListener.pause state and flips after each call, so repeated
    /// presses alternate between pausing and resuming all audio.
    /// </summary>
    public void Mute()
    {
        if (!mute)
        {
            AudioListener.pause = true;
        }

        if (mute)
        {
            AudioListener.pause = false;
        }
        mute = !mute;
    }

    public void showHowToPlay()
    {
        HowToPlayPanel.SetActive(true);
    }

    public void hideHowToPlay()
    {
        HowToPlayPanel.SetActive(false);
    }

    public void hideOptions()
    {
        OptionsPanel.SetActive(false);
    }

    public void showCredits()
    {
        CreditsPanel.SetActive(true);
    }

    public void hideCredits()
    {
        CreditsPanel.SetActive(false);
    }

    /// <summary>
    /// Unlike Escape, this toggle does not check whether the player is alive.
    /// </summary>
    public void pauseControl()
    {
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            showPaused();
        }
        else if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
            hidePaused();
        }
    }

    public void showPaused()
    {
        foreach (GameObject g in pauseObjects)
        {
            g.SetActive(true);
        }
    }

    public void hidePaused()
    {
        foreach (GameObject g in pauseObjects)
        {
            g.SetActive(false);
        }
    }

    public void showFinished()
    {
        // The menu music is assigned as the source's clip and also played once at half volume over
        // whatever is already playing.
        cameraAudio.GetComponent<AudioSource>().clip = MenuMusic;
        cameraAudio.GetComponent<AudioSource>().PlayOneShot(MenuMusic, 0.5f);
        foreach (GameObject g in finishObjects)
        {
            g.SetActive(true);
        }
    }

    public void hideFinished()
    {
        foreach (GameObject g in finishObjects)
        {
            g.SetActive(false);
        }
    }

    public void LoadLevel(string level)
    {
        Application.LoadLevel(level);
    }

}
