/*
 * Makes an NPC chase the player: each frame, while the player object is active, the NPC gets the
 * player's transform as its target within distPlayer and null beyond it. Trigger events flag
 * whether this object is inside a collider carrying a Sanador component.
 */
using UnityEngine;

public class Toxico : MonoBehaviour
{
    public GameObject playerObj;
    public NPC_Move npc;
    public float distPlayer = 10;

    public MeshRenderer mr;
    public Material sanoMat;
    public bool Sanado;
    public GameObject Sanador;

    // Start is called before the first frame update
    void Start()
    {
        playerObj = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (playerObj.activeSelf == true)
        {
            float dist = Vector3.Distance(transform.position, playerObj.transform.position);
            if (dist < distPlayer)
            {
                npc.SetTarget(playerObj.transform);
            }
            else
            {
                npc.SetTarget(null);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Sanador>() != null)
        {
            Sanado = true;
            Sanador = other.gameObject;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Sanador>() != null)
        {
            // Only the flag is cleared here; the Sanador field keeps the last object that was
            // entered.
            Sanado = false;
        }
    }
}
