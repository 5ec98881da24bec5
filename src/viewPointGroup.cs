/*
 * Page indicator with four dots: setViewNum brightens the dot for the current view and dims the
 * rest. Awake exposes the component through the static Instance so other code can call it.
 */
using UnityEngine;

public class viewPointGroup : MonoBehaviour
{
    public static viewPointGroup Instance = null;
    public GameObject Point1;
    public GameObject Point2;
    public GameObject Point3;
    public GameObject Point4;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// num is 1-based: 1 to 4 selects Point1 to Point4, drawn full white, while the others get
    /// half-brightness grey, all at full alpha. Example: setViewNum(3) leaves Point3 at (1,1,1,1)
    /// and the other three at (0.5,0.5,0.5,1). Any other number matches no case and leaves every
    /// color unchanged. Each point must carry a UISprite, fetched anew on every call.
    /// </summary>
    public void setViewNum(int num)
    {
        switch(num)
        {
            case 1:
                Point1.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                Point2.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point3.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point4.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                break;
            case 2:
                Point1.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point2.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                Point3.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point4.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                break;
            case 3:
                Point1.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point2.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point3.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                Point4.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                break;
            case 4:
                Point1.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point2.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point3.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                Point4.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
