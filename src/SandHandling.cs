/*
 * Each call to Level6Handling shows the next sand object and, on the first three calls, switches
 * to players 4, 5 and 6. Every call re-enables the hurdle and reports a task complete.
 */
using UnityEngine;

public class SandHandling : MonoBehaviour
{
	public GameObject[] sandObjs;

	private int sandcounter;

	public GameObject cubehurdle;

	public Material skyBOx;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Level6Handling()
	{
		if (sandcounter == 0)
		{
			sandObjs[sandcounter].SetActive(true);
			Object.FindObjectOfType<GSF_GameController>().SwitchPlayer(4, true);
		}
		if (sandcounter == 1)
		{
			sandObjs[sandcounter].SetActive(true);
			Object.FindObjectOfType<GSF_GameController>().SwitchPlayer(5, true);
		}
		if (sandcounter == 2)
		{
			sandObjs[sandcounter].SetActive(true);
			RenderSettings.skybox = skyBOx;
			Object.FindObjectOfType<GSF_GameController>().SwitchPlayer(6, true);
		}
		if (sandcounter == 3)
		{
			sandObjs[sandcounter].SetActive(true);
		}
		// The counter advances on every call, so a fifth call shows no sand object but still
		// reports completion.
		sandcounter++;
		cubehurdle.SetActive(true);
		GameManager.Instance.TaskComplete();
	}
}
