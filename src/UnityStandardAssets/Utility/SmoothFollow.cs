/*
 * Keeps a camera a fixed distance behind the target each LateUpdate, easing only its yaw and
 * height toward the target's.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		[SerializeField]
		private Transform target;
		[SerializeField]
		private float rotationDamping;
		[SerializeField]
		private float heightDamping;
		[SerializeField]
		private float distance = 10f;
		[SerializeField]
		private float height = 5f;

		private void Start()
		{
		}

		private void LateUpdate()
		{
			if (!target)
			{
				return;
			}
			float wantedRotationAngle = target.eulerAngles.y;
			float wantedHeight = target.position.y + height;
			float currentRotationAngle = base.transform.eulerAngles.y;
			float currentHeight = base.transform.position.y;
			// Damping times deltaTime is the lerp fraction. For example, damping 2 at 0.02 s
			// closes 4% of the gap per frame, while damping 0 freezes that axis.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			Quaternion rotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
			base.transform.position = target.position;
			// Steps back along the eased yaw only, ignoring the target's pitch and roll; the next
			// line then replaces the height with the eased one.
			base.transform.position -= rotation * Vector3.forward * distance;
			base.transform.position = new Vector3(base.transform.position.x, currentHeight, base.transform.position.z);
			base.transform.LookAt(target);
		}
	}
}
