/*
 * Runs an in-app purchase shop screen. A table maps store SKUs to coin and gem amounts and display
 * labels, and BuildIapUi turns the selected category into a horizontally scrolling row of purchase
 * cells plus three category buttons. If the store is not available when the screen is arranged, a
 * CONNECTING popup polls every half second; after about six seconds it shows a STORE NOT AVAILABLE
 * popup with Back and Retry. A tap on a cell that is not a drag starts a purchase under a spinner,
 * and the success callback grants the rewards, saves storage and refreshes the currency display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one pack's reward amounts, its display label and its popular flag. The constructor takes
/// coins before gems, while the fields declare gems first, so positional table entries follow the
/// constructor order.
/// </summary>
public class IAP_Item 
{
	public bool isPopular = false;
	public int countGems = 0;
	public int countCoins = 0;
	public string label = string.Empty;
	
	public IAP_Item(bool isPopular,int countCoins,int countGems,string label)
	{
		
		this.isPopular = isPopular;
		this.countCoins = countCoins;
		this.countGems = countGems;
		this.label = label;
	}
}


public class UI_Screen_IAP : UI_Screen_BaseOTTTDMenuScreen
{
	/// <summary>
	/// The numeric values travel as intVal through the category buttons and are cast back in
	/// SetIapType, so each value must stay unique.
	/// </summary>
	private enum IapType
	{
		Coin = 0,
		Gem = 1,
		Combo = 2
	}
	
	private UIO_VariableWidthObject		_leftFrame;
	private UIO_VariableWidthObject		_rightFrame;

	/// <summary>
	/// Static, so it outlives a single screen instance. It is stamped on each arrangement and read
	/// by BuildUiTimedOut to report how many seconds connecting took.
	/// </summary>
	private static DateTime trackingDateStartConnecting;
	
	/// <summary>
	/// Keys must match the store product ids. The same string is passed to CALVAVEX_Iap.GetPriceString
	/// and CALVAVEX_Iap.Purchase, and it is also used as the tracking label.
	/// </summary>
	private Hashtable 					skuLabelsTable;
	
	/// <summary>
	/// Zero is Coin, so the coin packs are shown first.
	/// </summary>
	private IapType						_iapType = 0;
	
	/// <summary>
	/// Builds the SKU table before BuildIapUi runs, because CreateIapCell reads each cell's label
	/// and amounts from it. The method runs again from eCheckForAvailability once the store
	/// appears, after destructObjects, so it rebuilds everything from scratch. When the store is
	/// available it draws the backdrop and stripes; otherwise it layers the loading popup over the
	/// shop.
	/// </summary>
	protected override void createScreenArrangement()
	{
		
		#region sku tables
		
		//	------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------
		//			coin & gems pack label
		//	------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------ ------
		
		skuLabelsTable = new Hashtable();
		
		//coins
		skuLabelsTable["iap_id_coins_0"]			= new IAP_Item(false,	72000,	0,		"Piggy Bank Coin Pack");
		skuLabelsTable["iap_id_coins_1"]			= new IAP_Item(false,	195000,	0,		"Mini Mogul Coin Pack");
		skuLabelsTable["iap_id_coins_2"]			= new IAP_Item(false,	390000,	0,		"M4D L007 Coin Pack");
		skuLabelsTable["iap_id_coins_3"]			= new IAP_Item(true,	840000,	0,		"Filthy Lucre Coin Pack");
		skuLabelsTable["iap_id_coins_4"]			= new IAP_Item(false,	2250000,0,		"Warbucks Coin Pack");

		//gems
		skuLabelsTable["iap_id_gems_0"]				= new IAP_Item(false,	0,	12,	"Trinkets Gem Pack");
		skuLabelsTable["iap_id_gems_1"]				= new IAP_Item(false,	0,	32,	"Crystal Gem Pack");
		skuLabelsTable["iap_id_gems_2"]				= new IAP_Item(true,	0,	65,	"Major Miner Gem Pack");
		skuLabelsTable["iap_id_gems_3"]				= new IAP_Item(true,	0,	140,"Big Bling Gem Pack");
		skuLabelsTable["iap_id_gems_4"]				= new IAP_Item(false,	0,	375,"Iced Out Gem Pack");
		
		//combo gems & coins
		skuLabelsTable["iap_id_coins_and_gems_0"]	= new IAP_Item(true,	27000,	3,	"Snack Pack Combo");
		skuLabelsTable["iap_id_coins_and_gems_1"]	= new IAP_Item(true,	64800,	9,	"Bargain Bag Combo");
		skuLabelsTable["iap_id_coins_and_gems_2"]	= new IAP_Item(false,	280800,	24,	"Happy Meal Combo");
		skuLabelsTable["iap_id_coins_and_gems_3"]	= new IAP_Item(false,	351000,	49,	"Looters Combo");
		skuLabelsTable["iap_id_coins_and_gems_4"]	= new IAP_Item(false,	756000,	105,"Big Spender Combo");
		skuLabelsTable["iap_id_coins_and_gems_5"]	= new IAP_Item(false,	2025000,281,"Bucks & Bling Combo");
		
		//premium unlock (SUB TO ADS)
		skuLabelsTable["iap_id_premium_unlock"] = new IAP_Item(true, 	0, 0, "VIP Access");
		
		
		#endregion
		
		createBaseElementsWithScreenTitle("SHOP",true,false);
		
		BuildIapUi();
		
		// Only arrangement resets this timestamp. A Retry calls BuildUiLoading directly, so a
		// second timeout reports the time since the original arrangement rather than since the
		// retry.
		trackingDateStartConnecting = DateTime.Now;
		
		if (CALVAVEX_Iap.isAvailable ())
		{
			MGBaseObject burstLine = createSpriteNamed("gCellBurst");
			burstLine.transform.parent = gameObject.transform;
			burstLine.LPZ();
			burstLine.lz = -10f;
			// Stretches the burst across the width plus 10 percent and to five times its height.
			burstLine.transform.localScale = new Vector3(width/burstLine.w*1.1f,5f,1f);
			MGMeshUtil.setMeshColorOnGameObject(burstLine.gameObject,OTTTDAssets.gcol_transparency75);

			MGBaseObject topBlueStripe = createSpriteNamed("gDividerCrossLineThick");
			topBlueStripe.transform.localScale = new Vector3(width/topBlueStripe.w,1,1);
			topBlueStripe.x = 0;
			topBlueStripe.y = _btnBack.borderBottom - 15;
			MGMeshUtil.setMeshColorOnGameObject(topBlueStripe.gameObject,OTTTDAssets.gcol_btnBlue);
			
			MGBaseObject bottomBlueStripe = createSpriteNamed("gDividerCrossLineThick");
			bottomBlueStripe.transform.localScale = new Vector3(width/bottomBlueStripe.w,1,1);
			bottomBlueStripe.x = 0;
			bottomBlueStripe.y = bottomBorder + 140;
			MGMeshUtil.setMeshColorOnGameObject(bottomBlueStripe.gameObject,OTTTDAssets.gcol_btnBlue);
		}
		else
		{
			BuildUiLoading();
		}
	}
	


	#region Iap UI
	
	/// <summary>
	/// Rebuilds the shop for the current _iapType, both on first arrangement and on every category
	/// switch. numCells must restart at zero because CreateIapCell uses it both for each cell's x
	/// slot and as the cell's index into _cells, which buyIAP reads back.
	/// </summary>
	private void BuildIapUi()
	{
		// The two containers are always created together below, so checking one is enough to
		// destroy both. Category buttons and cells are parented under them and vanish with them.
		if (_iapContainer != null)
		{
			_iapContainer.destruct();
			_cellContainer.destruct();
		}
		
		_zStack = -50;
		
		numCells = 0;
		_scrollPos = 0;
		_minScrollAmount = 0;
		
		_iapContainer = createCustomObject<MGBaseObject>("iapContainer");
		_iapContainer.z = -25f;
		
		_cellContainer = createCustomObject<MGBaseObject>("cellContainer");
		_cellContainer.z = -40f;

		// Clearing instead of reallocating keeps the list reused. What matters is that index i
		// matches the i-th cell created in this build.
		if (_cells == null)
			_cells = new List<UIO_VariableWidthObject>();
		else
			_cells.Clear();
		
		switch (_iapType)
		{
			case IapType.Coin:
			{
				_cells.Add(CreateIapCell("gCoinsA","iap_id_coins_0"));
				_cells.Add(CreateIapCell("gCoinsB","iap_id_coins_1"));
				_cells.Add(CreateIapCell("gCoinsC","iap_id_coins_2"));
				_cells.Add(CreateIapCell("gCoinsC","iap_id_coins_3"));
				_cells.Add(CreateIapCell("gCoinsC","iap_id_coins_4"));
				break;
			}
			
			case IapType.Gem:
			{
				_cells.Add(CreateIapCell("gGemsA","iap_id_gems_0"));
				_cells.Add(CreateIapCell("gGemsB","iap_id_gems_1"));
				_cells.Add(CreateIapCell("gGemsC","iap_id_gems_2"));
				break;
			}
			
			case IapType.Combo:
			{
				_cells.Add(CreateIapCell("gComboA","iap_id_coins_and_gems_0"));
				_cells.Add(CreateIapCell("gComboB","iap_id_coins_and_gems_1"));
				_cells.Add(CreateIapCell("gComboC","iap_id_coins_and_gems_2"));
				_cells.Add(CreateIapCell("gComboC","iap_id_coins_and_gems_3"));
				_cells.Add(CreateIapCell("gComboD","iap_id_coins_and_gems_4"));
				break;
			}
		}

		// A cell at index i sits at leftBorder + 187.5 + i*287.5 when the width is 250. The
		// maximum scroll puts cell numCells-2 into the first cell's slot. With five coin cells
		// that is leftBorder + 187.5 + 3*287.5 = leftBorder + 1050. Three or fewer cells fit
		// without scrolling.
		if (numCells > 3)
		{
			_maxScrollAmount = leftBorder + _cellWidth*.75f + ((numCells-2)* (_cellWidth*1.15f));
		}
		else
			_maxScrollAmount = 0;

		// A full-width area, 200 shorter than the screen and centred 25 up, routes touches to
		// SlideIap so drags anywhere over the shelf are tracked.
		Rect newRect = new Rect();
		newRect.width = width;
		newRect.height = height - 200;
		newRect.center = Vector2.up*25;
		setObjectInteraction(_iapContainer,MGUIInteraction.interactionPhase.all,SlideIap,newRect);

		//create packaged btns
		MGBaseObject coinBtn = createIapHollowButton("COIN PACKS", IapType.Coin,null);
		coinBtn.lx = leftBorder + coinBtn.w2 + 10;
		coinBtn.ly = bottomBorder + coinBtn.h2 + 10;
		
		MGBaseObject gemBtn = createIapHollowButton("GEM PACKS", IapType.Gem,null);
		gemBtn.lx = 0;
		gemBtn.ly = coinBtn.ly;
		
		MGBaseObject comboBtn = createIapHollowButton("COMBOS", IapType.Combo,null);
		comboBtn.lx = rightBorder - comboBtn.w2 - 10;
		comboBtn.ly = coinBtn.ly;
		
		//create trans items
		UI_Transition_Item.TemplateButton(comboBtn.gameObject,false,0.6f);
		UI_Transition_Item.TemplateButton(coinBtn.gameObject,false,0.6f);
		UI_Transition_Item.TemplateButton(gemBtn.gameObject,false,0.6f);
		UI_Transition_Item.TemplatePanel(new GameObject[]{comboBtn.gameObject,gemBtn.gameObject,coinBtn.gameObject});
		
		UI_Transition_Item.TemplatePanel(new GameObject[]{gemBtn.gameObject,coinBtn.gameObject});
		
		List<GameObject> cellBtns = new List<GameObject>();
		{
			for (int i = 0; i < _cells.Count; i++) {
				cellBtns.Add(_cells[i].gameObject);
				// The last argument grows by 0.1 per cell index (0, 0.1, 0.2 and so on), so cells
				// are templated with staggered values.
				UI_Transition_Item.TemplateButton(_cells[i].transform.Find("customObj_btnContainer").gameObject,true,i*0.1f);
			}
		}
		
		
		UI_Transition_Item.Clear();
		UI_Transition_Item.Add(cellBtns.ToArray());
		UI_Transition_Item.SetGroupFadeMove(0f, 0.05f, new Vector2(0,96),0.8f,0.25f);
		// Collects the transition components from every cell's children and triggers them together
		// as one batch.
		List<UI_Transition_Item> animItems = new List<UI_Transition_Item>();
		{
			foreach (var flyInItem in cellBtns) {
				var items = flyInItem.GetComponentsInChildren<UI_Transition_Item>();
				foreach (var item in items) {
					animItems.Add(item);
				}
			}
		}
		UI_Transition_Item.Trigger(animItems.ToArray());
	}
	
	/// <summary>
	/// Creates a category tab under _iapContainer, so it is destroyed on the next rebuild. It is
	/// wired to SetIapType with the category in intVal. Tabs other than the current _iapType get 50
	/// percent transparency to mark the selection.
	/// </summary>
	private MGBaseObject createIapHollowButton(string inLabel,IapType inType,Action<MGUIInteraction> callback)
	{
		MGBaseObject btnContainer = createSpriteNamed ("gIapHollowButton");
		btnContainer.transform.parent = _iapContainer.transform;
		btnContainer.LPZ();
		
		setObjectInteraction (btnContainer, MGUIInteraction.interactionPhase.all, SetIapType,
                                   OTTTDAssets.sfx.sfx_uiSubtleClick, stringVal: string.Empty, intVal: (int)inType);
		
		if (inType != _iapType)
			MGMeshUtil.setMeshColorOnGameObject (btnContainer.gameObject, Color.white * OTTTDAssets.gcol_transparency50);
		
		MGSpriteString categoryBtn = createCustomObject<MGSpriteString>(inLabel+"Btn");
		categoryBtn.transform.parent = btnContainer.transform;
		categoryBtn.LPZ();
		categoryBtn.alignment = MGSpriteString.stringAlignment.center;
		categoryBtn.setString (inLabel, "font_OTTTD_heading",OTTTDAssets.gcol_btnBlue);
		
		return btnContainer;
	}
	
	/// <summary>
	/// Builds a cell in the same layout slot as CreateIapCell, using numCells for both x and intVal
	/// and incrementing it afterwards, so it can sit in the same row and be indexed by buyIAP. Its
	/// SKU drives the premium branch of the purchase success callback.
	/// </summary>
	private UIO_VariableWidthObject CreatePremiumCell(string sku)
	{
		UIO_VariableWidthObject cell = createCustomObject<UIO_VariableWidthObject>("PremiumCell");
		cell.transform.parent = _cellContainer.transform;
		cell.initObject("gIAPCellLeft", "gIAPCellMid", string.Empty, "GO PREMIUM", _cellWidth, OTTTDAssets.gcol_uiTeal, 0, 10, string.Empty);
		cell.centerText();
		
		cell.x = leftBorder + _cellWidth*.75f + (numCells* (_cellWidth*1.15f));
		cell.lz = -50;
		
		// Draws three stars with star = -1, 0, 1. Each is offset by (w2 + 10) * star, so the
		// middle star is centred and the others mirror it.
		for (int star = -1; star <= 1; star++) 
		{
			MGBaseObject littleStar = createSpriteNamed("gLittleStar");
			littleStar.transform.parent = cell.transform;
			littleStar.LPZ();
			littleStar.lx = (littleStar.w2 + 10) * star;
			littleStar.y = cell.borderTop - 55;
		}

		MGBaseObject NoAds = createSpriteNamed("gNoAds");
		NoAds.transform.parent = cell.transform;
		NoAds.LPZ();
		NoAds.ly = cell.h2*0.35f;
		
		MGBaseObject discountSticker = createLabeledRectangularBtn(string.Empty, Color.white, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 1.3f, 1.1f, string.Empty, string.Empty);
		discountSticker.transform.parent = cell.transform;
		discountSticker.LPZ();
		discountSticker.ly = NoAds.lBorderBottom - discountSticker.h2 - 5f;
		
		MGSpriteString sellAmount = createCustomObject<MGSpriteString>("costAmount");
		sellAmount.transform.parent = cell.transform;
		sellAmount.LPZ();
		sellAmount.ly = discountSticker.ly;
		sellAmount.lz = -2;
		sellAmount.lineWidth = discountSticker.w - 10;
		sellAmount.alignment = MGSpriteString.stringAlignment.center;
		sellAmount.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		sellAmount.setString("+ FREE AUTO HERO REVIVE", "font_OTTTD_body", OTTTDAssets.gcol_btnTextLabelDarkBlue);
		
		MGSpriteString priceAmount = createCustomObject<MGSpriteString>("costAmount");
		priceAmount.transform.parent = cell.transform;
		priceAmount.LPZ();
		priceAmount.ly = -cell.h2*.45f;
		priceAmount.alignment = MGSpriteString.stringAlignment.center;
		priceAmount.setString(CALVAVEX_Iap.GetPriceString(sku), "font_OTTTD_heading", Color.white);
		
		MGBaseObject clickButton = createLabeledRectangularBtn("REMOVE ADS", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1.3f,1f);
		clickButton.transform.parent = cell.transform;
		clickButton.LPZ();
		clickButton.y = cell.borderBottom + clickButton.h2 + 7.5f;
		setObjectInteraction(cell,MGUIInteraction.interactionPhase.all,buyIAP,
                                   OTTTDAssets.sfx.sfx_uiCoins,stringVal: sku,intVal: numCells);
		
		// Adds a pulse transition and triggers its intro immediately, so this cell animates as
		// soon as it is built.
		cell.gameObject.AddComponent<UI_Transition_Item>().SetPulse(0, 1.05f, 0.4f, 1, false);
		cell.gameObject.GetComponent<UI_Transition_Item>().Trigger(UI_Transition_Item.eTriggerType.intro);

		numCells++;
		return cell;
	}
	
	/// <summary>
	/// The sku must be a key of skuLabelsTable, because the item's label and amounts are read
	/// unconditionally. The reward line is built left to right inside stringItemGroup: each icon
	/// and amount adds its width to widthOfStringItem, and the group is then shifted left by half
	/// that total to centre it.
	/// </summary>
	private UIO_VariableWidthObject	CreateIapCell(string inIcon,string sku)
	{
		IAP_Item item = null;
		if (skuLabelsTable.ContainsKey(sku)) {
			item = (IAP_Item)skuLabelsTable[sku];
		}
			
		UIO_VariableWidthObject cell = createCustomObject<UIO_VariableWidthObject>("IapCell_" + inIcon);
		cell.transform.parent = _cellContainer.transform;
		cell.initObject("gIAPCellLeft", "gIAPCellMid", string.Empty, item.label, _cellWidth, OTTTDAssets.gcol_btnBlue, 0, 10, string.Empty);
		cell.centerText();
		
		
		// For index 2 with a width of 250, x = leftBorder + 187.5 + 2*287.5 = leftBorder + 762.5.
		cell.x = leftBorder + _cellWidth*.75f + (numCells* (_cellWidth*1.15f));
		cell.lz = -50;
		
		float widthOfStringItem = 0;
		MGBaseObject stringItemGroup = createCustomObject<MGBaseObject>("SubHeading");
		stringItemGroup.transform.parent = cell.transform;
		stringItemGroup.LPZ();
		stringItemGroup.y = cell.borderTop - 55f;
		stringItemGroup.lz = -1f;
		
		MGBaseObject burst = createSpriteNamed("gCellBurst");
		burst.transform.parent = cell.transform;
		burst.LPZ();
		burst.ly = cell.h2*.25f;
		burst.lz = 2f;
		
		// The coin icon's left edge sits at 0 because lx = w2. The icon and a 5-unit gap count
		// toward the width before the amount text is placed.
		if (item.countCoins > 0)
		{
			MGBaseObject coinIcon = createSpriteNamed("gCoinGoldIcon");
			coinIcon.transform.parent = stringItemGroup.transform;
			coinIcon.LPZ();
			coinIcon.lx = coinIcon.w2;
			coinIcon.transform.localScale = Vector3.one * 0.75f;
			widthOfStringItem += coinIcon.w + 5;

			
			
			MGSpriteString coinAmount = createCustomObject<MGSpriteString>("coinAmount");
			coinAmount.transform.parent = stringItemGroup.transform;
			coinAmount.LPZ();
			coinAmount.lx = widthOfStringItem;
			// "#,##0" inserts group separators from the current culture, for example 72000 becomes
			// "72,000" under an English culture.
			coinAmount.setString(item.countCoins.ToString("#,##0"), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue,true);
			widthOfStringItem += coinAmount.stringWidth;
		}
		
		if (item.countGems > 0)
		{
			// Combo packs show both rewards, so a 25-unit gap separates the coin amount from the
			// gem icon.
			if (item.countCoins > 0)
			{
				widthOfStringItem += 25;
			}
			
			MGBaseObject gemIcon = createSpriteNamed("gGemIcon");
			gemIcon.transform.parent = stringItemGroup.transform;
			gemIcon.LPZ();
			gemIcon.lx = widthOfStringItem + gemIcon.w2;
			gemIcon.transform.localScale = Vector3.one * 0.75f;
			widthOfStringItem += gemIcon.w + 5;
			
			
			MGSpriteString gemAmount = createCustomObject<MGSpriteString>("gemAmount");
			gemAmount.transform.parent = stringItemGroup.transform;
			gemAmount.LPZ();
			gemAmount.lx = widthOfStringItem;
			gemAmount.setString(item.countGems.ToString("#,##0"), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue,true);
			widthOfStringItem += gemAmount.stringWidth;
			
		}
		// For example, a total width of 200 moves the group 100 left, so the coin-and-gem line
		// sits centred over the cell.
		stringItemGroup.lx -= widthOfStringItem*.5f;

		MGBaseObject icon = createSpriteNamed(inIcon);
		icon.transform.parent = cell.transform;
		icon.LPZ();
		icon.ly = burst.ly;
		icon.lz = -1;

		// Only items flagged isPopular get the MOST POPULAR sticker, placed below the cell's
		// middle.
		if (item.isPopular)
		{
			MGBaseObject discountSticker = createLabeledRectangularBtn("MOST POPULAR", Color.white, OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1.3f,0.75f);
			discountSticker.transform.parent = cell.transform;
			discountSticker.LPZ();
			discountSticker.ly = -discountSticker.h*0.75f;
			discountSticker.lz = -2;
		}


		MGSpriteString priceAmount = createCustomObject<MGSpriteString>("costAmount");
		priceAmount.transform.parent = cell.transform;
		priceAmount.LPZ();
		priceAmount.ly = -cell.h2*.45f;
		priceAmount.alignment = MGSpriteString.stringAlignment.center;
		priceAmount.setString(CALVAVEX_Iap.GetPriceString(sku), "font_OTTTD_heading", Color.white);
		
		MGBaseObject clickButton = createLabeledRectangularBtn("GET IT NOW", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1.3f,1f);
		clickButton.transform.parent = cell.transform;
		clickButton.LPZ();
		clickButton.y = cell.borderBottom + clickButton.h2 + 7.5f;
		// intVal is numCells before the increment below. Because callers add cells to _cells in
		// creation order, this equals the cell's list index.
		setObjectInteraction(cell,MGUIInteraction.interactionPhase.all,buyIAP,
		                     OTTTDAssets.sfx.sfx_uiCoins,stringVal: sku,intVal: numCells);
		
		numCells++;
		return cell;
	}
	
	/// <summary>
	/// Acts only on release. Tapping the current category is ignored so the shelf isn't rebuilt;
	/// any other category rebuilds the whole shop UI.
	/// </summary>
	private void SetIapType(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			if ((int)_iapType == uiInteraction.intVal)			
				return;
			_iapType = (IapType)uiInteraction.intVal;
			BuildIapUi();
		}
	}
	
	/// <summary>
	/// Leaving is refused while a store purchase is pending. StopAllCoroutines ends the
	/// availability polling so it cannot rebuild this screen after the menu switches.
	/// </summary>
	public override void goBackHandler()
	{
		if (CALVAVEX_Iap.isPending ())
			return;
		
		StopAllCoroutines();
		UI_MenuSystem.instance.openUIScreen(GE_Main.instance.iapBackScreen);
	}
	
	/// <summary>
	/// Forwards every phase to SlideIap first, so pressing on a cell also starts drag tracking. A
	/// purchase starts only on release when total horizontal travel stayed under 20 units. It
	/// returns early while _spinner is non-null or a store purchase is pending.
	/// </summary>
	void buyIAP(MGUIInteraction uiInteraction)
	{
		SlideIap(uiInteraction);
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up && _dragBuffer < 20)
		{
			if (_spinner != null)
				return;			
			
			if (CALVAVEX_Iap.isPending ())
				return;
			
			
			UIO_VariableWidthObject cell = ((UIO_VariableWidthObject)_cells[(int)uiInteraction.intVal ]);
			
			if (cell != null)
			{
				// Debounces repeated taps: the same cell tapped again while _noInteractionTimer is
				// still positive is ignored. The timer gets 1 second here and 0.5 seconds after
				// either purchase callback.
				if (_lastInteracted != null && _lastInteracted == cell && _noInteractionTimer > 0)
					return;
				
				UI_Transition_Item.Trigger(cell.gameObject,UI_Transition_Item.eTriggerType.intro);
				_lastInteracted = cell;
				_noInteractionTimer = 1f;
			}
			{
				
				string sku = (string) uiInteraction.stringVal;
	        	if (skuLabelsTable.ContainsKey (sku)) {
					
					IAP_Item item = (IAP_Item)skuLabelsTable[sku];
					
					Debug.Log ("purchase: " + item.label + " = " + item.countCoins + " , " + item.countGems);
				
					CALVAVEX_Tracking.Event("iAP", "Click", sku);
					// Captured by the failure callback to report how many seconds the attempt
					// took.
					DateTime dateStartPurchase = DateTime.Now;
					
					// The spinner shows for the duration of the purchase, and both callbacks
					// destroy it.
					createSpinner();
					_spinner.lz = -100;
					
					CALVAVEX_Iap.Purchase(sku,(() => 
					                 {
						
						
						// The premium SKU grants no currency; it sets a persistent global flag to
						// 1.
						if (sku == "iap_id_premium_unlock")
						{
							MGLocalStorage.setGlobalFloat("premiumUnlock",1);
						}
						else
						{
							// The amounts are read from the table again when the store confirms.
							// Zero amounts are skipped, so a coin pack never calls giveGems.
							int coinsToAdd = ((IAP_Item)skuLabelsTable[sku]).countCoins;
							int gemsToAdd =((IAP_Item)skuLabelsTable[sku]).countGems;
							
							if (coinsToAdd > 0)
								GE_GameData.giveHeroCoins(coinsToAdd);
							if (gemsToAdd > 0)
								GE_GameData.giveGems(gemsToAdd);
							
						}
						CALVAVEX_Etc.ShowAlert("Purchase Successful","We thank you for your business soldier. Good luck!","Ok",null,string.Empty);
						MGSoundManager.instance.playSoundObj(OTTTDAssets.sfx.sfx_uiCoins);
						CALVAVEX_Tracking.Event("iAP", "Purchase", sku);
						
						// Saves only after granting, so the rewards and the premium flag are
						// persisted together.
						MGLocalStorage.saveAll();
						
						
						_spinner.destruct();
						
						_noInteractionTimer = 0.5f;
						ResetZStack();
						UpdateCurrency(GE_GameData.getNumHeroCoins(), GE_GameData.getNumGems());
						
						Debug.Log ("Purchase success");
						
					}),(() =>
					   {
						
						//if not a valid payment notify tracking
						CALVAVEX_Tracking.Event("iAP", "Purchase", "fail", Mathf.RoundToInt((float)DateTime.Now.Subtract(dateStartPurchase).TotalSeconds));
						Debug.Log ("Purchase fail");
						
						
						_spinner.destruct();
						
						_noInteractionTimer = 0.5f;
						ResetZStack();
						
					}));
	        	}
			}
	    }
	}
	
	void ReoverPurchases(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{

		}
	}
	
	public override void closeScreen()
	{
		base.closeScreen();
	}
	
	/// <summary>
	/// Press starts a new drag measurement by zeroing travel and speed. Release, inside or outside,
	/// stops accumulating while the speed already set keeps coasting in Update.
	/// </summary>
	private void SlideIap(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			_dragPending = true;
			_dragBuffer = 0;
			_dragSpeed = 0;
		}
		
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_dragPending = false;
		}
		
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
		{
			_dragPending = false;
		}
	}
	
	/// <summary>
	/// While a drag is pending, adds the absolute x delta to _dragBuffer, so the total travel
	/// counts and not the net. Moving +15 then -10 gives 25, which exceeds buyIAP's 20-unit tap
	/// limit. Speed takes the latest x delta.
	/// </summary>
	public override bool handleMoved(Vector3 tVec, Vector3 tPosition)
	{
		if (_dragPending == true)
		{
			_dragBuffer += Mathf.Abs(tVec.x);
			_dragSpeed = tVec.x;
		}
		
		return base.handleMoved(tVec,tPosition);
	}
	#region properties
	
	/// <summary>
	/// Cell width; cells are spaced at 1.15 times this (287.5) and start 0.75 times this (187.5)
	/// right of leftBorder.
	/// </summary>
	private float					_cellWidth = 250;
	private MGBaseObject			_iapContainer;
	private MGBaseObject			_cellContainer;
	/// <summary>
	/// Count of cells built in the current BuildIapUi pass, which is also the index the next cell
	/// will get.
	/// </summary>
	private int						numCells;

	bool							_dragPending = false;
	float 							_dragBuffer = 0;
	float 							_dragSpeed = 0;
	float							_scrollPos = 0;
	float 							_minScrollAmount = 0;
	float							_maxScrollAmount = 0;
	MGBaseObject					_spinner;

	List<UIO_VariableWidthObject>	_cells;

	UIO_VariableWidthObject			_lastInteracted;
	/// <summary>
	/// Seconds left in the per-cell tap debounce, counted down in Update.
	/// </summary>
	float							_noInteractionTimer = 0;
	
	#endregion
	
	/// <summary>
	/// Applies the scroll momentum each frame. Speed decays by 0.75 per frame while the finger is
	/// down and by 0.9 after release, so a release at 20 coasts 18, 16.2 and so on. Dragging left
	/// gives negative deltas, which raise _scrollPos, and the result is clamped to the range from
	/// _minScrollAmount to _maxScrollAmount.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		if (_noInteractionTimer > 0)
			_noInteractionTimer -= MGTime.deltaTime;
		
		if (_dragPending == true)	
			_dragSpeed *= 0.75f;
		else
			_dragSpeed *= 0.9f;
		
		_scrollPos -= _dragSpeed;
		
		if (_scrollPos < _minScrollAmount)
			_scrollPos = _minScrollAmount;
		if (_scrollPos > _maxScrollAmount)
			_scrollPos = _maxScrollAmount;
		
		// Moves the shelf opposite to the scroll. Setting the position zeroes y, so y is set back
		// to 25 right after.
		_cellContainer.transform.position = -Vector3.right*_scrollPos;
		_cellContainer.y = 25f;
		
	}
	#endregion

	#region Iap cannot connect ui
	
	private UIO_VariableWidthObject uiBoxLoading;
	private UIO_VariableWidthObject uiBoxTimedOut;
	
	/// <summary>
	/// Replaces either popup with a CONNECTING box at z -300, covered by a black, screen-filling
	/// overlay. The spinner is reparented into the box so both go away together. Polling then
	/// starts from zero elapsed time.
	/// </summary>
	private void BuildUiLoading()
	{
		if (uiBoxLoading != null)    uiBoxLoading.destruct();
		if (uiBoxTimedOut != null)   uiBoxTimedOut.destruct();
		
		uiBoxLoading = this.createCustomObject<UIO_VariableWidthObject>( "confirmationBox" );
		uiBoxLoading.initObject("gPopupBoxLeft", "gPopupBoxMid", string.Empty, "CONNECTING", 395f, OTTTDAssets.gcol_btnBlue, 0, -20, "font_OTTTD_heading");
		uiBoxLoading.centerText();
		
		uiBoxLoading.x =  0;
		uiBoxLoading.y = 0;
		uiBoxLoading.z = -300f;

		// adding blockout:
		MGBaseObject blockOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(blockOut.gameObject, Color.black);
		// Scales the overlay by the ratio of the adjusted device width to the base width, so it
		// covers wider screens too.
		blockOut.transform.localScale = Vector3.one * 80.5f * (MGDeviceData.ratioAdjustedBaseWidth() / MGDeviceData.BASE_WIDTH);
		blockOut.transform.parent = uiBoxLoading.transform;
		blockOut.gameObject.AddComponent<BoxCollider>();
		
		// adding spinner:
		createSpinner(); 
		_spinner.transform.parent = uiBoxLoading.transform;
		_spinner.lz = -100;
		
		
		UI_Transition_Item.TemplatePanel(new GameObject[]{uiBoxLoading.gameObject});
		UI_Transition_Item.TemplateTextSlide(uiBoxLoading.objTitle.transform);
		UI_Transition_Item.Trigger(uiBoxLoading.gameObject);
		
		StartCoroutine(eCheckForAvailability());
	}

	//----------------------

	private void BuildUiTimedOut()
	{
		// Replaces the loading box with a STORE NOT AVAILABLE popup that has Back and Retry
		// buttons. It also records how many seconds passed since the screen was arranged.
		Debug.Log("Timed out");
		
		if (uiBoxLoading != null)    uiBoxLoading.destruct();
		if (uiBoxTimedOut != null)   uiBoxTimedOut.destruct();
		
		float totalWidth = 550f;
		
		
		uiBoxTimedOut = this.createCustomObject<UIO_VariableWidthObject>( "confirmationBox" );
		uiBoxTimedOut.initObject("gNewUnlockOuterFrameLeft", "gNewUnlockOuterFrameMid", string.Empty, "STORE NOT AVAILABLE", totalWidth, OTTTDAssets.gcol_btnBlue, 0, -20, "font_OTTTD_heading");
		uiBoxTimedOut.centerText();
		
		uiBoxTimedOut.x =  0;
		uiBoxTimedOut.y = 0;
		uiBoxTimedOut.z = -300f;
		
		MGBaseObject blockOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(blockOut.gameObject, Color.black);
		blockOut.transform.localScale = Vector3.one * 80.5f * (MGDeviceData.ratioAdjustedBaseWidth() / MGDeviceData.BASE_WIDTH);
		blockOut.transform.parent = uiBoxTimedOut.transform;
		blockOut.lz = 1;
		blockOut.gameObject.AddComponent<BoxCollider>();
		
		Transform titleT = uiBoxTimedOut.objTitle.transform;
		// Moves the title to world y 166, above the message text placed at y -40.
		titleT.position = new Vector3(titleT.position.x, 166, titleT.position.z);


		MGSpriteString modalMessage = createCustomObject<MGSpriteString>("objTitle");
		modalMessage.transform.parent = uiBoxTimedOut.transform;
		modalMessage.lz = -1;
		modalMessage.alignment = MGSpriteString.stringAlignment.center;
		modalMessage.lineWidth = totalWidth-42;
		modalMessage.setString("Hello there, it appears you can't connect to our shop. Please try again later to buy some goods.", "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue);
		modalMessage.y = -40;
		
		MGBaseObject backSprite = createLabeledRectangularBtn("Back", OTTTDAssets.gcol_btnBlue, OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1f,1f,"font_OTTTD_heading");
		backSprite.transform.parent = uiBoxTimedOut.transform;
		backSprite.lx = -uiBoxTimedOut.w2 + backSprite.w2 + _paddingSide;
		backSprite.ly = -uiBoxTimedOut.h2 + backSprite.h2 + 16;
		backSprite.lz = -1;
		
		setObjectInteraction(backSprite,MGUIInteraction.interactionPhase.all,OnClickTimedOut_Back,
                                   OTTTDAssets.sfx.sfx_uiPositive,1.1f,string.Empty,0);
		
		MGBaseObject refreshSprite = createLabeledRectangularBtn("Retry",OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1f,1f,"font_OTTTD_heading");
		refreshSprite.transform.parent = uiBoxTimedOut.transform;
		// Mirrors the Back button's x offset, so Retry sits at the same distance from the right
		// edge.
		refreshSprite.lx = -backSprite.lx;
		refreshSprite.ly = backSprite.ly;
		refreshSprite.lz = -1;
		
		setObjectInteraction(refreshSprite,MGUIInteraction.interactionPhase.all,OnClickTimedOut_Retry,
                                   OTTTDAssets.sfx.sfx_uiNegative,1.1f,string.Empty,1);
		
		/* NOTIFY TRACKING */
		CALVAVEX_Tracking.Event("iAP","Connect", "Issue", Mathf.RoundToInt((float)DateTime.Now.Subtract(trackingDateStartConnecting).TotalSeconds));
		
		UI_Transition_Item.TemplatePanel(new GameObject[]{uiBoxTimedOut.gameObject});
		UI_Transition_Item.TemplateTextSlide(uiBoxTimedOut.objTitle.transform);
		UI_Transition_Item.TemplateButton(backSprite.gameObject,true,0.6f);
		UI_Transition_Item.TemplateButton(refreshSprite.gameObject,false,0.6f);
		UI_Transition_Item.Trigger(uiBoxTimedOut.gameObject);
	}

	#endregion

	#region handle availability

	/// <summary>
	/// Each run waits 0.5 seconds, adds that to timePassed and checks the store. On failure it
	/// starts a new run carrying the total forward. Checks fall at 0.5, 1.0 … 6.0 seconds; at 6.0,
	/// timePassed is no longer under 6, so twelve failed checks lead to the timeout popup. Once the
	/// store is available the whole screen is torn down and arranged again, and that arrangement
	/// takes the available branch.
	/// </summary>
	public IEnumerator eCheckForAvailability(float timePassed = 0f)
	{
		float timeInterval = 0.5f;
		yield return new WaitForSeconds(timeInterval);
		timePassed += timeInterval;

		if (CALVAVEX_Iap.isAvailable())
		{
			destructObjects();
			ResetZStack();
			createScreenArrangement();
		}
		else
		{
			if (timePassed < 6)	// time out after 6 seconds
				StartCoroutine(eCheckForAvailability(timePassed));
			else
				BuildUiTimedOut();
		}
	}

	private void OnClickTimedOut_Back(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// Uses the screen's own back handling, which stays blocked while a purchase is
			// pending.
			goBackHandler();
		}
	}

	private void OnClickTimedOut_Retry(MGUIInteraction uiInteraction)
	{
		if (uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// Destroys the timed-out box and restarts the loading popup with a fresh six-second
			// polling window.
			BuildUiLoading();
		}
	}

	#endregion
	
	/// <summary>
	/// Destroys any earlier spinner before making a new one parented to the screen root.
	/// BuildUiLoading reparents it into its box; buyIAP leaves it at the root.
	/// </summary>
	private void createSpinner()
	{
		if (_spinner != null)    _spinner.destruct();

		_spinner = createSpriteNamed("gIapSpinner");
		_spinner.transform.parent = gameObject.transform;
		_spinner.y = 0;

		_spinner.gameObject.AddComponent<CmpUiFxSpin>();
	}
	
}
