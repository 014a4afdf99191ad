/*
 * A map object holding a list of level markers; it adds nothing to the base class.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_WorldMap : MGBaseObject
{
	public List<UIO_WorldMapLevelMarker> mapMarkers;
	
	public UIO_WorldMap()
	{
	}
	
	public override void init()
	{
		base.init();
	}

	public override void Update()
	{
		base.Update();

	}
}
