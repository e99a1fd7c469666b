using UnityEngine;

/// <summary>
/// Only the hooks are declared; none of them has a body.
/// </summary>
public class RollerCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerExit(Collider triggeredObject)
    {
        
    }
}
