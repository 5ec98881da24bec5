using UnityEngine;

public class EpisodeConfiguration : MonoBehaviour
{
    public static EpisodeConfiguration Instance;

    public bool bShowWinLineMask = true;

	// Use this for initialization
	void Awake ()
    {
        Instance = this;
	}

    void Start()
    {
        InitEpisodeSpinConfiguration();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void InitEpisodeSpinConfiguration()
    {
        bShowWinLineMask = Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].winlineCover;
    }

}
