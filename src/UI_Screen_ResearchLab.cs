/*
 * A research lab screen that builds no elements. Its proceed handler does nothing on press or
 * release, and closing and updating defer to the base class.
 */
using UnityEngine;

/// <summary>
/// UI_ screen research lab.
/// </summary>
public class UI_Screen_ResearchLab : UI_Screen_BaseOTTTDMenuScreen 
{
	protected override void createScreenArrangement()
	{				
		
	}
	
	private void proceed( MGUIInteraction uiInteraction)
	{
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.down)
		{
			
		}		
		
		if(uiInteraction.currentPhase == MGUIInteraction.interactionPhase.up)
		{
		               
		}
	}
	
	public override void closeScreen()
	{
		base.closeScreen();
	}
	
	public override void Update()
	{
		base.Update();		
	}
}
