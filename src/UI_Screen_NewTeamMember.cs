/*
 * Shows the newly unlocked hero class, gives the new hero a shuffled name and adds it to the team.
 * On arrange it takes the class at position slots-unlocked minus one in the unlock sequence. It
 * then draws a row of seven class boxes with the newest highlighted, and shows the class
 * description and the class's first skill. Update cycles random names while a shuffle timer runs,
 * settles on a final name when it expires and plays the class greeting on the first settle.
 * Continue creates, levels and saves the hero, then starts the tutorial for an engineer or returns
 * to the mission view for any other class.
 */
using UnityEngine;

public class UI_Screen_NewTeamMember : UI_Screen_BaseOTTTDMenuScreen {

	private MGSpriteString _heroNameObj;
	private string _heroName = string.Empty;
	private float _sequenceTime;
	private MGBaseObject _btnRandomize;
	/// <summary>
	/// Seconds of name shuffling left. It starts at 1, so the name shuffles for the first second,
	/// and shuffle presses are ignored while it is positive.
	/// </summary>
	private float _nameRandomizeTimer = 1;
	/// <summary>
	/// True once a settled name has been drawn after shuffling stops; cleared whenever shuffling
	/// runs again.
	/// </summary>
	private bool _nameResting;
	private GE_HeroDataFile.ENUM_HeroClass _pendingClass;
	private bool _didGreeting= false;
	/// <summary>
	/// Set by Continue; it halts Update and blocks repeat confirmations.
	/// </summary>
	private bool _heroConfirmed = false;
	
	protected override void createScreenArrangement()
	{	
		createBaseElementsWithScreenTitle( "NEW HERO", true, false);
		_btnAddMoney.visible = false;
		_btnBack.visible = false;
		
		// Resets the state that Update and Continue rely on, so each arrangement starts with a
		// fresh one-second shuffle and allows one confirmation.
		_heroConfirmed = false;
		_nameRandomizeTimer = 1;
		_didGreeting = false;
		
		MGBaseObject background = createSpriteNamed("gBG");
		background.transform.localScale = Vector3.one * MGDeviceData.ratioAdjustedBaseWidth()/background.w;
		MGMeshUtil.setMeshColorOnGameObject(background.gameObject, OTTTDAssets.gcol_bgDarken, false);
	
		UIO_VariableWidthObject frame = createCustomObject<UIO_VariableWidthObject>("ScreenFrame");
		frame.initObject( "gNewHeroFrameLeft", "gNewHeroFrameMid", string.Empty, "A NEW HERO HAS BEEN UNLOCKED", width - _paddingSide*2, OTTTDAssets.gcol_btnBlue, 0,0, string.Empty);
		frame.transform.parent = this.transform;
		frame.ly = -SCREEN_HEIGHT_HALF+frame.h2+_paddingVertical;
		
		float classLockIconsXOffset = 75;
		
		// Clamped to 1..7 so it can index both the unlock sequence and the seven boxes; for
		// example, 3 unlocked slots picks sequence entry 2.
		int heroSlotsUnlocked = GE_GameData.getHeroSlotsUnlocked();
		if(heroSlotsUnlocked<1) heroSlotsUnlocked = 1;
		if(heroSlotsUnlocked>7) heroSlotsUnlocked = 7;
		_pendingClass = GE_GameData.getClassUnlockSequence()[heroSlotsUnlocked-1];
		string[] classLogos = new string[]{
			"gHeroCellPortraitEngineer",
			"gHeroCellPortraitAssault",
			"gHeroCellPortraitRecon",
			"gHeroCellPortraitRocketeer",
			"gHeroCellPortraitSaboteur",
			"gHeroCellPortraitBombardier",
			"gHeroCellPortraitScientist"
		};
		
		for ( int i=0; i<7; i++)
		{		
			MGBaseObject classIconBg = createSpriteNamed("gNewHeroLockBox");
			classIconBg.transform.parent = frame.transform;
			// Spaces the boxes one width plus 10 apart. With a width of 100, the centres run from
			// -335 for the first box to 325 for the seventh, in steps of 110.
			classIconBg.lx = (i-3.5f) * (classIconBg.w + 10) + classIconBg.w2;
			classIconBg.ly = 180;
			if(heroSlotsUnlocked>i)
			{
				MGBaseObject classIcon = createSpriteNamed(classLogos[i]);
				classIcon.transform.parent = classIconBg.transform;
				classIcon.lx = 0;
				classIcon.ly = 0;
				classIcon.lz = -1;
			}
			if((heroSlotsUnlocked-1)==i)
			{
				MGMeshUtil.setMeshColorOnGameObject(classIconBg.gameObject, OTTTDAssets.gcol_btnOrange, false);
				
				MGBaseObject connectorLine = createSpriteNamed("gDividerVertThick");
				connectorLine.transform.parent = classIconBg.transform;
				connectorLine.transform.localScale = new Vector3(2, 47.5f/connectorLine.h, 1);
				connectorLine.lx = 0;
				connectorLine.ly = -86;				
				MGMeshUtil.setMeshColorOnGameObject(connectorLine.gameObject, OTTTDAssets.gcol_btnOrange, false);
			}
			else
			{
				MGMeshUtil.setMeshColorOnGameObject(classIconBg.gameObject, OTTTDAssets.gcol_btnBlue*(OTTTDAssets.gcol_transparency50), false);
			}
		}
		
		_heroNameObj = createCustomObject<MGSpriteString>("heroName");
		_heroNameObj.transform.parent = frame.transform;
		_heroNameObj.x = frame.w2*0.5f+classLockIconsXOffset*0.5f;
		_heroNameObj.y = -frame.h2*0.3f;
		_heroNameObj.alignment = MGSpriteString.stringAlignment.center;
		_heroNameObj.setString("HERO NAME", "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue, true);
		
		MGSpriteString classLabel = createCustomObject<MGSpriteString>("classLabel");
		classLabel.transform.parent = frame.transform;
		classLabel.x = frame.borderLeft+20;		
		classLabel.ly = frame.h2*0.115f;
		classLabel.setString(_pendingClass.ToString().ToUpper(), "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue, true);		
		
		MGSpriteString classDescription = createCustomObject<MGSpriteString>("classDescriptionTitle");
		classDescription.transform.parent = frame.transform;
		classDescription.x = classLabel.lx;
		classDescription.ly = -frame.h2*0.05f;
		classDescription.lineWidth = frame.w2 - 40+classLockIconsXOffset;
		classDescription.setString( GE_GameData.getClassDescription(_pendingClass), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue, true);
		
		MGBaseObject classDescriptionLine = createSpriteNamed("gNewHeroVerticalLine");
		classDescriptionLine.transform.parent = frame.transform;
		classDescriptionLine.lx = classLockIconsXOffset;
		classDescriptionLine.ly = -166;
		MGMeshUtil.setMeshColorOnGameObject(classDescriptionLine.gameObject, OTTTDAssets.gcol_btnTextLabelDarkBlue, false);

		GE_BaseActiveAbility skill;
		// The skill shown is the pending class's first ability, looked up by its name.
		skill = GE_GameData.getActiveAbilityByName(GE_GameData.GetFirstAbilityName(_pendingClass), false);
		
		MGBaseObject skillLogo = createSpriteNamed(skill.getSkillIcon());
		skillLogo.transform.parent = frame.transform;
		skillLogo.transform.localScale = Vector3.one*0.75f;
		skillLogo.lx = classDescription.lx + skillLogo.w2*1;
		skillLogo.ly = -253;
		
		MGSpriteString skillTitle = createCustomObject<MGSpriteString>("classDescriptionTitle");
		skillTitle.transform.parent = frame.transform;
		skillTitle.alignment = MGSpriteString.stringAlignment.left;
		skillTitle.setString(MGTools.ToSpaceSeparatedStringFromCamelCase(skill.skillName).ToUpper(), "font_OTTTD_subHeading", OTTTDAssets.gcol_btnBlue, true);
		skillTitle.x = skillLogo.borderRight + 10;
		skillTitle.y = skillLogo.y;

		MGSpriteString skillDescription = createCustomObject<MGSpriteString>("classDescriptionTitle");
		skillDescription.transform.parent = frame.transform;
		skillDescription.vertAlignment = MGSpriteString.stringVerticalAlignment.top;
		skillDescription.lineWidth = frame.w2 - 40+classLockIconsXOffset;
		skillDescription.setString(skill.getSkillDescription(), "font_OTTTD_body", OTTTDAssets.gcol_btnBlue, true);
		skillDescription.x = classLabel.lx;
		// Places the skill description below the skill logo's bottom border, half a character
		// height plus 15 units lower.
		skillDescription.ly = skillLogo.lBorderBottom- skillDescription.characterHeight*0.5f - 15;
		
		
		MGBaseObject btnRandomize = createLabeledRectangularBtn("SHUFFLE NAME", OTTTDAssets.gcol_btnBlue, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 1.5f, 1f);
		btnRandomize.transform.parent = frame.transform;
		btnRandomize.lx = _heroNameObj.lx;
		btnRandomize.y = _heroNameObj.ly - _heroNameObj.stringHeight-btnRandomize.h-15;
		setObjectInteraction( btnRandomize, MGUIInteraction.interactionPhase.all, randomizeName, OTTTDAssets.sfx.sfx_uiShuffle);
		
		MGBaseObject btnContinue = createLabeledRectangularBtn("CONTINUE", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue, false, 2f, 1.5f, "font_OTTTD_heading");
		btnContinue.transform.parent = frame.transform;
		btnContinue.lx = _heroNameObj.lx;
		btnContinue.y = frame.borderBottom + btnContinue.h2 + 15;
		setObjectInteraction( btnContinue, MGUIInteraction.interactionPhase.all, proceed, OTTTDAssets.sfx.sfx_uiPositive);

		UI_Transition_Item._triggerTransitions = true;
		
		// Passes the clamped unlocked count to the achievement check.
		AchievementManager.AchievementUnlockAllClasses(heroSlotsUnlocked);
	}
	
	/// <summary>
	/// On release it starts half a second of shuffling, unless shuffling is still running; Update
	/// makes the actual name changes.
	/// </summary>
	private void randomizeName(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{	
			if(_nameRandomizeTimer>0) return;
			_nameRandomizeTimer = 0.5f;
		}
	}
	
	private void proceed(MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
		}
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
			// A second release before the next screen opens adds no second hero.
			if(_heroConfirmed) return;
			_heroConfirmed = true;
			// The hero takes whatever name Update produced last.
			GE_HeroDataFile newHero = GE_GameData.createNewHero( _pendingClass, _heroName);
			GE_GameData.createDefaultWeaponForHero( newHero );
			// Some classes start with experience: bombardier 4000, rocketeer and saboteur 3000
			// each, scientist 6100. Every other class starts with none.
			switch(_pendingClass)
			{
				case GE_HeroDataFile.ENUM_HeroClass.assault:				
					break;
				case GE_HeroDataFile.ENUM_HeroClass.bombardier:
					newHero.giveXP(4000);			
					break;
				case GE_HeroDataFile.ENUM_HeroClass.engineer:					
					break;
				case GE_HeroDataFile.ENUM_HeroClass.recon:					
					break;
				case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
					newHero.giveXP(3000);			
					break;
				case GE_HeroDataFile.ENUM_HeroClass.saboteur:
					newHero.giveXP(3000);			
					break;
				case GE_HeroDataFile.ENUM_HeroClass.scientist:
					newHero.giveXP(6100);			
					break;
				default:
					break;
			}

			// The hero is added before the team is saved, so the saved team includes it; all local
			// storage is saved afterwards.
			GE_GameData.addHeroToTeam(newHero);
			
			GE_GameData.dataSave_heroTeam();
			
			MGLocalStorage.saveAll();		
			
			// An engineer goes straight into the tutorial map as level 0. Any other class returns
			// to the mission view with transitions off, and that screen runs its slot checks
			// again.
			if(_pendingClass == GE_HeroDataFile.ENUM_HeroClass.engineer)
			{
				GE_Main.instance.setCurrentMap("tutorial");
				GE_Main.instance.setLevelNum(0);
				UI_MenuSystem.instance.openUIScreen("loading", "game_normal");
			}
			else
			{
				UI_Transition_Item._triggerTransitions = false;
				UI_MenuSystem.instance.openUIScreen("missionView");	
			}
		}
	}

	public override void closeScreen()
	{
		if(_btnRandomize!=null)
		{	_btnRandomize.destruct(); _btnRandomize = null;}
		
		base.closeScreen();
	}

	public override void Update()
	{
		base.Update();
		
		// Nothing changes after confirmation, so the name that was saved stays on screen.
		if(_heroConfirmed) return;
		
		_sequenceTime += MGTime.deltaTime;
		_nameRandomizeTimer -= MGTime.deltaTime;
		
		//handle hero name which is currently randomizable
		if(_nameRandomizeTimer>0)
		{
			_heroName = GE_GameData.generateHeroName(_pendingClass);
			_nameResting = false;			
			_heroNameObj.setString( _heroName.ToUpper(), "font_OTTTD_heading", OTTTDAssets.gcol_btnBlue, true);
		}
		else if(!_nameResting)// after the randomization, once the name changing has stopped the first time
		{
			_heroName = GE_GameData.generateHeroName(_pendingClass, true);
			_heroNameObj.setString( _heroName.ToUpper(), "font_OTTTD_heading", OTTTDAssets.gcol_btnBlue, true);
			_nameResting = true;
			
			// play hero greetings
			if(!_didGreeting)
			{	_didGreeting = true;
				// Each lookup level is checked before indexing, so a class with no chatter or no
				// greeting lines plays nothing; otherwise the first greeting entry plays.
				if(OTTTDAssets.instance.heroChatter.ContainsKey(_pendingClass.ToString()) && OTTTDAssets.instance.heroChatter[_pendingClass.ToString()].ContainsKey("greeting") && OTTTDAssets.instance.heroChatter[_pendingClass.ToString()]["greeting"].Count>0)
				{
					MGSoundManager.instance.playSoundByName( OTTTDAssets.instance.heroChatter[_pendingClass.ToString()]["greeting"][0]);
				}
			}
		}

	}
}
