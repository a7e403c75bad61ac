/*
 * Moves the player sideways from the horizontal input axis, flips it between two levels 2.5 units
 * apart when Space is released, and swaps between two cameras when C is released.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    public float moveSpeed = 1;
    public bool floor;
    public Camera mainCamera;
    public Camera offCamera;
    public bool cameraEn;

    public GameObject cameraAudio;
    public AudioClip platformChange;

    // Use this for initialization
    void Start()
    {
        offCamera.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        var x = Input.GetAxis("Horizontal");

        transform.Translate(x * moveSpeed * Time.deltaTime, 0, 0);

        if (Input.GetKeyUp(KeyCode.Space))
        {
            flip();
        }

        if(Input.GetKeyUp(KeyCode.C))
        {
            switchCamera();
        }
    }

    public void flip()
    {
        cameraAudio.GetComponent<AudioSource>().PlayOneShot(platformChange, 0.5f);
        // floor starts false, so the first flip moves the player up 2.5 and the next one moves it
        // back down.
        if (floor)
        {
            transform.Translate(0, -2.5f, 0);
            floor = false;
        }
        else
        {
            transform.Translate(0, 2.5f, 0);
            floor = true;
        }
    }

    public void switchCamera()
    {
        // cameraEn starts false while Start leaves only mainCamera active, so the first C press
        // keeps mainCamera and the second press shows offCamera.
        if(!cameraEn)
        {
            mainCamera.gameObject.SetActive(true);
            offCamera.gameObject.SetActive(false);
            cameraEn = !cameraEn;
        }
        else
        {
            offCamera.gameObject.SetActive(true);
            mainCamera.gameObject.SetActive(false);
            cameraEn = !cameraEn;
        }
    }

}
