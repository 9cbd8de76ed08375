/*
 * Renames its game object to Road when the scene starts.
 */
using UnityEngine;

public class road : MonoBehaviour
{
    void Start()
    {
        transform.name = "Road";
    }
}
