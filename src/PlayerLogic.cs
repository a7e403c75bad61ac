/*
 * Keeps the player's health, score and current colour, and applies the result of touching spawned
 * objects. OnTriggerEnter handles obstacles, coloured pickups and healing pickups, then refreshes
 * both UI texts. FixedUpdate rerolls the colour on a timer and freezes time once health drops
 * below zero, which UIManager reads through alive. Update adds key shortcuts that reroll the
 * colour, heal and add score, and ObjectSpawner reads score to decide when to speed the track up.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLogic : MonoBehaviour
{
    public int health = 3;
    public int score;
    public Material blue;
    public Material red;
    public Material green;
    public Text hp;
    public Text scoreCounter;
    public bool alive;

    public AudioClip colourChange;
    public AudioClip collectibleAcquired;
    public AudioClip obstacleHit;
    public AudioClip healingOrb;
    public GameObject cameraAudio;

    /// <summary>
    /// Counts fixed steps since the last colour change; both the timer and the R key reset it to 1.
    /// </summary>
    int colourCounter = 1;
    int colourNumber = 3;

    // Use this for initialization
    void Start()
    {
        alive = true;
    }

    /// <summary>
    /// Tags are checked in separate ifs, and every path ends by rewriting both texts, so a trigger
    /// with any other tag still refreshes the display.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Obstacle"))
        {
            cameraAudio.GetComponent<AudioSource>().PlayOneShot(obstacleHit, 0.5f);
            health--;
            Destroy(other.gameObject);
        }

        if (other.CompareTag("Collectible"))
        {
            // Pickups below y = 2 are on the lower level, where a colour match scores 10 and a
            // mismatch costs 5. On the upper level the rule is reversed: a match costs and a
            // mismatch scores.
            if (other.gameObject.transform.position.y < 2)
            {
                // Colours are compared by value, not by material reference, so two different
                // materials with equal colour count as a match.
                if (GetComponent<Renderer>().sharedMaterial.color == other.gameObject.GetComponent<Renderer>().sharedMaterial.color)
                {
                    cameraAudio.GetComponent<AudioSource>().PlayOneShot(collectibleAcquired, 0.5f);
                    score += 10;
                }
                else
                {
                    cameraAudio.GetComponent<AudioSource>().PlayOneShot(obstacleHit, 0.5f);
                    // The penalty never takes the score below zero: 3 becomes 0, and 12 becomes 7.
                    if (score >= 5)
                    {
                        score -= 5;
                    }
                    else
                    {
                        score = 0;
                    }
                }
            }
            else
            {
                if (GetComponent<Renderer>().sharedMaterial.color == other.gameObject.GetComponent<Renderer>().sharedMaterial.color)
                {
                    cameraAudio.GetComponent<AudioSource>().PlayOneShot(obstacleHit, 0.5f);
                    if (score >= 5)
                    {
                        score -= 5;
                    }
                    else
                    {
                        score = 0;
                    }
                }
                else
                {
                    score += 10;
                    cameraAudio.GetComponent<AudioSource>().PlayOneShot(collectibleAcquired, 0.5f);
                }
            }
            Debug.Log(score);
            Destroy(other.gameObject);
        }

        if (other.CompareTag("BonusCollectible"))
        {
            cameraAudio.GetComponent<AudioSource>().PlayOneShot(healingOrb, 0.1f);
            // Health is capped at 3, its starting value.
            if (health < 3)
            {
                health++;
            }
            Destroy(other.gameObject);
        }

        hp.text = "Health: " + health;
        scoreCounter.text = "Score: " + score;
    }

    private void FixedUpdate()
    {
        colourCounter += 1;

        // The counter goes from 1 to 750 in 749 fixed steps, about 15 seconds at Unity's default
        // 0.02 s step. The new colour is drawn from 1 to 3 and can equal the current one.
        if (colourCounter >= 750)
        {
            cameraAudio.GetComponent<AudioSource>().PlayOneShot(colourChange, 0.5f);
            colourNumber = Random.Range(1, 4);

            if (colourNumber == 1)
            {
                GetComponent<MeshRenderer>().material = blue;
            }

            if (colourNumber == 2)
            {
                GetComponent<MeshRenderer>().material = red;
            }

            if (colourNumber == 3)
            {
                GetComponent<MeshRenderer>().material = green;
            }
            colourCounter = 1;
        }

        // Health has to fall below zero, so starting from 3 the fourth obstacle hit ends the run.
        // Setting timeScale to 0 also stops further FixedUpdate calls.
        if(health < 0)
        {
            alive = false;
            Time.timeScale = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // R rerolls the colour just as the timer does and restarts the timer, so the next
        // automatic change is a full period away.
        if (Input.GetKeyDown(KeyCode.R))
        {
            cameraAudio.GetComponent<AudioSource>().PlayOneShot(colourChange, 0.5f);
            colourNumber = Random.Range(1, 4);

            if (colourNumber == 1)
            {
                GetComponent<MeshRenderer>().material = blue;
            }

            if (colourNumber == 2)
            {
                GetComponent<MeshRenderer>().material = red;
            }

            if (colourNumber == 3)
            {
                GetComponent<MeshRenderer>().material = green;
            }
            colourCounter = 1;
        }

        // E heals by one up to the same cap of 3 and updates only the health text.
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (health < 3)
            {
                health++;
            }
            hp.text = "Health: " + health;
        }

        // Adding score here can also cross ObjectSpawner's speed threshold.
        if(Input.GetKeyDown(KeyCode.Q))
        {
            score += 10;
            scoreCounter.text = "Score: " + score;
        }
    }
}
