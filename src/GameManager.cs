/*
 * Keeps the running count Gente; SetGente adds to it rather than replacing it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int Gente;

    public void SetGente(int value)
    {
        Gente += value;
    }
}
