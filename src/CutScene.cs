/*
 * Hides the controls canvas at start, then after one second swaps from the scene camera to the
 * main camera and makes the canvas visible and clickable again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CutScene : MonoBehaviour
{
	public GameObject SceneCamera;
    public GameObject MainCamera;

    public CanvasGroup ControlsCanvas;

    void Start()
    {
        ControlsCanvas.alpha = 0;
        ControlsCanvas.interactable = false;
        ControlsCanvas.blocksRaycasts = false;
        StartCoroutine(Scene());        
    }

    IEnumerator Scene() {
        yield return new WaitForSeconds(1f);
        SceneCamera.SetActive(false);
        MainCamera.SetActive(true);
        ControlsCanvas.alpha = 1;
        ControlsCanvas.interactable = true;
        ControlsCanvas.blocksRaycasts = true;
    }
}
