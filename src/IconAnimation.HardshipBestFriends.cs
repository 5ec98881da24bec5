/*
 * Swaps the sprite names on a set of reel icon sprites through a fixed list of animation frames,
 * one frame per timed coroutine step, then sets each sprite back to its normal reel icon from the
 * reel atlas. Each symbol coroutine follows the same order. It calls openIconsAnimation or
 * openWildIconsAnimation with true, shows frames from an animation atlas, fetches the reel atlas
 * by wheelIconAltasName, shows the reel sprite, then calls the same helper with false. The two
 * interaction methods instead change the single sprite returned by
 * SpinResult.Instance.GetAnimatedSymbolSprite, and the puppy one also pauses and resumes the level
 * music around its growls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class IconAnimation : MonoBehaviour {

#region KC_Wild_Animation
	/// <summary>
	/// Plays eight wild frames at 0.1 s each, so the whole run takes 8 × 0.1 = 0.8 s before the
	/// icons are restored; like every IEnumerator here, the waits only take effect when it is run
	/// through StartCoroutine.
	/// </summary>
	public IEnumerator KC_Wild_Animation(UISprite[] winningLineIcons)
	{
		// The local atlas starts as the animation atlas for the frames and is reassigned to the
		// reel atlas near the end, so one variable serves both phases.
		UIAtlas atlas = IconAnmationAtlas;
		
		// Opened before the first frame and closed with false only after the reel sprite is back,
		// so every frame change happens between the two calls.
		openWildIconsAnimation(true, winningLineIcons);
		
		// Frame names are looked up in the atlas passed alongside them, so each "Wild NN" name has
		// to exist in IconAnmationAtlas.
		switchWildAnimation("Wild 01",atlas , winningLineIcons);
		// WaitForSeconds counts scaled time, so each frame holds longer or shorter if
		// Time.timeScale changes, and at a timeScale of 0 the sequence does not advance.
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 02",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 03",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 04",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 05",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 06",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 07",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		switchWildAnimation("Wild 08",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		
		// The reel atlas is fetched at the end of each run rather than kept in a field, so the
		// restore step uses whatever atlas ResourcesManager returns for wheelIconAltasName at that
		// moment.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		// "WILD" is the reel sprite the icons show once the animation is over, and it must match
		// this symbol's name in the reel atlas.
		switchWildAnimation("WILD",atlas, winningLineIcons);
		
		//还原ICON
		openWildIconsAnimation(false, winningLineIcons);
	}

#endregion KC_Wild_Animation

#region HS_Coin_InteractWithKing
	/// <summary>
	/// Sets the current animated symbol sprite to a single coin frame from the animation atlas,
	/// with no timing and no restore step; when GetAnimatedSymbolSprite returns null nothing
	/// changes.
	/// </summary>
	public void HS_Coin_InteractWithKing()
	{
		//先判断当前是否为Symbol Icon
		if(SpinResult.Instance.GetAnimatedSymbolSprite() != null)
		{
			// The atlas is assigned before the sprite name, so "Coin_Icon_02" is taken from the
			// animation atlas and not from the atlas the sprite had before.
			SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconAnmationAtlas;
			// The coin frame stays on the sprite after this method returns; nothing here sets the
			// reel icon back.
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Coin_Icon_02";
		}

	}
#endregion HS_Coin_InteractWithKing

#region HS_Pot_Animation
	/// <summary>
	/// Seven pot frames. Frame 04 is held 0.2667 s, about two normal steps, so the run lasts 6 ×
	/// 0.1333 + 0.2667 ≈ 1.07 s before the reel icon "OBJECT1" is put back.
	/// </summary>
	public IEnumerator HS_Pot_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		// The icon helpers are used here rather than the wild ones, and every HS and BF object
		// sequence below passes false as the last switchIconsAnimation argument.
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Pot 01",atlas, winningLineIcons, false);
		// 0.1333 s is the usual hold per frame for the HS symbols.
		yield return new WaitForSeconds(0.1333f);

		switchIconsAnimation("Pot 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		switchIconsAnimation("Pot 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		switchIconsAnimation("Pot 04",atlas, winningLineIcons, false);
		// This longer hold on frame 04 is the only uneven step in the pot sequence.
		yield return new WaitForSeconds(0.2667f);

		switchIconsAnimation("Pot 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		switchIconsAnimation("Pot 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		switchIconsAnimation("Pot 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		// As in every sequence here, the reel atlas replaces the animation atlas only after the
		// last wait, so the final animation frame stays visible for its full hold.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);

		// "OBJECT1" is the reel sprite shown for the pot afterwards; the name must match the pot's
		// entry in the reel atlas.
		switchIconsAnimation("OBJECT1",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Pot_Animation

#region HS_Bowl_Animation
	/// <summary>
	/// Six bowl frames at 0.1333 s each, about 0.8 s in total, ending on reel sprite "OBJECT2".
	/// </summary>
	public IEnumerator HS_Bowl_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Bowl 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bowl 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bowl 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bowl 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bowl 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bowl 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT2",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Bowl_Animation

#region HS_Shovel_Animation
	/// <summary>
	/// Eight shovel frames at 0.1333 s, 8 × 0.1333 ≈ 1.07 s, ending on reel sprite "OBJECT3".
	/// </summary>
	public IEnumerator HS_Shovel_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Shovel 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shovel 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT3",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Shovel_Animation

#region HS_WheelBarrow_Animation
	/// <summary>
	/// Six wheelbarrow frames at 0.1333 s, about 0.8 s, ending on reel sprite "OBJECT4".
	/// </summary>
	public IEnumerator HS_WheelBarrow_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("WheelBarrow 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("WheelBarrow 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("WheelBarrow 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("WheelBarrow 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("WheelBarrow 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("WheelBarrow 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT4",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_WheelBarrow_Animation

#region HS_Shoe_Animation
	/// <summary>
	/// Six shoe frames at 0.1333 s, about 0.8 s, ending on reel sprite "OBJECT5".
	/// </summary>
	public IEnumerator HS_Shoe_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Shoe 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shoe 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shoe 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shoe 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shoe 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Shoe 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT5",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Shoe_Animation


	
#region HS_Clothes_Animation
	/// <summary>
	/// Ten clothes frames at 0.1333 s, 10 × 0.1333 ≈ 1.33 s, the longest of the evenly timed HS
	/// object sequences, ending on "OBJECT6".
	/// </summary>
	public IEnumerator HS_Clothes_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Clothes 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 09",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Clothes 10",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT6",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Clothes_Animation
	
#region HS_Coin_Animation
	/// <summary>
	/// Eight coin frames at 0.1333 s, about 1.07 s, ending on "OBJECT7". Unlike
	/// HS_Coin_InteractWithKing, this works on the whole winning line array.
	/// </summary>
	public IEnumerator HS_Coin_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Coin 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Coin 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT7",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Coin_Animation
	

#region HS_Worker_Animation
	/// <summary>
	/// Nine worker frames. The first eight are held 0.1333 s and the last 0.5 s, so the run lasts 8
	/// × 0.1333 + 0.5 ≈ 1.57 s before "OBJECT8" is restored.
	/// </summary>
	public IEnumerator HS_Worker_Animation(UISprite[] winningLineIcons)
	{
		// Worker, Bonus, FreeSpin and WoolYard take their frames from IconExtendsAnmationAtlas
		// instead of IconAnmationAtlas, so their frame names must exist in that second atlas.
		UIAtlas atlas = IconExtendsAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Worker 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Worker 09",atlas, winningLineIcons, false);
		// The last worker frame is held 0.5 s, almost four normal steps, before the reel icon
		// returns.
		yield return new WaitForSeconds(0.5f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT8",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Worker_Animation

#region HS_Bonus_Animation
	/// <summary>
	/// Nine bonus frames from the extended atlas at 0.1333 s each, 9 × 0.1333 ≈ 1.2 s in total.
	/// </summary>
	public IEnumerator HS_Bonus_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconExtendsAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Bonus 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("Bonus 09",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		// The restore name is "BOUNS" exactly as written, and any change to it has to match an
		// entry in the reel atlas.
		switchIconsAnimation("BOUNS",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Bonus_Animation


#region HS_FreeSpin_Animation
	/// <summary>
	/// Six free-spin frames from the extended atlas at 0.1333 s, about 0.8 s, ending on reel sprite
	/// "SCATTER".
	/// </summary>
	public IEnumerator HS_FreeSpin_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconExtendsAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);

		switchIconsAnimation("FreeSpin 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("FreeSpin 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("FreeSpin 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("FreeSpin 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("FreeSpin 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);
		
		switchIconsAnimation("FreeSpin 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1333f);

		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		// The frame set and the reel sprite use different names for this symbol, so the animation
		// frames say FreeSpin while the restored icon is "SCATTER".
		switchIconsAnimation("SCATTER",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion HS_FreeSpin_Animation

	
#region HS_Wild_Animation
	/// <summary>
	/// Uses the same wild steps as KC_Wild_Animation, but with ten frames at 0.1333 s instead of
	/// eight at 0.1 s, so it runs about 1.33 s rather than 0.8 s.
	/// </summary>
	public IEnumerator HS_Wild_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		// The wild open call is paired with openWildIconsAnimation(false) at the end, not with the
		// icon helper, so both ends of the sequence go through the wild helpers.
		openWildIconsAnimation(true, winningLineIcons);
		
		switchWildAnimation("Wild 01",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 02",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 03",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 04",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 05",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 06",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 07",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 08",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 09",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		switchWildAnimation("Wild 10",atlas , winningLineIcons);
		yield return new WaitForSeconds(0.1333f);

		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchWildAnimation("WILD",atlas, winningLineIcons);
		
		//还原ICON
		openWildIconsAnimation(false, winningLineIcons);
	}
#endregion HS_Wild_Animation
	
#region BF_Puppy_InteractWithKing
	/// <summary>
	/// 小狗和King互动
	/// </summary>
	public void BF_Puppy_InteractWithKing()
	{
		//先判断当前是否为Symbol Icon
		if(SpinResult.Instance.GetAnimatedSymbolSprite() != null)
		{
			// StopCoroutine with a string only stops runs started with the same string, which the
			// next line does. A second trigger therefore cancels a running puppy sequence and
			// starts it again from the first frame.
			StopCoroutine("BF_Puppy_InteractWithKing_Coroutine");
			StartCoroutine("BF_Puppy_InteractWithKing_Coroutine");
		}
	}
	/// <summary>
	/// Plays the puppy reaction on the single animated symbol sprite. It shows three opening
	/// frames, then alternates frames 04 and 03, with a growl on each frame 04. The waits add up to
	/// 0.1333 + 0.1333 + 0.6667 + 0.1333 + 0.2666 + 0.1333 ≈ 1.47 s.
	/// </summary>
	private IEnumerator BF_Puppy_InteractWithKing_Coroutine()
	{
		//先判断当前是否为Symbol Icon
		if(SpinResult.Instance.GetAnimatedSymbolSprite() == null)
		{
			// Ends at once when there is no animated symbol sprite, before any music is paused, so
			// the level music is left untouched in that case.
			yield break;
		}
		else
		{
			// Level music is paused before the first frame and resumed only after the last wait.
			// If a restart cancels this run, the new run pauses the music again and resumes it at
			// its own end.
			SoundManager.Instance.PauseLevelAnimationMusic();
			// 将中间Line Icon替换为动画背景
			SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconAnmationAtlas;
			// The atlas is set on the line above, so this and the later puppy frame names are
			// taken from the animation atlas, and the later steps only change spriteName.
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Puppy_Icon_01";

			yield return new WaitForSeconds(0.1333f);

			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Puppy_Icon_02";
			
			yield return new WaitForSeconds(0.1333f);
			
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Puppy_Icon_03";
			
			// Frame 03 is held 0.6667 s, about five normal steps, which gives a pause before the
			// first growl.
			yield return new WaitForSeconds(0.6667f);
			
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Puppy_Icon_04";
			// The growl starts on the same step that shows frame 04, so the sound and the frame
			// change line up.
			SoundManager.Instance.PlaySound(Sound.Level3PuppyGrowls,false,-1);
			yield return new WaitForSeconds(0.1333f);

			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Puppy_Icon_03";
				
			yield return new WaitForSeconds(0.2666f);

			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName="Puppy_Icon_04";
			// The growl is stopped and started again, so it restarts together with the second
			// frame 04, which comes after 0.2666 s on frame 03.
			SoundManager.Instance.StopSound(Sound.Level3PuppyGrowls);
			SoundManager.Instance.PlaySound(Sound.Level3PuppyGrowls,false,-1);
			yield return new WaitForSeconds(0.1333f);
			// Music resumes after the final 0.1333 s hold. When the coroutine ends, the sprite is
			// still on "Puppy_Icon_04" in the animation atlas.
			SoundManager.Instance.UnPauseLevelAnimationMusic();
		}
	}
	
#endregion BF_Puppy_InteractWithKing

#region BF_GoldenRetriever_Animation
	/// <summary>
	/// Nine golden retriever frames at an even 0.2 s, 9 × 0.2 = 1.8 s, ending on reel sprite
	/// "OBJECT1".
	/// </summary>
	public IEnumerator BF_GoldenRetriever_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("GoldenRetriever 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("GoldenRetriever 09",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT1",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion BF_GoldenRetriever_Animation

#region BF_Terrier_Animation
	/// <summary>
	/// Twelve terrier frames with uneven holds of 0.1, 0.2 and 0.5 s that add up to 2.2 s, ending
	/// on reel sprite "OBJECT2".
	/// </summary>
	public IEnumerator BF_Terrier_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("Terrier 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("Terrier 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("Terrier 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("Terrier 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("Terrier 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("Terrier 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("Terrier 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("Terrier 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("Terrier 09",atlas, winningLineIcons, false);
		// Frame 09 has the longest hold in the terrier run, 0.5 s, before the last three quicker
		// frames.
		yield return new WaitForSeconds(0.5f);
		
		switchIconsAnimation("Terrier 10",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("Terrier 11",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("Terrier 12",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT2",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion BF_Terrier_Animation

#region BF_BritishBlue_Animation
	/// <summary>
	/// Ten British Blue frames with holds of 0.2 + 0.2 + 0.4 + 0.1 + 0.2 + 0.2 + 0.5 + 0.2 + 0.1 +
	/// 0.1 = 2.2 s, ending on "OBJECT4". The BF reel names do not follow the order of these
	/// methods.
	/// </summary>
	public IEnumerator BF_BritishBlue_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("BritishBlue 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("BritishBlue 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("BritishBlue 03",atlas, winningLineIcons, false);
		// Frames 03 and 07 are the held poses in this run, at 0.4 s and 0.5 s.
		yield return new WaitForSeconds(0.4f);
		
		switchIconsAnimation("BritishBlue 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("BritishBlue 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("BritishBlue 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("BritishBlue 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.5f);
		
		switchIconsAnimation("BritishBlue 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("BritishBlue 09",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("BritishBlue 10",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT4",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion BF_BritishBlue_Animation

#region BF_MarmeladeCat_Animation
	/// <summary>
	/// Eleven marmalade cat frames: 0.1 s on frames 01 and 09 and 0.2 s on the rest, so 2 × 0.1 + 9
	/// × 0.2 = 2.0 s, ending on reel sprite "OBJECT5".
	/// </summary>
	public IEnumerator BF_MarmeladeCat_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("MarmeladeCat 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("MarmeladeCat 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 09",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("MarmeladeCat 10",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		switchIconsAnimation("MarmeladeCat 11",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		switchIconsAnimation("OBJECT5",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion BF_MarmeladeCat_Animation

#region BF_WoolYard_Animation
	/// <summary>
	/// Nine wool yard frames from the extended atlas at 0.1 s each, 0.9 s in total.
	/// </summary>
	public IEnumerator BF_WoolYard_Animation(UISprite[] winningLineIcons)
	{
		UIAtlas atlas = IconExtendsAnmationAtlas;
		
		openIconsAnimation(true, winningLineIcons);
		
		switchIconsAnimation("WoolYard 01",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 02",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 03",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 04",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 05",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 06",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 07",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 08",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		switchIconsAnimation("WoolYard 09",atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		
		// "OBJECT3" is the reel sprite the wool yard icons show afterwards, so the name must match
		// this symbol's entry in the reel atlas.
		switchIconsAnimation("OBJECT3",atlas, winningLineIcons, false);
		
		//还原ICON
		openIconsAnimation(false, winningLineIcons);
	}
#endregion BF_WoolYard_Animation
}
