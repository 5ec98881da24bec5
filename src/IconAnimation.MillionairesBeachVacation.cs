/*
 * Each public coroutine takes the winning-line sprites and steps every one of them through a
 * numbered run of frames: it sets a sprite name, yields a WaitForSeconds, then sets the next name.
 * Frames come from an animation atlas (IconAnmationAtlas or IconExtendsAnmationAtlas) that is read
 * once at the start. The last step fetches the reel atlas from ResourcesManager by
 * wheelIconAltasName and sets a plain symbol name. Every sequence calls an open helper with true
 * before its first frame and with false after its last, and the wild sequences use their own Wild
 * pair of helpers. The coroutines only run through StartCoroutine, while the two InteractWithKing
 * methods act at once on the sprite that SpinResult returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class IconAnimation : MonoBehaviour {
	
	// FreeSpin
	public IEnumerator DF_FreeSpin_Animation(UISprite[] winningLineIcons){
		// The frame atlas is read once into a local. All twelve frames therefore come from the
		// same atlas even if IconAnmationAtlas changes during a wait, and the local is only
		// replaced before the closing sprite.
		UIAtlas atlas = IconAnmationAtlas;
		// The true call comes before any frame is set. The matching false call at the end runs
		// only if the coroutine is left to finish, so stopping it or destroying this component
		// partway skips it.
		openWildIconsAnimation (true, winningLineIcons);
		// StartCoroutine runs the body up to the first yield straight away, so "FreeSpin 01" is
		// set in the same frame the coroutine is started, with no delay.
		switchWildAnimation ("FreeSpin 01", atlas, winningLineIcons);
		
		// WaitForSeconds counts scaled game time, so Time.timeScale stretches or shrinks every
		// step. Twelve waits of 0.1 s put the SCATTER sprite up 1.2 s after the start.
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 02", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 03", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 04", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 05", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 06", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 07", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 08", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 09", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 10", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 11", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("FreeSpin 12", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		// The closing name is looked up in the reel atlas fetched by wheelIconAltasName, not in
		// the frame atlas. "SCATTER" must exist there, while "FreeSpin 01" to "FreeSpin 12" must
		// exist in IconAnmationAtlas.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchWildAnimation ("SCATTER", atlas, winningLineIcons);
		
		// This is the only sequence that holds its final sprite before closing. The full run is
		// 1.2 + 0.266 = 1.466 s.
		yield return new WaitForSeconds(0.266f);
		openWildIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Same twelve frames at 0.1 s as the free spin sequence above, but the false call follows the
	/// moment "WILD" is set, with no hold. The whole run lasts 1.2 s.
	/// </summary>
	public IEnumerator DF_Wild_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openWildIconsAnimation (true, winningLineIcons);		

		// Frame names are exact sprite keys made of the symbol word, a space and a two-digit
		// index. "Wild 1" would not match "Wild 01".
		switchWildAnimation ("Wild 01", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 02", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 03", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 04", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 05", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 06", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 07", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 08", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 09", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 10", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 11", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation ("Wild 12", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1f);
		// The reel atlas is fetched from the ResourcesManager singleton on every run at this step
		// rather than cached. The closing sprite therefore comes from whatever atlas is registered
		// under wheelIconAltasName at that moment.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchWildAnimation ("WILD", atlas, winningLineIcons);
		
		// Closing runs in the same frame as the "WILD" change, so the last wait the player sees is
		// the 0.1 s before it.
		openWildIconsAnimation (false, winningLineIcons);
	}
	
	public void MI_Horse_InteractWithKing(){
		// GetAnimatedSymbolSprite is called three times, and the null test checks only the first
		// result. The two writes below depend on each call returning that same sprite.
		if (SpinResult.Instance.GetAnimatedSymbolSprite() != null) {
			// The atlas is assigned before the sprite name so NGUI resolves "Trophy_Icon_02" in
			// IconAnmationAtlas rather than in the atlas the sprite held before.
			SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconAnmationAtlas;
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Trophy_Icon_02";
		}
	}
	
	/// <summary>
	/// Seven frames at 0.1333 s, roughly 7.5 frames per second. Seven waits of 0.1333 s put the
	/// "OBJECT2" reel sprite up after about 0.933 s, and the false call follows at once.
	/// </summary>
	public IEnumerator MI_Watch_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		// Non-wild symbols use openIconsAnimation and switchIconsAnimation. The last argument is
		// false on every frame here and in every sequence below.
		openIconsAnimation (true, winningLineIcons);

		switchIconsAnimation ("Watch 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Watch 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Watch 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Watch 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Watch 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Watch 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Watch 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		// Only this final step swaps to the reel atlas. A new frame must go before this line with
		// one more wait, and each added frame lengthens the run by 0.1333 s.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT2", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Same shape as the watch sequence: seven frames, about 0.933 s, ending on "OBJECT8".
	/// BV_Ball_Animation closes on that same reel name.
	/// </summary>
	public IEnumerator MI_Fountain_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Fountain 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Fountain 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Fountain 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Fountain 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Fountain 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Fountain 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Fountain 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		// Same closing pattern as the other sequences. The reel atlas is fetched only after the
		// final wait, so a failed lookup shows only at the end of the run.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT8", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Nine frames at 0.1333 s come to about 1.2 s, the same length as the twelve faster frames of
	/// DF_FreeSpin_Animation. Unlike that sequence, it closes without holding "SCATTER".
	/// </summary>
	public IEnumerator MI_FreeSpin_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);		

		switchIconsAnimation ("FreeSpin 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("FreeSpin 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		// The reel atlas replaces the frame atlas only here. Every "FreeSpin" frame above is
		// therefore taken from IconAnmationAtlas, even though the DF sequence uses the same names.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("SCATTER", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Seven frames, about 0.933 s in all, ending on "OBJECT1".
	/// </summary>
	public IEnumerator MI_MonaLisa_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("MonaLisa 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("MonaLisa 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("MonaLisa 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("MonaLisa 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("MonaLisa 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("MonaLisa 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("MonaLisa 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT1", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Ten frames at 0.1333 s, about 1.333 s before "OBJECT5", one of the longer runs at this pace.
	/// </summary>
	public IEnumerator MI_Ring_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Ring 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Ring 10", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT5", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Seven frames, about 0.933 s, ending on "OBJECT6".
	/// </summary>
	public IEnumerator MI_Statue_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);		

		switchIconsAnimation ("Statue 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Statue 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Statue 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Statue 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Statue 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Statue 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Statue 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT6", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Seven frames, about 0.933 s, ending on "OBJECT7". MI_Horse_InteractWithKing sets
	/// "Trophy_Icon_02", a name outside this numbered series.
	/// </summary>
	public IEnumerator MI_Trophy_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Trophy 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Trophy 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Trophy 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Trophy 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Trophy 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Trophy 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Trophy 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT7", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Frames come from IconExtendsAnmationAtlas instead of IconAnmationAtlas, so "Car 01" to "Car
	/// 10" must live there. Ten waits give about 1.333 s before "OBJECT4".
	/// </summary>
	public IEnumerator MI_Car_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Car 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Car 10", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT4", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	/// <summary>
	/// Also drawn from IconExtendsAnmationAtlas. Nine frames take about 1.2 s, and the closing name
	/// "BONUS" is taken from the reel atlas.
	/// </summary>
	public IEnumerator MI_Bonus_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Bonus 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Bonus 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("BONUS", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	/// <summary>
	/// Eleven frames from IconExtendsAnmationAtlas at 0.1333 s take about 1.466 s, the longest run
	/// at this pace, ending on "OBJECT3". BV_Coctail_Animation ends on the same name.
	/// </summary>
	public IEnumerator MI_Champagne_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Champagne 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 10", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		switchIconsAnimation ("Champagne 11", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT3", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Uses the wild helpers like DF_Wild_Animation but plays only seven frames at the slower
	/// 0.1333 s pace. "WILD" appears after about 0.933 s instead of 1.2 s, and "Wild 08" to "Wild
	/// 12" are not used.
	/// </summary>
	public IEnumerator MI_Wild_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openWildIconsAnimation (true, winningLineIcons);
		switchWildAnimation ("Wild 01", atlas, winningLineIcons);

		yield return new WaitForSeconds(0.1333f);
		switchWildAnimation ("Wild 02", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1333f);
		switchWildAnimation ("Wild 03", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1333f);
		switchWildAnimation ("Wild 04", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1333f);
		switchWildAnimation ("Wild 05", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1333f);
		switchWildAnimation ("Wild 06", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1333f);
		switchWildAnimation ("Wild 07", atlas, winningLineIcons);
		
		yield return new WaitForSeconds(0.1333f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// As in DF_Wild_Animation, the false call runs straight after the reel sprite is set, in
		// the same frame, with no hold.
		switchWildAnimation ("WILD", atlas, winningLineIcons);
		openWildIconsAnimation (false, winningLineIcons);
	}
					
	/// <summary>
	/// Follows the same steps as MI_Horse_InteractWithKing: one null test on the first call, then
	/// the atlas before the name. It sets "Dog 10" from IconAnmationAtlas.
	/// </summary>
	public void BV_PetBall_InteractWithKing(){
		if (SpinResult.Instance.GetAnimatedSymbolSprite() != null) {
			SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconAnmationAtlas;
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Dog 10";
		}
	}
	
	/// <summary>
	/// Frames start at "Ball 02", not 01, so the first sprite shown is the second in the series.
	/// Nine frames at 0.1 s take 0.9 s before "OBJECT8".
	/// </summary>
	public IEnumerator BV_Ball_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Ball 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball 10", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT8", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Unlike the smaller ball, this series starts at "Ball_Big 01". Nine frames at 0.1 s take 0.9
	/// s and close on "OBJECT8_Big", so that name must also exist in the reel atlas.
	/// </summary>
	public IEnumerator BV_Ball_Big_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Ball_Big 01", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Ball_Big 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT8_Big", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Seven frames, "Camera 02" to "Camera 08", at 0.1 s take 0.7 s, the shortest run here. It
	/// ends on "OBJECT4", the same closing name as MI_Car_Animation.
	/// </summary>
	public IEnumerator BV_Camera_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Camera 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Camera 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Camera 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Camera 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Camera 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Camera 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Camera 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT4", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Each frame is held 0.2 s, twice the pace of the other BV sequences. Ten frames, "Coctail 02"
	/// to "Coctail 11", take 2.0 s, the longest run in this class.
	/// </summary>
	public IEnumerator BV_Coctail_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconExtendsAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Coctail 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 05", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 08", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 09", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 10", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Coctail 11", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT3", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
	
	/// <summary>
	/// Unlike the other BV sequences, these frames come from IconAnmationAtlas, so "Bucket 02" to
	/// "Bucket 07" must exist there and not in IconExtendsAnmationAtlas.
	/// </summary>
	public IEnumerator BV_Bucket_Animation(UISprite[] winningLineIcons){
		UIAtlas atlas = IconAnmationAtlas;
		openIconsAnimation (true, winningLineIcons);
		
		switchIconsAnimation ("Bucket 02", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Bucket 03", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Bucket 04", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation ("Bucket 05", atlas, winningLineIcons, false);
		
		// From here the wait doubles to 0.2 s. Three 0.1 s waits plus three 0.2 s waits come to
		// 0.3 + 0.6 = 0.9 s before "OBJECT2" is set.
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Bucket 06", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation ("Bucket 07", atlas, winningLineIcons, false);
		
		yield return new WaitForSeconds(0.2f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation ("OBJECT2", atlas, winningLineIcons, false);
		
		openIconsAnimation (false, winningLineIcons);
	}
}
