/*
 * Component with empty Start and Update methods, so it has no effect at runtime.
 */
using UnityEngine;

public class DestroyAfterScript : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
