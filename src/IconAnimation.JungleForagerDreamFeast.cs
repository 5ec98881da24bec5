/*
 * Plays symbol win animations as coroutines. Each public routine opens the animation state on the
 * winning icons it is given and steps every icon through a fixed list of sprite names from one
 * animation atlas, pausing with WaitForSeconds between frames. It then switches the icons to the
 * symbol's resting picture from the reel atlas and closes the animation state. JF routines finish
 * on their own fixed timing. DF routines, after their frames, poll isFeastAnimationFinished, which
 * PlayFeastAnimation clears when it starts and sets when it ends, so they settle only once the
 * feast sequence on WheelsAnimation is over. The IEnumerator methods only advance when run as
 * coroutines, for example with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public partial class IconAnimation : MonoBehaviour {

	/**
	 * 蜘蛛图标中奖 动画
	 * */
	public IEnumerator JF_Spider_Animation(UISprite[] winningLineIcons){
		// Spider frames come from IconExtendsAnmationAtlas. openIconsAnimation(true) runs before
		// any frame and pairs with openIconsAnimation(false) at the end, so a coroutine stopped
		// midway never makes the closing call. Seven frames at 0.1 s plus the 0.266 s hold come to
		// about 0.97 s.
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Spider 02",atlas, winningLineIcons);
		// WaitForSeconds counts scaled time and resumes on the first frame after the delay, so
		// each step can run slightly longer than written and stretches or pauses with
		// Time.timeScale.
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Spider 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Spider 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Spider 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Spider 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Spider 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Spider 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		// The reel atlas is looked up by name only after the last animation frame. The resting
		// sprite OBJECT3 is then set with the extra true argument that every JF routine except the
		// wild one passes on its final picture.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT3",atlas, winningLineIcons,true);
		// Keeps the resting picture on screen for 0.266 s before the animation state on the icons
		// is closed.
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}

	/**
	 * 弯刀图标中奖 动画
	 * */
	public IEnumerator JF_Machete_Animation(UISprite[] winningLineIcons){
		// Frames 02 to 08 last 0.06 s each, faster than any other symbol. Frame 09 holds 0.1 s and
		// frame 10 a full second, so the routine takes 0.42 + 0.1 + 1 + 0.266 ≈ 1.79 s.
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Machete 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.06);
		switchIconsAnimation("Machete 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Machete 10",atlas, winningLineIcons);
		// The one-second pause keeps the last machete frame on screen before the switch to
		// OBJECT2.
		yield return new WaitForSeconds(1);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT2",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 毒蛇图标中奖 动画
	 * */
	public IEnumerator JF_Snake_Animation(UISprite[] winningLineIcons){
		// Frame timing is uneven: frames 02 to 04 and 07 to 09 hold 0.2 s, while 05 and 06 hold
		// 0.1 s. The frames therefore take 1.4 s, and the whole routine about 1.67 s with the
		// final hold.
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Snake 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Snake 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Snake 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Snake 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Snake 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Snake 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Snake 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Snake 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		// Rests on OBJECT5 from the reel atlas.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT5",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 免费旋转图标中奖 动画
	 * */
	public IEnumerator JF_FreeSpin_Animation(UISprite[] winningLineIcons){
		// Unlike the three routines above, frames come from IconAnmationAtlas. Eight frames at 0.1
		// s (0.8 s) plus the 0.266 s hold give about 1.07 s.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("FreeSpin 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("FreeSpin 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// Ends on the reel sprite SCATTER rather than an OBJECT name, still with the true argument
		// and the 0.266 s hold.
		switchIconsAnimation("SCATTER",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 鳄鱼图标中奖 动画
	 * */
	public IEnumerator JF_Crocodile_Animation(UISprite[] winningLineIcons){
		// Seven frames at 0.2 s take 1.4 s, then the routine rests on OBJECT6. The cork and banana
		// routines have the same shape, each about 1.67 s in total.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Crocodile 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Crocodile 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Crocodile 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Crocodile 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Crocodile 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Crocodile 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Crocodile 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT6",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 软木塞图标中奖 动画
	 * */
	public IEnumerator JF_Cork_Animation(UISprite[] winningLineIcons){
		// Timing matches the crocodile routine; only the frame prefix and the resting sprite
		// OBJECT1 differ. A change to timing has to be repeated in each routine, because none of
		// them share frame data.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Cork 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Cork 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Cork 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Cork 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Cork 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Cork 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Cork 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT1",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 椰子图标中奖 动画
	 * */
	public IEnumerator JF_Coconut_Animation(UISprite[] winningLineIcons){
		// Eight frames at 0.2 s take 1.6 s, about 1.87 s with the hold. It rests on OBJECT4, the
		// same reel sprite that DF_IceCream_Animation returns to.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Coconut 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Coconut 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT4",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 狮子王图标中奖 动画
	 * */
	public IEnumerator JF_Bonus_Animation(UISprite[] winningLineIcons){
		// Nine frames, 02 to 10, at 0.2 s make this the longest JF routine: 1.8 s + 0.266 s ≈ 2.07
		// s. It ends on the reel sprite BONUS.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Bonus 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Bonus 10",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("BONUS",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 芭蕉叶图标中奖 动画
	 * */
	public IEnumerator JF_Banana_Animation(UISprite[] winningLineIcons){
		// Seven frames at 0.2 s from IconAnmationAtlas, then OBJECT7 from the reel atlas.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Banana 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Banana 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Banana 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Banana 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Banana 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Banana 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchIconsAnimation("Banana 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT7",atlas, winningLineIcons,true);
		yield return new WaitForSeconds((float)0.266);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * Wild图标中奖 动画
	 * */
	public IEnumerator JF_Wild_Animation(UISprite[] winningLineIcons){
		// Uses openWildIconsAnimation and switchWildAnimation instead of the general pair, and its
		// sequence starts at frame 01 rather than 02. Nine frames at 0.2 s take 1.8 s.
		UIAtlas atlas = IconAnmationAtlas;
		openWildIconsAnimation(true,winningLineIcons);
		switchWildAnimation("Wild 01",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		switchWildAnimation("Wild 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.2);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// WILD is set with no extra argument, and the wild animation state closes in the same step
		// with no 0.266 s hold, so the routine ends as soon as the resting picture is applied.
		switchWildAnimation("WILD",atlas, winningLineIcons);
		openWildIconsAnimation(false,winningLineIcons);
	}

	/// <summary>
	/// Plays a 15-frame sequence on the UISprite of WheelsAnimation, bracketed by
	/// isFeastAnimationFinished, which the DF routines poll before showing their resting picture.
	/// At 0.0667 s per frame the sequence lasts about 15 × 0.0667 ≈ 1.0 s. If it starts together
	/// with a DF routine, whose frames take 1.2 s, the flag is already true when that routine first
	/// checks it.
	/// </summary>
	private IEnumerator PlayFeastAnimation()
	{
		// Cleared before the first yield, so any DF routine reaching its wait loop after this call
		// blocks until the last feast frame has been shown.
		isFeastAnimationFinished = false;
		UIAtlas atlas = IconExtendsAnmationAtlas;
		// The atlas is assigned before the first sprite name, so Feast_01 and the frames after it
		// are looked up in IconExtendsAnmationAtlas.
		WheelsAnimation.GetComponent<UISprite>().atlas = IconExtendsAnmationAtlas;
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_01";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_02";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_03";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_04";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_05";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_06";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_07";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_08";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_09";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_10";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_11";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_12";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_13";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_14";
		yield return new WaitForSeconds((float)0.0667);
		WheelsAnimation.GetComponent<UISprite>().spriteName = "Feast_15";
		yield return new WaitForSeconds((float)0.0667);
		// Clearing the atlas leaves the wheel sprite without feast art. Only after that is the
		// flag set, which releases waiting DF routines on their next frame.
		WheelsAnimation.GetComponent<UISprite>().atlas = null;
		isFeastAnimationFinished =true;
	}
	
	/**
	 * 火鸡替换火鸡图标中奖 动画
	 * */
	public void DF_Turkey_InteractWithKing(){
		// GetAnimatedSymbolSprite is called again for each assignment. When it returns null,
		// nothing is changed.
		if(SpinResult.Instance.GetAnimatedSymbolSprite() != null)
		{
			// The atlas is set before the name, so Turkey_Icon_02 resolves in IconAnmationAtlas.
			// This is a single immediate swap with no timing, and nothing here puts the earlier
			// picture back.
			SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconAnmationAtlas;
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Turkey_Icon_02";
		}
	}
	
	/**
	 * 冰淇淋图标中奖 动画
	 * */
	public IEnumerator DF_IceCream_Animation(UISprite[] winningLineIcons){
		// Twelve frames at 0.1 s take 1.2 s. The routine then waits on the feast flag instead of
		// holding for a fixed time.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("IceCream 01",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 10",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 11",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream 12",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		// Yields one frame at a time until PlayFeastAnimation sets the flag. If the flag is false
		// and no feast run is under way to set it, this loop keeps yielding, and the icons stay on
		// frame 12 with the animation state open.
		while(!isFeastAnimationFinished){
			yield return null;
		}
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// DF routines set the resting picture without the fourth argument and close the animation
		// state in the same step, with no hold afterwards.
		switchIconsAnimation("OBJECT4",atlas, winningLineIcons);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 冰淇淋图标中奖 动画
	 * */
	public IEnumerator DF_IceCream_Big_Animation(UISprite[] winningLineIcons){
		// Same timing and feast wait as DF_IceCream_Animation, but uses the IceCream_Big frames
		// and rests on OBJECT4_Big.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("IceCream_Big 01",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 10",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 11",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("IceCream_Big 12",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		// The wait starts only after all twelve frames, so even a feast run that finished earlier
		// never cuts the frame sequence short.
		while(!isFeastAnimationFinished){
			yield return null;
		}
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT4_Big",atlas, winningLineIcons);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 早餐图标中奖 动画
	 * */
	public IEnumerator DF_Breakfast_Animation(UISprite[] winningLineIcons){
		// Twelve 0.1 s frames from IconAnmationAtlas, then the feast wait, then OBJECT3 from the
		// reel atlas, the same resting sprite as JF_Spider_Animation.
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Breakfast 01",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 10",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 11",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Breakfast 12",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		// Released by PlayFeastAnimation setting the flag; the check runs once per frame.
		while(!isFeastAnimationFinished){
			yield return null;
		}
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT3",atlas, winningLineIcons);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * 汉堡图标中奖 动画
	 * */
	public IEnumerator DF_Hamburger_Animation(UISprite[] winningLineIcons){
		// Unlike the ice-cream and breakfast routines, frames come from IconExtendsAnmationAtlas;
		// the flow after frame 12 is the same.
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Burger 01",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 10",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 11",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Burger 12",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		while(!isFeastAnimationFinished){
			yield return null;
		}
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// Rests on OBJECT5, the same reel sprite that DF_Bonus_Animation and JF_Snake_Animation
		// end on.
		switchIconsAnimation("OBJECT5",atlas, winningLineIcons);
		openIconsAnimation(false,winningLineIcons);
	}
	
	/**
	 * bonus图标中奖 动画
	 * */
	public IEnumerator DF_Bonus_Animation(UISprite[] winningLineIcons){
		// Frame names Bonus 01 to 12 are looked up in IconExtendsAnmationAtlas, while
		// JF_Bonus_Animation looks up Bonus 02 to 10 in IconAnmationAtlas. Frames with the same
		// name therefore come from different atlases depending on the routine.
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation(true,winningLineIcons);
		switchIconsAnimation("Bonus 01",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 02",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 03",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 04",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 05",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 06",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 07",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 08",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 09",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 10",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 11",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		switchIconsAnimation("Bonus 12",atlas, winningLineIcons);
		yield return new WaitForSeconds((float)0.1);
		// Same feast wait as the other DF routines. With 1.2 s of frames before it, a feast run
		// started at the same moment (about 1.0 s) has already set the flag.
		while(!isFeastAnimationFinished){
			yield return null;
		}
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT5",atlas, winningLineIcons);
		openIconsAnimation(false,winningLineIcons);
	}
}
