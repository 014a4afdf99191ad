/*
 * Builds a one-line summary of a hero's mission: a half-size portrait, a bar for progress to the
 * next level, and a label with the XP gained since the mission began. initObject does all the
 * layout once, and Update adds nothing.
 */
using UnityEngine;

public class UIO_HeroLevelupDisplay : MGBaseObject {
	GE_HeroDataFile _heroData;
	public override void init(){
		base.init();
	}
	
	public void initObject(GE_HeroDataFile inData){
		_heroData = inData;
		MGBaseObject ob = _uiScreen.createSpriteNamed( _heroData.getPortraitSprite() );
		ob.transform.parent = transform;
		ob.LPZ();
		ob.transform.localScale = Vector3.one*0.5f;
		
		int xpDiff = _heroData.xp - _heroData.xpAtStartOfMission;
		MGSpriteString ss = _uiScreen.createCustomObject<MGSpriteString>( "xpEarned" );
		ss.transform.parent = transform;
		ss.LPZ();
		ss.setString( "XP: "+xpDiff.ToString(), "font_OTTTD_subHeading", OTTTDAssets.gcol_btnOrange, true );
		
		float toLevelUp = inData.calculateProgressToNextLevel();
		
		MGVerticalPercentageBar vPB = _uiScreen.createTypedObjectFromPrefab<MGVerticalPercentageBar>( OTTTDAssets.instance.ui_verticalPercentageBar );
		vPB.transform.parent = transform;
		vPB.LPZ();
		// The bar is turned 90 degrees, which is why its h2 is used for horizontal spacing. Each
		// piece sits 5 units to the right of the one before it.
		vPB.transform.Rotate( new Vector3(0,0,90));
		vPB.setPercentage( toLevelUp );
		vPB.lx = ob.lx+ob.w2+vPB.h2+5;
		ss.lx = vPB.lx+vPB.h2+5;
	}
	
	
	public override void Update(){
		base.Update();
	}
}
