using UnityEngine;

/// <summary>
/// Moves toward negative z every frame; speed is raised in place by ObjectSpawner as score rises.
/// </summary>
public class ObjectMovement : MonoBehaviour
{
    public float moveSpeed = 10.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so this stops while Time.timeScale is 0 (pause and game over).
        transform.Translate(0, 0, -moveSpeed * Time.deltaTime);
    }
}
