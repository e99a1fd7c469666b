using UnityEngine;

namespace UnityStandardAssets.Utility
{
	/// <summary>
	/// Keeps the camera a fixed horizontal distance behind the target. Only its yaw and its height
	/// lag behind the target.
	/// </summary>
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
			float num = target.eulerAngles.y;
			float b = target.position.y + height;
			float num2 = base.transform.eulerAngles.y;
			float y = base.transform.position.y;
			// Damping times deltaTime is the fraction of the gap closed each frame. At damping 2
			// and 60 fps, each frame closes about 3% of the remaining yaw.
			num2 = Mathf.LerpAngle(num2, num, rotationDamping * Time.deltaTime);
			y = Mathf.Lerp(y, b, heightDamping * Time.deltaTime);
			Quaternion rotation = Quaternion.Euler(0f, num2, 0f);
			base.transform.position = target.position;
			base.transform.position -= rotation * Vector3.forward * distance;
			base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
			base.transform.LookAt(target);
		}
	}
}
