/*
 * A button object that only carries the hero data assigned to it.
 */
using UnityEngine;

public class UIO_HeroRecruitBtn : MGBaseObject
{
	public GE_HeroDataFile	heroData;
	
	public UIO_HeroRecruitBtn()
	{
	}
}
