/*
 * Empty marker component, so objects carrying it can be told apart by type.
 */
using UnityEngine;

public class Sanador : MonoBehaviour
{
}
