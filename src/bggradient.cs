using UnityEngine;

/// <summary>
/// Placeholder component: Start and Update are empty, so it adds no behaviour.
/// </summary>
public class bggradient : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
