/*
 * A component holding one count, enCol, which Pause saves when the game is quit.
 */
using UnityEngine;

public class EnemCol : MonoBehaviour
{
    public int enCol;
}
