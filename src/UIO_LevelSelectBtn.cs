/*
 * Holds the GE_LevelInfo for the level-select button it sits on.
 */
using UnityEngine;

public class UIO_LevelSelectBtn : MGBaseObject 
{
	public GE_LevelInfo levelInfo;
}
