/*
 * Plays frame-by-frame sprite animations on reel icons by changing the atlas and sprite name on
 * each icon's child "scaleObject" sprite, and hides the icon's own sprite while the animation
 * runs. Callers pass an array of winning-line sprites with a coroutine name to
 * PlayAnimationForIconGroup, or call PlayWildAniamtion, and Unity finds and starts the matching
 * IEnumerator by name. Each sequence turns the overlay on, steps through frames from the level's
 * animation atlas with fixed waits, sets the static symbol frame from the level's wheel icon
 * atlas, then shows the base sprite again. Wild and non-wild icons are split by the same
 * sprite-name prefix test, so both kinds of helpers can work on one array without touching each
 * other's icons. A second path animates the single sprite returned by SpinResult in place, with no
 * overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class IconAnimation : MonoBehaviour
{

	/// <summary>
	/// Animation frame atlas for the current level, loaded in Start. The Mom, Daughter, Torch,
	/// Island, FreeSpin, Grail, Shield and Wild sequences and the mom and daughter interactions
	/// take their frames from it.
	/// </summary>
	private UIAtlas IconAnmationAtlas ; //icon animation atlas
	/// <summary>
	/// Second frame atlas, used by the Dad, Bar and Bonus sequences and the dad interaction. It
	/// stays null when the level's extends atlas name equals string.Empty, because LoadIconAtlas
	/// skips that name.
	/// </summary>
	private UIAtlas IconExtendsAnmationAtlas ; //icon animation atlas
	private bool isFeastAnimationFinished = true;

	/// <summary>
	/// Assigned in Awake, so it points to the last instance to wake. Other code reaches this
	/// component through it.
	/// </summary>
	public static IconAnimation Instance;

	/// <summary>
	/// True while a non-wild overlay animation is showing. openIconsAnimation sets it, and Bar and
	/// Bonus also write it directly. It is one flag shared by every sequence, so the last sequence
	/// to start or finish decides its value.
	/// </summary>
	public bool isPlayingIconsAnimation = false;

	/// <summary>
	/// Wild counterpart of isPlayingIconsAnimation. openWildIconsAnimation sets it, and
	/// WILD_Animation clears it when the group holds no wild icon.
	/// </summary>
	public bool isPlayingWildAnimation = false;


	//  被勾-Temple
	public GameObject King;
	public UISprite WheelsAnimation;
	/// <summary>
	/// Name of the level's static symbol atlas, set in Start. Every sequence loads this atlas again
	/// at its end to show the resting symbol frame.
	/// </summary>
	public string wheelIconAltasName;

	//  被勾-跳动动画
	public Texture flashingTexture;
	public Material flashingMaterial;


	/// <summary>
	/// Unity runs Awake before the Start methods of objects loaded with the scene, so Instance is
	/// set before they can use it.
	/// </summary>
	void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// The current level must be set in LevelManager before this runs. Its index selects the
		// episode definition that holds all three atlas names.
		LoadIconAtlas(Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].iconAnimationAtlasName) ;
		LoadIconAtlas(Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].iconExtendsAnimationAtlasName, true) ;
		wheelIconAltasName = Constants.episodeDefinition[LevelManager.Instance.CurrentLevel.Index].iconAtlasName;
	}

	/// <summary>
	/// isExtends chooses which field receives the atlas. A name equal to string.Empty leaves that
	/// field unchanged, which is null if nothing was loaded into it before.
	/// </summary>
	void LoadIconAtlas(string atlasName, bool isExtends = false)
	{
		if (atlasName != string.Empty)
		{
			if (isExtends)
			{
				IconExtendsAnmationAtlas = ResourcesManager.Instance.GetUIAtlas (atlasName);
			} else
			{
				IconAnmationAtlas = ResourcesManager.Instance.GetUIAtlas (atlasName);
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// coroutineName must match one of the IEnumerator methods here, for example
	/// "KC_Torch_Animation". StartCoroutine(string, object) finds the method by name and passes
	/// winningLineIcons as its only argument. A name equal to string.Empty starts nothing.
	/// </summary>
	public void PlayAnimationForIconGroup (string coroutineName, UISprite[] winningLineIcons)
	{
		if (coroutineName != string.Empty)
			StartCoroutine (coroutineName, winningLineIcons);
	}

	/// <summary>
	/// Gets the wild symbol's icon definition and starts the coroutine whose name it holds. If no
	/// definition exists, nothing runs.
	/// </summary>
	public void PlayWildAniamtion (UISprite[] winningLineIcons)
	{
		Constants.IconDefinition iconDef = IconManager.Instance.GetIconDefinitionBySymbol (SlotsConstants.Symbols.WILD);
		if (iconDef != null)
			StartCoroutine (iconDef.CoroutineName, winningLineIcons);
	}

	/// <summary>
	/// Stops every icon sequence and puts each reel icon back on its base sprite with the overlay
	/// hidden, as a new spin starts.
	/// </summary>
	public void PlayResetIconAnimation ()
	{
		StopAllCoroutines ();
		isFeastAnimationFinished = true;
		King.transform.FindChild ("LevelAnimationIcon").gameObject.SetActive (false);
		foreach (WheelController wheel in TableController.Instance.myAllWheels)
		{
			openIconsAnimation (false, wheel.myIcons);
			openWildIconsAnimation (false, wheel.myIcons);
		}
	}

	/// <summary>
	/// Returns true at the first icon whose own sprite name starts with the wild symbol's enum
	/// name. For example, with icons OBJECT2, WILD, OBJECT3 it returns true on the second icon and
	/// stops. A null array returns false.
	/// </summary>
	public bool ContainsWildIcons (UISprite[] winningSpriteGroup)
	{
		bool ret = false;
		if (winningSpriteGroup != null)
		{
			foreach (UISprite item in winningSpriteGroup)
			{
				// This is a prefix test, so any name that begins with the wild name counts as
				// wild. The helpers below use the same test to split wild icons from the rest.
				if (item.GetComponent<UISprite> ().spriteName.StartsWith (SlotsConstants.Symbols.WILD.ToString ()))
				{
					ret = true;
					break;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Shows 15 frames named "Wild {n}_01" through "Wild {n}_15", where n is the level's
	/// wildTypeIndex. With n = 2 the first frame is "Wild 2_01". If the group has no wild icon, it
	/// returns at once and clears the wild flag without turning on any overlay.
	/// </summary>
	IEnumerator WILD_Animation (UISprite[] winningLineIcons)
	{
		if (!ContainsWildIcons (winningLineIcons))
		{
			isPlayingWildAnimation = false;
			yield break;
		}
		UIAtlas atlas = IconAnmationAtlas;
		// The overlay is enabled before the first frame is set, so frame 01 is visible at once
		// while the base wild sprite is hidden.
		openWildIconsAnimation (true, winningLineIcons);
		// Frame numbers are written as two zero-padded digits. The type index comes from the
		// current level's episode definition, so each level can use its own wild frame set.
		int wildTypeIndex = Constants.episodeDefinition [LevelManager.Instance.CurrentLevel.Index].wildTypeIndex;
		switchWildAnimation (string.Format ("Wild {0}_01", wildTypeIndex), atlas, winningLineIcons);
		// 67.0f / 1000f is 0.067 s per frame, so the 15 frames take about 15 × 0.067 = 1.005 s.
		// WaitForSeconds uses scaled game time, so Time.timeScale changes this length.
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_02", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_03", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_04", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_05", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_06", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_07", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_08", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_09", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_10", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_11", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_12", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_13", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_14", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		switchWildAnimation (string.Format ("Wild {0}_15", wildTypeIndex), atlas, winningLineIcons);
		yield return new WaitForSeconds (67.0f / 1000f);
		//Wild静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		// The overlay receives the resting "WILD" frame from the static atlas. The next call then
		// disables the overlay and enables the base sprite again.
		switchWildAnimation ("WILD", atlas, winningLineIcons);
		openWildIconsAnimation (false, winningLineIcons);
	}

	/// <summary>
	/// Requires a child named "scaleObject" with a UISprite under each icon, because the lookup is
	/// chained with no null check. With isShowBigIcon true, an icon whose own sprite name contains
	/// "Big" puts its own name on the overlay instead of the frame name.
	/// </summary>
	void switchIconsAnimation (string spriteName, UIAtlas atlas, UISprite[] winningSpriteGroup, bool isShowBigIcon = false)
	{
		if (winningSpriteGroup != null)
		{
			foreach (UISprite item in winningSpriteGroup)
			{
				// Wild icons are skipped here and are handled only by switchWildAnimation. This
				// lets a wild sequence and a symbol sequence run on the same array at once.
				if (!item.GetComponent<UISprite> ().spriteName.StartsWith (SlotsConstants.Symbols.WILD.ToString ()))
				{
					item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().atlas = atlas;
					if (item.GetComponent<UISprite> ().spriteName.Contains ("Big") && isShowBigIcon)
					{
						item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().spriteName = item.GetComponent<UISprite>().spriteName;
					} else
					{
						item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().spriteName = spriteName;
					}
				}

			}
		}
	}

	/// <summary>
	/// Does the same as switchIconsAnimation, but only for wild-prefixed icons.
	/// </summary>
	void switchWildAnimation (string spriteName, UIAtlas atlas, UISprite[] winningSpriteGroup)
	{
		if (winningSpriteGroup != null)
		{
			foreach (UISprite item in winningSpriteGroup)
			{
				// The test reads the icon's own sprite name, not the overlay's. Changing frames
				// therefore never changes which icons count as wild during a sequence.
				if (item.GetComponent<UISprite> ().spriteName.StartsWith (SlotsConstants.Symbols.WILD.ToString ()))
				{
					item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().atlas = atlas;
					item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().spriteName = spriteName;
				}
				
			}
		}
	}

	// 角色动画显隐。
	void openIconsAnimation (bool bStart, UISprite[] winningSpriteGroup)
	{
		// When bStart is true, each non-wild icon shows its overlay and hides its base sprite.
		// When false, the opposite happens. The flag is updated even when the array is null.
		if (winningSpriteGroup != null)
		{
			foreach (UISprite item in winningSpriteGroup)
			{
				if (!item.GetComponent<UISprite> ().spriteName.StartsWith (SlotsConstants.Symbols.WILD.ToString ()))
				{
					// The two enabled values are always set as opposites, so for each icon only
					// the base sprite or the overlay draws.
					item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().enabled = bStart;
					item.GetComponent<UISprite> ().enabled = !bStart;
				}
			}
		}
		isPlayingIconsAnimation = bStart;
	}

	// 角色动画显隐。
	void openIconsShaderAnimation (bool bStart, UISprite[] winningSpriteGroup)
	{
		// Hides or shows the base non-wild sprites and sets the flag like openIconsAnimation, but
		// never changes whether the overlay is enabled. It also collects the overlay sprites into
		// a local list.
		List<UISprite> tmpSprites = new List<UISprite>();
		if (winningSpriteGroup != null)
		{
			foreach (UISprite item in winningSpriteGroup)
			{
				if (!item.GetComponent<UISprite> ().spriteName.StartsWith (SlotsConstants.Symbols.WILD.ToString ()))
				{
					tmpSprites.Add(item.transform.FindChild ("scaleObject").GetComponent<UISprite> ());
					item.GetComponent<UISprite> ().enabled = !bStart;
				}
			}
		}
		isPlayingIconsAnimation = bStart;
	}

	//  WILD
	void openWildIconsAnimation (bool bStart, UISprite[] winningSpriteGroup)
	{
		// Works like openIconsAnimation, but only on wild-prefixed icons, and updates
		// isPlayingWildAnimation instead of the icon flag.
		if (winningSpriteGroup != null)
		{
			foreach (UISprite item in winningSpriteGroup)
			{
				if (item.GetComponent<UISprite> ().spriteName.StartsWith (SlotsConstants.Symbols.WILD.ToString ()))
				{
					item.transform.FindChild ("scaleObject").GetComponent<UISprite> ().enabled = bStart;
					item.GetComponent<UISprite> ().enabled = !bStart;
				}
			}
		}
		isPlayingWildAnimation = bStart;
	}

	//  被勾-互动。
	public void KC_InteractWithKing ()
	{
		// Reads the one animated symbol sprite from SpinResult and returns if there is none. Its
		// name must exactly equal OBJECT2, OBJECT3 or OBJECT4 to choose one of the three
		// interactions. Any other name does nothing.
		if (SpinResult.Instance.GetAnimatedSymbolSprite () == null)
		{
			return;
		}
		if (SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName == SlotsConstants.Symbols.OBJECT2.ToString ())
		{
			// mom
			StopCoroutine ("KC_Mom_InteractWithKing_Coroutine");
			// Stopping by name before starting restarts the sequence from its first frame. Without
			// the stop, two copies could run and both write spriteName.
			StartCoroutine ("KC_Mom_InteractWithKing_Coroutine");
		} else if (SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName == SlotsConstants.Symbols.OBJECT3.ToString ())
		{
			// dad
			StopCoroutine ("KC_Dad_InteractWithKing_Coroutine");
			StartCoroutine ("KC_Dad_InteractWithKing_Coroutine");
		} else if (SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName == SlotsConstants.Symbols.OBJECT4.ToString ())
		{
			// daughter
			StopCoroutine ("KC_Daughter_InteractWithKing_Coroutine");
			StartCoroutine ("KC_Daughter_InteractWithKing_Coroutine");
		}
	}

	#region mom
	/// <summary>
	/// Changes the SpinResult sprite itself, not an overlay. It sets the animation atlas, then
	/// steps through Mom 01 to 06 with waits of 0.1, 0.1, 0.5, 0.1, 0.1 and 0.1 s, 1.0 s in all,
	/// and ends on "Mom 01". The atlas is not switched back, so the sprite stays on the animation
	/// atlas.
	/// </summary>
	IEnumerator KC_Mom_InteractWithKing_Coroutine ()
	{
		// This null check runs only at the start. The sprite is fetched again at every later
		// frame.
		if (SpinResult.Instance.GetAnimatedSymbolSprite () == null)
		{
			yield break;
		}
		SpinResult.Instance.GetAnimatedSymbolSprite ().atlas = IconAnmationAtlas;
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 01";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 02";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 03";
		yield return new WaitForSeconds (0.5f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 04";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 05";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 06";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Mom 01";
	}

	/// <summary>
	/// Winning-line mom sequence. It plays frames 01, 02, 03, 07, 03 and 06, with a 0.5 s hold
	/// after 03, for 1.0 s in all. It ends on "OBJECT2", the same name KC_InteractWithKing matches
	/// for mom.
	/// </summary>
	public IEnumerator KC_Mom_Animation (UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Mom 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Mom 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Mom 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.5f);
		switchIconsAnimation ("Mom 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Mom 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Mom 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Mom静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		// The overlay is given the static symbol from the wheel atlas before it is hidden, so it
		// holds that image while disabled.
		switchIconsAnimation ("OBJECT2", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion



	#region dad
	/// <summary>
	/// Uses the extends atlas instead of the main animation atlas. Frames 01 to 06 play with the
	/// 0.5 s hold after frame 05, 1.0 s in all, and the sequence ends on "Dad 01".
	/// </summary>
	IEnumerator KC_Dad_InteractWithKing_Coroutine ()
	{
		if (SpinResult.Instance.GetAnimatedSymbolSprite () == null)
		{
			yield break;
		}
		SpinResult.Instance.GetAnimatedSymbolSprite ().atlas = IconExtendsAnmationAtlas;
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 01";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 02";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 03";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 04";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 05";
		yield return new WaitForSeconds (0.5f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 06";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Dad 01";
	}
	
	/// <summary>
	/// Plays frames 01 to 06 in order from the extends atlas with the same timing as the dad
	/// interaction, 1.0 s in all. It rests on "OBJECT3".
	/// </summary>
	public IEnumerator KC_Dad_Animation (UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Dad 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Dad 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Dad 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Dad 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Dad 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.5f);
		switchIconsAnimation ("Dad 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Dad静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT3", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion



	#region daughter
	/// <summary>
	/// Plays frames 01 to 05 with waits of 0.1, 0.1, 0.5, 0.1 and 0.1 s, 0.9 s in all, and ends on
	/// "Daughter 01" while still on the animation atlas.
	/// </summary>
	IEnumerator KC_Daughter_InteractWithKing_Coroutine ()
	{
		if (SpinResult.Instance.GetAnimatedSymbolSprite () == null)
		{
			yield break;
		}
		SpinResult.Instance.GetAnimatedSymbolSprite ().atlas = IconAnmationAtlas;
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Daughter 01";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Daughter 02";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Daughter 03";
		yield return new WaitForSeconds (0.5f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Daughter 04";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Daughter 05";
		yield return new WaitForSeconds (0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite ().spriteName = "Daughter 01";
	}
	
	/// <summary>
	/// Uses the same frames and timing as the daughter interaction, 0.9 s in all, and rests on
	/// "OBJECT4".
	/// </summary>
	public IEnumerator KC_Daughter_Animation (UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Daughter 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Daughter 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Daughter 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.5f);
		switchIconsAnimation ("Daughter 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Daughter 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Daughter静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT4", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion



	#region Fire
	/// <summary>
	/// Plays eight frames at 0.1 s each, 0.8 s in all, and rests on "OBJECT8". The frame prefix is
	/// not the resting symbol name.
	/// </summary>
	public IEnumerator KC_Torch_Animation (UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Torch 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Torch 08", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Torch静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT8", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}

	//Island
	public IEnumerator KC_Island_Animation (UISprite[] winningLineIcons)
	{
		// Plays seven frames at 0.1 s each, 0.7 s in all, and rests on "OBJECT6".
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Island 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Island 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Island 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Island 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Island 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Island 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Island 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Island静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT6", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion



	#region Bar
	public IEnumerator KC_Bar_Animation (UISprite[] winningLineIcons)
	{
		// Sets the icon flag directly as well as through openIconsAnimation. The flag is true for
		// the whole sequence and false again at its end.
		isPlayingIconsAnimation = true;
		// Takes ten frames from the extends atlas, 1.0 s in all, and rests on "OBJECT5".
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Bar 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 08", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 09", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bar 10", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Bar静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT5", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
		isPlayingIconsAnimation = false;
	}
	#endregion

	#region Bonus
	//Bonus
	public IEnumerator KC_Bonus_Animation (UISprite[] winningLineIcons)
	{
		// Sets the icon flag around the sequence, as Bar does. It plays eight frames from the
		// extends atlas, 0.8 s in all, and rests on "BONUS".
		isPlayingIconsAnimation = true;
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Bonus 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Bonus 08", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Bonus静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("BONUS", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
		isPlayingIconsAnimation = false;
	}
	#endregion


	#region FreeSpin
	/// <summary>
	/// Plays eight frames, 0.8 s in all. The resting symbol is "SCATTER", not a name built from the
	/// FreeSpin frame prefix.
	/// </summary>
	public IEnumerator KC_FreeSpin_Animation (UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("FreeSpin 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("FreeSpin 08", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);

		//FreeSpin静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("SCATTER", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion

	#region Grail
	//Grail
	public IEnumerator KC_Grail_Animation (UISprite[] winningLineIcons)
	{
		// Plays seven frames at 0.1 s each, 0.7 s in all, and rests on "OBJECT1".
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Grail 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Grail 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Grail 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Grail 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Grail 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Grail 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Grail 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Grail静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT1", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion

	#region Shield
	/// <summary>
	/// The longest non-wild sequence: 13 frames at 0.1 s each, 1.3 s in all, resting on "OBJECT7".
	/// </summary>
	public IEnumerator KC_Shield_Animation (UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		switchIconsAnimation ("Shield 01", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 02", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 03", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 04", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 05", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 06", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 07", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 08", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 09", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 10", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 11", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 12", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		switchIconsAnimation ("Shield 13", atlas, winningLineIcons);
		yield return new WaitForSeconds (0.1f);
		//Shield静态图片
		atlas = ResourcesManager.Instance.GetUIAtlas (wheelIconAltasName);
		
		switchIconsAnimation ("OBJECT7", atlas, winningLineIcons);
		openIconsAnimation (false, winningLineIcons);
	}
	#endregion
}
