/*
 * Each frame moves this object toward target by at most speed times the frame time, never
 * overshooting; a null target leaves it still.
 */
using UnityEngine;

public class NPC_Move : MonoBehaviour
{
    public float speed = 3;
    public Transform target;

    public void SetTarget(Transform value)
    {
        target = value;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }
}
