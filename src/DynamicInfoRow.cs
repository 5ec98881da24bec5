using UnityEngine;
public class DynamicInfoRow : MonoBehaviour
{
    public UILabel Info;

    public UILabel ActionLabel;


    public GameObject ActionButton;

    public UILabel UpdateTime;

    public DynamicInfo DynamicInfo
    {
        get;
        set;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
