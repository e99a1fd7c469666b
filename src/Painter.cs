using UnityEngine;

public class Painter : MonoBehaviour
{
    /// <summary>
    /// Shared across all Painter instances; the level's painters set it back to 0 when they start.
    /// </summary>
    static int counter=0;
    public GameObject Line;
    public Material yellowLine;
    bool painted;
    // Start is called before the first frame update
    void Start()
    {
        counter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(GameManager.Instance.CurrentLevel==13)
        {
            if (other.CompareTag("paintcol") && !painted)
            {
                painted = true;
                Debug.Log("PainterEnrty");
                Line.GetComponent<Animator>().enabled = false;
                Line.GetComponent<MeshRenderer>().enabled = true;

                Line.GetComponent<MeshRenderer>().material = yellowLine;

                counter++;
                // Equality means completion fires once, exactly on the 24th marker; later hits
                // push past 24 and never fire again.
                if(counter==24)
                {
                    GameManager.Instance.TaskComplete();
                }

            }
        }
        

    }
}
