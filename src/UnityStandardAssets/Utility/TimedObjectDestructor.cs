/*
 * Destroys its own GameObject m_TimeOut seconds after Awake, first detaching children when
 * m_DetachChildren is set so they survive.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class TimedObjectDestructor : MonoBehaviour
	{
		[SerializeField]
		private bool m_DetachChildren;
		[SerializeField]
		private float m_TimeOut = 1f;

		private void Awake()
		{
			Invoke("DestroyNow", m_TimeOut);
		}

		private void DestroyNow()
		{
			if (m_DetachChildren)
			{
				transform.DetachChildren();
			}
			DestroyObject(base.gameObject);
		}
	}
}
