using UnityEngine;

public class MudPatches : MonoBehaviour
{
	public GameObject cubePatch;

	public GameObject cubeChild;

	public bool Complete;

	/// <summary>
	/// Static, so all patches share it; the level's patches set it back to 0 when they start.
	/// Rolled and watered patches count toward the same 190.
	/// </summary>
	private static int counter;

	private void Start()
	{
		counter = 0;
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if ((GameManager.Instance.CurrentLevel != 7) && (GameManager.Instance.CurrentLevel != 10) && (GameManager.Instance.CurrentLevel != 12))
		{
			return;
		}
		if (other.CompareTag("Roller"))
		{
			cubePatch.GetComponent<MeshRenderer>().enabled = true;
			// Disabling the collider keeps the same patch from counting twice.
			cubePatch.GetComponent<BoxCollider>().enabled = false;
			if (cubeChild != null)
			{
				Object.Destroy(cubeChild);
			}
			counter++;
			if (counter == 190)
			{
				Complete = true;
				completeLevell();
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (GameManager.Instance.CurrentLevel == 8 && other.CompareTag("WaterTank"))
		{
			cubePatch.GetComponent<MeshRenderer>().enabled = true;
			cubePatch.GetComponent<BoxCollider>().enabled = false;
			counter++;
			if (counter == 190)
			{
				Complete = true;
				completeLevell();
			}
		}
	}

	public void completeLevell()
	{
		if (Complete)
		{
			// Clearing the flag keeps one patch from completing twice.
			Complete = false;
			GameManager.Instance.TaskComplete();
		}
	}
}
