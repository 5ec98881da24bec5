/*
 * Drives one reel of a slot grid. It scrolls the reel by moving its transform, shifts sprites down
 * one slot each time a row pitch is crossed, eases the reel into place when stopped, and plays the
 * bonus coin animation. Each slot shows the reel-strip symbol at reelPositionStart minus the slot
 * index, unless the current episode defines a large icon whose symbol fills a block of adjacent
 * cells. In that case the block's top-left cell gets the enlarged sprite and the other covered
 * cells get a placeholder. Cells are addressed by wheel and row through TableController's wheels,
 * so one controller may resize or rename sprites on neighbouring reels. WinningLine holds a line's
 * index, win and sprites, plus the frame colors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WheelController : MonoBehaviour
{

	/// <summary>
	/// Added to the speed once per frame in Move, not scaled by time, so from -720 it takes 6
	/// frames to reach 0 and 56 frames to reach 6000.
	/// </summary>
	private const float WheelAcc = 120.0f;
	//the inital velocity will be negative
	//wheel will be move up
	private const float WheelBeginVelocity = -720f;
	private const float WheelSlowlyMaxVelocity = 300f;
	private const float WheelStopBeginY = -100f;

	//inidcate the row postion: -264, -264*2, -264*3
	private const int WheelResetY = -264;

	/// <summary>
	/// Current speed in units per second; positive values move the reel down in Move.
	/// </summary>
	private float WheelVelocity;

	//attributes only used in normal wheel
	public GameObject BonusCoinsGroup;
	public UISprite[] myIcons;
	/// <summary>
	/// Strip index of the symbol shown in slot 0. Move advances it by one per row crossed and wraps
	/// it to 0 past the strip's end, and slot r reads strip index reelPositionStart - r.
	/// </summary>
	private int reelPositionStart;
	public int WheelNumber;

	#region LargeIcon

	/// <summary>
	/// Where a large icon sits: its top-left (anchor) wheel and row, and the definition that gives
	/// its size, symbol and sprites.
	/// </summary>
	public class LargeIconInfo
	{


		public int rowIndex;

		public int wheelIndex;
		public Constants.LargeIconDefinition largeIconDefinition;
		public static LargeIconInfo Instance;

		public LargeIconInfo(int wheelIndex_val, int rowIndex_val, Constants.LargeIconDefinition largeIconDefinition_val)
		{
			rowIndex = rowIndex_val;
			wheelIndex = wheelIndex_val;
			largeIconDefinition = largeIconDefinition_val;

		}

	}

	#endregion


	/// <summary>
	/// Strip position found by SetLastReelPositionStart for the sprites now shown, or -1 when none
	/// matched; the GetLargeIconInfo methods load it into reelPositionStart for locked wheels.
	/// </summary>
	private int lastReelPositionStart;

	/// <summary>
	/// The CELL values are one cell's sprite and the OUTSIDE values are the pitch between cells, so
	/// an icon spanning n cells measures CELL plus (n-1) times OUTSIDE.
	/// </summary>
	private int CELL_WIDTH = 248;
	private int CELL_HEIGHT = 248;

	private int HEIGHT_OUTSIDE = 264;
	private int WIDTH_OUTSIDE = 264;

	private float WheelMaxVelocity = 6000f;

	private List<UISprite[]> BonusCoinsList = new List<UISprite[]>();

	private WheelController()
	{
	}

	/// <summary>
	/// Static, so once SetDoubleWheelMaxVelocity runs, every wheel's Move keeps accelerating until
	/// it reaches this doubled limit as well as its own.
	/// </summary>
	private static float DoubleWheelMaxVelocity = 0;

	/// <summary>
	/// Coroutines are started and stopped by name so Begin, BeginSlowly and End can cancel each
	/// other; Stop is cancelled first so a reel that is still settling does not fight the new Move.
	/// </summary>
	public void Begin()
	{

		StopCoroutine("Stop");
		StartCoroutine("Move", WheelMaxVelocity);
	}

	public void End()
	{
		// Move must end before Stop starts, since both write transform.localPosition every frame.
		StopCoroutine("Move");
		StartCoroutine("Stop");
	}

	public void BeginSlowly()
	{
		StopCoroutine("Stop");
		StartCoroutine("Move", WheelSlowlyMaxVelocity);
	}

	public void InitIcons(SlotsConstants.Symbols[] symbols)
	{
		// Fills slots 3 to 5, the rows ContainsSymbol checks, from symbols 0 to 2; slots 0 to 2
		// keep their sprites.
		for (int i = 1; i < 4; i++)
		{
			myIcons[i + 2].spriteName = Constants.IconSpriteName[symbols[i - 1]];
		}
	}

	/// <summary>
	/// Tries the first eleven symbol values in order and returns the first whose sprite name is a
	/// prefix of symbolName, so longer variants of a name also match; a name matching none yields
	/// WILD.
	/// </summary>
	public SlotsConstants.Symbols GetSymbol(string symbolName)
	{
		for (int i = 0; i <= 10; i++)
		{
			if (symbolName.StartsWith(Constants.IconSpriteName[(SlotsConstants.Symbols)i]))
			{
				return (SlotsConstants.Symbols)i;
			}
		}
		return SlotsConstants.Symbols.WILD;
	}

	public void SetDoubleWheelMaxVelocity()
	{
		DoubleWheelMaxVelocity = WheelMaxVelocity * 2;
	}



	/// <summary>
	/// Runs every frame until stopped. The speed starts negative so the reel first lifts, then
	/// falls once acceleration turns it positive.
	/// </summary>
	IEnumerator Move(float maxVelocity)
	{

		//the length of icon containner
		int iconLength = User.Slots.ReelSymbolMap5x32[WheelNumber - 1].Length;

		//set init valocity
		WheelVelocity = WheelBeginVelocity;

		//转到展示到此轮盘的图标上
		SetIcon(GetWheelIndexFromWheelNumber(WheelNumber), 0);


		while (true)
		{
			//when the wheel is not on max velocity
			if (WheelVelocity < maxVelocity || WheelVelocity < DoubleWheelMaxVelocity)
			{
				//wheel speed up
				WheelVelocity = WheelVelocity + WheelAcc;
			}

			//current postion
			transform.localPosition
				-= new Vector3(0, WheelVelocity * Time.deltaTime, 0);



			// Each time the reel has dropped a full row pitch, the strip index advances and every
			// slot takes the sprite and size of the slot above, together with its scaleObject,
			// winBg and winFrame children. The copy runs bottom-up so no value is overwritten
			// before it is copied, and slot 0 is then refilled from the strip.
			if (transform.localPosition.y <= WheelResetY)
			{
				reelPositionStart++;
				reelPositionStart = reelPositionStart > iconLength - 1 ? 0 : reelPositionStart;


				// Keeps the overshoot past the pitch so motion stays continuous: at y = -270 the
				// reel moves to y = -6 rather than 0.
				float deltaY = transform.localPosition.y - WheelResetY;

				//A->current, B->above
				//A's pic equal B's pic, A's size equals to B's size
				for (int i = myIcons.Length - 1; i > 0; i--)
				{

					int currentWidth = myIcons[i - 1].GetComponent<UIWidget>().width;
					int currnetHeight = myIcons[i - 1].GetComponent<UIWidget>().height;

					// scaleObject is centred within the copied size, the same way SetIconSize
					// places it.
					UISprite scaleIcon = myIcons[i].transform.FindChild("scaleObject").gameObject.GetComponent<UISprite>();


					myIcons[i].spriteName = myIcons[i - 1].spriteName;
					myIcons[i].GetComponent<UIWidget>().width = currentWidth;
					myIcons[i].GetComponent<UIWidget>().height = currnetHeight;


					scaleIcon.GetComponent<UIWidget>().width = currentWidth;
					scaleIcon.GetComponent<UIWidget>().height = currnetHeight;
					scaleIcon.transform.localPosition = new Vector3(currentWidth / 2, -(currnetHeight / 2));


					UITexture winBgSprite = myIcons[i].transform.FindChild("winBg").gameObject.GetComponent<UITexture>();

					winBgSprite.GetComponent<UIWidget>().width = currentWidth;
					winBgSprite.GetComponent<UIWidget>().height = currnetHeight;

					UITexture winFrameSprite = myIcons[i].transform.FindChild("winFrame").gameObject.GetComponent<UITexture>();

					winFrameSprite.GetComponent<UIWidget>().width = currentWidth;
					winFrameSprite.GetComponent<UIWidget>().height = currnetHeight;

				}

				// Slot 0 now shows the strip symbol at the new reelPositionStart, or a large-icon
				// sprite when SetIcon finds one.
				SetIcon(GetWheelIndexFromWheelNumber(WheelNumber), 0);

				transform.localPosition
					= new Vector3(transform.localPosition.x, 0 + deltaY, 0);


			}

			yield return null;
		}
	}

	/// <summary>
	/// Acts only while one of the two powers is active. For each visible row, if the matching icon
	/// on the wild-wheel overlay has an atlas and shows the wild sprite, the reel cell under it
	/// (row number plus 2) is turned wild through ReplaceIconWithWild.
	/// </summary>
	public void SetBonusGameWildIcons()
	{
		int wheelIndex = GetWheelIndexFromWheelNumber(WheelNumber);
		if (Global.isStrikeBackPowerActive
			|| Global.isPuppyTrickPowerActive)
		{
			for (int i = 1; i <= 3; i++)
			{
				string iconName = string.Format("icon{0}", i);
				int rowIndex = GetRowIndexFromRowNumber(i);
				GameObject iconObject = TableController.Instance.WildWheels[wheelIndex].transform.FindChild(iconName).gameObject;

				if (iconObject.GetComponent<UISprite>().atlas != null)
				{
					string iconSpriteName = iconObject.GetComponent<UISprite>().spriteName;
					bool iconVisible = iconObject.GetComponent<UISprite>().enabled;
					if (iconSpriteName == Constants.IconSpriteName[SlotsConstants.Symbols.WILD])
					{
						ReplaceIconWithWild(wheelIndex, rowIndex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the first bonus doubles every reel's top speed and starts the looping effect sound;
	/// each call restarts the coin highlight.
	/// </summary>
	public void PlayBonusWheelsAnimation(int BonusCountSoFar)
	{
		if (BonusCountSoFar == 1)
		{
			SetDoubleWheelMaxVelocity();
			SoundManager.Instance.PlaySound(Sound.BonusEffectLoop, false);
		}
		StartCoroutine(ShowHighlightWheel());
	}

	/// <summary>
	/// Checks only the visible slots 3 to 5, comparing sprite names with the symbol's enum name.
	/// </summary>
	public bool ContainsSymbol(SlotsConstants.Symbols symbols)
	{
		return SpriteIsSymbol(myIcons[3], symbols) || SpriteIsSymbol(myIcons[4], symbols) || SpriteIsSymbol(myIcons[5], symbols);

	}

	private bool SpriteIsSymbol(UISprite sprtie, SlotsConstants.Symbols symbols)
	{
		return sprtie.spriteName == symbols.ToString();
	}


	/// <summary>
	/// Starts one endless animation per coin group, one frame apart.
	/// </summary>
	private IEnumerator ShowHighlightWheel()
	{

		//start the animation
		BonusCoinsGroup.SetActive(true);

		InitBonusCoinsArray();
		foreach (UISprite[] group in BonusCoinsList)
		{
			StartCoroutine(PlayOneWheelAnimation(group));
			yield return null;
		}
	}


	public int GetReelPositionStart()
	{return reelPositionStart;}

	public void SetReelPositionStart(int value)
	{
		reelPositionStart = value;
	}

	public void HideHighlightWheel()
	{
		BonusCoinsGroup.SetActive(false);
	}


	/// <summary>
	/// Rebuilt from the hierarchy on every call after clearing, so repeated highlights do not add
	/// duplicate groups. Group1 and Group2 hold 4 coins each; Group3 and Group4 hold 10.
	/// </summary>
	private void InitBonusCoinsArray()
	{
		BonusCoinsList.Clear();
		for (int i = 1; i <= 4; i++)
		{
			GameObject wheelGroup = BonusCoinsGroup.transform.FindChild(string.Format("Group{0}", i)).gameObject;

			int length = 10;
			if (i <= 2)
			{
				length = 4;
			}
			UISprite[] sprites = new UISprite[length];
			for (int j = 0; j < length; j++)
			{
				UISprite bonusCoinsSprite = wheelGroup.transform.FindChild(string.Format("BonusCoins{0}", j + 1)).gameObject.GetComponent<UISprite>();
				sprites.SetValue(bonusCoinsSprite, j);
			}

			BonusCoinsList.Add(sprites);
		}
	}


	/// <summary>
	/// Reads the single digit at position 11, the frame number after the eleven-character
	/// coin_spin_0 prefix, and steps to the next frame: coin_spin_03 becomes coin_spin_04, and
	/// coin_spin_09 wraps to coin_spin_01.
	/// </summary>
	private void SetHighlightWheelAnimationSpriteName(UISprite sprite)
	{

		int numIndex = Convert.ToInt32(sprite.spriteName.Substring(11, 1));

		if (numIndex < 9)
		{
			sprite.spriteName = string.Format("coin_spin_0{0}", numIndex + 1);
		}
		else
		{
			sprite.spriteName = string.Format("coin_spin_0{0}", 1);
		}

	}

	/// <summary>
	/// Advances every coin in the group one frame every 0.03 seconds, about 33 frames per second,
	/// until stopped.
	/// </summary>
	IEnumerator PlayOneWheelAnimation(UISprite[] spriteGroup)
	{


		while (true)
		{
			for (int i = 0; i < spriteGroup.Length; i++)
			{
				SetHighlightWheelAnimationSpriteName(spriteGroup[i]);
			}
			yield return new WaitForSeconds(0.03f);
		}
	}

	/// <summary>
	/// Tints every winFrame texture under each child, inactive ones included, by the current
	/// level's winning-line color. Only Blue and Green change it; other colors leave the existing
	/// tint.
	/// </summary>
	private void SetIconFrameColor()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			UITexture[] sprites = transform.GetChild(i).GetComponentsInChildren<UITexture>(true);
			foreach (UITexture sprite in sprites)
			{
				if (sprite.name == "winFrame")
				{
					switch (LevelManager.Instance.CurrentLevel.WinningLineColor)
					{
						case WinningLine.Color.Blue:
							sprite.color = new Color(0f, 201f / 255f, 254f / 255f);
							break;

						case WinningLine.Color.Green:
							sprite.color = new Color(0f, 255f / 255f, 0f);
							break;
						default:
							break;
					}

				}
			}

		}
	}

	void Start()
	{
		SetIconFrameColor();
	}

	//This corrotine indicates the "bounce back" effect when a wheel stop spinning

	private IEnumerator Stop()
	{

		// Wild replacement happens before any frame of the bounce runs.
		SetBonusGameWildIcons();


		DateTime startTime = DateTime.Now;

		// Snaps to 250 units below rest, then each frame moves 18% of the remaining distance:
		// -250, -205, -168.1 and so on.
		transform.localPosition = new Vector3(transform.localPosition.x, -250, 0);
		Vector3 target = transform.localPosition;


		while (true)
		{


			target.y = Mathf.Lerp(target.y, 0, 0.18f);
			transform.localPosition = target;

			DateTime now = DateTime.Now;
			TimeSpan elapsed = now - startTime;

			//if more than 300ms or almost equal to end, restore the y coordinate
			if (Mathf.Abs(target.y) <= 1f || elapsed.TotalSeconds >= 0.3f)
			{

				// Reaching within 1 unit takes about 28 frames, so at 60 frames per second the 0.3
				// second wall-clock limit read from DateTime.Now usually ends the bounce first;
				// either way y is set exactly to 0.
				transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
				break;
			}
			yield return null;

		}


		// Only wheel 1 stops the shared spinning loop, while each wheel plays its own stop sound.
		if (WheelNumber == 1)
		{
			SoundManager.Instance.StopSound(Sound.WheelMoving);
		}
		SoundManager.Instance.PlaySound(Sound.SpinStop, false);


		// Runs once the reel is at rest, so any placeholder left in the top slots is swapped for a
		// normal sprite.
		CheckEmptyIcon();
	}


	//set large icon
	public void SetIconSize(int indexWheel, int indexRow, Constants.IconTypes largeIconType)
	{

		//normal size
		int width, height;

		//set the size of image
		switch (largeIconType)
		{
			// Sizes span the cells covered: 2x2 gives 512 by 512, 1x3 gives 248 by 776, 1x2 gives
			// 248 by 512, 2x1 gives 512 by 248, and anything else one 248 cell.
			case Constants.IconTypes.IconType2x2:
				width = CELL_WIDTH + WIDTH_OUTSIDE;
				height = CELL_HEIGHT + HEIGHT_OUTSIDE;
				break;
			case Constants.IconTypes.IconType1x3:
				width = CELL_WIDTH;
				height = CELL_HEIGHT + HEIGHT_OUTSIDE * 2;
				break;
			case Constants.IconTypes.IconType1x2:
				width = CELL_WIDTH;
				height = CELL_HEIGHT + HEIGHT_OUTSIDE;
				break;
			case Constants.IconTypes.IconType2x1:
				width = CELL_WIDTH + WIDTH_OUTSIDE;
				height = CELL_HEIGHT;
				break;
			default:
				width = CELL_WIDTH;
				height = CELL_HEIGHT;
				break;
		}



		// Writes to the cell on TableController's wheel indexWheel, which need not be this wheel;
		// scaleObject is then offset half the size right and half down.
		TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].GetComponent<UIWidget>().width = width;
		TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].GetComponent<UIWidget>().height = height;

		UISprite scaleIcon = TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].transform.FindChild("scaleObject").gameObject.GetComponent<UISprite>();

		scaleIcon.GetComponent<UIWidget>().width = width;
		scaleIcon.GetComponent<UIWidget>().height = height;
		scaleIcon.transform.localPosition = new Vector3(width / 2, -(height / 2));

	}


	/// <summary>
	/// Acts only for level indexes 4, 9 and 10. A placeholder name in slot 0 is trimmed to a normal
	/// sprite name, and slot 1 is checked only when slot 0 was; the trim changes only names that
	/// also contain Big.
	/// </summary>
	public void CheckEmptyIcon()
	{
		if (LevelManager.Instance.CurrentLevel.Index == 4
			|| LevelManager.Instance.CurrentLevel.Index == 9
			|| LevelManager.Instance.CurrentLevel.Index == 10)
		{

			if (myIcons[0].GetComponent<UISprite>().spriteName.Contains("Null"))
			{
				myIcons[0].GetComponent<UISprite>().spriteName = GetNormalIconSpriteNameFromBigIconName(myIcons[0].GetComponent<UISprite>().spriteName);

				if (myIcons[1].GetComponent<UISprite>().spriteName.Contains("Null"))
				{
					myIcons[1].GetComponent<UISprite>().spriteName = GetNormalIconSpriteNameFromBigIconName(myIcons[1].GetComponent<UISprite>().spriteName);
				}
			}
		}
	}

	/// <summary>
	/// With no large icon here, or with a whack strike or puppy random wilds active, the cell shows
	/// its plain strip symbol. Otherwise the anchor cell gets the enlarged sprite at block size,
	/// and the other covered cells get the placeholder at normal size, under the anchor's sprite.
	/// </summary>
	public void SetIcon(int indexWheel, int indexRow)
	{
		LargeIconInfo largeIconInfo = GetLargeIconInfoAnyType(indexWheel, indexRow);

		if (largeIconInfo == null
			|| (Global.isStrikeBackPowerActive && StrikeBackHelper.Instance.GetStrikeType() == Global.StrikeType.Whack)
			|| (Global.isPuppyTrickPowerActive && PuppyTricksHelper.Instance.RandomWildsIn3Or4Wheel()))
		{
			TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].spriteName = Constants.IconSpriteName[User.Slots.ReelSymbolMap5x32[indexWheel][reelPositionStart - indexRow]];
			SetIconSize(indexWheel, indexRow, Constants.IconTypes.IconTypeNormal);

			return;
		}


		if (largeIconInfo.wheelIndex == indexWheel
			&& largeIconInfo.rowIndex == indexRow)
		{
			TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].spriteName = largeIconInfo.largeIconDefinition.ImageName_Large;
			SetIconSize(indexWheel, indexRow, largeIconInfo.largeIconDefinition.Type);
		}
		else
		{
			TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].spriteName = largeIconInfo.largeIconDefinition.ImageName_Large_Null;
			SetIconSize(indexWheel, indexRow, Constants.IconTypes.IconTypeNormal);
		}

	}

	private string GetNormalIconSpriteName(SlotsConstants.Symbols Symbol)
	{
		return Constants.IconSpriteName[Symbol];
	}

	/// <summary>
	/// Names containing Big are cut to their first seven characters; others come back unchanged.
	/// </summary>
	public string GetNormalIconSpriteNameFromBigIconName(string BigIconName)
	{
		if (BigIconName.Contains("Big"))
		{
			BigIconName = BigIconName.Substring(0, 7);
			return BigIconName;
		}
		else
		{
			return BigIconName;
		}
	}

	/// <summary>
	/// Same seven-character cut, applied to the sprite in slot index.
	/// </summary>
	private string GetSymbolBySprite(int index)
	{
		return myIcons[index].spriteName.Substring(0, 7);
	}

	/// <summary>
	/// Finds the strip position matching what slots 0 to 5 show now: slot r must match strip index
	/// p - r for one p, by exact enum name or, for a Big sprite, by its first seven characters. The
	/// strip is scanned downward from its last index to 1. When a later slot fails, the search
	/// restarts for slot 0 one index below the previous candidate, so if slot 0 matched index 20
	/// and slot 3 fails at 17, slot 0 is tried again from 19. If slot 0 never matches, the result
	/// is -1.
	/// </summary>
	public void SetLastReelPositionStart()
	{

		lastReelPositionStart = reelPositionStart;
		string[] contrast = new string[6];

		int windex = CommonConstants.SYMBOLS_PER_REEL - 1;

		for (int mindex = 0; mindex < 6; mindex++)
		{
			for (; windex > 0; windex--)
			{
				string normalsym = User.Slots.ReelSymbolMap5x32[WheelNumber - 1][windex].ToString();

				string largesym = myIcons[mindex].spriteName;

				if (normalsym.Equals(largesym) || (largesym.Contains("Big") && normalsym.Equals((GetSymbolBySprite(mindex)))))
				{
					contrast[mindex] = normalsym;
					if (mindex == 0)
					{
						lastReelPositionStart = windex;
					}
					windex--;
					break;
				}
				else
				{
					// This branch is reached right after a matched slot, so any mismatch past slot
					// 0 restarts the whole sequence.
					if (mindex > 0 && contrast[mindex - 1] != "-1")
					{
						mindex = -1;
						windex = lastReelPositionStart - 1;

						for (int j = 0; j < 6; j++)
						{
							contrast[j] = "-1";
						}
						break;
					}
					contrast[mindex] = "-1";
				}
			}
		}

		if (contrast[0].Equals("-1"))
		{
			lastReelPositionStart = -1;
		}
	}



	/// <summary>
	/// Outside a large icon, or under the same power overrides as SetIcon, only this cell turns
	/// wild. Inside one, the block is split: every covered cell within wheels 0 to 4 and rows 0 to
	/// 5 returns to normal size, the chosen cell becomes wild and the rest show the icon's plain
	/// symbol. An unknown icon type changes nothing.
	/// </summary>
	public void ReplaceIconWithWild(int indexWheel, int indexRow)
	{

		string wildIconSpriteName = Constants.IconSpriteName[SlotsConstants.Symbols.WILD];

		LargeIconInfo largeIconInfo = GetLargeIconInfoAnyType(indexWheel, indexRow);

		if (largeIconInfo == null
			|| (Global.isStrikeBackPowerActive && StrikeBackHelper.Instance.GetStrikeType() == Global.StrikeType.Whack)
			|| (Global.isPuppyTrickPowerActive && PuppyTricksHelper.Instance.RandomWildsIn3Or4Wheel()))
		{
			TableController.Instance.myAllWheels[indexWheel].myIcons[indexRow].spriteName = wildIconSpriteName;
			SetIconSize(indexWheel, indexRow, Constants.IconTypes.IconTypeNormal);

			return;
		}


		int leftWheelIndex = largeIconInfo.wheelIndex;
		int rightWheelIndex = leftWheelIndex;
		int topRowIndex = largeIconInfo.rowIndex;
		int bottomRowIndex = topRowIndex;
		// A 2x2 anchored at wheel 2, row 3 covers wheels 2 to 3 and rows 3 to 4.
		switch (largeIconInfo.largeIconDefinition.Type)
		{
			case Constants.IconTypes.IconType2x2:
				rightWheelIndex = largeIconInfo.wheelIndex + 1;
				bottomRowIndex = largeIconInfo.rowIndex + 1;
				break;

			case Constants.IconTypes.IconType2x1:
				rightWheelIndex = largeIconInfo.wheelIndex + 1;
				bottomRowIndex = largeIconInfo.rowIndex;
				break;

			case Constants.IconTypes.IconType1x2:
				rightWheelIndex = largeIconInfo.wheelIndex;
				bottomRowIndex = largeIconInfo.rowIndex + 1;
				break;
			case Constants.IconTypes.IconType1x3:
				rightWheelIndex = largeIconInfo.wheelIndex;
				bottomRowIndex = largeIconInfo.rowIndex + 2;
				break;

			default:
				return;
		}

		for (int i = leftWheelIndex; i <= rightWheelIndex; i++)
		{
			for (int j = topRowIndex; j <= bottomRowIndex; j++)
			{
				if (0 <= i && i <= 4
					&& 0 <= j && j <= 5)
				{
					string spriteName = (i == indexWheel && j == indexRow) ? wildIconSpriteName : GetNormalIconSpriteName(largeIconInfo.largeIconDefinition.Symbol);
					TableController.Instance.myAllWheels[i].myIcons[j].spriteName = spriteName;
					SetIconSize(i, j, Constants.IconTypes.IconTypeNormal);
				}
			}
		}

	}

	/// <summary>
	/// Parses the number after the four-character prefix of the sprite's name and adds 2, so icon2
	/// maps to slot 4, the same offset as GetRowIndexFromRowNumber.
	/// </summary>
	public int GetIconRowIndex(UISprite myIcon)
	{
		return Convert.ToInt32(myIcon.name.Substring(4, myIcon.name.Length - 4)) + 2;
	}

	private int GetWheelIndexFromWheelNumber(int wheelNumber)
	{
		return wheelNumber - 1; ;
	}

	private int GetRowIndexFromRowNumber(int rowNumber)
	{
		return rowNumber + 2;
	}

	#region Large Icon Info

	/// <summary>
	/// Looks for a 2x2 block of the definition's symbol that covers this cell; only wheels 2 and 3,
	/// as one pair, can hold one. Both columns are read at strip indexes taken from this wheel's
	/// position. It first tries the block whose lower row is indexRow, then the block whose upper
	/// row is indexRow, and returns wheel 2 and the block's upper row as the anchor.
	/// </summary>
	public LargeIconInfo GetLargeIconInfo2x2(int indexWheel, int indexRow, Constants.LargeIconDefinition largeIconDefinition)
	{
		LargeIconInfo largeIconInfo = null;
		SlotsConstants.Symbols symbol = largeIconDefinition.Symbol;

		// For a locked wheel with a recovered position, reelPositionStart itself is overwritten,
		// so later SetIcon calls on this wheel also read from the recovered position.
		if (indexWheel < 4
			&& lastReelPositionStart != -1
			&& LockWheelsManager.LockedWheelNumber[indexWheel])
		{
			reelPositionStart = lastReelPositionStart;
		}

		// Adding the strip length before the modulo keeps the index non-negative: with position 1
		// and indexRow 4, (1 - 4 + N) % N is N - 3 for a strip of N symbols.
		int topRowReallyIndex = (reelPositionStart - (indexRow - 1) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int middleRowReallyIndex = (reelPositionStart - indexRow + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int bottomRowReallyIndex = (reelPositionStart - (indexRow + 1) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;

		SlotsConstants.Symbols topLeftSymbol, topRightSymbol,
			bottomLeftSymbol, bottomRightSymbol;

		int leftWheelIndex = 0, rightWheelIndex = 0;
		switch (indexWheel)
		{
			case 2:
				leftWheelIndex = indexWheel;
				rightWheelIndex = leftWheelIndex + 1;

				break;
			case 3:
				leftWheelIndex = indexWheel - 1;
				rightWheelIndex = indexWheel;

				break;
			default:
				return null;
		}



		topLeftSymbol = User.Slots.ReelSymbolMap5x32[leftWheelIndex][topRowReallyIndex];
		topRightSymbol = User.Slots.ReelSymbolMap5x32[leftWheelIndex][middleRowReallyIndex];
		bottomLeftSymbol = User.Slots.ReelSymbolMap5x32[rightWheelIndex][topRowReallyIndex];
		bottomRightSymbol = User.Slots.ReelSymbolMap5x32[rightWheelIndex][middleRowReallyIndex];
		if (topLeftSymbol == symbol && topRightSymbol == symbol && bottomLeftSymbol == symbol && bottomRightSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(leftWheelIndex, indexRow - 1, largeIconDefinition);
			return largeIconInfo;
		}

		topLeftSymbol = User.Slots.ReelSymbolMap5x32[leftWheelIndex][middleRowReallyIndex];
		topRightSymbol = User.Slots.ReelSymbolMap5x32[leftWheelIndex][bottomRowReallyIndex];
		bottomLeftSymbol = User.Slots.ReelSymbolMap5x32[rightWheelIndex][middleRowReallyIndex];
		bottomRightSymbol = User.Slots.ReelSymbolMap5x32[rightWheelIndex][bottomRowReallyIndex];
		if (topLeftSymbol == symbol && topRightSymbol == symbol && bottomLeftSymbol == symbol && bottomRightSymbol == symbol)
		{
			return new LargeIconInfo(leftWheelIndex, indexRow, largeIconDefinition);
		}

		return null;
	}

	/// <summary>
	/// Checks only the middle row on both wheels of the 2 and 3 pair; the anchor is wheel 2 at
	/// indexRow.
	/// </summary>
	public LargeIconInfo GetLargeIconInfo2x1(int indexWheel, int indexRow, Constants.LargeIconDefinition largeIconDefinition)
	{
		LargeIconInfo largeIconInfo = null;
		SlotsConstants.Symbols symbol = largeIconDefinition.Symbol;

		if (indexWheel < 4
			&& lastReelPositionStart != -1
			&& LockWheelsManager.LockedWheelNumber[indexWheel])
		{
			reelPositionStart = lastReelPositionStart;
		}

		int middleRowReallyIndex = (reelPositionStart - indexRow + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;


		SlotsConstants.Symbols leftSymbol, rightSymbol;
		int leftWheelIndex = 0, rightWheelIndex = 0;


		switch (indexWheel)
		{
			case 2:
				leftWheelIndex = indexWheel;
				rightWheelIndex = leftWheelIndex + 1;
				break;
			case 3:
				leftWheelIndex = indexWheel - 1;
				rightWheelIndex = indexWheel;
				break;
			default:
				return null;
		}

		leftSymbol = User.Slots.ReelSymbolMap5x32[leftWheelIndex][middleRowReallyIndex];
		rightSymbol = User.Slots.ReelSymbolMap5x32[rightWheelIndex][middleRowReallyIndex];
		if (leftSymbol == symbol && rightSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(leftWheelIndex, indexRow, largeIconDefinition);
			return largeIconInfo;
		}

		return null;
	}

	/// <summary>
	/// Works on any wheel: tries the pair ending at indexRow, then the pair starting there, and
	/// anchors at the upper row.
	/// </summary>
	public LargeIconInfo GetLargeIconInfo1x2(int indexWheel, int indexRow, Constants.LargeIconDefinition largeIconDefinition)
	{
		LargeIconInfo largeIconInfo = null;
		SlotsConstants.Symbols symbol = largeIconDefinition.Symbol;

		if (indexWheel < 4
			&& lastReelPositionStart != -1
			&& LockWheelsManager.LockedWheelNumber[indexWheel])
		{
			reelPositionStart = lastReelPositionStart;
		}

		int topRowReallyIndex = (reelPositionStart - (indexRow - 1) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int middleRowReallyIndex = (reelPositionStart - indexRow + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int bottomRowReallyIndex = (reelPositionStart - (indexRow + 1) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;

		SlotsConstants.Symbols topSymbol, bottomSymbol;

		topSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][topRowReallyIndex];
		bottomSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][middleRowReallyIndex];
		if (topSymbol == symbol && bottomSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(indexWheel, indexRow - 1, largeIconDefinition);
			return largeIconInfo;
		}

		topSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][middleRowReallyIndex];
		bottomSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][bottomRowReallyIndex];
		if (topSymbol == symbol && bottomSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(indexWheel, indexRow, largeIconDefinition);
			return largeIconInfo;
		}

		return null;
	}


	/// <summary>
	/// Tries the three vertical windows that contain indexRow, with indexRow as bottom, middle,
	/// then top, and anchors at the window's top row.
	/// </summary>
	public LargeIconInfo GetLargeIconInfo1x3(int indexWheel, int indexRow, Constants.LargeIconDefinition largeIconDefinition)
	{
		LargeIconInfo largeIconInfo = null;
		SlotsConstants.Symbols symbol = largeIconDefinition.Symbol;

		if (indexWheel < 4
			&& lastReelPositionStart != -1
			&& LockWheelsManager.LockedWheelNumber[indexWheel])
		{
			reelPositionStart = lastReelPositionStart;
		}

		int topTopRowReallyIndex = (reelPositionStart - (indexRow - 2) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int topRowReallyIndex = (reelPositionStart - (indexRow - 1) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int middleRowReallyIndex = (reelPositionStart - indexRow + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int bottomRowReallyIndex = (reelPositionStart - (indexRow + 1) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;
		int bottomBottomRowReallyIndex = (reelPositionStart - (indexRow + 2) + CommonConstants.SYMBOLS_PER_REEL) % CommonConstants.SYMBOLS_PER_REEL;

		SlotsConstants.Symbols topSymbol, middleSymbol, bottomSymbol;

		topSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][topTopRowReallyIndex];
		middleSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][topRowReallyIndex];
		bottomSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][middleRowReallyIndex];
		if (topSymbol == symbol && middleSymbol == symbol && bottomSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(indexWheel, indexRow - 2, largeIconDefinition);
			return largeIconInfo;
		}

		topSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][topRowReallyIndex];
		middleSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][middleRowReallyIndex];
		bottomSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][bottomRowReallyIndex];
		if (topSymbol == symbol && middleSymbol == symbol && bottomSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(indexWheel, indexRow - 1, largeIconDefinition);
			return largeIconInfo;
		}

		topSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][middleRowReallyIndex];
		middleSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][bottomRowReallyIndex];
		bottomSymbol = User.Slots.ReelSymbolMap5x32[indexWheel][bottomBottomRowReallyIndex];
		if (topSymbol == symbol && middleSymbol == symbol && bottomSymbol == symbol)
		{
			largeIconInfo = new LargeIconInfo(indexWheel, indexRow, largeIconDefinition);
			return largeIconInfo;
		}

		return null;
	}
	#endregion

	/// <summary>
	/// For a covered cell, returns the anchor's sprite, which holds the enlarged image; otherwise
	/// returns mySprite.
	/// </summary>
	public UISprite GetLargeIconSprite(int indexWheel, int indexRow, UISprite mySprite)
	{
		LargeIconInfo largeIconInfo = GetLargeIconInfoAnyType(indexWheel, indexRow);

		if (largeIconInfo != null)
		{
			return TableController.Instance.myAllWheels[largeIconInfo.wheelIndex].myIcons[largeIconInfo.rowIndex];
		}
		return mySprite;
	}

	/// <summary>
	/// Tries only definitions whose EpisodeNumber equals the current level index, and the first
	/// match in list order wins; null when none does.
	/// </summary>
	private WheelController.LargeIconInfo GetLargeIconInfoAnyType(int indexWheel, int indexRow)
	{

		LargeIconInfo largeIconInfo = null;
		foreach (Constants.LargeIconDefinition largeIconDefinition in Constants.LARGE_ICON_DEFINITION)
		{
			if (LevelManager.Instance.CurrentLevel.Index != largeIconDefinition.EpisodeNumber)
			{
				continue;
			}
			switch (largeIconDefinition.Type)
			{
				case Constants.IconTypes.IconType2x2:
					largeIconInfo = GetLargeIconInfo2x2(indexWheel, indexRow, largeIconDefinition);
					break;

				case Constants.IconTypes.IconType2x1:
					largeIconInfo = GetLargeIconInfo2x1(indexWheel, indexRow, largeIconDefinition);
					break;

				case Constants.IconTypes.IconType1x2:
					largeIconInfo = GetLargeIconInfo1x2(indexWheel, indexRow, largeIconDefinition);
					break;
				case Constants.IconTypes.IconType1x3:
					largeIconInfo = GetLargeIconInfo1x3(indexWheel, indexRow, largeIconDefinition);
					break;

				default:
					break;
			}
			if (largeIconInfo != null)
			{

				return largeIconInfo;
			}
		}
		return largeIconInfo;


	}
}

public class WinningLine
{






	/// <summary>
	/// Winning-line colors a level can use; SetIconFrameColor tints frames only for Blue and Green.
	/// </summary>
	public enum Color
	{
		Orange = 0,
		Blue = 1,
		Gold = 2,
		Green = 3,
	}
	public WinningLine(int lineIndex, int lineWin, UISprite[] winningIcons)
	{
		LineIndex = lineIndex;
		LineWin = lineWin;
		WinningIcons = winningIcons;
	}

	public int LineIndex { get; private set; }
	public int LineWin { get; private set; }
	public UISprite[] WinningIcons { get; private set; }
}
