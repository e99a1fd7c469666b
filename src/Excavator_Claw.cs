/*
 * Drives the excavator claw: one slider yaws the hand, and another opens and closes the right and
 * left claw halves in opposite directions. Moving the right half sets ClawState, which Update
 * reads each frame to carry or drop a tagged tree log. When closed, the log is parented to this
 * object without physics; when open, it is detached and given a Rigidbody. A tree is caught by the
 * trigger only while the claw is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Excavator_Claw : MonoBehaviour
{
    [Header("Claw Parts")]
    // Transforms
    public Transform Hand_T;
    public Transform Claw_Right;
    public Transform Claw_Left;

    [Header("Movement Ranges")]
    // Movement Controls
    public float minClawRight;
    public float maxClawRight;
    public float minClawLeft;
    public float maxClawLeft;

    [Header("Movement Speed")]
    // Speed of Movement
    public float Hand_Speed;
    public float Claw_Speed;

    [Header("UI Elements")]
    // Sliders
    public Slider Hand_Slider;
    public Slider Claw_Slider;

    [Header("Claw SFX")]
    // Sounds
    public AudioSource MechanicalMove;

    float angle;

    [HideInInspector]
    public bool ClawState = true;

    public GameObject TreeLog;

    void Update()
    {
        // Call Methods
        HandMovement();
        ClawMovementRight();
        ClawMovementLeft();

        // Hand Transform Restrictors
        Hand_T.rotation = Quaternion.Euler(new Vector3(0, Hand_T.eulerAngles.y, 0));

        if (ClawState)
        {
            if (TreeLog != null)
            {
                TreeLog.transform.parent = this.gameObject.transform;
                // Removing the Rigidbody stops physics from pulling the log away while it rides
                // along as a child.
                Destroy(TreeLog.GetComponent<Rigidbody>());
            }
        }
        else if (!ClawState)
        {
            if (TreeLog != null)
            {
                TreeLog.transform.parent = null;
                // The check keeps a second Rigidbody from being added on later frames while the
                // claw stays open.
                if (!TreeLog.GetComponent<Rigidbody>())
                {
                    TreeLog.AddComponent<Rigidbody>();
                    TreeLog.GetComponent<Rigidbody>().mass = 10;
                }
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Only an open claw takes a new log, so closing on a tree is what picks it up.
        if (col.gameObject.CompareTag("Tree") && !ClawState)
        {
            TreeLog = col.gameObject;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Tree"))
        {
            TreeLog = null;
            if (TreeLog != null)
            {
                TreeLog.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
    }

    // Hand Back and Forth Movement
    void HandMovement()
    {
        if (Hand_Slider.value > 0.5)
        {
            angle = Hand_T.transform.localEulerAngles.y;
            angle = (angle > 180) ? angle - 360 : angle;
            // Hand yaw has no range check; it turns Hand_Speed degrees per frame for as long as
            // the slider is off centre.
            Hand_T.localEulerAngles += new Vector3(0, Hand_Speed, 0);
            PlayAudio(true);
        }
        else if (Hand_Slider.value < 0.5)
        {
            angle = Hand_T.transform.localEulerAngles.y;
            angle = (angle > 180) ? angle - 360 : angle;
            Hand_T.localEulerAngles -= new Vector3(0, Hand_Speed, 0);
            PlayAudio(true);
        }
    }

    // Control Claw Right Movement
    void ClawMovementRight()
    {
        if (Claw_Slider.value > 0.5)
        {
            angle = Claw_Right.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxClawRight)
            {
                Claw_Right.localEulerAngles += new Vector3(Claw_Speed, 0, 0);

                // When closing, the state uses the angle read before this step: -10 gives false
                // and -3 gives true.
                if (angle > -3.5)
                {
                    ClawState = true;
                }
                else
                {
                    ClawState = false;
                }
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
        else if (Claw_Slider.value < 0.5)
        {
            angle = Claw_Right.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;

            // When opening, an angle below -15 degrees counts as open even if the half is already
            // at minClawRight; otherwise the claw still counts as closed.
            if (angle < -15)
            {
                ClawState = false;
            }
            else
            {
                ClawState = true;
            }

            if (angle > minClawRight)
            {
                Claw_Right.localEulerAngles -= new Vector3(Claw_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
    }

    // Control Claw Left Movement
    void ClawMovementLeft()
    {
        // The left half is driven in the opposite sense, so both halves close or open together
        // from one slider.
        if (Claw_Slider.value < 0.5)
        {
            angle = Claw_Left.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxClawLeft)
            {
                Claw_Left.localEulerAngles += new Vector3(Claw_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
        else if (Claw_Slider.value > 0.5)
        {
            angle = Claw_Left.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minClawLeft)
            {
                Claw_Left.localEulerAngles -= new Vector3(Claw_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
    }

    void PlayAudio(bool trigger)
	{
        if (trigger)
        {
            if (!MechanicalMove.isPlaying)
            {
                MechanicalMove.Play();
            }
        }
        else if (!trigger)
        {
            MechanicalMove.Stop();
        }
    }
}
