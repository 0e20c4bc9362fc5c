/*
 * Moves the object forward along its own axis at MSpeed units per second.
 */
using UnityEngine;

public class SimpleMove : MonoBehaviour
{   
    public float MSpeed = 10;
    
    void Start()
    {
    
    }

    void Update()
    {
        transform.Translate(Vector3.forward * MSpeed * Time.deltaTime);
    }
    
    
}
