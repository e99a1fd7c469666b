/*
 * Pitches the excavator hand from a slider within minHand and maxHand, and carries one object at a
 * time. Touching an AttachTag object while empty picks it up: it loses its Rigidbody and is
 * snapped to and parented under Object_T. Touching a DetachTag object while holding something
 * drops the held object at Detach_T, retagged StoneDone, with a new Rigidbody.
 */
using UnityEngine;
using UnityEngine.UI;

public class Excavator_Hand : MonoBehaviour
{
    [Header("Hand Parts")]
    // Transforms
    public Transform Hand_T;

    [Header("Movement Ranges")]
    // Movement Controls
    public float minHand;
    public float maxHand;

    [Header("Movement Speed")]
    // Speed of Movement
    public float Hand_Speed;

    [Header("UI Elements")]
    // Sliders
    public Slider Hand_Slider;

    [Header("Hand SFX")]
    // Sounds
    public AudioSource MechanicalMove;

    public string AttachTag;
    public string DetachTag;
    
    public Transform Object_T;
    public Transform Detach_T;

    /// <summary>
    /// The held object, or null when the hand is empty; both trigger branches check it, so only one
    /// object is held at a time.
    /// </summary>
    GameObject Stone;

    float angle;

    void Update()
    {
        // Call Methods
        HandMovement();
    }    

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(AttachTag) && Stone == null)
        {
            Stone = col.gameObject;

            Debug.Log("Stone Pakar Liya");
            // Untagging stops the held object from matching AttachTag again while it is carried.
            Stone.tag = "Untagged";
            Destroy(Stone.GetComponent<Rigidbody>());
            Stone.transform.position = Object_T.transform.position;
            Stone.transform.rotation = Object_T.transform.rotation;
            Stone.transform.parent = Object_T.transform;
        }

        if (col.gameObject.CompareTag(DetachTag) && Stone != null)
        {
            // Unparenting first lets the object be placed at Detach_T in world space without
            // following the hand.
            Stone.transform.parent = null;

            Debug.Log("Stone Chorrr Liya");
            Stone.tag = "StoneDone";
            Stone.transform.position = Detach_T.transform.position;
            Stone.transform.rotation = Detach_T.transform.rotation;
            Stone.AddComponent<Rigidbody>();
            // Mass 100 and interpolation give the dropped object its own physics again, smoothed
            // between physics steps.
            Stone.GetComponent<Rigidbody>().mass = 100;
            Stone.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
            Stone = null;
        }
    }

    // Hand Back and Forth Movement
    void HandMovement()
    {
        if (Hand_Slider.value > 0.5)
        {
            angle = Hand_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            // Uses the same signed-angle check as the other joints: a localEulerAngles.x of 300
            // reads as -60 before it is compared with the limits.
            if (angle < maxHand)
            {
                Hand_T.localEulerAngles += new Vector3(Hand_Speed, 0, 0);
                PlayAudio(true);
            }
            else
                PlayAudio(false);
        }
        else if (Hand_Slider.value < 0.5)
        {
            angle = Hand_T.transform.localEulerAngles.x;
            angle = (angle > 180) ? angle - 360 : angle;
            if (angle > minHand)
            {
                Hand_T.localEulerAngles -= new Vector3(Hand_Speed, 0, 0);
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
