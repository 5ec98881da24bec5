/*
 * Keeps one controller that survives scene loads and holds eleven numbered levels, tracking which
 * one is current. Switching levels opens the main game scene and stops remote downloads before the
 * current level changes. Loading the current level's resources builds five asset bundle names,
 * adds them to ResourcesManager as one shared group, and queues them a second later.
 */
using System.Collections.Generic;

using UnityEngine;

using System;

public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance
	{
		get;
		private set;
	}

	public Level CurrentLevel
	{
		get;
		private set;
	}
	Level[] levels;
	private Scene mainScene = new Scene ("MainGame");

	private void Awake ()
	{
		// The first instance becomes the shared one and is kept across scene loads; any later copy
		// destroys its own game object.
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (transform.gameObject);
		}
	}

	private void Start ()
	{
		// The levels array is only filled here, so GetLevel, LoadLevel and
		// LoadCurrentLevelResources fail if called before Start.
		this.levels = new Level[] {
			new Level (0, false),
			new Level (1, false),
			new Level (2, true),
			new Level (3, true),
			new Level (4, true),
			new Level (5, true),
			new Level (6, true),
			new Level(7, true),
			new Level(8, true),
			new Level(9, true),
			new Level(10,true)
		};
		CurrentLevel = levels [0];
	}

	public Level GetLevel (int levelIndex)
	{
		return this.levels [levelIndex];
	}

	public void LoadLevel (int levelIndex)
	{
		Logger.Log ("Start to load level: " + levelIndex);
		
		GC.Collect ();
		
		// Only indexes 1 to 10 pass, so level 0, the starting level, can never be chosen here;
		// GC.Collect has already run even when the index is rejected.
		if (levelIndex >= this.levels.Length || levelIndex <= 0) {
			return;
		}
		this.PlayMainGame ();
		ResourcesManager.Instance.StopAllRemoteDownloadingTask ();
		if (levelIndex != this.CurrentLevel.Index) {
			Logger.Log (string.Format ("Switch from level {0} to level {1}.", this.CurrentLevel.Index, levelIndex));
		}
		// CurrentLevel changes only after the scene load is requested and downloads are stopped.
		this.CurrentLevel = this.levels [levelIndex];
	}

	public void LoadCurrentLevelResources ()
	{
		this.LoadLevelResources (CurrentLevel.Index);
	}

	void LoadLevelResources (int levelIndex)
	{
		List<Resource> resourceGroup = new List<Resource> ();
		string assetName = "Level" + levelIndex + "Bg";
		string fullName = Constants.GetPlatformPrefix () + assetName + ".assetbundle";
		// Level 1, or any level on the web player, streams its bundles from StreamingAssets (Local); other levels load
		// the downloaded copy on local disk (Remote), so level 3 off the web player gives a Remote "Level3Bg" bundle.
		Resource.Type type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.Local : Resource.Type.Remote;
		Resource resource1 = ResourcesManager.Instance.AddOrGetResource (fullName, type, 0, true);
		resourceGroup.Add (resource1);

		assetName = "Level" + levelIndex + "WheelIcons";
		fullName = Constants.GetPlatformPrefix () + assetName + ".assetbundle";
		type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.Local : Resource.Type.Remote;
		resource1 = ResourcesManager.Instance.AddOrGetResource (fullName, type, 0, true);
		resourceGroup.Add (resource1);

		assetName = "Level" + levelIndex + "IconsAnimation";
		fullName = Constants.GetPlatformPrefix () + assetName + ".assetbundle";
		type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.Local : Resource.Type.Remote;
		resource1 = ResourcesManager.Instance.AddOrGetResource (fullName, type, 0, true);
		resourceGroup.Add (resource1);

		assetName = "Level" + levelIndex + "IconsExtendsAnimation";
		fullName = Constants.GetPlatformPrefix () + assetName + ".assetbundle";
		type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.Local : Resource.Type.Remote;
		resource1 = ResourcesManager.Instance.AddOrGetResource (fullName, type, 0, true);
		resourceGroup.Add (resource1);

		assetName = "Level" + levelIndex + "Greetings";
		fullName = Constants.GetPlatformPrefix () + assetName + ".assetbundle";
		type = Global.IsWebPlayer || levelIndex == 1 ? Resource.Type.Local : Resource.Type.Remote;
		resource1 = ResourcesManager.Instance.AddOrGetResource (fullName, type, 0, true);
		resourceGroup.Add (resource1);

		// Each resource gets the same list, so every member can reach its whole group.
		foreach (Resource resource in resourceGroup) {
			resource.ResourceGroup = resourceGroup;
		}
		// The group is queued one second later, not at once.
		ExecuteTimer.ExecuteAfterSeconds (1, () => {
			ResourcesManager.Instance.LoadAtlasInQueue (resourceGroup);
		});
	}
	
	public void PlayMainGame ()
	{
		this.mainScene = new Scene ("MainGame");
		SceneManager.LoadScene (this.mainScene);
	}
	
	public void BackHome ()
	{
		SceneManager.LoadScene (new Scene ("Pre"));
	}
}
