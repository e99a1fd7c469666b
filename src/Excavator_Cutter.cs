/*
 * Runs the road cutter. A UI toggle starts or stops its animation and sound, and while it is on, a
 * tagged object inside its trigger is worked for TimetoDestroy seconds. On completion the next
 * road patch in roadPatches is shown, counted by c, and GameManager is told the task is complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class Excavator_Cutter : MonoBehaviour
{
    public Animator Cutter_Animator;
    public GameObject Particle;
    public string Tag;
    public Toggle CutterToggle;
    public BoxCollider CutterCollider;

    public float TimetoDestroy;

    GameObject Stone;
    bool toggle;
    float timer;

    public AudioSource cutterSound;
    public GameObject ControlsObj;

    public GameObject[] roadPatches;
    public int c;

    public void ToggleControls()
    {
        if (CutterToggle.isOn)
        {
            ActivateCutter();
            // While the cutter is on, the collider is a trigger so OnTriggerEnter and
            // OnTriggerExit fire; when it is off, the collider is solid.
            CutterCollider.isTrigger = true;
        }
        else
        {
            DeactivateCutter();
            CutterCollider.isTrigger = false;
        }
    }

    void Start()
    {
        ControlsObj.SetActive(true);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(Tag))
        {
            Stone = col.gameObject;

            if (CutterToggle.isOn)
            {
                // Calls CalculateTimer at once and then once a second, so each call counts one
                // second.
                InvokeRepeating("CalculateTimer", 0, 1);
                Particle.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        CutterCollider.isTrigger = true;

        if (col.gameObject.CompareTag(Tag))
        {
            Stone = null;
            if (CutterToggle.isOn)
            {
                timer = 0;
                CancelInvoke();
                Particle.SetActive(false);
            }
        }
    }

    void CalculateTimer()
    {
        // With TimetoDestroy 3, calls at 0, 1 and 2 seconds give timer values 1, 2 and 3, so the
        // cut finishes about two seconds after entry.
        timer++;
        if (timer >= TimetoDestroy)
        {
            CutterCollider.isTrigger = false;
            // c never passes the array length here, so later completions show no more patches.
            if (c < roadPatches.Length)
            {
                roadPatches[c].SetActive(true);
                c++;
            }
            Particle.SetActive(false);
            timer = 0;
            CancelInvoke();
            GameManager.Instance.TaskComplete();
        }
    }

    public void ActivateCutter()
	{
        Cutter_Animator.enabled = true;
        cutterSound.enabled = true;
    }

    public void DeactivateCutter()
	{
        Cutter_Animator.enabled = false;
        cutterSound.enabled = false;
        timer = 0;
        CancelInvoke();
        Particle.SetActive(false);
    }
}
