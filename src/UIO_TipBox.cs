/*
 * Shows a modal tip about an unlock. setTip builds a header banner and parents the tip name,
 * underlay, icon, divider, body text and close button to it, with a large tinted backdrop beside
 * the header. It then registers intro transitions and triggers them on this object. Releasing the
 * close button resumes the game and destroys the whole tip.
 */
using UnityEngine;


/**
for building tips about unlocks ingame


*/
public class UIO_TipBox : MGBaseObject
{
		
	public UIO_TipBox(){}
	
	public override void init( )
	{
		base.init( );
	}
	
	public void setTip( string inUnlockType, string inUnlockName, string inBody, string inIcon = "" )
	{
		// header
		UIO_VariableWidthObject header = _uiScreen.createCustomObject<UIO_VariableWidthObject>( "listItemHeader" );
		header.transform.parent = transform;
		// The header's title and width must exist before the code below runs, because the name,
		// icon, divider, body and button are all laid out from header.objTitle, header.w2 and
		// header.h2.
		header.initObject( "gLargeTipBoxLeft", "gLargeTipBoxMid", string.Empty, inUnlockType + " - ", 600, OTTTDAssets.gcol_btnBlue, 0, 0, "font_OTTTD_heading" );
		header.lx = 0;
		header.ly = 0;
		
		// tip name 
		MGSpriteString tipName = _uiScreen.createCustomObject<MGSpriteString>( "tipName" );
		tipName.setString( inUnlockName, "font_OTTTD_heading", OTTTDAssets.gcol_uiTeal, true );
		tipName.transform.parent = header.transform;
		// This sets world x, not local x, so the name starts 13 units past the right edge of the
		// header's title text.
		tipName.x = header.objTitle.borderRight + 13;
		tipName.ly = header.objTitle.ly;
		
		UIO_VariableWidthObject tipUnderlay = _uiScreen.createCustomObject<UIO_VariableWidthObject>( "tipUnderlay" );
		tipUnderlay.transform.parent = header.transform;
		tipUnderlay.LPZ( );
		tipUnderlay.lz = 10;
		// At 608 wide and scaled 1.1 vertically, the underlay reaches a little past the 600-wide
		// header on every side.
		tipUnderlay.initObject( "gEndScreenUnderlayMid", "gEndScreenUnderlayMid", string.Empty, string.Empty, 608, OTTTDAssets.gcol_deepBlue, 0, 0 );
		tipUnderlay.transform.localScale = new Vector3( 1, 1.1f, 1 );
		
		// whiteout
		MGBaseObject obj_whiteOut = _uiScreen.createSpriteNamed( "gWhiteOut" );
		MGMeshUtil.setMeshColorOnGameObject( obj_whiteOut.gameObject, OTTTDAssets.gcol_btnBlue, false );
		obj_whiteOut.transform.parent = transform;
		obj_whiteOut.LPZ();
		obj_whiteOut.lz = 15;
		obj_whiteOut.transform.localScale = Vector3.one * 10.5f * ( MGDeviceData.ratioAdjustedBaseWidth()/MGDeviceData.BASE_WIDTH );
		// Registers a do-nothing handler on the backdrop for every interaction phase.
		_uiScreen.setObjectInteraction( obj_whiteOut, MGUIInteraction.interactionPhase.all, _uiScreen.doNothing );
		
		// icon
		MGBaseObject obj_icon = _uiScreen.createSpriteNamed( inIcon );
		obj_icon.transform.parent = header.transform;
		obj_icon.transform.localScale = Vector3.one * 1.5f;
		obj_icon.lx = -(header.w2)+75;
		obj_icon.ly = 10;
		
		// vertical border
		MGBaseObject vertBorder = _uiScreen.createSpriteNamed( "gDividerVert" );
		vertBorder.transform.parent = header.transform;
		// Stretches the divider to half the header's height plus 5 units.
		vertBorder.transform.localScale = new Vector3( 1, (header.h2+5)/vertBorder.h, 1 );
		vertBorder.LPZ( );
		vertBorder.x = -(header.w2)+150;
		vertBorder.ly = 8;
		MGMeshUtil.setMeshColorOnGameObject( vertBorder.gameObject, OTTTDAssets.gcol_btnBlue, false );
		
		// tip
		MGSpriteString obj_tip = _uiScreen.createCustomObject<MGSpriteString>( "tipBody" );
		obj_tip.alignment = MGSpriteString.stringAlignment.left;
		obj_tip.vertAlignment = MGSpriteString.stringVerticalAlignment.center;
		// The body starts 160 units in from the header's left edge and keeps a 10-unit right
		// margin. For the 600-wide header that gives a line width of 430 at lx -140.
		obj_tip.lineWidth = (header.w - 160 - 10);
		obj_tip.setString( inBody, "font_OTTTD_body", OTTTDAssets.gcol_btnBlue, true );
		obj_tip.transform.parent = header.transform;
		obj_tip.lx = -(header.w2) + 160;
		obj_tip.ly = obj_icon.ly;
		
		// close
		MGBaseObject btnClose = _uiScreen.createFittedLabeledRectangularBtn( 
			"CLOSE", OTTTDAssets.gcol_btnOrange, OTTTDAssets.gcol_btnTextLabelDarkBlue,
			header, false );
		btnClose.transform.parent = header.transform;
		btnClose.lx = 0;
		// Puts the button's bottom edge 8 units above the header's bottom edge.
		btnClose.ly = -header.h2 + btnClose.h2 + 8;
		_uiScreen.setObjectInteraction( btnClose, MGUIInteraction.interactionPhase.all, closeTip, OTTTDAssets.sfx.sfx_uiNegative, 1.25f );
		
		// animations
		//moving-in
		UI_Transition_Item.TemplatePanel( header.gameObject );
		UI_Transition_Item.TemplateTextSlide(header.objTitle.transform);
		UI_Transition_Item.TemplateTextSlide(tipName.transform);
		UI_Transition_Item.TemplateButton( btnClose.gameObject, true, 0.6f);
		// Runs after every child is created and parented, so the intro covers the finished layout.
		UI_Transition_Item.Trigger( this.gameObject, UI_Transition_Item.eTriggerType.intro );
	}
		
	private void closeTip( MGUIInteraction uiInteraction )
	{
		if( uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down )
		{
			
		}
		// Only the release acts. The game resumes before the tip destroys itself.
		if( uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up )
		{
			GE_Main.instance.resumeGame( );
			destruct( );
		}		
	}
	
	public override void Update(  )
	{
		base.Update( );
	}
}
