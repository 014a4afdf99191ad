using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

/// <summary>
/// Reads a mission file, Resources/missions/&lt;name&gt;.xml:
/// &lt;mission startingCash="400"&gt; holds &lt;wave initialDelay="20" leadOut="5"&gt; elements, each
/// holding its steps in order: &lt;spawn enemy="deathCod" count="5" interval="1.5" path="0"/&gt;,
/// &lt;message text="..." duration="4"/&gt;, &lt;engineEvent name="..."/&gt;,
/// &lt;waitCondition name="..."/&gt; and &lt;deploy tag="..."/&gt;. Every step may carry a delay in
/// seconds.
/// </summary>
public class GE_MissionLoader {
	public int startingCash;
	
	/// <summary>
	/// Waves are numbered from 1 in file order. Message steps are left out once the level has been
	/// won with its messages shown.
	/// </summary>
	public List<GE_MissionWave> loadMission(string inMissionName) {
		List<GE_MissionWave> waves = new List<GE_MissionWave>();
		TextAsset ta = (TextAsset)Resources.Load("missions/"+inMissionName, typeof(TextAsset));
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(ta.ToString());
		XmlElement mission = xmlDoc.DocumentElement;
		startingCash = int.Parse(mission.GetAttribute("startingCash"));
		bool skipMessages = MGLocalStorage.getInt("didShowMessagesOnLevel"+GE_Main.instance.getLevelNum().ToString(), 0) == 1;
		foreach (XmlElement waveElement in mission.GetElementsByTagName("wave")) {
			GE_MissionWave wave = new GE_MissionWave();
			wave.waveNum = waves.Count+1;
			wave.initialDelay = getFloat(waveElement, "initialDelay", 0f);
			wave.leadOut = getFloat(waveElement, "leadOut", 0f);
			foreach (XmlElement eventElement in waveElement.ChildNodes.OfType<XmlElement>()) {
				GE_WaveEvent waveEvent = new GE_WaveEvent();
				waveEvent.eventType = (GE_WaveEvent.ENUM_EventType)Enum.Parse(typeof(GE_WaveEvent.ENUM_EventType), eventElement.Name);
				if (skipMessages && waveEvent.eventType == GE_WaveEvent.ENUM_EventType.message) {
					continue;
				}
				waveEvent.delay = getFloat(eventElement, "delay", 0f);
				waveEvent.duration = getFloat(eventElement, "duration", 0f);
				waveEvent.engineEvent = eventElement.GetAttribute("name");
				waveEvent.message = eventElement.GetAttribute("text");
				waveEvent.deployTag = eventElement.GetAttribute("tag");
				waveEvent.enemyName = eventElement.GetAttribute("enemy");
				waveEvent.count = (int)getFloat(eventElement, "count", 1f);
				waveEvent.interval = getFloat(eventElement, "interval", 1f);
				waveEvent.pathID = (int)getFloat(eventElement, "path", 0f);
				wave.getWaveEvents().Add(waveEvent);
			}
			waves.Add(wave);
		}
		return waves;
	}
	
	private float getFloat(XmlElement inElement, string inName, float inDefault) {
		if (!inElement.HasAttribute(inName)) {
			return inDefault;
		}
		return float.Parse(inElement.GetAttribute(inName), CultureInfo.InvariantCulture);
	}
}
