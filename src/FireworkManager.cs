/*
 * Attaches firework effects to highlighted reel icons and tracks them so they can all be removed
 * at once. PlayFireworks resolves each icon to the sprite IconManager returns, skips sprites that
 * already carry an active firework, and instantiates the Firework prefab under it.
 * StopAllFireworks destroys every tracked firework and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireworkManager : MonoBehaviour 
{
    public GameObject Firework;

    List<FireworkAnimator> fireworkAnimators = new List<FireworkAnimator>();

	// Use this for initialization
	void Start () 
    {
	}
	// Update is called once per frame
	void Update () 
    {
	}

    public void PlayFireworks(params UISprite[] reelItems)
    {
        foreach (UISprite icon in reelItems)
        {
            if (icon == null)
            {
                continue;
            }
            // The parent's name without its first five characters must be an integer; for example,
            // a suffix of 3 gives index 3, which is passed to IconManager as 2. A non-numeric
            // suffix makes Convert.ToInt32 throw.
            int index = System.Convert.ToInt32(icon.transform.parent.gameObject.name.Substring(5, icon.transform.parent.gameObject.name.Length - 5));
            UISprite reelToPlayAnimation = IconManager.Instance.GetIconToHighlight(icon, index-1);
            FireworkAnimator animator = reelToPlayAnimation.GetComponentInChildren<FireworkAnimator>();
            if (animator != null && animator.gameObject.activeSelf)
            {
                continue;
            }
            //Instantiate object and set parent
            GameObject firework = GameObject.Instantiate(Firework);

            if (firework != null)
            {
                // FireworkAnimator.Start later resets local position and scale, so only the new
                // parent matters here.
                firework.transform.parent = reelToPlayAnimation.transform;
                //Set layer
                firework.layer = 0;

                FireworkAnimator fireworkAnimator = firework.GetComponent<FireworkAnimator>();

                //Register to this manager (Delete after play)
                if (fireworkAnimator != null)
                {
                    fireworkAnimator.PlayFirework();
                    fireworkAnimators.Add(fireworkAnimator);
                }
            }
        }
    }

    public void StopAllFireworks()
    {
        //Stop all fireworks if current ui had removed.
        foreach (FireworkAnimator fireworkAnimator in fireworkAnimators)
        {
            // Entries destroyed elsewhere compare equal to null in Unity and are skipped.
            if (fireworkAnimator != null)
            {
                fireworkAnimator.StopFirework();
            }
        }
        fireworkAnimators.Clear(); 
    }
}
