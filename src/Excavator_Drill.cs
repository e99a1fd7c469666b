/*
 * Runs the drill. The toggle switches its animation and sound, and a tagged object inside the
 * trigger while the drill is on is drilled for TimetoDestroy seconds. After that, a road patch is
 * shown and GameManager records the task. The cancle flag marks a finished target so it is not
 * drilled again until it leaves the trigger, and only then does c move on to the next patch.
 */
using UnityEngine;
using UnityEngine.UI;

public class Excavator_Drill : MonoBehaviour
{
    public Animator Drill_Animator;
    public GameObject Particle;
    public BoxCollider DrillCollider;
    public string Tag;
    public float TimetoDestroy;

    public Toggle DrillToggle;
    GameObject Stone;
    bool toggle;
    float timer;

    public AudioSource DrillSound;
    public GameObject ControlsObj;
    public GameObject CameraBtn;

    public GameObject[] roadPatches;
    public int c;
    bool cancle;

    public void ToggleControls()
    {
        if (DrillToggle.isOn)
        {
            ActivateDrill();
        }
        else
        {
            DeactivateDrill();
        }
    }

    void Start()
	{
        ControlsObj.SetActive(true);
        CameraBtn.SetActive(true);
	}

    public void ActivateDrill()
    {
        Drill_Animator.enabled = true;
        DrillSound.enabled = true;
        // Turning the drill on while a target is already inside starts the count without waiting
        // for a new trigger entry.
        if (Stone != null && !cancle)
        {
            InvokeRepeating("CalculateTimer", 0, 1);
            Particle.SetActive(true);
        }
    }

    public void DeactivateDrill()
    {
        Drill_Animator.enabled = false;
        DrillSound.enabled = false;
        timer = 0;
        CancelInvoke();
        Particle.SetActive(false);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(Tag))
        {
            Stone = col.gameObject;

            if (DrillToggle.isOn && !cancle)
            {
                InvokeRepeating("CalculateTimer", 0, 1);
                Particle.SetActive(true);
            }
        }
    }

    void CalculateTimer()
    {
        timer++;
        if (timer >= TimetoDestroy)
        {
            CancelInvoke();
            timer = 0;
            cancle = true;
            Particle.SetActive(false);
            Debug.Log("Pino");
            roadPatches[c].SetActive(true);
            GameManager.Instance.TaskComplete();
        }
        else
            DrillCollider.enabled = true;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag(Tag))
        {
            Stone = null;
            if (DrillToggle.isOn)
            {
                timer = 0;
                CancelInvoke();
                Particle.SetActive(false);
            }
            // c advances only after a completed target leaves, so each patch index belongs to one
            // finished drilling.
            if (cancle)
                c++;
            cancle = false;
        }
    }
}
