/*
 * Keeps the fireworks object and its sound in step: Play activates the object and starts the
 * sound, and Stop deactivates it and stops the sound.
 */
using UnityEngine;

public class Firework : MonoBehaviour
{
    public GameObject left;
    public GameObject middle;
    public GameObject right;

    void Start()
    {
    }

    void Update()
    {

    }

    public void Stop()
    {
        gameObject.SetActive(false);
        SoundManager.Instance.StopSound(Sound.HugeWinFireworks);
    }

    public void Play()
    {
        gameObject.SetActive(true);
        SoundManager.Instance.PlaySound(Sound.HugeWinFireworks, 10f, false, -1f);
    }
}
