/*
 * Moves a particle firework clockwise around the inside edge of its parent UISprite, inset by 8
 * units, at a speed derived from the sprite width and PlayTime. Start measures the parent and
 * places the effect at the top-left corner. PlayFirework starts the Play coroutine, which loops
 * until StopFirework deactivates and destroys the object.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class FireworkAnimator : MonoBehaviour 
{
    private enum RectEdge
    {
        Top,
        Right,
        Bottom,
        Left,
    }

    //Animation variables
    private RectEdge rectEdge;
    private Vector2 rectVector;
    private float velocity;
    private Vector2 defaultVector;
    private SetRenderQueue setRenderQueue;

    /// <summary>
    /// Negative inset: it is added to the sprite size to shrink the path, and negated to place the
    /// start corner at (8, -8).
    /// </summary>
    private float mBorder = -8f;

    public float PlayTime = 1.1f;

    public void Awake() 
    {
    }

    void Start() 
    {
        UISprite sprite = transform.parent.GetComponent<UISprite>();

        float width = sprite.width + mBorder;
        float height = sprite.height + mBorder;

        transform.localScale = new Vector3(1f, 1f, 1f);

        defaultVector = new Vector3(-mBorder, mBorder);
        transform.localPosition = defaultVector;

        // The path runs from x = 8 to width and from y = -8 to -height. The velocity below works
        // out to width * 8 / PlayTime; for example, a 108-wide sprite gives width 100 and about
        // 727 units per second with PlayTime 1.1.
        rectVector = new Vector2(width, height);

        //Set animation variables
        velocity = width * 2 / PlayTime * 4;
    }

    void Update () 
    {
    }

    private void Reset() 
    {
        transform.localPosition = defaultVector;
    }

    //Play firework effect animation
    public void PlayFirework() 
    {
        StartCoroutine("Play");
    }

    //Stop firework effect animation
    public void StopFirework() 
    {
        // Deactivating first also stops the Play coroutine before the object is destroyed.
        gameObject.SetActive(false);
        DestroyObject(gameObject);
    }

    IEnumerator Play() 
    {
        while (true)
        {
            Vector3 position = transform.localPosition;

            switch (rectEdge)
            {
                case RectEdge.Top:
                    position.x += Time.deltaTime * velocity;
                    position.y = mBorder;
                    if (position.x >= rectVector.x)
                    {
                        position.x = rectVector.x;
                        rectEdge = RectEdge.Right;
                    }
                    break;
                case RectEdge.Right:
                    position.x = rectVector.x;
                    position.y -= Time.deltaTime * velocity;
                    if (position.y <= -rectVector.y)
                    {
                        position.y = -rectVector.y;
                        rectEdge = RectEdge.Bottom;
                    }
                    break;
                case RectEdge.Bottom:
                    position.x -= Time.deltaTime * velocity;
                    position.y = -rectVector.y;
                    if (position.x <= -mBorder)
                    {
                        position.x = -mBorder;
                        rectEdge = RectEdge.Left;
                    }
                    break;
                case RectEdge.Left:
                    position.x = -mBorder;
                    position.y += Time.deltaTime * velocity;
                    // Once the left edge climbs past y = -8, the loop waits for the particles'
                    // start lifetime, then restarts along the top edge, where x is still 8 and Top
                    // resets y.
                    if (position.y > mBorder)
                    {
                        yield return new WaitForSeconds(GetComponent<ParticleSystem>().startLifetime);
                        rectEdge = RectEdge.Top;
                    }
                    break;
                default:
                    break;
            }
            transform.localPosition = position;
            
            // One step per frame; each edge advances by deltaTime * velocity, so the speed doesn't
            // depend on frame rate.
            yield return null;
        }
    }
}
