using UnityEngine;

/// <summary>
/// Holds the level being played and how it ends. The level menu that sets CurrentLevel is not among
/// these scripts, so the scene sets it.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public int CurrentLevel = 1;

	public string GameStatus = "Playing";

	public GameObject LevelCompletePanel;

	public GameObject LevelFailedPanel;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The level's task is done, so the level is complete.
	/// </summary>
	public void TaskComplete()
	{
		GameStatus = "Complete";
		LevelCompletePanel.SetActive(true);
	}

	public void GameLoose(int reason)
	{
		GameStatus = "Loose";
		LevelFailedPanel.SetActive(true);
	}
}
