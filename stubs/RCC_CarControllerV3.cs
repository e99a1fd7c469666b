// Stand-in for the third-party car controller RCC_CarControllerV3: only the members src/ sets. It
// drives nothing.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public bool engineRunning = true;
    public float speed;
}
