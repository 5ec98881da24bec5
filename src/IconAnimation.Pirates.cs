/*
 * Drives frame-by-frame sprite animations on slot symbols as Unity coroutines, each stepping
 * through a fixed list of named frames with a fixed hold between them. The per-symbol methods
 * return IEnumerator, so their bodies run only once a caller passes them to StartCoroutine. Each
 * one brackets its work with openIconsAnimation(true) and openIconsAnimation(false), and pushes
 * every frame through switchIconsAnimation from one of two animation atlases. It then fetches the
 * wheel atlas from ResourcesManager and sets the resting reel icon. The wild symbol uses a
 * parallel pair of wild helpers, while the two InteractWithKing methods act on the single sprite
 * returned by SpinResult.Instance.GetAnimatedSymbolSprite.
 */
using UnityEngine;
using System.Collections;

public partial class IconAnimation : MonoBehaviour {
	/// <summary>
	/// Nine frames, StarFish 01 to 09, from IconAnmationAtlas, each held 0.1 s, so the resting
	/// OBJECT1 icon appears after 9 × 0.1 = 0.9 s. Every sprite in winningLineIcons gets the same
	/// frame at the same time, because each switch call takes the whole array.
	/// </summary>
	public IEnumerator DO_StarFish_Animation(UISprite[] winningLineIcons) {
		// The atlas local is reused: it holds the animation atlas for all frames and is reassigned
		// to the wheel atlas only for the final switch.
		UIAtlas atlas = this.IconAnmationAtlas;
		// Called with true before any frame is switched and with false only after the restore;
		// frames added to the sequence belong between these two calls.
		openIconsAnimation(true, winningLineIcons);
		// The fourth argument is false for every frame in this class; only the big tiger's restore
		// passes true.
		switchIconsAnimation("StarFish 01", atlas, winningLineIcons, false);
		// Each wait ends one frame's hold; the wait after the last frame keeps StarFish 09 on
		// screen for its full 0.1 s before the restore replaces it.
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("StarFish 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		// The wheel atlas is looked up by wheelIconAltasName at the end of every run rather than
		// stored, so the restore uses whatever atlas ResourcesManager returns at that moment.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// The restore and the close below run in the same frame with no yield between them, and
		// only when the coroutine reaches its end; stopping it earlier leaves both undone.
		switchIconsAnimation("OBJECT1", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Restarts the captain reaction from its first frame. StopCoroutine with a string stops only
	/// coroutines that were started with the same string, which is why the start also uses the name
	/// form. Calling this twice in quick succession therefore leaves one run, not two overlapping
	/// ones writing frames to the same sprite.
	/// </summary>
	public void PI_Captain_InteractWithKing() {
		StopCoroutine("PI_Captain_InteractWithKing_Coroutine");
		// Must come after the stop; in the other order the new run would be stopped straight away.
		StartCoroutine("PI_Captain_InteractWithKing_Coroutine");
	}

	/// <summary>
	/// Plays Captain 00 to 11 on the sprite SpinResult reports, 0.1 s apart, starts a sound
	/// together with the last frame, and resumes level music 0.4 s later. That is 11 holds × 0.1 s
	/// = 1.1 s to the sound and 1.5 s in all. No resting icon is set afterwards, so the sprite
	/// keeps Captain 11 from IconExtendsAnmationAtlas.
	/// </summary>
	private IEnumerator PI_Captain_InteractWithKing_Coroutine() {
		// Leaves before touching the music when there is no animated symbol, so pause and unpause
		// are paired only on runs that get past this check.
		if (SpinResult.Instance.GetAnimatedSymbolSprite() == null) {
			yield break;
		}

		// Music is paused before the first frame and resumed only at the very end. A run cut off
		// by the restart above never reaches its own unpause, and the restarted run resumes the
		// music when it finishes.
		SoundManager.Instance.PauseLevelAnimationMusic();
		// The atlas is assigned before the first sprite name, so each name refers to a sprite in
		// IconExtendsAnmationAtlas. Every step calls the getter again instead of keeping a
		// reference, so each frame lands on whichever sprite the getter returns at that moment.
		SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconExtendsAnmationAtlas;
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 00";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 01";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 02";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 03";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 04";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 05";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 06";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 07";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 08";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 09";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 10";
		yield return new WaitForSeconds(0.1f);
		SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Captain 11";
		// The sound starts on the same step as the final frame; the 0.4 s wait below lets it play
		// before the music comes back.
		SoundManager.Instance.PlaySound(Sound.Level6PirateBoo, false, -1f);
		yield return new WaitForSeconds(0.4f);
		// Last step of the coroutine; it runs only when nothing has stopped the coroutine in the
		// 1.5 s since it began.
		SoundManager.Instance.UnPauseLevelAnimationMusic();
	}

	/// <summary>
	/// Twelve frames, Map 00 to 11, from IconExtendsAnmationAtlas at 0.1 s each, giving 1.2 s
	/// before the resting OBJECT1 icon is set from the wheel atlas. The open, switch, restore and
	/// close steps follow the same order as the starfish method.
	/// </summary>
	public IEnumerator PI_Map_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Map 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Map 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		// The atlas is switched only after the last hold, so the final Map frame is still drawn
		// from the animation atlas for its full 0.1 s.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT1", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Cannon 00 to 11 from IconAnmationAtlas: 12 frames × 0.1 s = 1.2 s, then OBJECT8 from the
	/// wheel atlas. The frame name and its atlas go into switchIconsAnimation together, so renaming
	/// a frame in one atlas needs the matching change here.
	/// </summary>
	public IEnumerator PI_Cannon_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Cannon 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Cannon 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		// The resting icon name depends on the symbol: here it is OBJECT8, and each method names
		// its own.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT8", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Telescope 00 to 11 from IconAnmationAtlas, twelve frames at 0.1 s each for 1.2 s, then the
	/// resting OBJECT2 icon from the wheel atlas.
	/// </summary>
	public IEnumerator PI_Telescope_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Telescope 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Telescope 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT2", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// This sequence starts at Flag 01, not 00: eleven frames × 0.1 s = 1.1 s, drawn from
	/// IconExtendsAnmationAtlas, before OBJECT3 is set.
	/// </summary>
	public IEnumerator PI_Flag_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Flag 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Flag 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT3", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Uses the same frame names as the captain reaction above, but applies them to every
	/// winning-line sprite through switchIconsAnimation, with no music or sound. It ends on OBJECT7
	/// after 1.2 s.
	/// </summary>
	public IEnumerator PI_Captain_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Captain 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Captain 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT7", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Bonus 00 to 11 from IconAnmationAtlas over 1.2 s. It restores to BONUS rather than an OBJECT
	/// name, so this symbol's resting sprite in the wheel atlas carries that name.
	/// </summary>
	public IEnumerator PI_Bonus_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Bonus 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Bonus 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("BONUS", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// FreeSpin 00 to 11 from IconAnmationAtlas over 1.2 s, ending on the wheel atlas's SCATTER
	/// sprite.
	/// </summary>
	public IEnumerator PI_FreeSpin_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("FreeSpin 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("FreeSpin 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("SCATTER", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Girl 00 to 11 from IconExtendsAnmationAtlas, twelve frames over 1.2 s, then OBJECT6 from the
	/// wheel atlas.
	/// </summary>
	public IEnumerator PI_Girl_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Girl 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Girl 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT6", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Gun 00 to 11 from IconExtendsAnmationAtlas over 1.2 s, then OBJECT4 from the wheel atlas.
	/// </summary>
	public IEnumerator PI_Gun_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Gun 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Gun 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT4", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Pirate 00 to 11 from IconAnmationAtlas over 1.2 s, then OBJECT5 from the wheel atlas.
	/// </summary>
	public IEnumerator PI_Pirate_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Pirate 00", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 01", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Pirate 11", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchIconsAnimation("OBJECT5", atlas, winningLineIcons, false);
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Uses openWildIconsAnimation and switchWildAnimation, which take no fourth argument, instead
	/// of the helpers the other symbols use, and it opens and closes with the wild pair as well.
	/// Wild 01 to 11 make eleven frames, or 1.1 s, before WILD is set from the wheel atlas.
	/// </summary>
	public IEnumerator PI_Wild_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconAnmationAtlas;
		openWildIconsAnimation(true, winningLineIcons);
		switchWildAnimation("Wild 01", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 02", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 03", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 04", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 05", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 06", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 07", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 08", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 09", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 10", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		switchWildAnimation("Wild 11", atlas, winningLineIcons);
		yield return new WaitForSeconds(0.1f);
		// As in the other methods, the resting WILD sprite goes through the same wild switch
		// helper as the frames, only with the wheel atlas.
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		switchWildAnimation("WILD", atlas, winningLineIcons);
		openWildIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Runs synchronously rather than as a coroutine: it makes one swap of the animated symbol to
	/// Banana_Icon_02 from IconAnmationAtlas, with no timing and no later restore in this method.
	/// It does nothing when SpinResult reports no animated symbol.
	/// </summary>
	public void JF_Banana_InteractWithKing() {
		if (SpinResult.Instance.GetAnimatedSymbolSprite() != null) {
			// The atlas is set before the name, so the name is taken from the new atlas.
			SpinResult.Instance.GetAnimatedSymbolSprite().atlas = IconAnmationAtlas;
			SpinResult.Instance.GetAnimatedSymbolSprite().spriteName = "Banana_Icon_02";
		}
	}

	/// <summary>
	/// Tiger 02 to 10 with uneven holds: 0.2 s for 02 and 03, 0.1 s for 04 to 06, and 0.2 s for 07
	/// to 10. That totals 0.4 + 0.3 + 0.8 = 1.5 s. The method closes right after the last hold
	/// without switching to a wheel-atlas sprite.
	/// </summary>
	public IEnumerator JF_Tiger_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Tiger 02", atlas, winningLineIcons, false);
		// Holds vary per frame here, so changing any one wait shifts the 1.5 s total and every
		// later frame by the same amount.
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Tiger 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Tiger 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Tiger 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		// Unlike the other symbol methods, the atlas local is never reassigned to the wheel atlas
		// before this closing call.
		openIconsAnimation(false, winningLineIcons);
	}

	/// <summary>
	/// Same frames and 1.5 s timing as the tiger method, under Tiger_Big names. It then sets
	/// OBJECT8_Big from the wheel atlas with the fourth argument true and waits 0.266 s more before
	/// closing, 1.766 s in all.
	/// </summary>
	public IEnumerator JF_Tiger_Big_Animation(UISprite[] winningLineIcons) {
		UIAtlas atlas = this.IconExtendsAnmationAtlas;
		openIconsAnimation(true, winningLineIcons);
		switchIconsAnimation("Tiger_Big 02", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger_Big 03", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger_Big 04", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Tiger_Big 05", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Tiger_Big 06", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.1f);
		switchIconsAnimation("Tiger_Big 07", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger_Big 08", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger_Big 09", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		switchIconsAnimation("Tiger_Big 10", atlas, winningLineIcons, false);
		yield return new WaitForSeconds(0.2f);
		atlas = ResourcesManager.Instance.GetUIAtlas(wheelIconAltasName);
		// Unlike the other restores, a yield follows this one, so the resting icon is shown for
		// 0.266 s before openIconsAnimation(false) runs. Stopping the coroutine during that wait
		// skips the close.
		switchIconsAnimation("OBJECT8_Big", atlas, winningLineIcons, true);
		yield return new WaitForSeconds(0.266f);
		openIconsAnimation(false, winningLineIcons);
	}
}
