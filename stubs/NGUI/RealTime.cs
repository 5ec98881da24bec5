// Stand-in for NGUI's RealTime: the frame's time step (the game never scales time, so it is Time's step).
using UnityEngine;

public class RealTime : MonoBehaviour
{
    public static float deltaTime
    {
        get { return Time.deltaTime; }
    }
}
