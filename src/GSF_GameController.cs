using UnityEngine;

/// <summary>
/// Holds the level's player vehicles.
/// </summary>
public class GSF_GameController : MonoBehaviour
{
	public GameObject[] Players;

	/// <summary>
	/// Shows the player at index and, when hideOthers is true, hides the rest.
	/// </summary>
	public void SwitchPlayer(int index, bool hideOthers)
	{
		for (int i = 0; i < Players.Length; i++)
		{
			if (i != index && hideOthers)
			{
				Players[i].SetActive(false);
			}
		}
		Players[index].SetActive(true);
	}
}
