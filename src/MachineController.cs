/*
 * Moves machine parts from numbered input axes, configured entirely in the Inspector. Each entry
 * in part is a group of PartAttributes driven by one axis. Every frame, GetInputs reads the axis
 * for group i, named by the number i as a string, stores it in inputs[i], and passes each
 * attribute of the group to InputControl. InputControl then slides the part along a local axis
 * within limits, spins it freely, or eases it toward a limit angle, depending on the attribute's
 * movement type.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[System.Serializable]
public class PartAttributes
{
    public GameObject parts;
    public PartMovementType movement;
    public float speed;
    /// <summary>
    /// Used as a position bound for X, Y and Z movement, and as a target angle in degrees for
    /// limited rotation.
    /// </summary>
    public float positiveLimit;
    public float negativeLimit;
    /// <summary>
    /// When true, rotation ignores the limits and spins at limitlessRotationSpeed degrees per
    /// second.
    /// </summary>
    public bool limitlessRotation;
    public float limitlessRotationSpeed;

}
[System.Serializable]
public class Parts 
{
    public PartAttributes[] attributes;
}
public class MachineController : MonoBehaviour
{
    public Parts[] part;
    /// <summary>
    /// Its length sets how many groups are read, so part needs at least that many entries; the
    /// values are overwritten each frame.
    /// </summary>
    public float[] inputs;

    void Update()
    {
        GetInputs();
    }

    void GetInputs() 
    {
        for (int i = 0; i < inputs.Length; i++)
        {
            for (int j = 0; j < part[i].attributes.Length; j++)
            {
                // Axis names are "0", "1" and so on, so the input setup must define one axis per
                // group index.
                inputs[i] = CrossPlatformInputManager.GetAxis(i.ToString());
                InputControl(inputs, part[i].attributes[j].movement, part[i].attributes[j].speed, part[i].attributes[j].positiveLimit, part[i].attributes[j].negativeLimit, part[i].attributes[j].limitlessRotation, part[i].attributes[j].limitlessRotationSpeed, i,j);
            }

        } 
    
    }

    /// <summary>
    /// Works on the same inputs array that GetInputs filled; index picks the group and its axis
    /// value, and attributeIndex picks the part within the group.
    /// </summary>
    void InputControl(float[] inputs, PartMovementType movement, float speed, float positiveLimit, float negativeLimit, bool limitlessRotation, float limitlessRotationSpeed, int index ,int attributeIndex) 
    {
        switch (movement)
        {
            // Position cases move at speed units per second using Translate, which by default
            // moves along the part's own axes, while the limits read localPosition in parent
            // space; the two agree when the part is not rotated relative to its parent.
            case PartMovementType.X:
                // Input between -0.5 and 0.5 moves nothing, acting as a dead zone for analog axes.
                if (inputs[index] > 0.5f)
                {
                    // Each direction is blocked only by its own limit and the position before the
                    // step, so one frame can carry the part up to speed*deltaTime past a limit and
                    // the other direction still brings it back.
                    if (part[index].attributes[attributeIndex].parts.transform.localPosition.x <= positiveLimit)
                        part[index].attributes[attributeIndex].parts.transform.Translate(Vector3.right * speed * Time.deltaTime);
                }
                if (inputs[index] < -0.5f)
                {
                    if (part[index].attributes[attributeIndex].parts.transform.localPosition.x >= negativeLimit)
                        part[index].attributes[attributeIndex].parts.transform.Translate(Vector3.left * speed * Time.deltaTime);
                }
                break;
            case PartMovementType.Y:
                if (inputs[index] > 0.5f)
                {
                    if (part[index].attributes[attributeIndex].parts.transform.localPosition.y <= positiveLimit)
                        part[index].attributes[attributeIndex].parts.transform.Translate(Vector3.up * speed * Time.deltaTime);
                }
                if (inputs[index] < -0.5f)
                {
                    if (part[index].attributes[attributeIndex].parts.transform.localPosition.y >= negativeLimit)
                        part[index].attributes[attributeIndex].parts.transform.Translate(Vector3.down * speed * Time.deltaTime);
                }
                break;
            case PartMovementType.Z:
                if (inputs[index] > 0.5f)
                {
                    if (part[index].attributes[attributeIndex].parts.transform.localPosition.z <= positiveLimit)
                        part[index].attributes[attributeIndex].parts.transform.Translate(Vector3.forward * speed * Time.deltaTime);
                }
                if (inputs[index] < -0.5f)
                {
                    if (part[index].attributes[attributeIndex].parts.transform.localPosition.z >= negativeLimit)
                        part[index].attributes[attributeIndex].parts.transform.Translate(Vector3.back * speed * Time.deltaTime);
                }
                break;
            // With limitlessRotation, the part turns limitlessRotationSpeed degrees per second
            // about its own x; otherwise it eases toward positiveLimit or negativeLimit, so the
            // limits act as targets, not stops.
            case PartMovementType.RotateX:
                // The Slerp fraction is speed times frame time: speed 2 at 0.02 s gives 0.04, so
                // each frame covers 4% of the remaining angle and the part slows as it nears the
                // target.
                if (inputs[index] > 0.5f)
                {
                    if (limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.Rotate(Vector3.right * limitlessRotationSpeed * Time.deltaTime);
                    else if (!limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.localRotation = Quaternion.Slerp(part[index].attributes[attributeIndex].parts.transform.localRotation, Quaternion.Euler(positiveLimit, 0, 0), 1f * Time.deltaTime * speed);
                }
                // Quaternion.Euler(limit, 0, 0) sets the other two local angles to zero, so a
                // limited rotation also levels any y or z tilt of the part.
                if (inputs[index] < -0.5f)
                {
                    if (limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.Rotate(Vector3.right * -limitlessRotationSpeed * Time.deltaTime);
                    else if (!limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.localRotation = Quaternion.Slerp(part[index].attributes[attributeIndex].parts.transform.localRotation, Quaternion.Euler(negativeLimit, 0, 0), 1f * Time.deltaTime * speed);
                }
                break;
            // RotateY and RotateZ repeat the RotateX pattern about local y and z, with the target
            // built from the limit on that axis alone.
            case PartMovementType.RotateY:
                if (inputs[index] > 0.5f)
                {
                    if (limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.Rotate(Vector3.up * limitlessRotationSpeed * Time.deltaTime);
                    else if (!limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.localRotation = Quaternion.Slerp(part[index].attributes[attributeIndex].parts.transform.localRotation, Quaternion.Euler(0, positiveLimit, 0), 1f * Time.deltaTime * speed);
                }
                if (inputs[index] < -0.5f)
                {
                    if (limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.Rotate(Vector3.up * -limitlessRotationSpeed * Time.deltaTime);
                    else if (!limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.localRotation = Quaternion.Slerp(part[index].attributes[attributeIndex].parts.transform.localRotation, Quaternion.Euler(0, negativeLimit, 0), 1f * Time.deltaTime * speed);
                }
                break;
            case PartMovementType.RotateZ:
                if (inputs[index] > 0.5f)
                {
                    if (limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.Rotate(Vector3.forward * limitlessRotationSpeed * Time.deltaTime);
                    else if (!limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.localRotation = Quaternion.Slerp(part[index].attributes[attributeIndex].parts.transform.localRotation, Quaternion.Euler(0, 0, positiveLimit), 1f * Time.deltaTime * speed);
                }
                if (inputs[index] < -0.5f)
                {
                    if (limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.Rotate(Vector3.forward * -limitlessRotationSpeed * Time.deltaTime);
                    else if (!limitlessRotation)
                        part[index].attributes[attributeIndex].parts.transform.localRotation = Quaternion.Slerp(part[index].attributes[attributeIndex].parts.transform.localRotation, Quaternion.Euler(0, 0, negativeLimit), 1f * Time.deltaTime * speed);
                }
                break;
        }
    } 
}
