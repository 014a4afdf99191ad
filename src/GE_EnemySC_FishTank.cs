/*
 * Makes a treaded tank that supports nearby DeathCod enemies, subclasses included. Once a second
 * has accumulated it rebuilds the list of cod within 350 units. Each frame it heals every injured
 * listed cod by 0.01 with a green ray. It also scrolls the tread texture.
 */
using System.Collections.Generic;
using UnityEngine;
public class GE_EnemySC_FishTank : GE_BaseEnemy
{
	public MeshFilter mf_treads;
	private List<GE_BaseUnit> _nearbyCod;
	private float _seekTimer;
	private float _shieldTimer;
	public override void init ()
	{
		base.init ();
		_nearbyCod = new List<GE_BaseUnit>();
		_shrapList = OTTTDAssets.instance.shrap_steamCrust_goldArmor; 
		// The tread mesh's UVs are rewritten every frame in Update.
		mf_treads.mesh.MarkDynamic();
	}
	public override void destruct ()
	{
		if(mf_treads != null)
		{
			mf_treads.mesh.Clear();
		}
		base.destruct ();
	}
	public override void Update ()
	{
		base.Update();

		_shieldTimer+=MGTime.deltaTime;
		_seekTimer+=MGTime.deltaTime;
		if(_seekTimer > 1f)
		{
			_nearbyCod.Clear();
			for(int a = 0; a < GE_SubSys_UnitManager.instance.getEnemies().Count; a++)
			{
				GE_DeathCod cod = GE_SubSys_UnitManager.instance.getEnemies()[a] as GE_DeathCod;

				if(cod != null)
				{
					float dist = (cod.transform.position-transform.position).sqrMagnitude;
					if(dist < 350f*350f)
					{
						_nearbyCod.Add(cod);
					}
				}
			}
		}

		for(int a = 0; a < _nearbyCod.Count;a++)
		{
			if(_nearbyCod[a] != null)
			{
				if(_nearbyCod[a].getHealthP() < 1f)
				{
					_nearbyCod[a].heal(0.01f);
					GE_SubSys_FXManager.instance.createXZLightningRay(_wpn.barrelExitPosition,_nearbyCod[a].hitLoc.transform.position,OTTTDAssets.gcol_healthGreen,1,10, 8f,MathLib.R22, 0f,0f);
				}
				// _shieldTimer resets on the first listed cod, so each 3-second shield goes to a
				// single cod.
				if(_shieldTimer > 3f)
				{
					_shieldTimer = 0f;
					GE_UnitAffector_HCIBasicShield shield = new GE_UnitAffector_HCIBasicShield();
					shield.effectLifespan = 10;
					shield.effectRank = 1;
					GE_SubSys_FXManager.instance.createXZLightningRay(_wpn.barrelExitPosition,_nearbyCod[a].hitLoc.transform.position,Color.white,3,10, 8f,MathLib.R22, 0f,0f);
					_nearbyCod[a].addAffector(shield);
				}
			}
		}

		// Mesh.uv returns a copy of the array, so the shifted array must be assigned back.
		Vector2[] uvs= mf_treads.mesh.uv;
		for(int a = 0;a < uvs.Length;a++)
		{
			uvs[a].x += 0.003f;
		}
		mf_treads.mesh.uv = uvs;
	}
}
