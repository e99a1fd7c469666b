/*
 * A click handler that reports the task complete, then starts the truck door and body Animators
 * and shows the truck particles.
 */
using UnityEngine;

public class LEVELComplete : MonoBehaviour
{
	public GameObject TruckDoorAnim;

	public GameObject TruckBodyAnim;

	public GameObject ParticleTruck;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnClick()
	{
		GameManager.Instance.TaskComplete();
		TruckDoorAnim.gameObject.GetComponent<Animator>().enabled = true;
		ParticleTruck.SetActive(true);
		TruckBodyAnim.gameObject.GetComponent<Animator>().enabled = true;
	}
}
