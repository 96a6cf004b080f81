/*
 * Each LateUpdate snaps this object to targets[current], the index ChangeTarget sets.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform[] targets;
    public int current;

    public void ChangeTarget(int index)
    {
        current = index;
    }

    void LateUpdate()
    {
        transform.position = targets[current].position;
    }
}
