// Stand-in for NGUI's RealTime: the frame's unscaled time step.
using UnityEngine;

public class RealTime : MonoBehaviour
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
