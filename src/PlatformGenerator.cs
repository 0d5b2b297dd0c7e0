/*
 * While behind the generation point, moves itself right by one platform width and spawns a random
 * prefab from thePlatforms there. It never picks the same index twice in a row.
 */
using UnityEngine;

public class PlatformGenerator : MonoBehaviour
{
    public GameObject[] thePlatforms;
    public GameObject thePlatform;
    public Transform generationPoint;
    private float platformWidth;
    private int platformSelector;
    private int oldSelector;

    void Start()
    {
        // The spacing comes from thePlatform's renderer bounds only, so every prefab is placed one
        // such width apart.
        platformWidth = thePlatform.GetComponent<Renderer>().bounds.size.x;
    }

    void Update()
    {
        if (transform.position.x < generationPoint.position.x)
        {
            transform.position = new Vector3(transform.position.x + platformWidth, transform.position.y, transform.position.z);

            // Both selectors start at 0, and after each spawn they are equal. The while branch
            // therefore runs every time, and the first spawn can never use index 0.
            if (oldSelector != platformSelector)
            {
                platformSelector = Random.Range(0, thePlatforms.Length);
            }
            else
            {
                while (oldSelector == platformSelector)
                {
                    platformSelector = Random.Range(0, thePlatforms.Length);
                }                   
            }

            Instantiate(thePlatforms[platformSelector], transform.position, transform.rotation);

            oldSelector = platformSelector;
        }
    }

}
