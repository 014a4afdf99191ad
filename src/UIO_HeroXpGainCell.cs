/*
 * A results cell for one hero that shows portrait, name, class and level, then animates an XP bar
 * from the fraction of the current level held before the mission to the fraction held after.
 * initGridCell builds everything and computes both fractions. Update waits half a second, then
 * grows the bar over one second scaled by _barSpeed, playing a tick sound every 0.125 s. When the
 * bar fills and the hero's level really is higher, it shows LEVEL UP and schedules ResetXpBar,
 * which moves on a level and restarts the bar faster. Dead heroes show KIA and get no bar.
 */
using System;
using UnityEngine;

public class UIO_HeroXpGainCell : MGBaseObject
{
	public GE_HeroDataFile heroData;
	public int heroIndex;
	
	public enum ENUM_GridCellType{
		grid3x3,
		grid2x3
	}

	/// <summary>
	/// Multiplies the animation clock; ResetXpBar adds 0.5 for each level gained, so the second
	/// fill takes 1 / 1.5 s.
	/// </summary>
	float _barSpeed = 1;
	float _barDelay = 0.5f;
	float _barDuration = 1f;
	
	float _xpPreNormalised;
	float _xpPostNormalised;
	bool _levelledUp;
	int _level;
	

	
	UIO_VariableWidthObject _title;
	
	MGBaseObject _portrait;
	MGSpriteString _heroClass;
	MGBaseObject _gainBarUnder;
	MGBaseObject _gainBarPost;
	MGSpriteString _levelUpLabel;
	UIO_NotificationCircle _skillNotification;
	Color _textColor;
	bool _levelUpDisplayed;



	public override void init ()
	{
		base.init ();
	}
	
	/// <summary>
	/// w and h return the stored _w and _h, which initGridCell sets from the panel, rather than
	/// measuring any child.
	/// </summary>
	public override float w{
		get{
			return _w;
		}
	}
	
	public override float h{
		get{
			return _h;
		}
	}
	
	public void initGridCell( GE_HeroDataFile inHeroData, Color inColor, float inWidth, int xpGained ){
		_textColor = inColor;
		heroData = inHeroData;
				
		if ( heroData != null ){
			
			// A dead hero is counted as gaining nothing, so both fractions come out equal.
			if ( inHeroData.IsDead){
				xpGained = 0;
			}
			
			_w = inWidth;
			_title = _uiScreen.createCustomObject<UIO_VariableWidthObject>("XpGainPanel");
			_title.initObject("gXpGainPanelLeft", "gXpGainPanelMiddle", String.Empty, String.Empty, w, _textColor, 0, 0, String.Empty );
			_title.transform.parent = transform;
			_title.LPZ();
			
			w = _title.w;
			h = _title.h;
			
			_portrait = null;
			
			switch(inHeroData.heroClass){
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitAssault" );
				break;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitBombardier" );
				break;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitEngineer" );
				break;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitRecon" );
				break;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitRocketeer" );
				break;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitSaboteur" );
				break;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				_portrait = _uiScreen.createSpriteNamed( "gHeroCellPortraitScientist" );
				break;
			default:
				Debug.Log ("#### ERROR: bad hero class type");
				break;
			}
			
			_portrait.transform.parent = _title.transform;
			// Puts the portrait's left edge on the panel's left border and centers it vertically.
			_portrait.lx = _title.lBorderLeft + _portrait.w2;
			_portrait.ly = 0;
			
			
			UIO_VariableWidthObject nameLabel = _uiScreen.createCustomObject<UIO_VariableWidthObject>("HeroName");
			
			nameLabel.initObject( "gThinTitleBarMid", "gThinTitleBarMid", String.Empty, inHeroData.heroName.ToUpper(), w, _textColor, _portrait.w-20, 15, String.Empty );
			
			nameLabel.transform.parent = _title.transform;
			nameLabel.transform.localPosition = Vector3.zero;
			nameLabel.x = 0;
			nameLabel.y = _title.borderTop - nameLabel.h2 -2;
			
			
			
			
			//	HERO CLASS STRING
			
			_heroClass = _uiScreen.createCustomObject<MGSpriteString>("heroClass");
			_heroClass.transform.parent = transform;
			_heroClass.alignment = MGSpriteString.stringAlignment.left;
			_heroClass.setString( inHeroData.heroClass.ToString().ToUpper()+"\nLVL "+inHeroData.HeroLevel, "font_OTTTD_body", _textColor, true );
			_heroClass.transform.localPosition = Vector3.zero;
			
			
			_heroClass.lx = _portrait.lBorderRight + 15;
			_heroClass.ly = nameLabel.lBorderBottom - _heroClass.stringHeight;
			
			
			_level = heroData.HeroLevel;
			// At level 99 or above, both ends are pinned just under 1, so the bar never fills and,
			// with the fractions equal, no tick sound plays.
			if ( _level >= 99 ){
				_xpPreNormalised = 0.99999f;
				_xpPostNormalised = 0.99999f;
				_levelledUp = false;
				
				//	Check for XP Achievements
				AchievementManager.AchievementCheckHeroLevel( _level );
			} else {
				// The previous level's XP is the floor and this level's XP is the ceiling.
				// Example: with a floor of 1000, a ceiling of 1500, xp 1200 and 400 gained, pre is
				// 200/500 = 0.4 and post is 600/500 = 1.2, which counts as a level-up and is
				// clamped to 1.
				float prevLvlXp = heroData.getXpFromLevel( _level -1 );
				float nextLvlXp = heroData.getXpFromLevel( _level );
				_xpPreNormalised = (heroData.xp - prevLvlXp)/(nextLvlXp-prevLvlXp);
				_xpPostNormalised = ((float)heroData.xp + (float)xpGained - prevLvlXp)/(nextLvlXp-prevLvlXp);
				_levelledUp = _xpPostNormalised > 1;
				Debug.Log (heroData.heroName+" xp gained: "+_xpPreNormalised+" "+_xpPostNormalised);
				if ( _levelledUp ){
					_xpPostNormalised = 1;
				}
			}
			
			if ( inHeroData.IsDead ){
				MGMeshUtil.setMeshColorOnGameObject( _portrait.gameObject, OTTTDAssets.gcol_healthRed, false );
				
				MGSpriteString pointsEarned = _uiScreen.createCustomObject<MGSpriteString>("xpLebel");
				pointsEarned.transform.parent = _title.transform;
				pointsEarned.alignment = MGSpriteString.stringAlignment.right;
				pointsEarned.setString( "KIA", "font_OTTTD_heading", OTTTDAssets.gcol_healthRed, true );
				pointsEarned.lx = _title.borderRight - pointsEarned.w - 10;
				pointsEarned.ly = -14;
			}
			else {
				_gainBarUnder = _uiScreen.createSpriteNamed( "gRectangularBtnA");
				_gainBarUnder.transform.parent = _title.transform;
				_gainBarUnder.x = _title.borderRight - _gainBarUnder.w2 -10;
				_gainBarUnder.ly = -14;
				MGMeshUtil.setMeshColorOnGameObject( _gainBarUnder.gameObject, OTTTDAssets.gcol_deepBlue, false );

				_gainBarPost = _uiScreen.createSpriteNamed( "gRectangularBtnA");
				_gainBarPost.transform.parent = _title.transform;
				// The bar starts at the pre-mission fraction. Its position is set again after
				// every scale change in Update so it keeps growing from the under bar's left
				// border.
				_gainBarPost.transform.localScale = new Vector3( _xpPreNormalised, 1, 1);
				_gainBarPost.lx = _gainBarUnder.lBorderLeft+_gainBarPost.w2;
				_gainBarPost.ly = _gainBarUnder.ly;
				MGMeshUtil.setMeshColorOnGameObject( _gainBarPost.gameObject, OTTTDAssets.gcol_btnOrange, false );
				
				_levelUpLabel = _uiScreen.createCustomObject<MGSpriteString>("levelUp");
				_levelUpLabel.transform.parent = _title.transform;
				_levelUpLabel.alignment = MGSpriteString.stringAlignment.center;
					_levelUpLabel.setString( "XP", "font_OTTTD_heading", Color.white, true );
				_levelUpLabel.lx = _gainBarUnder.lx;
				_levelUpLabel.ly = _gainBarUnder.ly;
			}
			
			// Shows the hero's current unspent skill points on the portrait; a level-up updates it
			// below.
			_skillNotification = _uiScreen.setNotificationOnObject( _portrait, heroData.getNumUnspentSkillPoints(), false, true );
			
		}
	}
	
	float xpBarTimer;
	
	float xpSoundTimer;
	static MGSoundObj _levelUpSound;
	
	public override void Update ()
	{
		// Only living heroes have a bar, so for dead or missing heroes Update returns here without
		// calling base.Update.
		if ( _gainBarPost == null){
			return;
		}
		
		// The animation runs while the clock is under 1.5 (0.5 delay plus 1 duration).
		if ( xpBarTimer < _barDelay + _barDuration){
			xpBarTimer += MGTime.deltaTime * _barSpeed;
			if ( xpBarTimer > _barDelay ){
				// The sound timer starts at 0, so the first tick plays as soon as growth begins,
				// then once every 0.125 scaled seconds.
				xpSoundTimer -= MGTime.deltaTime * _barSpeed;
				if ( xpSoundTimer <= 0 && _xpPreNormalised != _xpPostNormalised){
					MGSoundManager.instance.playSoundObj( OTTTDAssets.sfx.sfx_gainXp, false );
					xpSoundTimer += 0.125f;
				}
				
				// Example: with pre 0.4, post 1 and the clock at 1.0, progress is (1.0 - 0.5) / 1
				// = 0.5, so the scale is 0.4 + 0.6 * 0.5 = 0.7.
				_gainBarPost.transform.localScale = new Vector3( _xpPreNormalised + (_xpPostNormalised-_xpPreNormalised)*((xpBarTimer-_barDelay)/(_barDuration)), 1, 1 );
				_gainBarPost.lx = _gainBarUnder.lBorderLeft + _gainBarPost.w2;
				if ( _levelUpDisplayed == false){
					if ( _gainBarPost.transform.localScale.x >= 1 ){
				
						// Returns, skipping base.Update for this frame, when the stored hero level
						// is not above the level being shown.
						if ( _level+1 > heroData.HeroLevel ){
							return;
						}
						_gainBarPost.transform.localScale = Vector3.one;
						
						// The field is static and so shared by every cell: whichever cell fills
						// first plays the level-up sound. It is cleared whenever any cell is still
						// in its delay, which includes the moment after ResetXpBar restarts a bar.
						if ( _levelUpSound == null){
							_levelUpSound = MGSoundManager.instance.playSoundObj( OTTTDAssets.sfx.sfx_levelUp, false);
						} 
						
						_levelUpLabel.setString( "LEVEL UP", "font_OTTTD_heading", Color.white, true );
						Invoke("ResetXpBar", 0.5f);
						// The skill-point badge and class label jump to the values for the next
						// level before ResetXpBar advances _level.
						_skillNotification.SetValue( heroData.getNumUnspentSkillPointsByLevel(_level+1) );
						_heroClass.setString( heroData.heroClass.ToString().ToUpper()+"\nLVL "+(_level+1), "font_OTTTD_body", _textColor, true );
						UI_Transition_Item.TemplateTextSlide( _levelUpLabel.transform );
						UI_Transition_Item.Trigger( _levelUpLabel.gameObject, UI_Transition_Item.eTriggerType.intro );
					}
				}
			} else {
				_levelUpSound = null;
			}
		}
		
		base.Update ();
	}
	
	/// <summary>
	/// Moves on one level, capped at the hero's stored level, and restarts the bar from 0 after the
	/// delay with the speed raised. Post is the hero's whole XP within the new level; if it still
	/// tops 1 it is clamped, so the next fill triggers another level-up.
	/// </summary>
	public void ResetXpBar(){
		_barSpeed += 0.5f;
		
		_level ++;
		
		if ( _level > heroData.HeroLevel ){
			_level = heroData.HeroLevel;
		}
		
		// At level 99 the bar is pinned just under 1 again, which ends the chain of level-ups.
		if ( _level >= 99 ){
			_xpPreNormalised = 0.99999f;
			_xpPostNormalised = 0.99999f;
		} else {
			float prevLvlXp = heroData.getXpFromLevel( _level -1 );
			float nextLvlXp = heroData.getXpFromLevel( _level );
			_xpPreNormalised = 0;
			_xpPostNormalised = (heroData.xp - prevLvlXp)/(nextLvlXp-prevLvlXp);
		}
		xpBarTimer = 0;
		_levelledUp = _xpPostNormalised > 1;
			if ( _levelledUp ){
				_xpPostNormalised = 1;
			}
		AchievementManager.AchievementCheckHeroLevel( _level );
	}


}
