/*
 * Spawns the track's rows of obstacles and coloured or healing pickups ahead of the player,
 * removes them once they pass z = -20, and raises their speed as the player's score climbs. Start
 * copies objectMoveSpeed onto each prefab so every clone inherits it, then fills rows at depths 20
 * to 100. Update tracks the newest row's depth in lastRow and adds a row each time it has scrolled
 * 20 units. It reads the obstacle prefab's speed for this, so lastRow moves in step with the
 * spawned objects. Score thresholds are checked against the PlayerLogic on the object tagged
 * Player.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject obstacle;
    public GameObject greenCollectible;
    public GameObject redCollectible;
    public GameObject blueCollectible;
    public GameObject hpCollectible;
    public int objectMoveSpeed = 10;
    /// <summary>
    /// This is the score the player must pass for the next speed step. Each step raises it by 50,
    /// so the thresholds run 10, 60, 110 and so on.
    /// </summary>
    int highestScore = 10;
    // Depth of the newest row, which scrolls with the track.
    float lastRow = 100.0f;

    // Use this for initialization
    void Start()
    {
        // Setting the speed on the prefabs rather than on clones means every object instantiated
        // later starts at the current speed.
        obstacle.GetComponent<ObjectMovement>().moveSpeed = objectMoveSpeed;
        greenCollectible.GetComponent<ObjectMovement>().moveSpeed = objectMoveSpeed;
        blueCollectible.GetComponent<ObjectMovement>().moveSpeed = objectMoveSpeed;
        redCollectible.GetComponent<ObjectMovement>().moveSpeed = objectMoveSpeed;
        hpCollectible.GetComponent<ObjectMovement>().moveSpeed = objectMoveSpeed;
        // Spawns rows at 20, 40, 60, 80 and 100, matching the 20-unit spacing and lastRow's
        // starting value of 100.
        for (int i = 20; i < 101; i += 20)
        {
            generateObjects(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spawned objects move toward negative z, and each of the three tags is swept with the
        // same cutoff 20 units behind the origin.
        var collectibles = GameObject.FindGameObjectsWithTag("Collectible");
        foreach (var i in collectibles)
        {
            if (i.transform.position.z < -20.0f)
            {
                Destroy(i);
            }
        }

        var bonusCollectibles = GameObject.FindGameObjectsWithTag("BonusCollectible");
        foreach (var i in bonusCollectibles)
        {
            if (i.transform.position.z < -20.0f)
            {
                Destroy(i);
            }
        }

        var obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        foreach (var i in obstacles)
        {
            if (i.transform.position.z < -20.0f)
            {
                Destroy(i);
            }
        }

        // A new row follows the newest one at the rows' spacing of 20, however many rows leave in
        // a frame and whether or not they hold an obstacle.
        lastRow -= obstacle.GetComponent<ObjectMovement>().moveSpeed * Time.deltaTime;
        // At speed 10 and 60 frames per second, lastRow drops by about 0.167 a frame and reaches
        // 80 after two seconds. It then becomes 100 minus any overshoot, so the new row is exactly
        // 20 behind the previous one and the spacing does not drift.
        while (lastRow <= 80.0f)
        {
            lastRow += 20.0f;
            generateObjects(lastRow);
        }

        // The Player lookup runs every frame. When the score passes the threshold, one speed step
        // is applied and the threshold moves up by 50, so a score jump larger than 50 triggers
        // further steps on the following frames.
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerLogic>().score > highestScore)
        {
            increaseSpeed(5);
        }
    }

    /// <summary>
    /// Adds speed to the prefabs, for future clones, and to every live object under the three tags.
    /// Existing and new objects therefore keep moving together, and lastRow, which reads the
    /// obstacle prefab, stays aligned with them.
    /// </summary>
    void increaseSpeed(int speed)
    {
        obstacle.GetComponent<ObjectMovement>().moveSpeed += speed;
        greenCollectible.GetComponent<ObjectMovement>().moveSpeed += speed;
        blueCollectible.GetComponent<ObjectMovement>().moveSpeed += speed;
        redCollectible.GetComponent<ObjectMovement>().moveSpeed += speed;
        hpCollectible.GetComponent<ObjectMovement>().moveSpeed += speed;

        var collectibles = GameObject.FindGameObjectsWithTag("Collectible");
        foreach (var i in collectibles)
        {
            i.GetComponent<ObjectMovement>().moveSpeed += speed;
        }

        var bonusCollectibles = GameObject.FindGameObjectsWithTag("BonusCollectible");
        foreach (var i in bonusCollectibles)
        {
            i.GetComponent<ObjectMovement>().moveSpeed += speed;
        }

        var obstacles = GameObject.FindGameObjectsWithTag("Obstacle");
        foreach (var i in obstacles)
        {
            i.GetComponent<ObjectMovement>().moveSpeed += speed;
        }
        highestScore += 50;
    }

    /// <summary>
    /// Fills one row at depth location with six independent slots. The lower level has slots at x =
    /// 0, 4 and -4, with obstacles at y = 1 and pickups at 1.5, and the upper level repeats the
    /// three at y = 3.5. Each slot tries an obstacle, else a coloured pickup, else a healing
    /// pickup, so it holds at most one object and may stay empty.
    /// </summary>
    void generateObjects(float location)
    {
        // Normal
        if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            Instantiate(obstacle, new Vector3(0, 1, location), Quaternion.identity);
        }
        else if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            // Draws 1, 2 or 3 for green, blue or red, each about one in three, so this branch
            // always creates exactly one pickup.
            var colour = Random.Range(1, 4);

            if (colour == 1)
            {
                Instantiate(greenCollectible, new Vector3(0, 1.5f, location), Quaternion.identity);
            }
            if (colour == 2)
            {
                Instantiate(blueCollectible, new Vector3(0, 1.5f, location), Quaternion.identity);
            }
            if (colour == 3)
            {
                Instantiate(redCollectible, new Vector3(0, 1.5f, location), Quaternion.identity);
            }
        }
        else if (Random.Range(0, 11) > Random.Range(0, 101))
        {
            Instantiate(hpCollectible, new Vector3(0, 1.5f, location), Quaternion.identity);
        }

        // Right 
        if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            Instantiate(obstacle, new Vector3(4, 1, location), Quaternion.identity);
        }
        else if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            var colour = Random.Range(1, 4);

            if (colour == 1)
            {
                Instantiate(greenCollectible, new Vector3(4, 1.5f, location), Quaternion.identity);
            }
            if (colour == 2)
            {
                Instantiate(blueCollectible, new Vector3(4, 1.5f, location), Quaternion.identity);
            }
            if (colour == 3)
            {
                Instantiate(redCollectible, new Vector3(4, 1.5f, location), Quaternion.identity);
            }
        }
        else if (Random.Range(0, 11) > Random.Range(0, 101))
        {
            Instantiate(hpCollectible, new Vector3(4, 1.5f, location), Quaternion.identity);
        }

        // Left
        if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            Instantiate(obstacle, new Vector3(-4, 1, location), Quaternion.identity);
        }
        else if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            var colour = Random.Range(1, 4);

            if (colour == 1)
            {
                Instantiate(greenCollectible, new Vector3(-4, 1.5f, location), Quaternion.identity);
            }
            if (colour == 2)
            {
                Instantiate(blueCollectible, new Vector3(-4, 1.5f, location), Quaternion.identity);
            }
            if (colour == 3)
            {
                Instantiate(redCollectible, new Vector3(-4, 1.5f, location), Quaternion.identity);
            }
        }
        else if (Random.Range(0, 11) > Random.Range(0, 101))
        {
            Instantiate(hpCollectible, new Vector3(-4, 1.5f, location), Quaternion.identity);
        }

        // Reverse
        // Normal
        if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            Instantiate(obstacle, new Vector3(0, 3.5f, location), Quaternion.identity);
        }
        else if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            var colour = Random.Range(1, 4);

            if (colour == 1)
            {
                Instantiate(greenCollectible, new Vector3(0, 3.5f, location), Quaternion.identity);
            }
            if (colour == 2)
            {
                Instantiate(blueCollectible, new Vector3(0, 3.5f, location), Quaternion.identity);
            }
            if (colour == 3)
            {
                Instantiate(redCollectible, new Vector3(0, 3.5f, location), Quaternion.identity);
            }
        }
        else if (Random.Range(0, 11) > Random.Range(0, 101))
        {
            Instantiate(hpCollectible, new Vector3(0, 3.5f, location), Quaternion.identity);
        }

        // Right 
        if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            Instantiate(obstacle, new Vector3(4, 3.5f, location), Quaternion.identity);
        }
        else if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            var colour = Random.Range(1, 4);

            if (colour == 1)
            {
                Instantiate(greenCollectible, new Vector3(4, 3.5f, location), Quaternion.identity);
            }
            if (colour == 2)
            {
                Instantiate(blueCollectible, new Vector3(4, 3.5f, location), Quaternion.identity);
            }
            if (colour == 3)
            {
                Instantiate(redCollectible, new Vector3(4, 3.5f, location), Quaternion.identity);
            }
        }
        else if (Random.Range(0, 11) > Random.Range(0, 101))
        {
            Instantiate(hpCollectible, new Vector3(4, 3.5f, location), Quaternion.identity);
        }

        // Left
        if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            Instantiate(obstacle, new Vector3(-4, 3.5f, location), Quaternion.identity);
        }
        else if (Random.Range(0, 101) > Random.Range(0, 101))
        {
            var colour = Random.Range(1, 4);

            if (colour == 1)
            {
                Instantiate(greenCollectible, new Vector3(-4, 3.5f, location), Quaternion.identity);
            }
            if (colour == 2)
            {
                Instantiate(blueCollectible, new Vector3(-4, 3.5f, location), Quaternion.identity);
            }
            if (colour == 3)
            {
                Instantiate(redCollectible, new Vector3(-4, 3.5f, location), Quaternion.identity);
            }
        }
        else if (Random.Range(0, 11) > Random.Range(0, 101))
        {
            Instantiate(hpCollectible, new Vector3(-4, 3.5f, location), Quaternion.identity);
        }
    }
}
