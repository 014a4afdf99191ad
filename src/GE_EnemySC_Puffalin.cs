/*
 * Makes a floating enemy that drifts around its waypoint path and bobs its body. On its first
 * death it releases numCod cod, ultraCod when isForte is set and deathCod_small otherwise. The cod
 * share its waypoints, progress and HQ mode.
 */
using System;
using UnityEngine;

public class GE_EnemySC_Puffalin : GE_BaseEnemy
{
	public GameObject puffalinBody;
	private float _oxSin;
	private float _ozSin;
	private float _bobSin;
	public bool isForte;
	public int numCod = 5;
	public override void init()
	{
		base.init();
		_oxSin = UnityEngine.Random.value * Mathf.PI * 2f;
		_ozSin = UnityEngine.Random.value * Mathf.PI * 2f;
		_healthBarOffset = new Vector3(0f,140f,-90f);
		_shrapList = OTTTDAssets.instance.shrap_steamCrust_fish; 
	}
	protected override void setAttackDisplay(bool rewind)
	{
        base.setAttackDisplay(rewind);
	}
	public override void killUnit(GE_BaseUnit inKilledBy = null )
	{
		// The !isDead check and zeroing numCod ensure a repeated kill call spawns no second batch.
		if(!isDead)
		{
			for(int a = 0;a < numCod;a++)
			{
				GE_BaseEnemy cod;
				if(isForte)
				{
					 cod = GE_SubSys_UnitManager.instance.spawnEnemyFromPrefab(OTTTDAssets.instance.getEnemyTransformByLookup("ultraCod"),pathID);
				}
				else
				{
					 cod = GE_SubSys_UnitManager.instance.spawnEnemyFromPrefab(OTTTDAssets.instance.getEnemyTransformByLookup("deathCod_small"),pathID);
				}
				// Each cod appears near the hit location, offset on all three axes by
				// MathLib.rsplit scaled by 120.
				cod.setPosition(hitLoc.transform.position+new Vector3(MathLib.rsplit*120,MathLib.rsplit*120,MathLib.rsplit*120));
				cod.waypoints = waypoints;
				cod.waypointIndex = waypointIndex;
				if(_objectiveMode == objectiveMode.destroyHQ)
				{
					cod.setHQMode();
				}
			}
			numCod = 0;
		}
		base.killUnit(inKilledBy);
	}
	protected override void setMovementDisplay ()
	{
		base.setMovementDisplay ();
	}
	public override void Update ()
	{
		base.Update();
		_ozSin+= MGTime.deltaTime * 2f;
		_oxSin+= MGTime.deltaTime * 2f;
		// The waypoint offset eases toward a ±50-unit sine sway on x and z.
		_wpOffset.x+=(Mathf.Sin(_oxSin)*50f-_wpOffset.x)*MGTime.deltaTime*3f;
		_wpOffset.z+=(Mathf.Sin(_ozSin)*50f-_wpOffset.z)*MGTime.deltaTime*3f;
		_bobSin += 0.04f*MGTime.deltaP;
		// The body bobs 20 units around a height of 260.
		puffalinBody.transform.localPosition = new Vector3(0,260f+Mathf.Sin(_bobSin)*20f,0);
	}
}
