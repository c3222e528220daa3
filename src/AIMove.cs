/*
 * Relays trigger events: a Player-tagged collider entering tells the AI object to start moving,
 * and a true LightDisabled message switches off every listed light and strips hoMove from the AI's
 * children.
 */
using UnityEngine;

public class AIMove : MonoBehaviour
{


    public Transform AI;
    
    public GameObject[] Light;
    // Use this for initialization
    void Start()
        {

        }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.tag == "Player")
        {
            AI.gameObject.SendMessage("StartMove", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    void LightDisabled(bool flag)
    {
        if (flag == true)
        {
            for (int i = 0; i < Light.Length; i++)
            {
                Light[i].SetActive(false);
            }

            foreach (Transform pt in AI.transform)
            {
                // Only direct children of AI are visited.
                Destroy(pt.gameObject.GetComponent<hoMove>());
            }
        }

    }
}
