/*
 * Runs level-specific truck behaviour from Unity trigger callbacks, choosing each branch by
 * GameManager.Instance.CurrentLevel. Start enables each level's props, sand and materials, and
 * trigger events stop the vehicle at the finish point, report task completion, or move props
 * between truck and site. On levels 6, 9 and 11 a mud cycle runs in two phases. A Particle trigger
 * sets sandFalg so Update grows the load, then the finish point starts MudTask, which sets
 * sandFalgMinus so Update moves the load into sand1; each phase ends with at most one call to
 * sandCubeFunc or taskDone.
 */
using System.Collections;
using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
	/// <summary>
	/// Must hold at least as many elements as Props, because Start indexes it by Props.Length and
	/// the level 3 and 14 handlers read indexes 0 to 11.
	/// </summary>
	public GameObject[] TruckProp;

	public GameObject[] Props;

	public GameObject RoadPieces;

	public GameObject sand;

	public GameObject sand1;

	/// <summary>
	/// While true, Update raises sand's y scale each frame toward 0.3; the Particle trigger
	/// callbacks set and clear it.
	/// </summary>
	public bool sandFalg;

	/// <summary>
	/// Set by MudTask; while true, Update shrinks sand and grows sand1 until the transfer ends.
	/// </summary>
	public bool sandFalgMinus;

	public GameObject[] stone;

	public GameObject[] stone1;

	public Material stoneMaterial;

	public Material stoneParticles;

	public Material asphaltMaterial;

	public Material asphlatParticles;

	public GameObject sandParticles;

	public GameObject TruckBodyAnim;

	public GameObject TruckDoorAnim;

	public GameObject ParticleTruck;

	private bool taskDoneFalg;

	private bool sandParticlesFlag;

	public GameObject cubehurdle;

	public Camera cam6;

	public GameObject Watersss;

	/// <summary>
	/// Shared prop index for levels 3 and 14; it only increases, so each prop moves once.
	/// </summary>
	private int c;

	private void Start()
	{
		if (GameManager.Instance.CurrentLevel == 2 || GameManager.Instance.CurrentLevel == 3 || GameManager.Instance.CurrentLevel == 15)
		{
			for (int i = 0; i < Props.Length; i++)
			{
				TruckProp[i].SetActive(true);
			}
		}
		if (GameManager.Instance.CurrentLevel == 5)
		{
			RoadPieces.SetActive(true);
		}
		if (GameManager.Instance.CurrentLevel == 6)
		{
			sand.SetActive(true);
			sandParticles.SetActive(true);
			cubehurdle.SetActive(true);
		}
		if (GameManager.Instance.CurrentLevel == 9)
		{
			sand.SetActive(true);
			sandParticles.SetActive(true);
			cubehurdle.SetActive(true);
			// Each stone and its stone1 counterpart get the gravel material, so stone1 needs at
			// least as many elements as stone.
			for (int j = 0; j < stone.Length; j++)
			{
				stone[j].gameObject.GetComponent<MeshRenderer>().material = stoneMaterial;
				stone1[j].gameObject.GetComponent<MeshRenderer>().material = stoneMaterial;
				sandParticles.gameObject.GetComponent<ParticleSystem>().startColor = new Color32(107, 102, 97, 74);
				sandParticles.gameObject.GetComponent<ParticleSystemRenderer>().material = stoneParticles;
				ParticleTruck.gameObject.GetComponent<ParticleSystem>().startColor = new Color32(107, 102, 97, 74);
				ParticleTruck.gameObject.GetComponent<ParticleSystemRenderer>().material = stoneParticles;
			}
		}
		if (GameManager.Instance.CurrentLevel == 11)
		{
			sand.SetActive(true);
			sandParticles.SetActive(true);
			cubehurdle.SetActive(true);
			for (int k = 0; k < stone.Length; k++)
			{
				stone[k].gameObject.GetComponent<MeshRenderer>().material = asphaltMaterial;
				stone1[k].gameObject.GetComponent<MeshRenderer>().material = asphaltMaterial;
				sandParticles.gameObject.GetComponent<ParticleSystem>().startColor = new Color32(96, 93, 91, 74);
				sandParticles.gameObject.GetComponent<ParticleSystemRenderer>().material = asphlatParticles;
				ParticleTruck.gameObject.GetComponent<ParticleSystem>().startColor = new Color32(96, 93, 91, 74);
				ParticleTruck.gameObject.GetComponent<ParticleSystemRenderer>().material = asphlatParticles;
			}
		}
		if (GameManager.Instance.CurrentLevel == 14)
		{
			for (int l = 0; l < Props.Length; l++)
			{
				Props[l].SetActive(true);
			}
		}
		if (GameManager.Instance.CurrentLevel != 6 && GameManager.Instance.CurrentLevel != 9 && GameManager.Instance.CurrentLevel != 11)
		{
			cam6.enabled = false;
		}
	}

	private void Update()
	{
		if (GameManager.Instance.CurrentLevel == 3)
		{
			return;
		}
		if (sandFalg)
		{
			// Growth is per frame, not per second: starting from a y scale of 0, it takes 500
			// frames to reach 0.3.
			if (sand.gameObject.transform.localScale.y < 0.3f)
			{
				sand.gameObject.transform.localScale = new Vector3(sand.gameObject.transform.localScale.x, sand.gameObject.transform.localScale.y + 0.0006f, sand.gameObject.transform.localScale.z);
			}
			else if (!sandParticlesFlag)
			{
				// sandParticlesFlag is never reset, so sandCubeFunc runs only once.
				sandFalg = false;
				sandParticlesFlag = true;
				sandCubeFunc();
			}
		}
		if (!sandFalgMinus)
		{
			return;
		}
		// The transfer runs only while sand has height and sand1 is below 0.3. For example, from
		// 0.3 and 0, sand1 reaches 0.3 after 375 frames, with sand left at about 0.1125.
		if (sand.gameObject.transform.localScale.y > 0f)
		{
			if (sand1.gameObject.transform.localScale.y < 0.3f)
			{
				sand.gameObject.transform.localScale = new Vector3(sand.gameObject.transform.localScale.x, sand.gameObject.transform.localScale.y - 0.0005f, sand.gameObject.transform.localScale.z);
				sand1.gameObject.transform.localScale = new Vector3(sand1.gameObject.transform.localScale.x, sand1.gameObject.transform.localScale.y + 0.0008f, sand1.gameObject.transform.localScale.z);
				return;
			}
		}
		// Once either limit is passed, this runs a single time because taskDoneFalg is never
		// cleared; it hides the truck particles and hands off to taskDone.
		if (!taskDoneFalg)
		{
			ParticleTruck.SetActive(false);
			sandFalgMinus = false;
			taskDoneFalg = true;
			taskDone();
		}
	}

	public void LevelExceptions()
	{
	}

	private void OnTriggerEnter(Collider Other)
	{
		if (Other.CompareTag("FinishPoint"))
		{
			// On ordinary levels, a Crane or Truck reaching the finish is stopped and the
			// FinishPoint is destroyed, so this trigger cannot fire again.
			if (GameManager.Instance.CurrentLevel != 3 && GameManager.Instance.CurrentLevel != 6 && GameManager.Instance.CurrentLevel != 9 && GameManager.Instance.CurrentLevel != 11 && GameManager.Instance.CurrentLevel != 14 && (base.gameObject.CompareTag("Crane") || base.gameObject.CompareTag("Truck")))
			{
				base.gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
				base.gameObject.GetComponent<RCC_CarControllerV3>().engineRunning = false;
				base.gameObject.GetComponent<Rigidbody>().angularDrag = 0f;
				base.gameObject.GetComponent<Rigidbody>().drag = 0f;
				Object.Destroy(Other.gameObject);
				GameManager.Instance.TaskComplete();
			}
			// Mud levels also zero velocity and speed, then unload through MudTask instead of
			// completing at once.
			if (GameManager.Instance.CurrentLevel == 6 || GameManager.Instance.CurrentLevel == 9 || GameManager.Instance.CurrentLevel == 11)
			{
				if (base.gameObject.CompareTag("Truck"))
				{
					base.gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
					base.gameObject.GetComponent<RCC_CarControllerV3>().engineRunning = false;
					base.gameObject.GetComponent<Rigidbody>().angularDrag = 0f;
					base.gameObject.GetComponent<Rigidbody>().drag = 0f;
					Debug.Log("velocity is: " + base.gameObject.GetComponent<Rigidbody>().velocity);
					base.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 0f);
					base.gameObject.GetComponent<RCC_CarControllerV3>().speed = 0f;
					StartCoroutine(MudTask());
				}
			}
		}
		// Entering a Particle zone starts the load growing in Update; leaving it pauses growth.
		if ((GameManager.Instance.CurrentLevel == 6 || GameManager.Instance.CurrentLevel == 9 || GameManager.Instance.CurrentLevel == 11) && Other.CompareTag("Particle") && base.gameObject.CompareTag("Truck"))
		{
			sand.SetActive(true);
			sandFalg = true;
			sandParticles.SetActive(true);
		}
	}

	private void OnTriggerStay(Collider Other)
	{
		// This runs every physics step while inside the zone. Each step unloads one prop, up to
		// index 11, and calls TaskComplete every time, even after all twelve are placed.
		if (Other.CompareTag("FinishPoint") && GameManager.Instance.CurrentLevel == 3)
		{
			if (base.gameObject.CompareTag("Truck") && c <= 11)
			{
				Debug.Log("props");
				Props[c].SetActive(true);
				TruckProp[c].SetActive(false);
				c++;
			}
			GameManager.Instance.TaskComplete();
		}
		// Unlike level 3, this branch checks neither the other collider's tag nor FinishPoint, so
		// staying in any trigger loads props back onto the truck.
		if (GameManager.Instance.CurrentLevel == 14)
		{
			if (base.gameObject.CompareTag("Truck") && c <= 11)
			{
				Debug.Log("props");
				Props[c].SetActive(false);
				TruckProp[c].SetActive(true);
				c++;
			}
			GameManager.Instance.TaskComplete();
		}
	}

	private void OnTriggerExit(Collider Other)
	{
		Debug.Log("Level is : " + GameManager.Instance.CurrentLevel);
		if (Other.CompareTag("FinishPoint") && GameManager.Instance.CurrentLevel == 8 && base.gameObject.CompareTag("WaterTank"))
		{
			Debug.Log("pino");
			Watersss.SetActive(true);
		}
		if ((GameManager.Instance.CurrentLevel == 6 || GameManager.Instance.CurrentLevel == 9 || GameManager.Instance.CurrentLevel == 11) && Other.CompareTag("Particle") && base.gameObject.CompareTag("Truck"))
		{
			sand.SetActive(true);
			sandFalg = false;
			sandParticles.SetActive(false);
		}
	}

	public void LooseGame()
	{
		StartCoroutine(Loose());
	}

	/// <summary>
	/// The status is checked after the 1.5 second wait, so it sees any loss recorded during the
	/// delay.
	/// </summary>
	private IEnumerator Loose()
	{
		yield return new WaitForSeconds(1.5f);
		if (GameManager.Instance.GameStatus != "Loose")
		{
			GameManager.Instance.GameLoose(1);
		}
	}

	/// <summary>
	/// Enables cam6 and advances SandHandling to its next sand stage, which also reports task
	/// completion.
	/// </summary>
	private void taskDone()
	{
		if (taskDoneFalg)
		{
			Debug.Log("Task Done");
			cam6.enabled = true;
			Object.FindObjectOfType<SandHandling>().Level6Handling();
		}
	}

	/// <summary>
	/// Runs once the load is full: removes the hurdle and particles, turns off cam6 and shows the
	/// level's next instruction.
	/// </summary>
	private void sandCubeFunc()
	{
		if (sandParticlesFlag)
		{
			Debug.Log("here first");
			sandParticles.SetActive(false);
			cubehurdle.SetActive(false);
			cam6.enabled = false;
			textFunc();
		}
	}

	/// <summary>
	/// After 2 seconds it opens the door. 0.3 seconds later it tips the body, shows the particles
	/// and sets sandFalgMinus so Update moves the load into sand1.
	/// </summary>
	private IEnumerator MudTask()
	{
		yield return new WaitForSeconds(2f);
		TruckDoorAnim.gameObject.GetComponent<Animator>().enabled = true;
		yield return new WaitForSeconds(0.3f);
		ParticleTruck.SetActive(true);
		TruckBodyAnim.gameObject.GetComponent<Animator>().enabled = true;
		sandFalgMinus = true;
		sand1.SetActive(true);
	}

	public void textFunc()
	{
		if (GameManager.Instance.CurrentLevel == 6)
		{
			base.gameObject.GetComponent<UIHandling>().SetText("Deliver & Drop the MUD at construction site");
			base.gameObject.GetComponent<UIHandling>().ShowDialog();
		}
		if (GameManager.Instance.CurrentLevel == 9)
		{
			base.gameObject.GetComponent<UIHandling>().SetText("Drop the Road Gravels at Construction Site by Dumper Truck");
			base.gameObject.GetComponent<UIHandling>().ShowDialog();
		}
		if (GameManager.Instance.CurrentLevel == 11)
		{
			base.gameObject.GetComponent<UIHandling>().SetText("Deliver the asphalt safely on road construction site");
			base.gameObject.GetComponent<UIHandling>().ShowDialog();
		}
	}
}
