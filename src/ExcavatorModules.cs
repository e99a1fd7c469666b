/*
 * Shows or hides the drill model and its controls at start, according to EnableDrill. EnableCutter
 * is forced true, and this code does not touch the hand, claw or cutter objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExcavatorModules : MonoBehaviour
{
    [Header("Excavator Modules")]
    [Header("Hand")]
    public bool EnableHand;
    public GameObject Hand;
    public GameObject HandControls;

    [Header("Claw")]
    public bool EnableClaw;
    public GameObject Claw;
    public GameObject ClawControls;

    [Header("Cutter")]
    public bool EnableCutter;
    public GameObject Cutter;
    public GameObject CutterControls;

    [Header("Digger")]
    public bool EnableDrill;
    public GameObject Drill;
    public GameObject DrillControls;

    void Start()
    {
        EnableCutter = true;

        // The drill state is set once in Start, so changing EnableDrill later has no effect here.
        if (EnableDrill)
        {
            Drill.SetActive(true);
            DrillControls.SetActive(true);
        }
        else if (!EnableDrill)
        {
            Drill.SetActive(false);
            DrillControls.SetActive(false);            
        }
    }
}
