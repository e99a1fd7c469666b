/*
 * Turns the excavator body, arm and elbow each frame from three UI sliders, keeping each joint
 * inside its min and max angle. Update runs the body, arm and elbow methods in that order. Each
 * method reads its slider, moves its transform by a fixed step, and starts or stops the one shared
 * mechanical sound through PlayAudio. The angle field is scratch space reused by all three
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExcavatorControls : MonoBehaviour
{
    [Header("Excavator Transforms")]
    // Transforms
    public Transform Body_T;
    public Transform Arm_T;
    public Transform Elbow_T;

    [Header("Movement Ranges")]
    // Movement Controls
    public float minBody;
    public float maxBody;

    public float minArm;
    public float maxArm;

    public float minElbow;
    public float maxElbow;

    [Header("Movement Speed")]
    // Speed of Movement
    public float Body_Speed;
    public float Arm_Speed;
    public float Elbow_Speed;

    [Header("UI Elements")]
    // Sliders
    public Slider Body_Slider;
    public Slider Arm_Slider;
    public Slider Elbow_Slider;

    [Header("Excavator SFX")]
    // Sounds
    public AudioSource MechanicalMove;

    /// <summary>
    /// Holds the joint angle last read, converted to the signed range -180 to 180 before it is
    /// compared with the limits.
    /// </summary>
    float angle;
    void Update()
    {
        // Call Methods
        BodyMovement();
        ArmMovement();
        ElbowMovement();
    }

    // Control Body Movement
    void BodyMovement()
    {
        // Each slider acts as a three-way switch: above 0.5 turns one way, below 0.5 the other,
        // and exactly 0.5 does nothing and leaves the sound as it was.
        if (Body_Slider.value > 0.5)
        {
            angle = Body_T.transform.localEulerAngles.y;
            // localEulerAngles gives 0 to 360, so 350 becomes -10 here, which lets minBody and
            // maxBody be set as signed degrees around zero.
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxBody)
            {
                // The step is Body_Speed degrees per frame, not scaled by frame time. The limit is
                // checked before the step, so the joint can end up to one step past maxBody.
                Body_T.localEulerAngles += new Vector3(0, Body_Speed, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
                
        }
        else if (Body_Slider.value < 0.5)
        {
            angle = Body_T.transform.localEulerAngles.y;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minBody)
            {
                Body_T.localEulerAngles -= new Vector3(0, Body_Speed, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
    }

    // Control Arm Movement
    void ArmMovement()
    {
        if (Arm_Slider.value > 0.5)
        {
            // The arm and elbow pitch about local x, with the same signed conversion and pre-step
            // limit check as the body.
            angle = Arm_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxArm)
            {
                Arm_T.localEulerAngles += new Vector3(Arm_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
        else if (Arm_Slider.value < 0.5)
        {
            angle = Arm_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minArm)
            {
                Arm_T.localEulerAngles -= new Vector3(Arm_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
    }

    // Control Elbow Movement
    void ElbowMovement()
    {
        if (Elbow_Slider.value > 0.5)
        {
            angle = Elbow_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle < maxElbow)
            {
                Elbow_T.localEulerAngles += new Vector3(Elbow_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
        else if (Elbow_Slider.value < 0.5)
        {
            angle = Elbow_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minElbow)
            {
                Elbow_T.localEulerAngles -= new Vector3(Elbow_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
    }

    /// <summary>
    /// Starts the clip only if it is not already playing, so calls every frame keep one continuous
    /// sound; false stops it at once.
    /// </summary>
    void PlayAudio(bool trigger)
	{
        if(trigger)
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
