/*
 * Shows the current level's task, then gives control to the player. Start launches ShowLevelTask,
 * which waits one second and writes the task for GameManager.Instance.CurrentLevel into both the
 * dialog text and the pause text. It then opens the dialog box and enables playerControls after a
 * level-dependent delay. ShowDialog and SetText let other code reopen the dialog or replace its
 * text later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHandling : MonoBehaviour
{
    public GameObject DialogBox;
    public Text text;
    /// <summary>
    /// Pause-screen text, kept in step with text only by ShowLevelTask; SetText does not change it.
    /// </summary>
    public Text pauseText;

    /// <summary>
    /// ShowLevelTask only ever enables this object, and only after the dialog is shown.
    /// </summary>
    public GameObject playerControls;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ShowLevelTask());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator ShowLevelTask()
    {
        // One second passes before any text is written or the dialog is shown.
        yield return new WaitForSeconds(1f);

        // Each level from 1 to 15 except 12 has its own task; any other value leaves both texts as
        // they were set in the scene.
        if (GameManager.Instance.CurrentLevel == 1)
        {
            text.text = "Drive your Heavy Crane to construction site in the town to Damag road by following these arrows";
            pauseText.text = "Drive your Heavy Crane to construction site in the town to Damag road by following these arrows";
        }

        if (GameManager.Instance.CurrentLevel == 2)
        {
            text.text = "Drop the road blocker to the consturction site for satefy reason";
            pauseText.text = "Drop the road blocker to the consturction site for satefy reason";
        }

        if (GameManager.Instance.CurrentLevel == 3)
        {
            text.text = "By Driving Dumper Truck, Place the props by passing these finish Points";
            pauseText.text = "By Driving Dumper Truck, Place the props by passing these finish Points";
        }

        if (GameManager.Instance.CurrentLevel == 4)
        {
            text.text = "Drive the heavy excavator stone cutter in city to cut the road";
            pauseText.text = "Drive the heavy excavator stone cutter in city to cut the road";
        }

        if (GameManager.Instance.CurrentLevel == 5)
        {
            text.text = "Throw these road pieces out of the town in the Yard Waste to keep the environment healthy";
            pauseText.text = "Throw these road pieces out of the town in the Yard Waste to keep the environment healthy";
        }

        if (GameManager.Instance.CurrentLevel == 6)
        {
            text.text = "Fill dumper truck with Mud";
            pauseText.text = "Fill dumper truck with Mud";
        }

        if (GameManager.Instance.CurrentLevel == 7)
        {
            text.text = "Balance the Mud at the site with the help of Road Roller";
            pauseText.text = "Balance the Mud at the site with the help of Road Roller";
        }

        if (GameManager.Instance.CurrentLevel == 8)
        {
            text.text = "Sprinkle The Water In The Mud with The Help of Water Tanker";
            pauseText.text = "Sprinkle The Water In The Mud with The Help of Water Tanker";
        }

        if (GameManager.Instance.CurrentLevel == 9)
        {
            text.text = "Wait Untill The Truck Fill with Gravels";
            pauseText.text = "Wait Untill The Truck Fill with Gravels";
        }

        if (GameManager.Instance.CurrentLevel == 10)
        {
            text.text = "Balance The Gravels On The Road With The Help of Road Roller";
            pauseText.text = "Balance The Gravels On The Road With The Help of Road Roller";
        }

        if (GameManager.Instance.CurrentLevel == 11)
        {
            text.text = "Fill And Drive Dumper Truck to Construction Site";
            pauseText.text = "Fill And Drive Dumper Truck to Construction Site";
        }

        if (GameManager.Instance.CurrentLevel == 13)
        {
            text.text = "Mark the Road Lines with the Help of Road Painter";
            pauseText.text = "Mark the Road Lines with the Help of Road Painter";
        }

        if (GameManager.Instance.CurrentLevel == 14)
        {
            text.text = "Pick Up the Props and Open The Road for Traffic";
            pauseText.text = "Pick Up the Props and Open The Road for Traffic";
        }

        if (GameManager.Instance.CurrentLevel == 15)
        {
            text.text = "Take the props back to storage point";
            pauseText.text = "Take the props back to storage point";
        }

        // The dialog opens for every level, including ones with no task text.
        DialogBox.SetActive(true);
        // Levels 6, 9 and 11 hold controls back for 11 seconds, 12 seconds after start in all;
        // other levels wait 1 second, 2 seconds after start.
        if (GameManager.Instance.CurrentLevel == 6 || GameManager.Instance.CurrentLevel == 9 || GameManager.Instance.CurrentLevel == 11)
        {

            yield return new WaitForSeconds(11f);
            playerControls.SetActive(true);
        }
        else
        {
            yield return new WaitForSeconds(1f);
            playerControls.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the dialog without changing its text or the player controls.
    /// </summary>
    public void ShowDialog()
    {
        DialogBox.SetActive(true);
    }
    /// <summary>
    /// Replaces only the dialog text; the pause text keeps the task set at level start.
    /// </summary>
    public void SetText(string s)
    {
        text.text = s;
    }
}
