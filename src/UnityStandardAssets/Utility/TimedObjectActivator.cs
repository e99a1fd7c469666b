/*
 * Schedules each configured entry once on Awake. Activate, Deactivate and ReloadLevel run as
 * coroutines that wait entry.delay seconds, while Destroy passes the delay to Unity's own timed
 * destroy.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
	public class TimedObjectActivator : MonoBehaviour
	{
		public enum Action
		{
			Activate,
			Deactivate,
			Destroy,
			ReloadLevel,
			Call
		}

		[Serializable]
		public class Entry
		{
			public GameObject target;
			public Action action;
			public float delay;
		}

		[Serializable]
		public class Entries
		{
			public Entry[] entries;
		}

		public Entries entries = new Entries();

		private void Awake()
		{
			foreach (Entry entry in entries.entries)
			{
				switch (entry.action)
				{
				case Action.Activate:
					StartCoroutine(Activate(entry));
					break;
				case Action.Deactivate:
					StartCoroutine(Deactivate(entry));
					break;
				case Action.Destroy:
					UnityEngine.Object.Destroy(entry.target, entry.delay);
					break;
				case Action.ReloadLevel:
					StartCoroutine(ReloadLevel(entry));
					break;
				}
			}
		}

		private IEnumerator Activate(Entry entry)
		{
			// Coroutines belong to this component, so disabling or destroying its object before
			// the delay ends cancels the pending action; timed Destroy is not affected.
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(true);
		}

		private IEnumerator Deactivate(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			entry.target.SetActive(false);
		}

		private IEnumerator ReloadLevel(Entry entry)
		{
			yield return new WaitForSeconds(entry.delay);
			// Loads the first currently loaded scene by name in single mode, which replaces every
			// loaded scene.
			SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
		}
	}
}
