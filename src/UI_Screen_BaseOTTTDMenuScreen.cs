/*
 * Builds the shared chrome for menu screens and the modal pop-ups they open. The header is a back
 * button with a title, an optional currency display with an add-money button, and an optional
 * skill-point badge, all parented to one container. The pop-ups are a yes/no confirmation, hero
 * free-revive, weapon and skill unlock cells, and an options panel for sound and music volume.
 * Each pop-up is kept in a field, and building one again destructs the instance still held there.
 * Button handlers act on the "up" phase and tell buttons apart by the integer given at
 * registration. The music slider is dragged through handleMoved, which reads a flag set by the
 * slider's own handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Screen_BaseOTTTDMenuScreen:MGUIScreenBase
{
	/// <summary>
	/// Horizontal gap between the screen edge and the back button or add-money button. It is also
	/// the inset of the YES button inside the confirmation box.
	/// </summary>
	protected float _paddingSide = 15;
	protected float _innerPaddingSide = 7;
	/// <summary>
	/// Vertical gap between the top of the screen and the back button.
	/// </summary>
	protected float _paddingVertical = 7;
	/// <summary>
	/// Parent of all header elements, so a single destruct removes the whole header before it is
	/// rebuilt.
	/// </summary>
	protected MGBaseObject baseElementContainer;
	protected MGSpriteString _screenTitle;
	
	protected MGBaseObject _btnBack;
	
	MGBaseObject _thinDivider;
	protected MGBaseObject _bg;
	protected UIO_CurrencyClip _currencyClip;
	protected MGBaseObject _btnAddMoney;
	
	protected MGBaseObject _skillCircle;
	protected MGSpriteString _skillPoints;
	protected MGSpriteString _skillTitle;
	/// <summary>
	/// Set by createConfirmationPopup and invoked by closeConfirmation with the argument -1.
	/// </summary>
	protected Action<int> _confirmationCallbackNo;
	protected Action<int> _confirmationCallbackYes;
	
	/// <summary>
	/// Full-screen tinted backdrop behind whichever pop-up was built last. It is registered for
	/// interaction with a handler that does nothing.
	/// </summary>
	protected MGBaseObject _blueOut;
	protected UIO_VariableWidthObject _confirmationBox; 
	/// <summary>
	/// Holds the current revive, weapon or skill unlock cell. Building another one destructs the
	/// one held here.
	/// </summary>
	MGBaseObject _newUnlockBox; 
	MGBaseObject _blackOut;
	UIO_VariableWidthObject _optionsBox;

	MGBaseObject _btnSoundOn;
	MGBaseObject _btnSoundOff;
	MGBaseObject _btnMusicSlider;
	/// <summary>
	/// Half the travel of the music knob in local units. The knob's lx stays within plus or minus
	/// this value, which maps to a volume from 0 to 1.
	/// </summary>
	float _musicSliderOffset;
	/// <summary>
	/// True between a down and an up or upOutside on the music knob, so handleMoved only drags
	/// while it is held.
	/// </summary>
	bool _dragPending;
	public bool isOpenOptionsMenu = false;
	/// <summary>
	/// Queue of heroes revived for free whose pop-ups have not been shown yet. Its head is removed
	/// each time a pop-up is built for it.
	/// </summary>
	protected List<GE_HeroDataFile> heroesToRevive;
	/// <summary>
	/// reviveHero calls this after destructObjects to rebuild the screen, so subclasses put their
	/// layout here.
	/// </summary>
	protected override void createScreenArrangement ()
	{
		base.createScreenArrangement ();
	}

	/// <summary>
	/// Destructs any earlier header first, so calling this again does not stack duplicates.
	/// Currency and skill fields are only assigned when their flag is true; the show, hide and
	/// update methods below rely on that.
	/// </summary>
	protected void createBaseElementsWithScreenTitle(string inScreenTitle, bool showMoneyObjects = false, bool showSkillPoints = false){
		
		if(baseElementContainer != null){
			baseElementContainer.destruct();
		}
		
		UI_MenuSystem.instance.CreateBG();
		baseElementContainer = createCustomObject<MGBaseObject>("BaseEelementContainer");
		baseElementContainer.LPZ();
		//create back btn
		_btnBack = createSpriteNamed("gBtnBack");
		_btnBack.transform.parent = baseElementContainer.transform;

		// Places the back button's left border _paddingSide in from the ratio-adjusted left edge.
		// Example: half-width 512 and w2 40 give x = -512 + 40 + 15 = -457.
		_btnBack.x = -MGDeviceData.ratioAdjustedHalfWidth()+_btnBack.w2+_paddingSide;
		_btnBack.y = SCREEN_HEIGHT_HALF - _btnBack.h2 - _paddingVertical;

		//create screen title
		_screenTitle = createCustomObject<MGSpriteString>("screenTitle");
		_screenTitle.transform.parent = baseElementContainer.transform;
		// The title starts 20 units right of the back button's right border. Left alignment makes
		// this x the start of the text.
		_screenTitle.x = _btnBack.x+_btnBack.w2 + 20;
		_screenTitle.y = _btnBack.y;
		_screenTitle.alignment = MGSpriteString.stringAlignment.left;

		_screenTitle.setString(inScreenTitle, "font_OTTTD_heading", OTTTDAssets.gcol_btnBlue);

		this._btnBack.z = -25;
		this._screenTitle.z = -25;
	
		//click catch
		// make sure you can touch the label too.
		Rect _btnBackBounds = new Rect();
		// The touch rect runs from the button's left border past the title, 1.8 times their
		// combined width and 1.8 times the button height. Example: left border -497 and title
		// right -300 give width 354.6, centre x -319.7, so the rect spans -497 to -142.4.
		_btnBackBounds.width = (this._screenTitle.borderRight - this._btnBack.borderLeft)*1.8f;
		_btnBackBounds.height = this._btnBack.h *1.8f;
		_btnBackBounds.center = new Vector2(this._btnBack.borderLeft + _btnBackBounds.width*0.5f, this._btnBack.y );
		
		// goBack receives every phase and only acts on up.
		setObjectInteraction (this._btnBack, MGUIInteraction.interactionPhase.all, 
              				delegate(MGUIInteraction uiInteraction ) {
				goBack( uiInteraction );
			}
		,_btnBackBounds,OTTTDAssets.sfx.sfx_uiNegative,"",-1);
		
		// TEMPLATE TRANSITION
		UI_Transition_Item.TemplateTextSlide(this._screenTitle.transform);
		UI_Transition_Item.TemplateButton(this._btnBack.gameObject, false, 0.6f);
		

		if(showMoneyObjects)//create add money btn and currency display
		{
			_btnAddMoney = createSpriteNamed("gBtnMoreMoney");
			_btnAddMoney.transform.parent = baseElementContainer.transform;
			// Puts the add-money button's right border _paddingSide in from the right edge.
			_btnAddMoney.x = MGDeviceData.ratioAdjustedHalfWidth() - _btnAddMoney.w / 2f - _paddingSide;
			_btnAddMoney.y = _btnBack.y;
			_btnAddMoney.z = -25;
			
			_currencyClip = createCustomObject<UIO_CurrencyClip>("currencyClip");
			_currencyClip.transform.parent = baseElementContainer.transform;
			// The currency clip sits one button width left of the button's centre and is filled
			// from the stored coin and gem counts.
			_currencyClip.x = _btnAddMoney.x - _btnAddMoney.w;
			_currencyClip.y = _btnBack.y;
			_currencyClip.z = -25;
			_currencyClip.setCurrencyDisplay(GE_GameData.getNumHeroCoins(), GE_GameData.getNumGems());

				
			Rect _btnAddMoneyBounds = new Rect();
			// Touch area from the clip's left border to the button's right border, scaled by 1.8.
			// It is anchored at the button's right border and extends leftward.
			_btnAddMoneyBounds.width = (this._btnAddMoney.borderRight - _currencyClip.borderLeft)*1.8f;
			_btnAddMoneyBounds.height = this._btnAddMoney.h *1.8f;
			_btnAddMoneyBounds.center = new Vector2(this._btnAddMoney.borderRight -_btnAddMoneyBounds.width*0.5f, _currencyClip.y );

			// On the screen whose object name is "UI SCREEN iAP" the button is destructed. This
			// happens after the clip was positioned from it, so the clip keeps its place.
			if(name == "UI SCREEN iAP")
			{
				// don't show the iap btn on the iap btn
				_btnAddMoney.destruct();
			}
			else
			{
				setObjectInteraction (this._btnAddMoney, MGUIInteraction.interactionPhase.all, 
			                      delegate(MGUIInteraction uiInteraction ) {
					addMoney( uiInteraction );
				},_btnAddMoneyBounds,OTTTDAssets.sfx.sfx_uiCoins, 
					"",-1);
			
				UI_Transition_Item.TemplateButton(_btnAddMoney.gameObject, false, 0.6f);
			}
		}
		if(showSkillPoints)
		{
			_skillCircle = createSpriteNamed("gSkillPointsCircle");
			_skillCircle.transform.parent = baseElementContainer.transform;
			// The skill badge uses the same right-edge slot and height as the add-money button.
			_skillCircle.x = MGDeviceData.ratioAdjustedHalfWidth() - _skillCircle.w2 - _paddingSide;
			_skillCircle.y = _btnBack.y;
			
			_skillPoints = createCustomObject<MGSpriteString>("skillPoints");
			// The count and the label are children of the circle, so hiding the circle hides both.
			_skillPoints.transform.parent = _skillCircle.transform;
			_skillPoints.LPZ();
			_skillPoints.alignment = MGSpriteString.stringAlignment.center;
			
			_skillTitle = createCustomObject<MGSpriteString>("skillLabel");
			_skillTitle.transform.parent = _skillCircle.transform;

			_skillTitle.LPZ();
			// Right alignment makes the label end at this x, which is 5 units left of the circle's
			// left border.
			_skillTitle.x = _skillCircle.borderLeft - 5;
			_skillTitle.alignment = MGSpriteString.stringAlignment.right;
		}
	}
	
	/// <summary>
	/// Needs the header to have been built with showMoneyObjects true, because otherwise both
	/// fields are unset.
	/// </summary>
	public void showCurrency()
	{
		_currencyClip.gameObject.SetActive(true);
		_btnAddMoney.gameObject.SetActive(true);
	}
	
	public void hideCurrency()
	{
		_currencyClip.gameObject.SetActive(false);
		_btnAddMoney.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Needs a header built with showSkillPoints true.
	/// </summary>
	public void showSkillPoints()
    {
		_skillCircle.gameObject.SetActive(true);
	}
	
	public void hideSkillPoints()
    {
		_skillCircle.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Passes the counts to the clip, unlike the full setCurrencyDisplay used when the header is
	/// built.
	/// </summary>
	public void UpdateCurrency(int inCoins, int inGems){
		_currencyClip.UpdateCurrency(inCoins, inGems);
	}
	
	/// <summary>
	/// Three or more digits use the smaller subheading font so the number fits the circle. Example:
	/// 99 uses heading, 100 uses subheading; negative values fall to heading. The label text is
	/// rewritten on every call.
	/// </summary>
	public void setSkillPoints(int inSkillPoints)
    {
		if(inSkillPoints >= 100)
		{
			_skillPoints.setString(inSkillPoints.ToString(),"font_OTTTD_subHeading",Color.white);
		}
		else
		{
			_skillPoints.setString(inSkillPoints.ToString(),"font_OTTTD_heading",Color.white);
		}
		_skillTitle.setString("SKILL POINTS: ","font_OTTTD_heading",Color.white);
	}
	
	/// <summary>
	/// Wraps a labelled button in a container of type T named "LabelButton" plus the label, and
	/// copies the button's size onto the container so callers can lay it out by w and h.
	/// </summary>
	public T createTypedLabeledRectangularBtn<T>(string inLabel, Color inBaseColor, Color inLabelColor, bool inContractBtnFrameToLabelBounds = false, float btnScaleX = 1, float btnScaleY = 1)where T : MGBaseObject{
		
		T _newBtnContainer = createCustomObject<T>("LabelButton"+inLabel);
		MGBaseObject newBtn = createLabeledRectangularBtn(inLabel,inBaseColor,inLabelColor, inContractBtnFrameToLabelBounds, btnScaleX, btnScaleY, "", "");
		newBtn.transform.parent = _newBtnContainer.transform;
		newBtn.LPZ ();
		_newBtnContainer.w = newBtn.w;
		_newBtnContainer.h = newBtn.h;
		return _newBtnContainer;
	}
	
	/// <summary>
	/// Replaces any open confirmation and stores both callbacks for closeConfirmation. YES is
	/// registered with 0 and NO with 1, the values closeConfirmation reads from intVal. With
	/// uiMaskLayer the whole box moves to the "UIMask" layer.
	/// </summary>
	public void createConfirmationPopup(string inHeader, string inMessage, System.Action<int> inCallbackYes, System.Action<int> inCallbackNo = null, bool errorYes = false, bool uiMaskLayer = false){
		
		if(_confirmationBox != null){
			_confirmationBox.destruct();
		}
		
		_confirmationCallbackYes = inCallbackYes;
		_confirmationCallbackNo = inCallbackNo;
			
		//make a title template here
		_confirmationBox = createCustomObject<UIO_VariableWidthObject>("confirmationBox");
		// Box width is 450 and the header text is in the button blue.
		_confirmationBox.initObject("gPopupBoxLeft","gPopupBoxMid", "", inHeader, 450, OTTTDAssets.gcol_btnBlue, 0, -20, "font_OTTTD_heading");
		_confirmationBox.centerText();
		_confirmationBox.x = 0;
		_confirmationBox.y = 0;
		// z of -600 is further negative than the options box (-550) and the unlock cells (-300).
		_confirmationBox.z = -600;
		
		
		// The backdrop is a child of the box, so destructing the box removes it too.
		_blueOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(_blueOut.gameObject, OTTTDAssets.gcol_btnBlue);
		_blueOut.transform.parent = _confirmationBox.transform;
		// Scale 80.5 is multiplied by adjusted base width over base width, so the backdrop grows
		// with wider aspect ratios.
		_blueOut.transform.localScale = UnityEngine.Vector3.one * 80.5f*(MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
		setObjectInteraction(_blueOut, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			doNothing(uiInteraction);
		},null,1.1f,"",0);
		_blueOut.LPZ();
		
		// lz 60 puts the backdrop behind the message (-1) and buttons (-50).
		_blueOut.lz = 60;
		MGSpriteString _label = createCustomObject<MGSpriteString>("message");
		_label.transform.parent = _confirmationBox.transform;
		_label.lx  = 0;
		_label.ly = 0;
		_label.lz = -1;
		_label.alignment = MGSpriteString.stringAlignment.center;
		_label.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		// The message wraps at 90% of the box width.
		_label.lineWidth = _confirmationBox.w*0.9f;
		
		_label.setString(inMessage, "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue);
		MGBaseObject _confirmationBtn;
		// errorYes gives the YES button a red base with orange text instead of orange with
		// dark-blue text.
		if(errorYes){
			_confirmationBtn = createLabeledRectangularBtn("YES",OTTTDAssets.gcol_uiRed,OTTTDAssets.gcol_btnOrange,false,1,1,"font_OTTTD_heading","");
		}else{
			_confirmationBtn = createLabeledRectangularBtn("YES",OTTTDAssets.gcol_btnOrange,OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1,1,"font_OTTTD_heading","");
		}
		_confirmationBtn.transform.parent = _confirmationBox.transform;
		// YES sits _paddingSide in from the box's left border and 16 units above its bottom. NO
		// mirrors it on the right.
		_confirmationBtn.lx = -_confirmationBox.w2 +_confirmationBtn.w2 + _paddingSide;
		_confirmationBtn.ly = -_confirmationBox.h2+_confirmationBtn.h2+16;
		_confirmationBtn.lz = -50;
		setObjectInteraction(_confirmationBtn, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			closeConfirmation( uiInteraction );
		},OTTTDAssets.sfx.sfx_uiPositive,1.1f,"",0);
		
		MGBaseObject _denyBtn = createLabeledRectangularBtn("NO",OTTTDAssets.gcol_btnBlue,OTTTDAssets.gcol_btnTextLabelDarkBlue,false,1,1,"font_OTTTD_heading","");
		_denyBtn.transform.parent = _confirmationBox.transform;
		_denyBtn.lx = -_confirmationBtn.lx;
		_denyBtn.ly = _confirmationBtn.ly;
		_denyBtn.lz = -50;
		setObjectInteraction(_denyBtn, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			closeConfirmation( uiInteraction );
		},OTTTDAssets.sfx.sfx_uiNegative,1.1f,"",1);	


		// TEMPLATE TRANSITION
		UI_Transition_Item.TemplatePanel(_confirmationBox.gameObject);		
		
			// Buttons animate in with staggered delays of 0.3 and 0.4 after the panel, then the
			// intro is triggered on the box.
			UI_Transition_Item.TemplateButton(_confirmationBtn.gameObject, true, 0.3f);		
			UI_Transition_Item.TemplateButton(_denyBtn.gameObject, true, 0.4f);		
			UI_Transition_Item.TemplateTextSlide(_confirmationBox.objTitle.transform);
			UI_Transition_Item.Trigger(_confirmationBox.gameObject, UI_Transition_Item.eTriggerType.intro);						
		
		if(uiMaskLayer)
		{
			MGTools.recursiveLayerChange(_confirmationBox.transform, "UIMask");
		}
	}

// here, check if each heroes ready to be revived, and if you aren't out of revives used, revive them!
	public void CheckHeroFreeRevive(){

		// Walks hero class indices 0 to 6, cast to the hero class enum.
		for(int i = 0; i < 7; i++)
		{
			// Can't revive at all
			if(GE_GameData.getFreeRevivesUsed() >= 3 && (GE_GameData.getNumGems() > 0 || GE_GameData.getNumHeroesAlive() >= 3))
			{
				break;
			}
			
			GE_HeroDataFile hero = GE_GameData.getHerobyClass((GE_HeroDataFile.ENUM_HeroClass)i);

			// This block only applies when the player has gems or at least three heroes alive. A
			// missing hero then ends the walk. A hero above level 20 sets the free-revive counter
			// to 3 and clears the queue, so heroes revived earlier in this call get no pop-up.
			if(GE_GameData.getNumGems() > 0 || GE_GameData.getNumHeroesAlive() >= 3)
			{
				// No heroes 
				if(hero == null){
					break;
				}

				if(hero.HeroLevel > 20)
				{
					// Can't revive past free revive level
					GE_GameData.setFreeRevivesUsed(3);
					heroesToRevive = null;
					break;
				}
			}
		
			// Each dead hero is revived, queued, counted against free revives and saved at once.
			// Example: with 0 gems and 1 hero alive, the limit check above never stops the loop,
			// so two dead heroes take the counter from 2 to 4.
			if(hero != null && hero.IsDead == true)
			{
				if(heroesToRevive == null){
					heroesToRevive = new List<GE_HeroDataFile>();
				}
				heroesToRevive.Add(hero);
				GE_GameData.setFreeRevivesUsed(GE_GameData.getFreeRevivesUsed() + 1);
				hero.ReviveHero();
				GE_GameData.dataSave_heroTeam();
			}
		}
	
		// Shows only the first queued hero here. closeFreeRevivePopup shows the rest one at a
		// time.
		if(heroesToRevive != null && heroesToRevive.Count > 0){
			createFreeRevivePopup(heroesToRevive[0], true);
			heroesToRevive.RemoveAt(0);
		}
	}
	
// create popup to show heroes respawned at end of run for free

	protected MGBaseObject createFreeRevivePopup(GE_HeroDataFile inHeroData, bool isMaskLayer){
		// Building a new cell replaces the previous one, which lets closeFreeRevivePopup chain
		// pop-ups in place.
		if(_newUnlockBox != null){
			_newUnlockBox.destruct();
		}
		
		// The cell is 700 wide and calls closeFreeRevivePopup when dismissed.
		_newUnlockBox = createCustomObject<UIO_UnlockReviveCell>("freeRevive");
		(_newUnlockBox as UIO_UnlockReviveCell).initGridCell(inHeroData,  700,closeFreeRevivePopup);
		
		_newUnlockBox.transform.parent = this.transform;
		_newUnlockBox.LPZ();
		_newUnlockBox.ly = 5;
		_newUnlockBox.lz = -300;
		
		// An existing backdrop is reused. A new one is red, scaled by 10.5 rather than 80.5, put
		// on "UIMask" and left unparented, so it outlives the cell it sits behind.
		if(_blueOut == null)
		{
			_blueOut = createSpriteNamed("gWhiteOut");
			MGMeshUtil.setMeshColorOnGameObject(_blueOut.gameObject, OTTTDAssets.gcol_uiRed);
			_blueOut.transform.localScale = UnityEngine.Vector3.one * 10.5f*(MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
			setObjectInteraction(_blueOut, MGUIInteraction.interactionPhase.all, 
				delegate(MGUIInteraction uiInteraction ) {
				doNothing(uiInteraction);
			},null,1.1f,"",-1);
			MGTools.recursiveLayerChange(_blueOut.transform, "UIMask");
		}

		// Keeps the backdrop 60 units behind the cell.
		_blueOut.z = _newUnlockBox.z+60;
		
		if(isMaskLayer){
			MGTools.recursiveLayerChange(_newUnlockBox.transform, "UIMask");
		}

		UI_Transition_Item.TemplatePanel(_newUnlockBox.gameObject);		

		UI_Transition_Item.Trigger(_newUnlockBox.gameObject, UI_Transition_Item.eTriggerType.intro);						

		return _newUnlockBox;
	}
	
	/// <summary>
	/// Same layout and backdrop handling as the revive pop-up, but the cell reports to
	/// caller-supplied yes and no callbacks, and a new backdrop is blue.
	/// </summary>
	protected MGBaseObject createWeaponUnlockPopup(GE_HeroDataFile inHeroData, GE_BaseWeapon inWeapon, bool isMaskLayer, Action<MGUIInteraction> inCallbackYes, Action<MGUIInteraction> inCallbackNo = null){
		if(_newUnlockBox != null){
			_newUnlockBox.destruct();
		}
		
		_newUnlockBox = createCustomObject<UIO_UnlockWeaponCell>("unlockWeapon");
		(_newUnlockBox as UIO_UnlockWeaponCell).initGridCell(inHeroData, inWeapon, 700,inCallbackYes,inCallbackNo);
		
		_newUnlockBox.transform.parent = this.transform;
		_newUnlockBox.LPZ();
		_newUnlockBox.ly = 5;
		_newUnlockBox.lz = -300;
		
		if(_blueOut == null)
		{
			_blueOut = createSpriteNamed("gWhiteOut");
			MGMeshUtil.setMeshColorOnGameObject(_blueOut.gameObject, OTTTDAssets.gcol_btnBlue);
			_blueOut.transform.localScale = UnityEngine.Vector3.one * 10.5f*(MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
			setObjectInteraction(_blueOut, MGUIInteraction.interactionPhase.all, 
				delegate(MGUIInteraction uiInteraction ) {
				doNothing(uiInteraction);
			},null,1.1f,"",-1);
			MGTools.recursiveLayerChange(_blueOut.transform, "UIMask");
		}

		_blueOut.z = _newUnlockBox.z+60;
		
		if(isMaskLayer){
			MGTools.recursiveLayerChange(_newUnlockBox.transform, "UIMask");
		}

		UI_Transition_Item.TemplatePanel(_newUnlockBox.gameObject);		
		
		UI_Transition_Item.Trigger(_newUnlockBox.gameObject, UI_Transition_Item.eTriggerType.intro);						

		
		
		return _newUnlockBox;
	}
	
	/// <summary>
	/// Same as the weapon pop-up for a skill unlock cell, without a weapon argument.
	/// </summary>
	protected MGBaseObject createSkillUnlockPopup(GE_HeroDataFile inHeroData, bool isMaskLayer, Action<MGUIInteraction> inCallbackYes, Action<MGUIInteraction> inCallbackNo = null){
		if(_newUnlockBox != null){
			_newUnlockBox.destruct();
		}
		
		_newUnlockBox = createCustomObject<UIO_UnlockSkillCell>("unlockSkill");
		(_newUnlockBox as UIO_UnlockSkillCell).initGridCell(inHeroData, 700,inCallbackYes,inCallbackNo);
		
		_newUnlockBox.transform.parent = this.transform;
		_newUnlockBox.LPZ();
		_newUnlockBox.ly = 5;
		_newUnlockBox.lz = -300;
		
		if(_blueOut == null)
		{
			_blueOut = createSpriteNamed("gWhiteOut");
			MGMeshUtil.setMeshColorOnGameObject(_blueOut.gameObject, OTTTDAssets.gcol_btnBlue);
			_blueOut.transform.localScale = UnityEngine.Vector3.one * 10.5f*(MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
			setObjectInteraction(_blueOut, MGUIInteraction.interactionPhase.all, 
				delegate(MGUIInteraction uiInteraction ) {
				doNothing(uiInteraction);
			},null,1.1f,"",-1);
			
			MGTools.recursiveLayerChange(_blueOut.transform, "UIMask");
		}

		_blueOut.z = _newUnlockBox.z+60;
		
		if(isMaskLayer){
			MGTools.recursiveLayerChange(_newUnlockBox.transform, "UIMask");
		}

		UI_Transition_Item.TemplatePanel(_newUnlockBox.gameObject);		

		UI_Transition_Item.Trigger(_newUnlockBox.gameObject, UI_Transition_Item.eTriggerType.intro);						

		
		return _newUnlockBox;
	}
	
	/// <summary>
	/// On up, either replaces the cell with the next queued hero or, once the queue is empty,
	/// clears it and removes the cell and backdrop.
	/// </summary>
	protected void closeFreeRevivePopup(MGUIInteraction uiInteraction){
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			if(heroesToRevive != null && heroesToRevive.Count > 0)
			{
				createFreeRevivePopup(heroesToRevive[0], true);
				heroesToRevive.RemoveAt(0);
			}
			else{
				heroesToRevive = null;
				closeUnlockPopup(uiInteraction);
			}
		}
	}
	
	/// <summary>
	/// Destructs the unlock cell and the backdrop that was created for or reused by it.
	/// </summary>
	protected void closeUnlockPopup(MGUIInteraction uiInteraction){
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_newUnlockBox.destruct();
			_blueOut.destruct();
		}
	}
	
	protected void closeConfirmation(MGUIInteraction uiInteraction){
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// The box is destroyed before the callback runs, so a callback that opens a new
			// confirmation keeps its new box. The field is nulled so the next pop-up does not
			// destruct it again.
			_confirmationBox.destruct();
			_confirmationBox = null;
			
			// intVal 0 came from YES and 1 from NO. A missing callback for that side means the box
			// just closes.
			if(uiInteraction.intVal == 0 && _confirmationCallbackYes != null) 
			{
				_confirmationCallbackYes(-1);
			}
			
			if(uiInteraction.intVal == 1 && _confirmationCallbackNo != null) 
			{
				_confirmationCallbackNo(-1); 
			}
			
		}
	}
	
	/// <summary>
	/// Stores this screen's key so the iAP screen knows where to return, logs a tracking event,
	/// then opens the "iAP" screen.
	/// </summary>
	public virtual void addMoney(MGUIInteraction uiInteraction){
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			GE_Main.instance.iapBackScreen = this.screenKey;
			CALVAVEX_Tracking.Event("UI","Open","iAP screen");
			UI_MenuSystem.instance.openUIScreen("iAP", "");
		}
	}
	
	/// <summary>
	/// Subclasses decide where back leads through goBackHandler.
	/// </summary>
	protected void goBack(MGUIInteraction uiInteraction){
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			goBackHandler();
		}
	}

	/// <summary>
	/// On up, opens the platform achievements view.
	/// </summary>
	void OpenGameCenter(MGUIInteraction uiInteraction){
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			CALVAVEX_ScoresAndAchievements.AchievementsShowAll();
			
		}
		
	}
	void RestorePurchases(MGUIInteraction uiInteraction){
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
		}
	}

	/// <summary>
	/// The hero is looked up by the name carried in the interaction's stringVal. If gems cover the
	/// revive cost, it spends them, revives, records the achievement, refreshes the clip and saves.
	/// Otherwise nothing happens. Needs a header built with money objects for _currencyClip.
	/// </summary>
	public virtual void reviveHero(MGUIInteraction uiInteraction) {
		GE_HeroDataFile dataFile = GE_GameData.getHeroByName(uiInteraction.stringVal);
		if(dataFile == null)
		{
			return;
		}
		
		if(GE_GameData.getNumGems() >= dataFile.GetReviveCost()){
			MGSoundManager.instance.playSoundObj(OTTTDAssets.sfx.sfx_uiSkillUp);
			GE_GameData.spendGems(dataFile.GetReviveCost());
			dataFile.ReviveHero();
			AchievementManager.AchievementHeroRevived();
			_currencyClip.setCurrencyDisplay(GE_GameData.getNumHeroCoins(), GE_GameData.getNumGems());
			GE_GameData.dataSave_heroTeam();
			// Transitions are switched off before the screen is torn down and rebuilt, so the
			// refreshed layout appears without intro animations.
			UI_Transition_Item._triggerTransitions = false;
			destructObjects();
			createScreenArrangement();
		}
	}
	
	/// <summary>
	/// Enables the mask-layer camera that draws the "UIMask" options panel. CloseOptions disables
	/// it again.
	/// </summary>
	protected void optionsMenu(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			UI_MenuSystem.instance.uiCam_maskLayers.gameObject.SetActive(true);
			CreateOptionsPopup(true);
		}
	}
	
	public void CloseOptions(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// Settings are persisted only here. The toggle and slider change the sound manager
			// live but do not store anything.
			UI_MenuSystem.instance.uiCam_maskLayers.gameObject.SetActive(false);
			isOpenOptionsMenu = false;
			
			// save settings on close
			MGLocalStorage.setGlobalFloat("settingsStored", 1); // check if stored flag
			MGLocalStorage.setGlobalFloat("soundOn", MGSoundManager.instance._audioSoundOn == true?1:0);	
			MGLocalStorage.setGlobalFloat("musicVolume", MGSoundManager.instance._audioMusicVolume);
			MGSoundManager.instance.ChangeMusicVolume();
			
			// Destructing the box also removes its child backdrop and buttons.
			_optionsBox.destruct();
			_optionsBox = null;
		}
	}
	
	/// <summary>
	/// intVal 1 comes from the ON button and 0 from OFF. The chosen button is drawn in full colour
	/// at lz -1 and the other at 50% transparency at lz 0.
	/// </summary>
	private void SetSoundEffects(MGUIInteraction uiInteraction)
	{	
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			if(uiInteraction.intVal == 1)
			{
				MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_btnSoundOn.gameObject,OTTTDAssets.gcol_btnBlue);
				MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_btnSoundOff.gameObject,OTTTDAssets.gcol_btnBlue * OTTTDAssets.gcol_transparency50);
				_btnSoundOn.lz = -1;
				_btnSoundOff.lz = 0;
				MGSoundManager.instance._audioSoundOn = true;
			}
			if(uiInteraction.intVal == 0)
			{
				MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_btnSoundOn.gameObject,OTTTDAssets.gcol_btnBlue * OTTTDAssets.gcol_transparency50);
				MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_btnSoundOff.gameObject,OTTTDAssets.gcol_btnBlue);
				_btnSoundOn.lz = 0;
				_btnSoundOff.lz = -1;
				
				MGSoundManager.instance._audioSoundOn = false;
			}
		}
	}
	
	/// <summary>
	/// Only tracks whether the knob is held. Movement itself is handled in handleMoved.
	/// </summary>
	private void ChangeMusicSlider(MGUIInteraction uiInteraction)
	{	
		if(uiInteraction.currentPhase ==  MGUIInteraction.interactionPhase.down)
		{
			_dragPending = true;
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			_dragPending = false;
		}
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.upOutside)
		{
			_dragPending = false;
		}
	}
	
	override public bool handleMoved(Vector3 tVec, Vector3 tPosition)
	{
		if(_dragPending == true && _optionsBox != null)
		{
			// Maps the touch's screen x relative to screen centre onto the knob, clamped to its
			// travel.
			_btnMusicSlider.lx = Mathf.Clamp(tPosition.x-Screen.width*0.5f, -_musicSliderOffset, _musicSliderOffset);
			
			// Volume is the knob's position across its travel. Example: offset 100 and lx 50 give
			// (50 + 100) / 200 = 0.75.
			MGSoundManager.instance._audioMusicVolume = (_btnMusicSlider.lx+_musicSliderOffset)/(_musicSliderOffset*2);
			MGSoundManager.instance.ChangeMusicVolume();
		}

		// if a reward panel opens
		if(_newUnlockBox != null)
		{
			// search for reward panel input for 3d object
			UIO_UnlockReviveCell revive3dHero = _newUnlockBox as UIO_UnlockReviveCell;

			// if we found it, allow it to rotate
			if(revive3dHero != null)
			{
				// Drags also rotate the 3D hero in an open revive cell. The weapon and skill cells
				// fail the cast and are skipped.
				revive3dHero.RotateHero(tVec);
			}
		}
		// Always reports the move as unhandled.
		return false;
	}

	
	/// <summary>
	/// Rebuilds the options panel, replacing any open one, and marks it open. The whole panel is
	/// moved to "UIMask" so the mask camera enabled by optionsMenu draws it.
	/// </summary>
	protected void CreateOptionsPopup(bool allowRestorePurchases = false)
	{
		
		if(_optionsBox != null){
			_optionsBox.destruct();
		}
		isOpenOptionsMenu = true;

		//make a title template here
		_optionsBox = createCustomObject<UIO_VariableWidthObject>("optionsBox");
		_optionsBox.initObject("gOptionsFrameLeft","gOptionsFrameMid", "", "OPTIONS", 450, OTTTDAssets.gcol_btnBlue, 5, -7, "font_OTTTD_heading");
		_optionsBox.x = 0;
		_optionsBox.y = 0;
		_optionsBox.z = -550;
		
		_blueOut = createSpriteNamed("gWhiteOut");
		MGMeshUtil.setMeshColorOnGameObject(_blueOut.gameObject, OTTTDAssets.gcol_btnBlue);
		_blueOut.transform.parent = _optionsBox.transform;
		_blueOut.transform.localScale = UnityEngine.Vector3.one * 80.5f*(MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH);
		setObjectInteraction(_blueOut, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			doNothing(uiInteraction);
		},null,1.1f,"",0);
		
		_blueOut.LPZ();
		// Set after LPZ so the backdrop sits 60 units behind the panel in absolute z.
		_blueOut.z = _optionsBox.z + 60;

		
		// options close 
		MGBaseObject _btnOptionsClose = createSpriteNamed("gBtnClose");
		_btnOptionsClose.transform.parent = _optionsBox.transform;
		// Close button inset 8 from the right border and 5 from the top. It is registered with 1,
		// which CloseOptions does not read.
		_btnOptionsClose.x = _optionsBox.borderRight - _btnOptionsClose.w2 - 8;
		_btnOptionsClose.y = _optionsBox.borderTop - _btnOptionsClose.h2 - 5;
		_btnOptionsClose.lz = -1;
		setObjectInteraction(_btnOptionsClose, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			
			CloseOptions( uiInteraction );
		},OTTTDAssets.sfx.sfx_uiNegative,2f,"",1);
		
		
		// sound effect heading
		MGSpriteString _soundHeading = createCustomObject<MGSpriteString>("soundHeading");
		_soundHeading.transform.parent = _optionsBox.transform;
		_soundHeading.setString("SOUND EFFECTS", "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue);
		_soundHeading.x = _optionsBox.objTitle.x;
		_soundHeading.ly = 125;
		_soundHeading.lz = -1;
		
		// sound effects on / off
		_btnSoundOn = createSpriteNamed("gOptionsHollowButton");
		_btnSoundOn.transform.parent = _optionsBox.transform;
		// ON and OFF sit either side of centre, each 2 units toward it, so the pair overlaps by 4
		// units. ON is registered with 1 and OFF with 0 for SetSoundEffects.
		_btnSoundOn.lx = -_btnSoundOn.w2 + 2;
		_btnSoundOn.ly = 65;
		_btnSoundOn.lz = -1;
		setObjectInteraction(_btnSoundOn, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			
			SetSoundEffects(uiInteraction);
		},OTTTDAssets.sfx.sfx_uiSkillUp,1.2f,"",1);
		
		_btnSoundOff = createSpriteNamed("gOptionsHollowButton");
		_btnSoundOff.transform.parent = _optionsBox.transform;
		_btnSoundOff.lx = _btnSoundOff.w2 - 2;
		_btnSoundOff.ly = 65;
		_btnSoundOff.lz = -1;
		setObjectInteraction(_btnSoundOff, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			
			SetSoundEffects(uiInteraction);
		},null,1.2f,"",0);
		
		MGSpriteString _soundOnLabel = createCustomObject<MGSpriteString>("souundOnLabel");
		_soundOnLabel.alignment = MGSpriteString.stringAlignment.center;
		_soundOnLabel.transform.parent = _btnSoundOn.transform;
		_soundOnLabel.setString("ON","font_OTTTD_subHeading",OTTTDAssets.gcol_btnBlue);
		_soundOnLabel.LPZ();

		MGSpriteString _soundOffLabel = createCustomObject<MGSpriteString>("soundOffLabel");
		_soundOffLabel.alignment = MGSpriteString.stringAlignment.center;
		_soundOffLabel.transform.parent = _btnSoundOff.transform;
		_soundOffLabel.setString("OFF","font_OTTTD_subHeading",OTTTDAssets.gcol_btnBlue);
		_soundOffLabel.LPZ();
		
		// Initial colours and depths mirror the current sound setting, using the same rules as
		// SetSoundEffects.
		MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_btnSoundOn.gameObject,MGSoundManager.instance._audioSoundOn == true?OTTTDAssets.gcol_btnBlue:OTTTDAssets.gcol_btnBlue*OTTTDAssets.gcol_transparency50);
		MGMeshUtil.setRecursiveMeshColorOnAllObjectsIn(_btnSoundOff.gameObject,MGSoundManager.instance._audioSoundOn == true?OTTTDAssets.gcol_btnBlue*OTTTDAssets.gcol_transparency50:OTTTDAssets.gcol_btnBlue);
		
		if(MGSoundManager.instance._audioSoundOn == true)
		{
			_btnSoundOn.lz = -1;
			_btnSoundOff.lz = 0;
		}
		else
		{
			_btnSoundOn.lz = 0;
			_btnSoundOff.lz = -1;
		}
		
		// music heading
		MGSpriteString _musicHeading = createCustomObject<MGSpriteString>("musicHeading");
		_musicHeading.transform.parent = _optionsBox.transform;
		_musicHeading.setString("MUSIC", "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue);
		_musicHeading.x = _optionsBox.objTitle.x;
		_musicHeading.ly = 2;
		_musicHeading.lz = -1;
		
		UIO_VariableWidthObject _musicSliderBack = createCustomObject<UIO_VariableWidthObject>("musicSliderBack");
		// Track width is two sound buttons minus 4 so it spans the ON/OFF pair.
		_musicSliderBack.initObject("gOptionsMusicSliderLeft", 
				"gOptionsMusicSliderMid",
				"", 
				"", 
				(_btnSoundOn.w*2)-4, 
				OTTTDAssets.gcol_btnBlue,
				0,
				0,
				"");
		_musicSliderBack.transform.parent = _optionsBox.transform;
		_musicSliderBack.lx = 0;
		_musicSliderBack.ly = -51;
		_musicSliderBack.lz = -1;
		MGMeshUtil.setMeshColorOnGameObject(_musicSliderBack.gameObject, OTTTDAssets.gcol_btnBlue);
		// The knob stops 10 units short of each end of the track.
		_musicSliderOffset = _musicSliderBack.w2-10;
		
		_btnMusicSlider = createSpriteNamed("gOptionsMusicSlider");
		_btnMusicSlider.transform.parent = _optionsBox.transform;
		
		// Inverse of the volume mapping in handleMoved. Example: volume 0.5 gives lx 0, volume 0
		// gives -offset.
		_btnMusicSlider.lx = (MGSoundManager.instance._audioMusicVolume*_musicSliderOffset*2)-_musicSliderOffset;
		_btnMusicSlider.ly = _musicSliderBack.ly;
		_btnMusicSlider.lz = -10;
		
		setObjectInteraction(_btnMusicSlider, MGUIInteraction.interactionPhase.all, 
			delegate(MGUIInteraction uiInteraction ) {
			
			ChangeMusicSlider(uiInteraction);
		},null,2f,"",0);

		// NGUI set the mask layer
		MGTools.recursiveLayerChange(_optionsBox.transform, "UIMask");

	// TEMPLATE TRANSITION
		UI_Transition_Item.TemplatePanel(_optionsBox.gameObject);		
		UI_Transition_Item.TemplateButton(_btnOptionsClose.gameObject, false, 0.2f);		
		UI_Transition_Item.TemplateButton(_btnMusicSlider.gameObject, false, 0.2f);		
		// Only the currently selected sound button gets an intro animation.
		if(MGSoundManager.instance._audioSoundOn == true)
		{
			UI_Transition_Item.TemplateButton(_btnSoundOn.gameObject, false, 0.3f);		
		}
		else
		{
			UI_Transition_Item.TemplateButton(_btnSoundOff.gameObject, false, 0.4f);		
		}
		UI_Transition_Item.Trigger(_optionsBox.gameObject, UI_Transition_Item.eTriggerType.intro);						
				
	}
	
	public override void Update ()
	{
		// Adds nothing to the base update.
		base.Update ();
	}
}
