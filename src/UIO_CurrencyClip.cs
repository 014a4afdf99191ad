/*
 * Shows a coin total and a gem total as a row of right-aligned number strings, each with a pulsing
 * icon, laid out leftward from the clip's local origin. setCurrencyDisplay builds the four child
 * objects on its first call and sets the clip's size. UpdateCurrency re-sets both strings and
 * repeats the same layout, so setCurrencyDisplay must have run first. setCoinColor and setGemColor
 * recolour the existing strings.
 */
using UnityEngine;

public class UIO_CurrencyClip : MGBaseObject
{
	public	int						typeSlot	= -1;
	
	/// <summary>
	/// Set by setCurrencyDisplay and read again by UpdateCurrency, so both pick the same font.
	/// </summary>
	private bool					_compactMode = false;
	
	private MGBaseObject			_coinIcon;
	private MGSpriteString			_numCoins;
	private MGBaseObject			_gemIcon;
	private MGSpriteString			_numGems;
	
	public UIO_CurrencyClip()
	{
	}
	
	public override void init()
	{
		base.init();
	}
	
	public override float borderLeft 	{ get { return (_coinIcon.borderLeft); }}
	public override float borderRight   { get { return (_numGems.x); }}
	
	public override float lBorderLeft 	{ get { return (_coinIcon.lBorderLeft); }}
	public override float lBorderRight  { get { return (_numGems.lx); }}
	
	public void setCurrencyDisplay(int inNumCoins, int inNumGems, bool compactMode = false, bool useRedTextAgainstGameDataVals = false)
	{
		_compactMode		= compactMode;
		
		Color	coinColor	= Color.white;
		Color	gemColor	= Color.white;
		
		// Red marks an amount above what the player holds, e.g. a price of 500 coins against 300
		// held.
		if (useRedTextAgainstGameDataVals)
		{
			if (inNumCoins > GE_GameData.getNumHeroCoins())
			{
				coinColor	= Color.red;
			}
			if (inNumGems > GE_GameData.getNumGems())
			{
				gemColor	= Color.red;
			}
		}
		
		// Children are built only while null, so a repeat call keeps the existing text, colours
		// and icons and only recomputes the size.
		if (_gemIcon == null)
		{
			_numGems = _uiScreen.createCustomObject<MGSpriteString>("currencyClip_Gems");
			_numGems.transform.parent = transform;
			_numGems.transform.localPosition = Vector3.zero;
			_numGems.alignment = MGSpriteString.stringAlignment.right;
			// "#,##0" groups thousands, so 12345 shows as "12,345" under an English culture and 0
			// shows as "0".
			_numGems.setString(inNumGems.ToString("#,##0"), _compactMode ? "font_OTTTD_subHeading" : "font_OTTTD_heading", gemColor, true);
			
			_gemIcon = _uiScreen.createSpriteNamed("gGemIcon");
			_gemIcon.transform.parent = transform;
			
			if (_compactMode)
			{
				_gemIcon.transform.localScale = Vector3.one * 0.8f;
			}
			
			_gemIcon.transform.localPosition = Vector3.zero;
			// The gem number is right-aligned at local x 0, so with stringWidth 40 and w2 10 the
			// gem icon lands at lx -55.
			_gemIcon.lx = _numGems.lx - _numGems.stringWidth - _gemIcon.w2 - 5;
			UI_Transition_Item.SetPulseAnimation(0.2f, 1.1f, _gemIcon.gameObject);
		}
		
		if (_coinIcon == null)
		{
			_numCoins = _uiScreen.createCustomObject<MGSpriteString>("currencyClip_Coins");
			_numCoins.transform.parent = transform;
			_numCoins.transform.localPosition = Vector3.zero;
			_numCoins.alignment = MGSpriteString.stringAlignment.right;
			_numCoins.setString(inNumCoins.ToString("#,##0"), _compactMode ? "font_OTTTD_subHeading" : "font_OTTTD_heading", coinColor, true);
			// The coin group starts left of the gem icon, so the gem objects must be built first.
			_numCoins.lx = _gemIcon.lx - _gemIcon.w;
			
			_coinIcon = _uiScreen.createSpriteNamed("gCoinGoldIcon");
			_coinIcon.transform.parent = transform;
			
			if (_compactMode)
			{
				_coinIcon.transform.localScale = Vector3.one * 0.8f;
			}
			
			_coinIcon.transform.localPosition = Vector3.zero;
			_coinIcon.lx = _numCoins.lx - _numCoins.stringWidth - _gemIcon.w2 - 5;
			UI_Transition_Item.SetPulseAnimation(0.3f, 1.1f, _coinIcon.gameObject);
		}
		
		_h = _gemIcon.h;
		_w = _numGems.lx - _coinIcon.lBorderLeft;
	}
	
	public void UpdateCurrency(int inCoins, int inGems)
	{
		// Both strings are reset to white here, which clears any red set earlier.
		_numGems.setString(inGems.ToString("#,##0"), _compactMode ? "font_OTTTD_subHeading" : "font_OTTTD_heading", Color.white, true);
		_numCoins.setString(inCoins.ToString("#,##0"), _compactMode ? "font_OTTTD_subHeading" : "font_OTTTD_heading", Color.white, true);

		_gemIcon.lx = _numGems.lx - _numGems.stringWidth - _gemIcon.w2 - 5;
		_numCoins.lx = _gemIcon.lx - _gemIcon.w;
		_coinIcon.lx = _numCoins.lx - _numCoins.stringWidth - _gemIcon.w2 - 5;
		// The width runs from the gem number's edge to the coin icon's left border.
		_w = _numGems.lx - _coinIcon.lBorderLeft;
	}
	
	public void setCoinColor(Color inCoinColor)
	{
		_numCoins.setColor(inCoinColor);
	}
	
	public void setGemColor(Color inGemColor)
	{
		_numGems.setColor(inGemColor);
	}
	
	public override void Update()
	{
		base.Update();
	}
}
