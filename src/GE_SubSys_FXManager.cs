/*
 * Runs the game's visual effects: it pre-fills object pools and rebuilds two dynamic meshes, one
 * additive and one normal. Spawn methods then draw on those pools or create objects from prefabs,
 * and line methods add coloured triangles to the dynamic meshes. Entrails are registered in a list
 * by spawnExplosionEntrail and followed in Update each frame. Each entrail can leave line
 * segments, puffs or rocket-trail sprites behind the object it is attached to. init must run first
 * to build the pools, and reset must run before any line is drawn, because only reset assigns the
 * mesh fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_SubSys_FXManager:MGSubSystem
{
	private static GE_SubSys_FXManager _instance;
	/// <summary>
	/// Entrails currently followed by Update; an entry is dropped when its lifespan runs out or its
	/// attached object is gone.
	/// </summary>
	private List<GE_FX_ExplosionEntrail> _explosionEntrails;
	
	private MGObjectPool _objPool_rocketTrails;
	private MGObjectPool _objPool_energyDischargeLines;
	private MGObjectPool _objPool_explosions_hemi;
	private MGObjectPool _objPool_explosions_full;
	private MGObjectPool _objPool_shields;
	
	/// <summary>
	/// The base objects own the dynamic meshes; reset keeps them so it can destruct the old pair
	/// before building a new one.
	/// </summary>
	private MGBaseObject _baseObj_dmesh_colorGeo_ADD;
	private MGDynamicMesh _dmesh_colorGeo_ADD;
	private MGBaseObject _baseObj_dmesh_colorGeo_NORM;
	private MGDynamicMesh _dmesh_colorGeo_NORM;
	
	public GE_SubSys_FXManager()
	{
	}
	
	public override void init(MGCoreSystem inParentSystem)
	{
		// The static instance is assigned before base.init, so it is already set while the base
		// initialisation runs.
		_instance = this;
		base.init(inParentSystem);
		
		_explosionEntrails = new List<GE_FX_ExplosionEntrail>();

		_objPool_rocketTrails = new MGObjectPool();
		// Each pool's container is parented under this subsystem so the pooled objects sit in its
		// hierarchy.
		_objPool_rocketTrails.container.transform.parent = this.transform;
		for (int i = 0; i < 350; i++)
		{
			MGBaseObject obj = createSpriteNamed("gRocketTrailMini");
			// Each trail sprite is tilted 45 degrees on X and given a random roll, so reused
			// trails do not all face the same way.
			obj.transform.rotation = Quaternion.Euler(new Vector3(45, 0, Random.value * 360));
			obj.autoDestruct = true;
			_objPool_rocketTrails.addObjectToPool(obj);
		}

		_objPool_energyDischargeLines = new MGObjectPool();
		_objPool_energyDischargeLines.container.transform.parent = this.transform;
		for (int i = 0; i < 100; i++)
		{
			GE_FX_EnergyDischargeLine obj = createTypedObjectFromPrefab<GE_FX_EnergyDischargeLine>(OTTTDAssets.instance.fx_brightEnergyLine);
			_objPool_energyDischargeLines.addObjectToPool(obj);
		}

		_objPool_explosions_hemi = new MGObjectPool();
		_objPool_explosions_hemi.container.transform.parent = this.transform;
		for (int i = 0; i < 50; i++)
		{
			GE_FX_ExplosionHemisphere obj = createTypedObjectFromPrefab<GE_FX_ExplosionHemisphere>(OTTTDAssets.instance.fx_explosionHemisphere);
			_objPool_explosions_hemi.addObjectToPool(obj);
		}

		_objPool_explosions_full = new MGObjectPool();
		_objPool_explosions_full.container.transform.parent = this.transform;
		for (int i = 0; i < 50; i++)
		{
			GE_FX_ExplosionHemisphere obj = createTypedObjectFromPrefab<GE_FX_ExplosionHemisphere>(OTTTDAssets.instance.fx_explosionFullSphere);
			_objPool_explosions_full.addObjectToPool(obj);
		}

		_objPool_shields = new MGObjectPool();
		_objPool_shields.container.transform.parent = this.transform;
		for (int i = 0; i < 25; i++)
		{
			GE_FX_BasicShield obj = createTypedObjectFromPrefab<GE_FX_BasicShield>(OTTTDAssets.instance.fx_basicShield);
			_objPool_shields.addObjectToPool(obj);
		}
	}
	
	#region instance structure------------------------------------------
	public static GE_SubSys_FXManager instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion------------------------------------------------------

	/// <summary>
	/// Exposes the 25-entry shield pool so other code can draw shields from it directly.
	/// </summary>
	public MGObjectPool getShieldPool(){
		return _objPool_shields;
	}

	public override void reset()
	{
		// Destroys the meshes from the previous reset, if any, before building a fresh additive
		// and normal pair.
		if (_baseObj_dmesh_colorGeo_ADD != null){
			_baseObj_dmesh_colorGeo_ADD.destruct();
		}
		if (_baseObj_dmesh_colorGeo_NORM != null){
			_baseObj_dmesh_colorGeo_NORM.destruct();
		}
		
		//additive draw calls
		_baseObj_dmesh_colorGeo_ADD = createDynamicMesh("colorgeo", OTTTDAssets.instance.mat_fx_colorgeo_ADD);
		_dmesh_colorGeo_ADD = _baseObj_dmesh_colorGeo_ADD.getDynamicMeshObj();
		
		//normal draw calls
		_baseObj_dmesh_colorGeo_NORM = createDynamicMesh("colorgeo", OTTTDAssets.instance.mat_fx_colorgeo_NORM);
		_dmesh_colorGeo_NORM = _baseObj_dmesh_colorGeo_NORM.getDynamicMeshObj();
	}

	public void spawnLootCollectFX(Vector3 inPosition){
		GE_FX_GenericTimedAutoDestruct obj = createObjectFromPrefab(OTTTDAssets.instance.fx_lootCollect) as GE_FX_GenericTimedAutoDestruct;
		obj.transform.position = inPosition;
		// The effect is turned to face the map camera at the moment of spawning.
		obj.transform.LookAt(GE_GameMap.instance.mapCamera.transform.position);
	}
	
	public void spawnFromPrefab(Transform t, Vector3 inPosition)
	{
		MGBaseObject obj = createObjectFromPrefab(t);
		obj.transform.position = inPosition;
	}
	
	/// <summary>
	/// Starts the entrail at the object's current position, so the first segment is measured from
	/// where the object was at registration.
	/// </summary>
	public GE_FX_ExplosionEntrail spawnExplosionEntrail(GameObject attachedObj)
	{
		GE_FX_ExplosionEntrail entrail = new GE_FX_ExplosionEntrail();
		entrail.attachedObj = attachedObj;
		entrail.currentPosition = attachedObj.transform.position;
		_explosionEntrails.Add(entrail);
		return entrail;
	}
		
	public enum blendMode{normal,addMode};
	/// <summary>
	/// The line is built in the XZ plane and keeps each endpoint's own y. dVec is the sideways
	/// offset, rotated from the line's XZ heading by MathLib.R90, with inLineWidth as its length.
	/// lineColorA sits at the inTo end and lineColorB at the inFrom end. The triangles go to the
	/// additive or the normal mesh depending on inBlendMode.
	/// </summary>
	public void addGradientGeometryLine(blendMode inBlendMode, Vector3 inFrom, Vector3 inTo, float inLineWidth, Color lineColorA, Color lineColorB, float inLinger, float inFadeBy, bool useFeatheredEdge)
	{
		float radAngle = MathLib.getRadians(inFrom.x, inFrom.z, inTo.x, inTo.z);
		
		Vector2 dVec = MathLib.radiansToVector(radAngle + MathLib.R90, inLineWidth);
		// Feathered mode builds two bands, from the centreline out to +dVec and out to -dVec,
		// which gives four triangles. The centre edge carries the full colours and the outer edges
		// carry the faded copies, so the line fades toward its sides.
		if(useFeatheredEdge){
			Color color1 = lineColorA;
			Color color2 = lineColorB;
			
			// In additive mode black adds nothing, so the outer colours are zeroed entirely. In
			// normal mode only alpha is zeroed, so the outer edge keeps its hue but turns
			// transparent.
			if(inBlendMode ==  blendMode.addMode){
				color1 *= 0f;
				color2 *= 0f;
			}
			if(inBlendMode == blendMode.normal){
				
				color1.a = 0f;
				color2.a = 0f;
			}
				
			MGDynamicTriangle startPointBandA = 
				new MGDynamicTriangle(
					new Vector3(inTo.x+dVec.x,inTo.y,inTo.z+dVec.y),
					new Vector3(inFrom.x,inFrom.y,inFrom.z),
					new Vector3(inFrom.x+dVec.x,inFrom.y,inFrom.z+dVec.y),
					color1, lineColorB, color2,
					inLinger, inFadeBy);
			MGDynamicTriangle startPointBandB = 
				new MGDynamicTriangle(
					new Vector3(inFrom.x,inFrom.y,inFrom.z),
					new Vector3(inTo.x+dVec.x,inTo.y,inTo.z+dVec.y),
					new Vector3(inTo.x,inTo.y,inTo.z),
					lineColorB, color1, lineColorA,
					inLinger, inFadeBy);
			MGDynamicTriangle endPointBandA = 
				new MGDynamicTriangle(
					new Vector3(inTo.x,inTo.y,inTo.z),
					new Vector3(inFrom.x-dVec.x,inFrom.y,inFrom.z-dVec.y),
					new Vector3(inFrom.x,inFrom.y,inFrom.z),
					lineColorA, color2, lineColorB,
					inLinger, inFadeBy);
			MGDynamicTriangle endPointBandB = 
				new MGDynamicTriangle(
					new Vector3(inFrom.x-dVec.x,inFrom.y,inFrom.z-dVec.y),
					new Vector3(inTo.x,inTo.y,inTo.z),
					new Vector3(inTo.x-dVec.x,inTo.y,inTo.z-dVec.y),
					color2, lineColorA,  color1,
					inLinger, inFadeBy);
			
			
			switch (inBlendMode){
			case blendMode.addMode:
				_dmesh_colorGeo_ADD.addTriangle(startPointBandA);
				_dmesh_colorGeo_ADD.addTriangle(startPointBandB);
				_dmesh_colorGeo_ADD.addTriangle(endPointBandA);
				_dmesh_colorGeo_ADD.addTriangle(endPointBandB);
				break;
			case blendMode.normal:
				_dmesh_colorGeo_NORM.addTriangle(startPointBandA);
				_dmesh_colorGeo_NORM.addTriangle(startPointBandB);
				_dmesh_colorGeo_NORM.addTriangle(endPointBandA);
				_dmesh_colorGeo_NORM.addTriangle(endPointBandB);
				break;
			}
		}else{
			MGDynamicTriangle bandA = new MGDynamicTriangle(
				new Vector3(inTo.x+dVec.x,inTo.y,inTo.z+dVec.y),
				new Vector3(inFrom.x-dVec.x,inFrom.y,inFrom.z-dVec.y),
				new Vector3(inFrom.x+dVec.x,inFrom.y,inFrom.z+dVec.y),
				lineColorA, lineColorB, lineColorB,inLinger,inFadeBy);
			MGDynamicTriangle bandB = new MGDynamicTriangle(
				new Vector3(inFrom.x-dVec.x,inFrom.y,inFrom.z-dVec.y),
				new Vector3(inTo.x+dVec.x,inTo.y,inTo.z+dVec.y),
				new Vector3(inTo.x-dVec.x,inTo.y,inTo.z-dVec.y),
				lineColorB, lineColorA, lineColorA,inLinger,inFadeBy);
			switch (inBlendMode){
			case blendMode.addMode:
				_dmesh_colorGeo_ADD.addTriangle(bandA);
				_dmesh_colorGeo_ADD.addTriangle(bandB);
				break;
			case blendMode.normal:
				_dmesh_colorGeo_NORM.addTriangle(bandA);
				_dmesh_colorGeo_NORM.addTriangle(bandB);
				break;
			}
		}
	}
	
	/// <summary>
	/// Each ray walks from inA toward inB in inSegNum steps. Each step aims at inB shifted by a
	/// random XZ offset, with the random factor MathLib.rsplit scaled by inSegVariance. A step's
	/// length is the remaining distance divided by the steps left, and y rises by h/inSegNum, so
	/// after the last step y reaches inB.y.
	/// </summary>
	public void createXZLightningRay(Vector3 inA, Vector3 inB, Color inColor,int inNumRays, int inSegNum, float inSegVariance, float inAngleVariance,float customLinger = 0, float customFade = 0){
		Vector3 lastPoint;
		Vector3 newPointVector;
		
		float h = inB.y-inA.y;		//height of start and end points
		
		for(int iRay = 0; iRay < inNumRays; iRay++){
			lastPoint = inA;
			float lastToEndDist = (lastPoint - inB).magnitude;
			
			for(int iSeg = 0; iSeg < inSegNum; iSeg++){
				Vector3 srcPoint = new Vector3(lastPoint.x,lastPoint.y,lastPoint.z);
				float radDir = MathLib.getXZVec3DiffRadians(lastPoint, inB + new Vector3(MathLib.rsplit*inSegVariance,0,MathLib.rsplit*inSegVariance));
				// inSegNum-iSeg is at least 1 inside the loop, so this never divides by zero.
				float segLen = lastToEndDist/(inSegNum-iSeg);
				
				// With inSegNum 5, angle jitter applies to steps 0 to 2, length jitter to steps 0
				// and 1, and step 4 aims straight at inB. The tail therefore settles onto the
				// target.
				if(iSeg < inSegNum-2){
					radDir += MathLib.rsplit*inAngleVariance;
				}
				if(iSeg < inSegNum-3){
					segLen += (MathLib.rsplit* (segLen/1.5f) * (1+MathLib.rsplit*0.5f));
				}
				if(iSeg == inSegNum -1){
					radDir = MathLib.getXZVec3DiffRadians(lastPoint, inB);
				}
				
				newPointVector = MathLib.radiansToVector(radDir,segLen);
				lastPoint.x += newPointVector.x;
				lastPoint.y += (h/inSegNum);
				lastPoint.z += newPointVector.y;

				lastToEndDist = (lastPoint - inB).magnitude;
				
				// A linger or fade of zero means no value was given; they fall back to 20 and 0.9.
				if(customLinger == 0f){
					customLinger = 20f;
				}
				if(customFade == 0f){
					customFade = 0.9f;
				}	
				
				//main line color
				addGradientGeometryLine(blendMode.addMode, srcPoint, lastPoint, 2.8f, 
										inColor, 
										inColor, 
										customLinger, customFade, true);
				
				//super-light bloom color
				addGradientGeometryLine(blendMode.addMode, srcPoint, lastPoint, 12.5f, 
										inColor*0.25f, 
										inColor*0.25f,
										customLinger, customFade, true);
			}
		}
	}
	
	/// <summary>
	/// Returns null and changes nothing when all 100 pooled lines are in use. The length scale is
	/// the distance divided by 50, so a target 200 units away gives a z scale of 4.
	/// </summary>
	public GE_FX_EnergyDischargeLine setEnergyDischargeLine(Vector3 sourcePosition, Vector3 targetPosition, float scaleXMultiplier){
		GE_FX_EnergyDischargeLine obj = _objPool_energyDischargeLines.getAvailableObject<GE_FX_EnergyDischargeLine>();
		if (obj != null){
			obj.fxLineFade = 1;
			obj.transform.position = sourcePosition;
			// The line object points its local Z axis from the source at the target.
			obj.transform.rotation = Quaternion.LookRotation(targetPosition - sourcePosition);
			float thisDist = (targetPosition - sourcePosition).magnitude;
			obj.transform.localScale = new Vector3(5*scaleXMultiplier, 5f, thisDist/50);
		}
		return obj;
	}
	
	public MGBaseObject createSplatterAtLocation(Vector3 inPosition, float inScale){
		MGBaseObject obj = createSpriteNamed("gSplatter");
		obj.transform.position = inPosition;
		// The sprite is set to destruct itself, so no reference needs to be kept.
		obj.framerate = 0.5f;
		obj.autoDestruct = true;
		obj.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));
		obj.transform.localScale = Vector3.one * inScale;
		return obj;
	}
	
	/// <summary>
	/// The camera shake is applied even when no explosion can be taken from the pool. Below a y of
	/// 20 a hemisphere is used and its y field is set to 0, otherwise a full sphere is used. With
	/// explosionScale 2 the shake is 6, the flash size is 280, the spark speed is 70 and the wave
	/// size is 460.
	/// </summary>
	public void createExplosionAtLocation(Vector3 inPosition, float explosionScale, Material customExplosionMaterial = null, Transform customParticlePrefab = null){
		GE_GameMap.instance.shakeCamera(3f*explosionScale);		
		
		GE_FX_ExplosionHemisphere obj;
		if(inPosition.y < 20){
			obj = _objPool_explosions_hemi.getAvailableObject<GE_FX_ExplosionHemisphere>();
			if (obj != null){
				obj.transform.position = inPosition;
				obj.y = 0;
			}
		}else{
			obj = _objPool_explosions_full.getAvailableObject<GE_FX_ExplosionHemisphere>();
			if (obj != null){
				obj.transform.position = inPosition;
			}
		}
		// When the chosen pool is exhausted, no particle effect is spawned either.
		if(obj == null){
			return;
		}
		if(customExplosionMaterial != null && obj.renderer != null){
			obj.renderer.sharedMaterial = customExplosionMaterial;
		}
		obj.maxScale = explosionScale;
		
		if (customParticlePrefab == null){
			customParticlePrefab = OTTTDAssets.instance.fx_particleExplosion;
		}
		
		GE_FX_ExplosionParticle explosionParticle = createTypedObjectFromPrefab<GE_FX_ExplosionParticle>(customParticlePrefab);
		explosionParticle.transform.position = inPosition;
		explosionParticle.flash.startSize = 140f*explosionScale;
		explosionParticle.sparks.startSpeed = 35f*explosionScale;
		explosionParticle.wave.startSize = 230f*explosionScale;
		Vector3 dirToCam = (GE_GameMap.instance.mapCamera.transform.position - inPosition).normalized;
		// The flash is moved 200 units toward the camera.
		Vector3 newFlashPos = explosionParticle.flash.transform.position + (dirToCam*200);
		explosionParticle.flash.transform.position = newFlashPos;
	}
	
	public MGBaseObject createAntiAirBurstAtLocation(Vector3 inPosition){
		GE_GameMap.instance.shakeCamera(2f);
		MGBaseObject obj = createSpriteNamed("gToonPuff");
		// The puff is nudged 10 units toward negative Z from the given position.
		obj.transform.position = inPosition + new Vector3(0,0,-10);
		obj.framerate = 1f;
		obj.autoDestruct = true;
		obj.transform.rotation = Quaternion.Euler(new Vector3(45, 0, 0));
		obj.transform.localScale = Vector3.one * 2;
		return obj;
	}
	
	public MGBaseObject createToonPuffAtLocation(Vector3 inPosition){
		MGBaseObject obj = null;
		float scaleNum = 1;
		// Chooses one of three sprites at random; the rocket-trail sprite is drawn at half scale.
		int n = MathLib.randomIntFromArray(new int[]{0,1,2});
		switch (n){
			case 0:
				obj = createCustomSprite<GE_FX_EntrailPuff>("gToonPuff");
				break;
			case 1:
				obj = createCustomSprite<GE_FX_EntrailPuff>("gSplodeMiniWhite");
				break;
			case 2:
				obj = createCustomSprite<GE_FX_EntrailPuff>("gRocketTrailMini");
				scaleNum = 0.5f;
				break;
		}
		// The if uses Unity's object-to-bool test, so obj is left untouched if no sprite was
		// created.
		if (obj){
			obj.transform.position = inPosition;
			obj.framerate = 1f;
			obj.autoDestruct = true;
			obj.transform.rotation = Quaternion.Euler(new Vector3(45, 0, Random.value * 360));
			obj.transform.localScale = Vector3.one * scaleNum;
		}
		return obj;
	}
	
	public GE_FX_ExplosionEntrail attachedSmokeEntrailToObject(GameObject obj){
		GE_FX_ExplosionEntrail entrail = spawnExplosionEntrail(obj);
		// No finite lifespan, so Update keeps this entrail until the attached object is destroyed.
		entrail.useFiniteLifespan = false;
		entrail.useSmokeEntrail = true;
		return entrail;
	}
	
	public GE_FX_ExplosionEntrail attachedPuffEntrailToObject(GameObject obj){
		GE_FX_ExplosionEntrail entrail = spawnExplosionEntrail(obj);
		entrail.useFiniteLifespan = false;
		entrail.useSmokeyPuffs = true;
		return entrail;
	}
	
	public void attachedLineTrailToObject(GameObject obj, Color inTrailColor){
		GE_FX_ExplosionEntrail entrail = spawnExplosionEntrail(obj);
		entrail.useFiniteLifespan = false;
		entrail.useLineTrail = true;
		entrail.trailColor = inTrailColor;
	}
	
	public void createShrapExplosionAt(Vector3 inLocation, int inShrapNum, float inExplosiveForce, List<Transform> shrapSourceList, Vector3 inForceBias, bool useSmokeEntrails = false, bool useTrailLines = false, bool useSmokeyPuffs = false, bool isInvisProxy = false){
		// The fragment count depends on the performance setting. With a request of 8, extreme
		// gives 16, medium 8 and low 5; with 20, medium caps it at 10.
		if (GE_Main.currentPerformanceSetting == GE_Main.performanceSetting.extreme){
			inShrapNum*=2;
		}
		if (GE_Main.currentPerformanceSetting == GE_Main.performanceSetting.medium){
			if (inShrapNum > 10) inShrapNum = 10;
		}
		if (GE_Main.currentPerformanceSetting == GE_Main.performanceSetting.low){
			if (inShrapNum > 5) inShrapNum = 5;
		}
		// With a null source list, the loop creates nothing.
		for (int i = 0; i < inShrapNum; i++){
			float upwardOffset = Random.value;
			
			if (shrapSourceList != null){
				// Subtracting 0.0001 keeps the index below Count even when Random.value returns 1.
				// With three sources, a value of 1 gives floor(2.9999), which is 2.
				int randomListIndex = (int)(Mathf.Floor(Random.value*(shrapSourceList.Count-0.0001f)));
				GE_ExplodedShrap obj = createObjectFromPrefab(shrapSourceList[randomListIndex]) as GE_ExplodedShrap;
				obj.gameObject.layer = LayerMask.NameToLayer("nonRenderShrap");
				
				if (isInvisProxy){
					obj.setAsInvisProxy();
				}

				Vector3 shrapDir = new Vector3(MathLib.rsplit, upwardOffset, MathLib.rsplit);
				bool applyTorqueToo = true;
				// The bias is scaled by a random 0.25 to 1.0, so fragments spread around the
				// biased direction.
				obj.setForce(applyTorqueToo, shrapDir*inExplosiveForce + inForceBias*(0.25f + Random.value * 0.75f));
				obj.transform.position = inLocation + new Vector3(MathLib.rsplit*10, MathLib.rsplit*20, MathLib.rsplit*10);
				obj.transform.rotation = Quaternion.Euler(new Vector3(Random.value*360, Random.value*360, Random.value*360));
				if(useSmokeEntrails || useTrailLines || useSmokeyPuffs){
					GE_FX_ExplosionEntrail entrail = spawnExplosionEntrail(obj.gameObject);
					// The lifespan is 0.5 to 7.5 seconds. The fade is lifespan/8 moved halfway
					// toward 1, so a 4-second entrail gets 0.5, then 0.75.
					entrail.lifespan = 0.5f + Random.value * 7;
					entrail.entrailFadeBy = entrail.lifespan/8;
					entrail.entrailFadeBy += (1-entrail.entrailFadeBy)*0.5f;
					entrail.useLineTrail = useTrailLines;
					entrail.useSmokeEntrail = useSmokeEntrails;
					entrail.useSmokeyPuffs = useSmokeyPuffs;
				}
			}
		}
	}
	public GE_DynamicGroundRenderable createRandomBloodSplatterAtLocation(Vector3 inLocation){
		GE_DynamicGroundRenderable obj = createObjectFromPrefab(MGTools.getRandomElementFromList(OTTTDAssets.instance.splatter_blood)) as GE_DynamicGroundRenderable;
		// The height is 0.01 to 0.51, which keeps the decal just above y 0 with a random offset.
		obj.transform.position = new Vector3(inLocation.x, 0.01f + Random.value * 0.5f, inLocation.z);
		obj.gameObject.layer = LayerMask.NameToLayer("shrap");
		// The splatter is handed to the map as debris for baking.
		GE_GameMap.instance.setDebrisForBake(obj);
		return obj;
	}

	public override void Update(){
		// The list is walked backwards so removing the current entry does not skip the next one.
		for (int i = _explosionEntrails.Count-1; i >= 0;  i--){
			GE_FX_ExplosionEntrail thisEntrail = _explosionEntrails[i];
			if (thisEntrail.useFiniteLifespan){
				thisEntrail.lifespan -= MGTime.deltaTime;
				if (thisEntrail.lifespan < 0){
					_explosionEntrails.Remove(thisEntrail);
					continue;
				}
			}
			// Unity's null test is also true for destroyed objects, so entrails stop once their
			// target is gone.
			if (thisEntrail.attachedObj == null){
				_explosionEntrails.Remove(thisEntrail);
				continue;
			}
			float distanceMoved = Vector3.Distance(thisEntrail.attachedObj.transform.position, thisEntrail.currentPosition);
			// Work is only done once the object has moved past the threshold since the last
			// recorded point. Each line segment therefore links two recorded points.
			if (distanceMoved > thisEntrail.segmentDrawThreshhold){
				if (thisEntrail.useLineTrail){
					addGradientGeometryLine(blendMode.addMode, 
											thisEntrail.currentPosition, thisEntrail.attachedObj.transform.position, 
											5f, 
											thisEntrail.trailColor, thisEntrail.trailColor * thisEntrail.entrailFadeBy, 
											20, thisEntrail.entrailFadeBy,
											true);
				}
				// Updated after the line is drawn, so the next segment starts where this one
				// ended.
				thisEntrail.currentPosition = thisEntrail.attachedObj.transform.position;
				if (thisEntrail.useSmokeyPuffs){
					// This timer only advances on frames where the object moved past the
					// threshold. A puff fires once it exceeds a fresh random 0.1 to 1.1 seconds.
					thisEntrail.smokePuffTimer += MGTime.deltaTime;
					if (thisEntrail.smokePuffTimer > 0.1 + Random.value){
						thisEntrail.smokePuffTimer = 0;
						createToonPuffAtLocation(thisEntrail.attachedObj.transform.position);
					}
				}
				if (thisEntrail.useSmokeEntrail){
					// Roughly a quarter of qualifying frames drop a pooled rocket-trail sprite,
					// restarted from frame 0. Nothing is dropped when the pool is empty.
					if (Random.value > 0.75f){
						if (thisEntrail.attachedObj == null){
							_explosionEntrails.Remove(thisEntrail);
							continue;
						}else{
							MGBaseObject trailObj = _objPool_rocketTrails.getAvailableObject<MGBaseObject>();
							if (trailObj != null){
								trailObj.setCurrentFrame(0);
								trailObj.transform.position = thisEntrail.attachedObj.transform.position;
								trailObj.framerate = 1;
							}
						}
					}
				}
			}
		}
	}
}
