using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only the hooks are declared; none of them has a body.
/// </summary>
public class ThirdLevelHandling : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter()
    {
        
    }
}
