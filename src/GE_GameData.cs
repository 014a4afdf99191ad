/*
 * Static store for the game's fixed data tables and the player's saved progress. init is a
 * coroutine that has to finish before most other members are used. It builds the XP table, splits
 * the built-in name strings into pools, and reads per-tower stats from the data/gamedata XML
 * resource. It then registers ability and skill types by name, and fills the weapon purchase
 * sequences, bonus ID tables, level list and message pools, yielding a rising number between
 * stages. The remaining methods read those tables or change shared static state: the hero team and
 * its three active slots, the weapon and armour inventories with their ID counters, and the
 * currencies. Persistence goes through MGLocalStorage, via the dataSave_/dataLoad_ pairs and the
 * setters that write as they change a value.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using System.Xml;

/// <summary>
/// Derives from MonoBehaviour, but every member is static, so callers use the class directly and
/// all state is shared for the whole run rather than per object.
/// </summary>
public class GE_GameData : MonoBehaviour
{
	/// <summary>
	/// Tower stats keyed first by the XML "type" attribute and then by attribute name; numeric
	/// attributes are stored as boxed floats and text attributes as strings, which decides which
	/// getter can read them.
	/// </summary>
	static Dictionary<string, Dictionary<string, object>> _gameData;
	
	/// <summary>
	/// Full name pools split from the comma-separated strings below; they are only read after init,
	/// and the unique-name path copies them into the matching Remaining list instead of changing
	/// them.
	/// </summary>
	static List<string> _heroSurnameList;
	static List<string> _genericHeroNameList;
	static List<string> _assaultHeroNameList;
	static List<string> _bombardierHeroNameList;
	static List<string> _rocketeerHeroNameList;
	static List<string> _engineerHeroNameList;
	static List<string> _reconHeroNameList;
	static List<string> _saboteurHeroNameList;
	static List<string> _scientistHeroNameList;

	/// <summary>
	/// Working copies for unique names: generateHeroName refills one from its full list when it is
	/// empty and removes every name it hands out, so a pool is used up before any name in it
	/// repeats.
	/// </summary>
	static List<string> _heroSurnameListRemaining;
	static List<string> _genericHeroNameListRemaining;
	static List<string> _assaultHeroNameListRemaining;
	static List<string> _bombardierHeroNameListRemaining;
	static List<string> _rocketeerHeroNameListRemaining;
	static List<string> _engineerHeroNameListRemaining;
	static List<string> _reconHeroNameListRemaining;
	static List<string> _saboteurHeroNameListRemaining;
	static List<string> _scientistHeroNameListRemaining;

	/// <summary>
	/// Next ID handed out by addWeaponToInventory and addArmourToInventory; the dataLoad_ methods
	/// set each to the highest loaded ID plus one, so new items never reuse a saved key.
	/// </summary>
	static int _inventoryUniqueWeaponIDGlobal;
	static int _inventoryUniqueArmourIDGlobal;
	static int _techLevel;
	/// <summary>
	/// In-memory copy of the "heroSlotsUnlocked" storage value; setHeroSlotsUnlocked only lets it
	/// go down when its override flag is set.
	/// </summary>
	static int _pendingHeroSlotsUnlock;
	static int _heroCoins;
	static int _numGems;
	/// <summary>
	/// Hero team keyed by team index; addHeroToTeam and dataLoad_heroTeam only use keys 0 to 8,
	/// matching the nine "heroTeam_slot" storage keys.
	/// </summary>
	static Dictionary<int, GE_HeroDataFile> _heroTeam;
	/// <summary>
	/// Weapon prefab names per weapon class in tier order: createHeroWeapon maps tier N to index
	/// N-1, and the list counts double as the best tier in GetBestWeaponTier.
	/// </summary>
	static List<string> _wpnPurchaseSequence_machineGuns;
	static List<string> _wpnPurchaseSequence_pistols;
	static List<string> _wpnPurchaseSequence_rocketLaunchers;
	static List<string> _wpnPurchaseSequence_mortarCannons;
	static List<string> _wpnPurchaseSequence_heavy;
	static List<string> _wpnPurchaseSequence_sniperRifles;
	public static int techLevelThresholdAdditional_heavy = 0;

	/// <summary>
	/// Order in which hero classes are handed out, filled once in init and returned as the live
	/// list by getClassUnlockSequence.
	/// </summary>
	static List<GE_HeroDataFile.ENUM_HeroClass> _classUnlockSequence;
	/// <summary>
	/// Team indices of the three heroes taken into play; -1 means the slot is empty, and
	/// addHeroToTeam fills the first slot still below zero.
	/// </summary>
	static int _activeHeroSlot1 = -1;
	static int _activeHeroSlot2 = -1;
	static int _activeHeroSlot3 = -1;

	/// <summary>
	/// Owned items keyed by their uniqueID, which the add methods assign from the counters above.
	/// </summary>
	static Dictionary<int, GE_HeroWeapon> _wpnInventory;
	static Dictionary<int, GE_HeroArmour> _armourInventory;

	/// <summary>
	/// Name-to-type tables used to build skills and abilities by reflection; _heroAbilities is the
	/// union of the seven per-class ability tables below, while _heroSkills is one flat table for
	/// all classes.
	/// </summary>
	static Dictionary<string, System.Type> _heroSkills;
	static Dictionary<string, System.Type> _heroAbilities;

	static Dictionary<string, System.Type> _assaultAbilities;
	static Dictionary<string, System.Type> _bombardierAbilities;
	static Dictionary<string, System.Type> _engineerAbilities;
	static Dictionary<string, System.Type> _rocketeerAbilities;
	static Dictionary<string, System.Type> _reconAbilities;
	static Dictionary<string, System.Type> _saboteurAbilities;
	static Dictionary<string, System.Type> _scientistAbilities;

	/// <summary>
	/// Bonus effect IDs mapped to short names; createHeroWeapon only uses the weapon table's keys,
	/// not its names.
	/// </summary>
	static Dictionary<int, string> _weaponBonusIDs;
	static Dictionary<int, string> _armourBonusIDs;

	/// <summary>
	/// Campaign levels in play order; GetLastLevelCompleted and the bulletin methods index into
	/// this list.
	/// </summary>
	static List<GE_LevelInfo> _gameLevels;
	static List<GE_LevelInfo> _demoLevels;
	/// <summary>
	/// When set, getBulletinCopy and getDebugBulletinCopy return a loss bulletin instead of the
	/// level's own message.
	/// </summary>
	public static bool lastLevelLost;
	static List<string> _heroDieMessage;
	/// <summary>
	/// Random numbers from 1 to 1336 drawn by GenerateNewBulletinSeeds; each pick is seed modulo
	/// list length, so the chosen message stays the same until the seeds are drawn again.
	/// </summary>
	static int bulletinLossesSeed;
	static int bulletinExtraSeed;
	static int bulletinPropagandaSeed;
	static List<string> _bulletinLosses;
	static List<string> _bulletinExtra;
	static List<string> _bulletinPropaganda;
	static List<string> _freeReviveMessage;

    /// <summary>
    /// game_version and minimumDataVersion are plain floats, so comparisons between them use float
    /// equality and ordering.
    /// </summary>
    public static float game_version = 1.05f;
    public static float minimumDataVersion = 0.67f;
    /// <summary>
    /// XP totals by index, built in init as i * 1000 * (1 + 0.1 * i): index 0 is 0, index 5 is
    /// 7500, index 10 is 20000.
    /// </summary>
    public static int[] xpLookupTable;

	/// <summary>
	/// Trademark sign appended after the company name in the message strings built below.
	/// </summary>
	public static string TM = "™";
	/// <summary>
	/// Comma-separated surname pool split in init without trimming, so an entry such as "the grey"
	/// keeps its inner space and becomes a two-word surname.
	/// </summary>
	public static string heroSurnames = "jenkins,jones,quinn,warfriend,laughpain,ryu,truman,hook,kruger,urkle,oddman,poppins,shields,drophammer,fenders,gattson,huge,kraemer,lupo,hurricane,hawk,zerks,cooper,vadar,boon,nihil,miller,sutherman,swift,harper,the grey,powers,twist,the wolf,the mad,the second,the eighth,bulletfist,moonflare,sunders,king,arcada,deltoro,thauron,vox,solaris,maelstrom,manvil,longtooth,extreme,storm,tungsten,mercury,klang,splint,killswitch,dune,schippe,blaze,hardstone,larks,knight,lopez,bane,yale,xanders,asmodus,cyrus,orion,theta,pluto,mars,flinders,steel,epsilon,wolfram,schittze,lovejoy,crickets,north,monk,gibson,bravo,the hammer,the kid,bravebeard,the wise,gumble,the strange,the manly,pope,ironhead,the loud,chumley,crow,the cunning,shawshank,lonestar,butler,archer,phoenix,rivers,hale,riker,mcbane,phalanx,hardfast,lister,rex,hedges,benson,cakes,brigs,overkill,spiff,noble,cross,clash,higs,jr,funk,mason,diamond,sharp,alpha,tye,chunks,styles,trump,wellington,bower,stringer,neptune,hertz,trope,the rock,hardblast,cliche,noblefist,blitz,spades,grinface,macho,kane,armada,jammer,versis,munch,von broad,diesel,rogue,wandergun,vanman,hunter,chambers,justice,truth,highland,chumston,brawnly,hound,defiance,vengeance,avengalist,smackdown,danger,pummel,pink,black,clobber,spacelord,3000,cheese,carnage,kink,ripley,triumph,law,force,houser,suave,judgement,freedom,willis,apex,damage,dragon,banshee,futuron,machine,catalsyt,tornado,boom,flame,mega,hellsong,kicks,fortune,quantum,flank,mcface,cipher,mcpunch,win,victory,flex,luther,sureshot,dingus,jin,manhattan,cisco,thrace,boy,smith,incarnate,moonborn,x,raid,viking,dawn,vice,virtuoso,centurion,chief,temple,ward,infinity,fist,vortex";
	/// <summary>
	/// Generic first names used for every class; entries such as "old man" contain a space, which
	/// createDefaultWeaponForHero's split on spaces then cuts down to "old".
	/// </summary>
	public static string genericHeroNames = "flappy,chuckles,pablo,gruff,giles,dusty,buster,jimmy,jonny,jet,chad,larry,pops,angry,old man,yorrik,ulysses,velarys,hoons,niles,rauther,jackson,mr,sgt,brother,spike,crash,smash,bolt,grud,blast,pierce,lance,gunther,klaus,lucky,gamble,old chum,patch,sid,apollo,ragnar,clutchy,falcon,marlowe,happy,roman,hagar,max,jax,bud,kid,cryptic,rage,charlie,sonic,bishop,mercer,clarence,logan,maverick,surge,galaxis,rain,mo,dog,retro,grim,mighty,danger,grave,rover,meatbag,skully,victor,miles,magic,fearsome,buck,boy,iron,klaxon,curly,kutter,razor,roundhouse,super,glocks,dark,excelsior,flex,original,master,horrace,battle,slayer,harbinger,zim,cyclone,floyd,duke,baron,corporal,marshal,captain,chairman,count,major,primal,total,the,ultra,stellar,supreme,ace,final,ultimate,senor";
	public static string assaultHeroNames = "bubba,thud,gunner,trigger,crazy,bigsy,lobo,tankus,knuckles,blam,frag,tough,sparta,gank,biff,crusher,big,wingus,massive,mega,laughing";
	public static string bombardierHeroNames = "thumper,boomer,sparky,slammer,bruiser,rocky,brick,manly,bronson,gideon,ghengis,bobo,goon,breaker";
	public static string rocketeerHeroNames = "jet,scud,nitro,nos,condor,thunder,stud,fumes,loco,devil,nero,walker,birdman,astro,cliff,flint,skyman,wings,roger";
	public static string engineerHeroNames = "spanner,ziff,arc,phase,booster,tricks,flux,sunny,kabal,rez,warper,jump,vector,crank,thrust,coil,charge,juice,circuit,turbo,trusty,jack,gears,shifter,clutch,trip";
	public static string reconHeroNames = "ranger,slim,shadow,strider,hawk,striker,maverick,silent,reacher,raider,fox,neko,shady,reaper,ronin,quickdraw,jager,hidden,scanner,spectre,ghost,yuri,boris";
	public static string saboteurHeroNames = "spooks,shifty,shiv,snake,bones,skully,sly,slick,hacker,blackhat,viper,booth,darkly,trickblade,tanto,shanks,ninja,vicious";
	public static string scientistHeroNames = "jolt,franken,dr,proton,dexter,pythagoras,mad,atom,gnarly,hermes,ein,brainy,newton,voltage,archimedes,professor,hatter";

	public static int techLevelThresholdModifier_mgun = -98;
	public static int techLevelThresholdAdditional_mgun = -2;
	public static int techLevelThresholdModifier_pistol = -98;
	public static int techLevelThresholdAdditional_pistol = 3;
	public static int techLevelThresholdModifier_heavy = -96;
	public static int techLevelThresholdModifier_tube = -96;
	public static int techLevelThresholdAdditional_tube = 6;
	public static int techLevelThresholdModifier_mortar = -97;
	public static int techLevelThresholdAdditional_mortar = 8;
	public static int techLevelThresholdModifier_sniper = -97;
	public static int techLevelThresholdAdditional_sniper = 3;

	/// <summary>
	/// Builds every static table in a fixed order and yields 5, 15, 30, 50, 70, 90 and 100 between
	/// stages; when run through Unity's StartCoroutine, each yielded number resumes the routine on
	/// a later frame. It has to complete before levels, abilities, weapon sequences or messages are
	/// used.
	/// </summary>
	public static IEnumerator init()
	{
        // Fills all 99 entries; values grow quadratically, for example index 98 gives 98 * 1000 *
        // 10.8 = 1058400, well within int range.
        xpLookupTable = new int[99];
        for (int i = 0; i < 99; i++)
        {
            float lTarget = i * 1000f * (1 + (i * 0.1f));
            xpLookupTable[i] = (int)lTarget;
        }
        // First stage boundary; a caller stepping the enumerator itself can read this number from
        // Current.
        yield return 5;
		// Each run allocates fresh containers, so a second call drops any team and inventory held
		// in memory along with the old tables.
		_gameData = new Dictionary<string, Dictionary<string, object>>();
		
		_heroTeam = new Dictionary<int, GE_HeroDataFile>();
		_wpnInventory = new Dictionary<int, GE_HeroWeapon>();
		_armourInventory = new Dictionary<int, GE_HeroArmour>();

		// Split(',') keeps empty entries, so a doubled comma in a name string would put an empty
		// name into the pool.
		_heroSurnameList = new List<string>();
		string[] surnameSplit = heroSurnames.Split(','); 
		for (int i = 0; i < surnameSplit.Length; i++)
		{
			_heroSurnameList.Add(surnameSplit[i]);
		}
		
		_genericHeroNameList = new List<string>();
		string[] genericHeroNameSplit = genericHeroNames.Split(','); 
		for (int i = 0; i < genericHeroNameSplit.Length; i++)
		{
			_genericHeroNameList.Add(genericHeroNameSplit[i]);
		}
		_assaultHeroNameList = new List<string>();
		string[] assaultHeroNameSplit = assaultHeroNames.Split(','); 
		for (int i = 0; i < assaultHeroNameSplit.Length; i++)
		{
			_assaultHeroNameList.Add(assaultHeroNameSplit[i]);
		}
		_bombardierHeroNameList = new List<string>();
		string[] bombardierHeroNameSplit = bombardierHeroNames.Split(','); 
		for (int i = 0; i < bombardierHeroNameSplit.Length; i++)
		{
			_bombardierHeroNameList.Add(bombardierHeroNameSplit[i]);
		}
		_rocketeerHeroNameList = new List<string>();
		string[] rocketeerHeroNameSplit = rocketeerHeroNames.Split(','); 
		for (int i = 0; i < rocketeerHeroNameSplit.Length; i++)
		{
			_rocketeerHeroNameList.Add(rocketeerHeroNameSplit[i]);
		}
		_engineerHeroNameList = new List<string>();
		string[] engineerHeroNameSplit = engineerHeroNames.Split(','); 
		for (int i = 0; i < engineerHeroNameSplit.Length; i++)
		{
			_engineerHeroNameList.Add(engineerHeroNameSplit[i]);
		}
		_reconHeroNameList = new List<string>();
		string[] reconHeroNameSplit = reconHeroNames.Split(','); 
		for (int i = 0; i < reconHeroNameSplit.Length; i++)
		{
			_reconHeroNameList.Add(reconHeroNameSplit[i]);
		}
		_saboteurHeroNameList = new List<string>();
		string[] saboteurHeroNameSplit = saboteurHeroNames.Split(','); 
		for (int i = 0; i < saboteurHeroNameSplit.Length; i++)
		{
			_saboteurHeroNameList.Add(saboteurHeroNameSplit[i]);
		}
		_scientistHeroNameList = new List<string>();
		string[] scientistHeroNameSplit = scientistHeroNames.Split(','); 
		for (int i = 0; i < scientistHeroNameSplit.Length; i++)
		{
			_scientistHeroNameList.Add(scientistHeroNameSplit[i]);
		}

		// Remaining pools start empty on purpose; generateHeroName fills each one from its full
		// list on first use.
		_heroSurnameListRemaining = new List<string>();
		_genericHeroNameListRemaining = new List<string>();
		_assaultHeroNameListRemaining = new List<string>();
		_bombardierHeroNameListRemaining = new List<string>();
		_rocketeerHeroNameListRemaining = new List<string>();
		_engineerHeroNameListRemaining = new List<string>();
		_reconHeroNameListRemaining = new List<string>();
		_saboteurHeroNameListRemaining = new List<string>();
		_scientistHeroNameListRemaining = new List<string>();
		yield return 15;
		// Resources.Load returns null when the asset is missing, which is handled next.
		TextAsset ta = (TextAsset)Resources.Load("data/gamedata", typeof(TextAsset));
		if (ta == null)
		{
			Debug.Log("failed to find asset: data/gamedata");
			
			// Stopping here leaves the tower table empty and the ability, skill, weapon, level and
			// message tables null, so later lookups into them will fail.
			yield break;
		}
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the parser does not fetch any external DTD or entity that the XML
		// refers to.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(ta.ToString());
		
		// Each tower element becomes one entry in _gameData; attributes it lacks are logged and
		// left out, and later float reads of them return 0.
		XmlNodeList towerList = xmlDoc.GetElementsByTagName("tower");
		foreach (XmlNode towerObj in towerList)
		{
			// Every tower element needs a "type" attribute: GetNamedItem returns null without it
			// and reading .Value then throws, stopping the coroutine.
			string towerType = towerObj.Attributes.GetNamedItem("type").Value;
			Dictionary<string, object> towerDictionary = new Dictionary<string, object>();
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("icon") != null)
			{
				// Text attributes (icon, buildName, description, dmgType, transformLink A to C)
				// are stored as strings, so only getStringValForTower can read them; unboxing them
				// as float would throw.
				towerDictionary.Add("icon", towerObj.Attributes.GetNamedItem("icon").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing icon for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("techLevel") != null)
			{
				// Numeric attributes go through float.Parse, which throws on text that is not a
				// number and stops the whole coroutine.
				towerDictionary.Add("techLevel", float.Parse(towerObj.Attributes.GetNamedItem("techLevel").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing techLevel for " + towerType);
			}
		
			if (towerObj.Attributes.GetNamedItem("conversionCost") != null)
			{
				towerDictionary.Add("conversionCost", float.Parse(towerObj.Attributes.GetNamedItem("conversionCost").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing conversionCost for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("maxLevel") != null)
			{
				towerDictionary.Add("maxLevel", float.Parse(towerObj.Attributes.GetNamedItem("maxLevel").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing maxLevel for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("cost") != null)
			{
				towerDictionary.Add("cost", float.Parse(towerObj.Attributes.GetNamedItem("cost").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing cost for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("costInc") != null)
			{
				towerDictionary.Add("costInc", float.Parse(towerObj.Attributes.GetNamedItem("costInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing costInc for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("buildName") != null)
			{
				towerDictionary.Add("buildName", towerObj.Attributes.GetNamedItem("buildName").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing buildName for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("description") != null)
			{
				towerDictionary.Add("description", towerObj.Attributes.GetNamedItem("description").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing description for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("health") != null)
			{
				towerDictionary.Add("health", float.Parse(towerObj.Attributes.GetNamedItem("health").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing health for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("healthInc") != null)
			{
				towerDictionary.Add("healthInc", float.Parse(towerObj.Attributes.GetNamedItem("healthInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing healthInc for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("aimSpeed") != null)
			{
				towerDictionary.Add("aimSpeed", float.Parse(towerObj.Attributes.GetNamedItem("aimSpeed").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing aimSpeed for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("aimSpeedInc") != null)
			{
				towerDictionary.Add("aimSpeedInc", float.Parse(towerObj.Attributes.GetNamedItem("aimSpeedInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing aimSpeedInc for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("resP") != null)
			{
				towerDictionary.Add("resP", float.Parse(towerObj.Attributes.GetNamedItem("resP").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resP for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resPInc") != null)
			{
				towerDictionary.Add("resPInc", float.Parse(towerObj.Attributes.GetNamedItem("resPInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resPInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resE") != null)
			{
				towerDictionary.Add("resE", float.Parse(towerObj.Attributes.GetNamedItem("resE").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resE for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resEInc") != null)
			{
				towerDictionary.Add("resEInc", float.Parse(towerObj.Attributes.GetNamedItem("resEInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resEInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resF") != null)
			{
				towerDictionary.Add("resF", float.Parse(towerObj.Attributes.GetNamedItem("resF").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resF for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resFInc") != null)
			{
				towerDictionary.Add("resFInc", float.Parse(towerObj.Attributes.GetNamedItem("resFInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resFInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resC") != null)
			{
				towerDictionary.Add("resC", float.Parse(towerObj.Attributes.GetNamedItem("resC").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resC for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("resCInc") != null)
			{
				towerDictionary.Add("resCInc", float.Parse(towerObj.Attributes.GetNamedItem("resCInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing resCInc for " + towerType);
			}
			//-----------------------
			if (towerObj.Attributes.GetNamedItem("dmgType") != null)
			{
				towerDictionary.Add("dmgType", towerObj.Attributes.GetNamedItem("dmgType").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing dmgType for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("dmg") != null)
			{
				towerDictionary.Add("dmg", float.Parse(towerObj.Attributes.GetNamedItem("dmg").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing dmg for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("dmgInc") != null)
			{
				towerDictionary.Add("dmgInc", float.Parse(towerObj.Attributes.GetNamedItem("dmgInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing dmgInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("RPS") != null)
			{
				towerDictionary.Add("RPS", float.Parse(towerObj.Attributes.GetNamedItem("RPS").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing RPS for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("RPSInc") != null)
			{
				towerDictionary.Add("RPSInc", float.Parse(towerObj.Attributes.GetNamedItem("RPSInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing RPSInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("magSize") != null)
			{
				towerDictionary.Add("magSize", float.Parse(towerObj.Attributes.GetNamedItem("magSize").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing magSize for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("magSizeInc") != null)
			{
				towerDictionary.Add("magSizeInc", float.Parse(towerObj.Attributes.GetNamedItem("magSizeInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing magSizeInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("reloadTime") != null)
			{
				towerDictionary.Add("reloadTime", float.Parse(towerObj.Attributes.GetNamedItem("reloadTime").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing reloadTime for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("reloadTimeInc") != null)
			{
				towerDictionary.Add("reloadTimeInc", float.Parse(towerObj.Attributes.GetNamedItem("reloadTimeInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing reloadTimeInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("range") != null)
			{
				towerDictionary.Add("range", float.Parse(towerObj.Attributes.GetNamedItem("range").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing range for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("rangeInc") != null)
			{
				towerDictionary.Add("rangeInc", float.Parse(towerObj.Attributes.GetNamedItem("rangeInc").Value));
			}
			else
			{
				Debug.LogError("gamedata xml is missing rangeInc for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("transformLinkA") != null)
			{
				towerDictionary.Add("transformLinkA", towerObj.Attributes.GetNamedItem("transformLinkA").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing transformLinkA for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("transformLinkB") != null)
			{
				towerDictionary.Add("transformLinkB", towerObj.Attributes.GetNamedItem("transformLinkB").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing transformLinkB for " + towerType);
			}
			if (towerObj.Attributes.GetNamedItem("transformLinkC") != null)
			{
				towerDictionary.Add("transformLinkC", towerObj.Attributes.GetNamedItem("transformLinkC").Value.ToString());
			}
			else
			{
				Debug.LogError("gamedata xml is missing transformLinkC for " + towerType);
			}
			//-------
			_gameData.Add(towerType, towerDictionary);
		}
		yield return 30;
		// Both tables start empty and are filled class by class below; any repeated name across
		// classes would make Add throw during init.
		_heroAbilities = new Dictionary<string, System.Type>();
		_heroSkills = new Dictionary<string, System.Type>();
		
		_assaultAbilities = new Dictionary<string, System.Type>();
		_assaultAbilities.Add("shockWave",typeof(GE_ActiveAbility_ShockWave));
		_assaultAbilities.Add("berserk",typeof(GE_ActiveAbility_Berserk));
		_assaultAbilities.Add("rebounder",typeof(GE_ActiveAbility_Rebounder));
		_assaultAbilities.Add("healWave",typeof(GE_ActiveAbility_HealWave));
		_assaultAbilities.Add("berserkWave",typeof(GE_ActiveAbility_BerserkWave));
		// Copies the class table into the shared ability table so getActiveAbilityByName can
		// resolve a name without knowing the class.
		foreach(KeyValuePair<string, System.Type> kvp in _assaultAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		// Passive skills are not split by class: they all go into _heroSkills, which
		// getPassiveSkillByName searches by name.
		_heroSkills.Add("thickSkin",typeof(GE_PassiveSkill_ThickSkin));
		_heroSkills.Add("fieldMedic",typeof(GE_PassiveSkill_FieldMedic));
		_heroSkills.Add("frontLine",typeof(GE_PassiveSkill_FrontLine));
		_heroSkills.Add("pointBlank",typeof(GE_PassiveSkill_PointBlank));
		_heroSkills.Add("vengeance",typeof(GE_PassiveSkill_Vengeance));
		
		_bombardierAbilities = new Dictionary<string, System.Type>();
		_bombardierAbilities.Add("deathpocalypse",typeof(GE_ActiveAbility_Deathpocalypse));
		_bombardierAbilities.Add("electrobomb",typeof(GE_ActiveAbility_Electrobomb));
		_bombardierAbilities.Add("firebomb",typeof(GE_ActiveAbility_Firebomb));
		_bombardierAbilities.Add("fragbomb",typeof(GE_ActiveAbility_Fragbomb));
		
		foreach(KeyValuePair<string, System.Type> kvp in _bombardierAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		_heroSkills.Add("bombWhisperer",typeof(GE_PassiveSkill_BombWhisperer));
		_heroSkills.Add("fireproof",typeof(GE_PassiveSkill_Fireproof));
		_heroSkills.Add("unstable",typeof(GE_PassiveSkill_Unstable));
		_heroSkills.Add("nowhereToRun",typeof(GE_PassiveSkill_NowhereToRun));
		
		_rocketeerAbilities = new Dictionary<string, System.Type>();
		_rocketeerAbilities.Add("jetpack",typeof(GE_ActiveAbility_Jetpack));
		_rocketeerAbilities.Add("superStrike",typeof(GE_ActiveAbility_SuperStrike));
		_rocketeerAbilities.Add("rocketHell",typeof(GE_ActiveAbility_RocketHell));
		_rocketeerAbilities.Add("defenderDrone",typeof(GE_ActiveAbility_DefenderMine));
		foreach(KeyValuePair<string, System.Type> kvp in _rocketeerAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		_heroSkills.Add("advRocketry1",typeof(GE_PassiveSkill_AdvancedRocketry1));
		_heroSkills.Add("advRocketry2",typeof(GE_PassiveSkill_AdvancedRocketry2));
		_heroSkills.Add("incendiaryGibs",typeof(GE_PassiveSkill_IncendiaryGibs));
		_heroSkills.Add("antiAir",typeof(GE_PassiveSkill_AntiAir));
		_heroSkills.Add("hqGuideAssist",typeof(GE_PassiveSkill_HQGuideAssist));
		_heroSkills.Add("gotBack",typeof(GE_PassiveSkill_GotBack));
		
		_engineerAbilities = new Dictionary<string, System.Type>();
		_engineerAbilities.Add("remoteRepair",typeof(GE_ActiveAbility_InstaRepair));
		_engineerAbilities.Add("repairWave",typeof(GE_ActiveAbility_RepairWave));
		_engineerAbilities.Add("shieldDeploy",typeof(GE_ActiveAbility_ShieldDeploy));
		_engineerAbilities.Add("shieldWave",typeof(GE_ActiveAbility_ShieldWave));
		_engineerAbilities.Add("ultratower",typeof(GE_ActiveAbility_Ultratower));
		foreach(KeyValuePair<string, System.Type> kvp in _engineerAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		_heroSkills.Add("mechanic",typeof(GE_PassiveSkill_Mechanic));
		_heroSkills.Add("autoShield",typeof(GE_PassiveSkill_Autoshield));
		_heroSkills.Add("repairRange",typeof(GE_PassiveSkill_RepairRange));
		_heroSkills.Add("surgeArrest",typeof(GE_PassiveSkill_SurgeArrest));
		_heroSkills.Add("mgAdept",typeof(GE_PassiveSkill_MGAdept));
		_heroSkills.Add("ultramechanic",typeof(GE_PassiveSkill_UltraMechanic));
		
		_reconAbilities = new Dictionary<string, System.Type>();
		_reconAbilities.Add("satCannon",typeof(GE_ActiveAbility_SatCannon));
		_reconAbilities.Add("airSupport",typeof(GE_ActiveAbility_AirSupport));
		_reconAbilities.Add("cloak",typeof(GE_ActiveAbility_InvisibilityCloak));
		_reconAbilities.Add("automark",typeof(GE_ActiveAbility_AutoMark));
		_reconAbilities.Add("markEnemy",typeof(GE_ActiveAbility_MarkEnemy));
		_reconAbilities.Add("cloakingField",typeof(GE_ActiveAbility_CloakingField));
		foreach(KeyValuePair<string, System.Type> kvp in _reconAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		_heroSkills.Add("deadshot",typeof(GE_PassiveSkill_Deadshot));
		_heroSkills.Add("pistolGenius",typeof(GE_PassiveSkill_PistolGenius));
		_heroSkills.Add("sneak",typeof(GE_PassiveSkill_Sneak));
		_heroSkills.Add("advancedRunner",typeof(GE_PassiveSkill_AdvancedRunner));
		
		_saboteurAbilities = new Dictionary<string, System.Type>();
		_saboteurAbilities.Add("cripplingBlast",typeof(GE_ActiveAbility_CripplingBlast));
		_saboteurAbilities.Add("disruptionField",typeof(GE_ActiveAbility_DisruptionField));
		_saboteurAbilities.Add("ruin",typeof(GE_ActiveAbility_Ruin));
		_saboteurAbilities.Add("landmine",typeof(GE_ActiveAbility_Landmine));
		_saboteurAbilities.Add("firemine",typeof(GE_ActiveAbility_Firemine));
		foreach(KeyValuePair<string, System.Type> kvp in _saboteurAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		_heroSkills.Add("backstab",typeof(GE_PassiveSkill_Backstab));
		_heroSkills.Add("blackhat",typeof(GE_PassiveSkill_Blackhat));
		_heroSkills.Add("ouroboros",typeof(GE_PassiveSkill_Ouroboros));
		_heroSkills.Add("sabotage",typeof(GE_PassiveSkill_Sabotage));
		
		_scientistAbilities = new Dictionary<string, System.Type>();
		_scientistAbilities.Add("antirealityBlast",typeof(GE_ActiveAbility_AntiRealityBlast));
		_scientistAbilities.Add("badPotion",typeof(GE_ActiveAbility_BadPotion));
		_scientistAbilities.Add("clone",typeof(GE_ActiveAbility_Clone));
		_scientistAbilities.Add("quantumField",typeof(GE_ActiveAbility_QuantumField));
		foreach(KeyValuePair<string, System.Type> kvp in _scientistAbilities)
		{
			_heroAbilities.Add(kvp.Key, kvp.Value);
		}
		_heroSkills.Add("currentMaster",typeof(GE_PassiveSkill_CurrentMaster));
		_heroSkills.Add("bulletVest",typeof(GE_PassiveSkill_BulletVest));
		_heroSkills.Add("shockVest",typeof(GE_PassiveSkill_ShockVest));
		_heroSkills.Add("flameVest",typeof(GE_PassiveSkill_FlameVest));
		_heroSkills.Add("fieldProfessor",typeof(GE_PassiveSkill_FieldProfessor));
		_heroSkills.Add("autoClone",typeof(GE_PassiveSkill_AutoClone));
		_heroSkills.Add("endurance",typeof(GE_PassiveSkill_Endurance));
		_heroSkills.Add("energyAdept",typeof(GE_PassiveSkill_EnergyAdept));
		_heroSkills.Add("farSight",typeof(GE_PassiveSkill_FarSight));
		_heroSkills.Add("fireAdept",typeof(GE_PassiveSkill_FireAdept));
		_heroSkills.Add("impactAdept",typeof(GE_PassiveSkill_ImpactAdept));
		_heroSkills.Add("quickFoot",typeof(GE_PassiveSkill_QuickFoot));
		_heroSkills.Add("rapidHealing",typeof(GE_PassiveSkill_RapidHealing));
		_heroSkills.Add("reloadAdept",typeof(GE_PassiveSkill_ReloadAdept));
		_heroSkills.Add("sharpShooter",typeof(GE_PassiveSkill_SharpShooter));
		_heroSkills.Add("hqDefender",typeof(GE_PassiveSkill_HQDefender));
		
		// Twelve weapon bonus IDs, 0 to 11; createHeroWeapon picks from these keys at random.
		_weaponBonusIDs = new Dictionary<int, string> ();
		_weaponBonusIDs.Add(0, "dmg");
		_weaponBonusIDs.Add(1, "range");
		_weaponBonusIDs.Add(2, "crit");
		_weaponBonusIDs.Add(3, "reload");
		_weaponBonusIDs.Add(4, "movement");
		_weaponBonusIDs.Add(5, "chanceSlow");
		_weaponBonusIDs.Add(6, "chanceCripple");
		_weaponBonusIDs.Add(7, "rof");
		_weaponBonusIDs.Add(8, "magSize");
		_weaponBonusIDs.Add(9, "airBonus");
		_weaponBonusIDs.Add(10, "aoe");
		_weaponBonusIDs.Add(11, "xp");
	
	yield return 50;
		// Tier order matters: index 0 is the tier-1 weapon that createDefaultWeaponByClass hands
		// out and that resetWeaponsNotified skips. The lists hold 8 machine guns, 7 pistols, 5
		// rocket launchers, 5 mortars, 4 heavy weapons and 5 sniper rifles.
		_wpnPurchaseSequence_machineGuns = new List<string>();
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_HCI_MG_MK1");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_HCI_MG_MK2");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_HCI_MG_MK3");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_gat9Semi");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_ak5000");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_m6000LMG");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_tommy2000");
		_wpnPurchaseSequence_machineGuns.Add("wpn_mgun_crucifixer");
		
		_wpnPurchaseSequence_pistols = new List<string>();
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_HCIMagnum");
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_raijin88ex");
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_MP5_Covert");
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_st1phaser");
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_longJohn");
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_schrimp7");
		_wpnPurchaseSequence_pistols.Add("wpn_pistol_spaceGun");
		
		
		_wpnPurchaseSequence_rocketLaunchers = new List<string>();
		_wpnPurchaseSequence_rocketLaunchers.Add("wpn_tube_HCIRPGMK1");
		_wpnPurchaseSequence_rocketLaunchers.Add("wpn_tube_WASP4R");
		_wpnPurchaseSequence_rocketLaunchers.Add("wpn_tube_acupuncher");
		_wpnPurchaseSequence_rocketLaunchers.Add("wpn_tube_tankbuster");
		_wpnPurchaseSequence_rocketLaunchers.Add("wpn_tube_lavabird");
		
		
		_wpnPurchaseSequence_mortarCannons = new List<string>();
		_wpnPurchaseSequence_mortarCannons.Add("wpn_mortar_HCI_mortar_Mk1");
		_wpnPurchaseSequence_mortarCannons.Add("wpn_mortar_scallywag");
		_wpnPurchaseSequence_mortarCannons.Add("wpn_mortar_fatcat");
		_wpnPurchaseSequence_mortarCannons.Add("wpn_mortar_amplifirer");
		_wpnPurchaseSequence_mortarCannons.Add("wpn_mortar_englishBreakfast");
		
		
		_wpnPurchaseSequence_heavy = new List<string>();
		_wpnPurchaseSequence_heavy.Add("wpn_heavy_HCI_zappa");
		_wpnPurchaseSequence_heavy.Add("wpn_heavy_teslafelon");
		_wpnPurchaseSequence_heavy.Add("wpn_heavy_tachyonHyperblaster");
		_wpnPurchaseSequence_heavy.Add("wpn_heavy_blamhammer");
		
		
		_wpnPurchaseSequence_sniperRifles = new List<string>();
		_wpnPurchaseSequence_sniperRifles.Add("wpn_sniper_HCIBoltActionMk1");
		_wpnPurchaseSequence_sniperRifles.Add("wpn_sniper_oldFaithful");
		_wpnPurchaseSequence_sniperRifles.Add("wpn_sniper_railGun");
		_wpnPurchaseSequence_sniperRifles.Add("wpn_sniper_rs44SemiAuto");
		_wpnPurchaseSequence_sniperRifles.Add("wpn_sniper_woodpecker");
		
		// Eight armour bonus IDs, 0 to 7; nothing in this class reads this table after filling it.
		_armourBonusIDs = new Dictionary<int, string> ();
		_armourBonusIDs.Add(0, "health");
		_armourBonusIDs.Add(1, "movement");
		_armourBonusIDs.Add(2, "xp");
		_armourBonusIDs.Add(3, "reflect");
		_armourBonusIDs.Add(4, "detectRadius");
		_armourBonusIDs.Add(5, "repairSpeed");
		_armourBonusIDs.Add(6, "repairRange");
		_armourBonusIDs.Add(7, "healSpeed");
		//-------
		
		_classUnlockSequence = new List<GE_HeroDataFile.ENUM_HeroClass>();
		// Engineer comes first, then assault, recon, rocketeer, saboteur, bombardier and
		// scientist.
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.engineer);
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.assault);
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.recon);
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.rocketeer);
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.saboteur);
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.bombardier);
		_classUnlockSequence.Add(GE_HeroDataFile.ENUM_HeroClass.scientist);
	yield return 70;
		//-------
		
		_gameLevels = new List<GE_LevelInfo>();
		// Twenty levels, each in world 1 with a 500-coin reward; an empty display name makes
		// createLevelInfo derive one from the prefab name, and the last two strings are the
		// briefing text and the bulletin shown after the level is completed.
		_gameLevels.Add(createLevelInfo("tutorial", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Listen up grunt! Welcome to your first day at HEROCORP"+TM+". We've established a beachhead on the other side of the rift, you just gotta keep it defended. Build some towers, kill the enemy, yadda yadda yadda I'm going on my lunch break.",
		                "Earth can sleep safe tonight following HEROCORP"+TM+"'s first foray to the dimension of steampunk crustaceans. Though untested by battle the troops performed within parameters, resulting in devastating losses for the enemy."
		                ));
		                
		_gameLevels.Add(createLevelInfo("secondContact", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Oh crap, you're alive. Looks like Greg in Accounts Payable just won five bucks. Things ain't always gonna be a cakewalk though. We've gotten reports that a bigger alien force is headed your way. Keep calm and keep killing.",
		                "Further excellent news from the other side of the rift as HEROCORP"+TM+"'s brave contractors continued to dominate the vile denizens of the Steamcrust dimension. Early reports from the frontlines suggest the battlefield smells 'delicious'."
		                ));
		                
		_gameLevels.Add(createLevelInfo("blundercliff", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "You've got some company, kid! We're sending an assault specialist to help you with your next mission. You better keep him alive though, otherwise I'll bury you in so much paperwork you will think you're a filing cabinet.",
		                "HEROCORP"+TM+" is excited to announce the successful deployment of the new Assault specialist, who assisted in increasing enemy combatant casualties by a pleasing 648%. In addition, they also make a mean vegetarian lasagna."
		                ));
		                
		
		
		_gameLevels.Add(createLevelInfo("theWoods", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Sorry to interrupt your beach holiday, but the lab nerds have tuned into a new dimension that we need to 'pre-emptively defend' the s#!t out of. Word is this one is pretty scary, so make sure you pack a spare pair of pants.",
		                "Horror turned to jubilation today as the recently discovered Nightmare dimension proved no match for the courageous defence mounted by HEROCORP"+TM+"'s expert enemy eradicators. Analysts have describe the newly discovered world as 'kooky', 'spooky' and 'altogether ooky'."
		                ));
		                
		_gameLevels.Add(createLevelInfo("surrounded", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Our sensors indicate that you're surrounded by the undead. I'm gonna make some popcorn, this is gonna be great to watch! Oh yeah, we're sending you another guy, recon speciality this time. Make sure he doesn't get zombified.",
		                "Despite overwhelming odds, the gallant employees of HEROCORP"+TM+" dished up a hot serving of pre-emptive defence to the loathesome hordes of the Nightmare dimension. Analysts are describing the battle as 'reminiscent of Romero's finest'."
		                ));
		
		_gameLevels.Add(createLevelInfo("screwForest", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Apparently the damn Steamcrusties are serving up something a little stronger, so you're due back on the beach - hope you're in the mood for some seafood. Don't forget your lobster bib, this is gonna get messy!",
		                "HEROCORP"+TM+" made a triumphant return to the Steamcrust dimension today, facing down increasingly powerful foes without breaking a sweat and bringing back valuable resources for the sushi restaurants of Earth."
		                ));
		                
		_gameLevels.Add(createLevelInfo("rockpool", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "You like wide open spaces, marine? Whaddaya mean they're a nightmare to defend? Ahhh, quit your bellyaching and bring me back a doggy bag. I've got a powerful hunger for some shrimp!",
		                "Despite engaging with the horrible denizens of the Steamcrust dimension on one of the largest battlefields to date, the valiant employees of HEROCORP"+TM+" were able to deliver pre-emptive defence efficiently and effectively. However, post-skimish clean up was hampered by a shortage of tartare sauce."
		                ));
		                
		_gameLevels.Add(createLevelInfo("midBossAirfield", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Something's coming your way, recruit. Something BIG! You want a hint? Duuuuuun dun, duuuuun dun, dun dun dun dun dun dun... Now quit stalling and go kill it!",
		                "Shocking scenes today as HEROCORP"+TM+" went toe-to-fin with a giant airborne shark, which is apparently revered as a blasphemous god by the sickening inhabitants of the Steamcrust dimension. Thankfully no bigger boats were needed to secure victory."
		                ));
		                
		_gameLevels.Add(createLevelInfo("theClearing", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Back to the Nightmare dimension today, soldier. It's kinda like an episode of Scooby Doo, except there's no Mr Withers who runs the haunted amusement park - these monsters are the real deal.",
		                "HEROCORP"+TM+" is proud to report that the latest incursion into the Nightmare dimension was a resounding success. The new Saboteur unit dominated the battlefield, introducing the enemy to a range of sneaky tricks that left them resting in pieces."
		                ));
		                
		_gameLevels.Add(createLevelInfo("gnarledForest", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "I've been watching horror movies, looking for tips to help your efforts in the Nightmare dimension. Basically try not to be a blonde teenage girl, don't split up to investigate strange noises and try to stay a virgin. Follow these rules and you should be in the sequel...I mean next mission.",
		                "Today's emphatic victory against the phantoms of the Nightmare dimension has confirmed that HEROCORP"+TM+" are indeed the ones to call when there's something strange in your neighbourhood. Critics are lauding the company's strong 'ain't afraid of no ghosts' stance."
		                ));
		                
		_gameLevels.Add(createLevelInfo("thePits", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Hey soldier, I'm Steve - Your regular briefing agent is away sick today. They left me a note to pass on to you... lemme see... Ah, here it is: \"kill everything\". Think you can handle that?",
		                "Explosive results on the battlefield today as the HEROCORP"+TM+" bombardier unit joined the effort in the Nightmare dimension. Combat analysts have reported difficulties in tallying an accurate bodycount, due to the extreme fragmentation of the enemy's remains."
		                ));
		                
		_gameLevels.Add(createLevelInfo("entrailByFire", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "You think you've got it tough in the Steamcrust dimension, soldier? Well the coffee machine is broken at HEROCORP"+TM+" HQ. I always knew war was hell, but nobody told me it would be this bad. Shoot a bunch of enemies or whatever, I'm going out for a cup of joe.",
		                "Corporate synergy reached new levels of excellence today as the HEROCORP"+TM+" medical department tested out its new Healthgun in the Steamcrust dimension. Employee injuries reached an all-time low, which is more than can be said for the enemy."
		                ));
		                
		_gameLevels.Add(createLevelInfo("gilesClanFactory", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Hey buddy, got plans for the weekend? Oh, you're just gonna stay in the Steamcrust dimension and shoot a bunch of bloodthirsty freaks? Yeah, that's cool. I was going to invite you to my birthday barbecue but, y'know, whatever. Have fun with your mission, I guess.",
		                "Nerds, dweebs and pencilnecks everywhere are walking tall following the successful battlefield implementation of the HEROCORP"+TM+" scientist unit. Among the other grevious injuries caused to the enemy, a lot of sand got kicked in faces today."
		                ));
		                
		_gameLevels.Add(createLevelInfo("mountTranquil", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Ready for your briefing, soldier? Well, too bad - our scanner systems are down, so we don't know what you're facing today. Odds are it'll probably be wave after wave of ghastly enemies hellbent on your destruction. Good luck with that.",
		                "The denizens of the Nightmare dimension revealed the true depths of their depraved beliefs after unleashing Tentagram cultists against the courageous employees of HEROCORP"+TM+". The double threat of guns and market capitalism quickly set them straight."
		                ));
		                
		_gameLevels.Add(createLevelInfo("mouldyGrotto", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Sorry to inform you that your request for medical assitance for an 'itchy trigger finger' has been denied - you're going to need it for today's battle. Keep those bullets flying and enemies dying!",
		                "Following today's emphatic victory, HEROCORP"+TM+" would like to take the opportunity to remind all prospective clients that it's not the size of the battlefield that counts, but what you do with it. Mostly, what we do is win."
		                ));
		                
		_gameLevels.Add(createLevelInfo("giantEnemyVillage", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Instead of today's usual briefing, I've come up with a haiku to describe your mission:\nEnemies must die\nBuild some towers, shoot your gun\nMake HEROCORP"+TM+" Proud",
		                "HEROCORP"+TM+" employees in the Steamcrust dimension are getting a good night's sleep after one of the longest engagements in the current pre-emptive defence initiative. The laundry division will be putting in overtime to make sure they are battle ready for tomorrow."
		                ));
		                
		_gameLevels.Add(createLevelInfo("fortGib", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Tell me soldier, do you ever get tired of the killing? Trick question - everyone knows HEROCORP"+TM+" employees relish the prospect of combat! There's a whole lot of combat for you to relish today, so don't let me keep you.",
		                "HEROCORP"+TM+" stock is skyrocketing following the latest victory over the Steamcrust forces. Unfortunately, the sheer amount of munitions expended has resulted in our 'Bullets For Babies' scheme being delayed, however this has given the science team more time to figure out a use for all the excess babies."
		                ));
		                
		_gameLevels.Add(createLevelInfo("aHarkenSleekTree", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Our sensors are showing a gigantic life form at the epicentre of enemy activity in the Steamcrust dimension. At first we thought it was locked in ancient, dreamless sleep, but it seems to be awakening. Make sure you've spent all your skill points - it looks like you're gonna need them!",
		                "Marine biologists were both elated and devastated today, following the discovery and destruction of a Kraken-esque creature in the Steamcrust dimension. HEROCORP"+TM+" battlefield contractors claim that careful study was carried out on the specimen, although it mainly focused on how much damage it could take."
		                ));
		                
		_gameLevels.Add(createLevelInfo("toothyMarshes", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, string.Empty, 
		                "Can it really be called the Nightmare dimension if you're not at high school in your underwear? Something to think about while you're blasting the enemy into tiny, bloody pieces. Hop to it, soldier!",
		                "Bullets, brains and brawn once again won the day in the Nightmare dimension as wave after wave of undead fell to the tenacious defense engineered by the finest employees HEROCORP"+TM+" has to offer."
		                ));
		                
		// The only level here with a non-empty reward ID string.
		_gameLevels.Add(createLevelInfo("midBossRevenge", string.Empty, 1, GE_LevelInfo.ENUM_RewardType.coins, 500, "#$^%$&^$^ /6365 2#%%?% 45 /$%$", 
		                "Something strange is going on, solidier. Our scanners are showing that the giant flying shark is back...but in the Nightmare dimension? Are our enemies collaborating? Well, you killed it once before so just do that again but harder this time.",
		                "Bewilderment gripped the battlefield today as HEROCORP"+TM+" employees faced down not one but two zombified versions of the giant, airborne shark from the Steamcrust dimension. The HEROCORP"+TM+" science division is already trying to ascertain if the enemy has discovered rift technology on its own. Only time will tell..."
		                ));
		yield return 90;
		// Seeds are drawn before the message lists exist; that is fine because they are only used
		// as indices at read time.
		GenerateNewBulletinSeeds();
		// Thirteen loss bulletins; GetRandomBulletinLoss picks one with bulletinLossesSeed % 13,
		// so seed 100 gives index 9, the tenth entry.
		_bulletinLosses = new List<string>();
		_bulletinLosses.Add("HEROCORP"+TM+" regrets to inform you that you did not satisfactorily synergise a roadmap to victory by creating a spike in the 'dead enemies' metrics. Please, feel free to do better next time.");
		_bulletinLosses.Add("Some battles were not meant to be won. Except the one you just failed. Get back in there and protect our freedom!");
		_bulletinLosses.Add("There is no I in TEAM but there is one in FAIL. This defeat is going on your permanent record.");
		_bulletinLosses.Add("Did you read the mission brief properly? It said to win. Try again and this time try not to mess it up.");
		_bulletinLosses.Add("No dessert for you until you go back out there and show the enemy what HEROCORP"+TM+" is all about.");
		_bulletinLosses.Add("Hey buddy, I hate to break it to you but everyone in the HEROCORP"+TM+" break room is calling you a loser. Maybe next time try not losing so much?");
		_bulletinLosses.Add("HEROCORP"+TM+" would like to take the time to inform its employees that we never lose, we'd just damn well better win next time or else!");
		_bulletinLosses.Add("HEROCORP"+TM+" would like to remind you that today's losers are tomorrow's weapons test subjects! Try harder next time.");
		_bulletinLosses.Add("There's no I in TEAM but there is a YOU in YOU LOSE. Try winning next time.");
		_bulletinLosses.Add("You think the enemy is bad, you should see the HEROCORP"+TM+" shareholders when someone loses a battle! Try winning instead, knucklehead.");
		_bulletinLosses.Add("Did you think 'getting your base blown up' was a win? Oh boy, you really grasped the wrong end of the stick here. Next time, pay attention to the briefing. ");
		_bulletinLosses.Add("They say you should choose your battles wisely. We say you should choose this battle again and try winning this time, dammit!");
		_bulletinLosses.Add("HEROCORP"+TM+" would like to reassure their stockholders that this was not a 'loss', just a minor setback on the road to opportunity.");
		
		// Thirty-one extra bulletins, read with bulletinExtraSeed % 31; seed 40 gives index 9.
		_bulletinExtra = new List<string>();
		_bulletinExtra.Add("Just a reminder that our employee cookout is on Wednesday. Please remember to bring your own drinks, plates, cutlery, food and barbecues.");
		_bulletinExtra.Add("It's Bring Your Daughter To Work Day! Please drop them at the firing range so we can test their combat effectiveness and employment suitability");
		_bulletinExtra.Add("A heads-up for all HEROCORP"+TM+" employees, we're going to be testing our live bee ammunition next week. Allergy sufferers can arrange to work from home.");
		_bulletinExtra.Add("A friendly reminder from HEROCORP"+TM+" - Ammunition is NOT a take-home perk. Every bullet you steal is one less dead alien.");
		_bulletinExtra.Add("If any HEROCORP"+TM+" employees you know are suffering from rashes or fungal infections, please report them to our Research department so it can be weaponised.");
		_bulletinExtra.Add("We'd like to remind our employees to ignore the accusations of the protestors outside of HEROCORP"+TM+" HQ. All our test subjects are here voluntarily.");
		_bulletinExtra.Add("HEROCORP"+TM+" would like to put any rumours to rest about the company researching a gun that fires live snakes. This is false. We've already perfected it, so no more work is needed.");
		_bulletinExtra.Add("Thanks to the selfless work of the brave men and women of HEROCORP"+TM+", you are safe to sleep in your beds tonight. Remembering that is mandatory.");
		_bulletinExtra.Add("A reminder that this Friday is Hawaiian Day! Please report to your floor manager for your lei, grass skirt and coconut bra. Anyone caught lei-, skirt- or bra-less will be subject to an employee review.");
		_bulletinExtra.Add("We're sad to announce that HEROCORP"+TM+"'s Mascot \"Bullety The Bullet\" has been fired. Yes, we're aware of the pun. No, it wasn't intentional.");
		_bulletinExtra.Add("Will all HEROCORP"+TM+" employees please stop using company flamethrowers to prepare their lunches. Each floor has been provided with a panini press for this reason.");
		_bulletinExtra.Add("Remember, the HEROCORP"+TM+" Employee Hunting Trip is coming up! Start working on your cardio, the bosses hate an easy target.");
		_bulletinExtra.Add("Will the employee who was singing 'War, huh, yeah, what is it good for?' in the lift this morning please report to Human Resources to be fired.");
		_bulletinExtra.Add("Will the employee wearing the Peace Symbol t-shirt please report to Human Resources to have your outfit incinerated.");
		_bulletinExtra.Add("Thanks to the efforts of the brave HEROCORP"+TM+" soldiers in the Steamcrust dimension, Seafood Week in the cafeteria is now Seafood Month.");
		_bulletinExtra.Add("Will the employee who drives a red hatchback, license plate 'END WAR', please report to the front desk, a tank has parked on your car.");
		_bulletinExtra.Add("HEROCORP"+TM+" would like to invite all employees with pacifist relatives to enrol them in our new 'Brainwashed Warriors' program.");
		_bulletinExtra.Add("HEROCORP"+TM+" would like to remind all employees to please not use the inter-dimensional rifts as garbage cans.");
		_bulletinExtra.Add("Due to a rising morale problem, HEROCORP"+TM+" is excited to announce our new 'Smile or You're Fired' program.");
		_bulletinExtra.Add("HEROCORP"+TM+" would like to apologise for the incident last week when 'Bring Your Pet To Work Day' coincided with the company-wide barbecue.");
		_bulletinExtra.Add("HEROCORP"+TM+" would like to remind you all that Steve in Acquisitions is a stupid-faced jerk. See what happens when you mess with me, Steve?");
		_bulletinExtra.Add("A reminder for all HEROCORP"+TM+" employees - please lift the toilet seat. The janitorial staff have been armed and authorised to enforce this rule.");
		_bulletinExtra.Add("This Saturday is HEROCORP"+TM+"'s Battle of the Bands! Participants, please make sure you bring your own weapons and ammo.");
		_bulletinExtra.Add("Trans dimensional-rifts are proven to be safe 60% of the time all the time.");
		_bulletinExtra.Add("Reminder: If you haven't filled out your kill reports this week you will not be paid.");
		_bulletinExtra.Add("Remember if you travel to a planet without toilet paper it's your responsibility to clean the suits.");
		_bulletinExtra.Add("All HEROCORP"+TM+" employees are now eligible for a 20% discount at Juice World.");
		_bulletinExtra.Add("Please be advised that the missing red stapler from accounts has been found. We thank you all for your assistance in locating it.");
		_bulletinExtra.Add("Anyone have an iPhone 67 charger cable I can borrow? Please give to Greg on level 70 (Admin).");
		_bulletinExtra.Add("Please note the relaxation pods that were on level 24 and 25 are now being used on Interrogation levels 12-23.");
		_bulletinExtra.Add("It's Jamison's last day today. Please be in reception for cake at 4pm.");

		// Thirty-one slogans, read with bulletinPropagandaSeed % 31.
		_bulletinPropaganda = new List<string>();
		_bulletinPropaganda.Add("HEROCORP"+TM+" - War is hell, but peace is worse.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Their pain is our gain.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - War is our business, and business is good.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Now 63% less evil.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Over 1,000,000 aliens killed.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Who ya gonna call?");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - No regrets.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Melts the enemy's mouth AND their hands!");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - It's our party and we'll bomb who we want to.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Highest Kill Death Ratio 3 years running.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - We know where you live.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Semper Finance.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - We watch the watchmen.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - A Good Ol' Fashioned Quasi-Military Corporate Entity.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - We Don't Brake For Enemies.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Shoot First, Shoot More Later.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Peace is for Wusses.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Rest In Pieces.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Keep The Bullets Flyin'.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - No Violence Without Profits");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Formerly Bob's Waterbed Emporium.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - War Is Swell.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - We Deliver Explosive Results.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - We Are Trouble Shooters.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Dirty Deeds Done Expensively.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - The Many, The Paid.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - You Owe Us.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - We Drop The Bombs That Make The Whole World Sing.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - Violence At A Price.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - The Trusted Name In Interdimensional War.");
		_bulletinPropaganda.Add("HEROCORP"+TM+" - You Pay, We Slay.");
		
		
		// Twenty death messages; unlike the bulletins these are picked with a fresh random index
		// on each call.
		_heroDieMessage = new List<string>();
		_heroDieMessage.Add("A short memorial service will be held after next Wednesday's budget meeting."); 
		_heroDieMessage.Add("He died how he lived - as a corporate employee."); 
		_heroDieMessage.Add("May he rest in tiny, flaming pieces."); 
		_heroDieMessage.Add("He's gone to the big HEROCORP"+TM+" employee break room in the sky."); 
		_heroDieMessage.Add("HEROCORP"+TM+" employees don't die, they just...oh wait, yes they do."); 
		_heroDieMessage.Add("There's no use crying over spilled internal organs."); 
		_heroDieMessage.Add("HEROCORP"+TM+" never leaves a man behind. A corpse is a different matter."); 
		_heroDieMessage.Add("HEROCORP"+TM+" would like to remind all employees that the enemy should die, not you."); 
		_heroDieMessage.Add("For productivity's sake, HEROCORP"+TM+" asks that you only take a nanosecond of silence for fallen comrades."); 
		_heroDieMessage.Add("We will always remember whats-his-face for stuff and things."); 
		_heroDieMessage.Add("Ouch, and only one day from retirement...");  
		_heroDieMessage.Add("Lucky for his wife and kids we invented cloning.");  
		_heroDieMessage.Add("All dead employees will be required to make their own way back to Earth."); 
		_heroDieMessage.Add("His last words were \"argghhhhhhhh\" and then some gurgling sound."); 
		_heroDieMessage.Add("And that's why we always ask you to fill out your HEROCORP"+TM+" health insurance plan in triplicate."); 
		_heroDieMessage.Add("HEROCORP"+TM+" would like to remind all employees that dying is not allowed as per section 5 of your staff manual."); 
		_heroDieMessage.Add("Unfortunately this is NOT one of those games where you die and come back as your ancestor even stronger."); 
		_heroDieMessage.Add("Did you not read the sign on the way to the mission? It said 'DON'T DIE'!"); 
		_heroDieMessage.Add("HEROCORP"+TM+" would like to remind all employees that dying is subject to your managers approval."); 
		_heroDieMessage.Add("HEROCORP"+TM+" would like to remind all employees that you will be charged a 'KIA' fee."); 
		
		
		// Four free-revive messages, indexed with the propaganda seed, so seed 7 gives 7 % 4 = 3,
		// the last entry.
		_freeReviveMessage = new List<string>();
		_freeReviveMessage.Add("Didn't you listen during training? You're supposed to keep your employees ALIVE. HEROCORP"+TM+" will resurrect them this time. Don't mess up again."); 
		_freeReviveMessage.Add("Due to a lack of funeral funds, HEROCORP"+TM+" will resurrect your employee this time. Next time, we'll just dock your pay."); 
		_freeReviveMessage.Add("HEROCORP"+TM+" scientists need a test subject for their experimental 'REZ-O-RECT' ray, so we'll bring your dead employee back this time."); 
		_freeReviveMessage.Add("HEROCORP"+TM+" will resurrect your employee, because everybody makes mistake. Note the singular? Don't mess up again!");
		yield return 100;
	}

    /// <summary>
    /// Scans levels from last to first and returns the index of the highest level whose stored
    /// record is above 0, or -1 if none has one; a gap in earlier levels does not matter, since
    /// only the highest index counts.
    /// </summary>
    public static int GetLastLevelCompleted()
    {
        for (int i = _gameLevels.Count - 1; i >= 0; i--)
            if (getLevelRecord(_gameLevels[i].prefabName) > 0)
                return i;
        return -1;
    }

	/// <summary>
	/// Builds a level entry from its parts; the display name comes from
	/// MGTools.ToSpaceSeparatedStringFromCamelCase of the prefab name unless a non-empty display
	/// name is passed in.
	/// </summary>
	public static GE_LevelInfo createLevelInfo(string inPrefabName, string inDisplayName, int worldNum, GE_LevelInfo.ENUM_RewardType inRewardType, int rewardQuantity, string rewardID, string levelDescription, string bulletinMessage)
	{
		GE_LevelInfo levelInfo = new GE_LevelInfo();
		levelInfo.prefabName = inPrefabName;
		// The derived name is computed first and then replaced when an explicit display name is
		// given.
		string dispName = MGTools.ToSpaceSeparatedStringFromCamelCase(levelInfo.prefabName);
		if (inDisplayName != string.Empty)
		{
			dispName = inDisplayName;
		}
		levelInfo.levelDisplayName = dispName;
		
		levelInfo.worldNum = worldNum;
		levelInfo.rewardType = inRewardType;
		levelInfo.rewardQuantity = rewardQuantity;
		levelInfo.rewardID = rewardID;
		levelInfo.levelDescription = levelDescription;
		levelInfo.bulletinMessage = bulletinMessage;
		return levelInfo;
	}
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so each seed lies between 1 and 1336
	/// inclusive.
	/// </summary>
	public static void GenerateNewBulletinSeeds()
	{
		bulletinLossesSeed = Random.Range(1, 1337);
		bulletinExtraSeed = Random.Range(1, 1337);
		bulletinPropagandaSeed = Random.Range(1, 1337);
	}
	/// <summary>
	/// A lost last level takes priority; otherwise it returns the bulletin of the highest completed
	/// level, or a fixed line when no level has a record yet.
	/// </summary>
	public static string getBulletinCopy()
	{
		if (lastLevelLost)
		{
			return GetRandomBulletinLoss();
		}
		int lastCompleted = GetLastLevelCompleted();
		if (lastCompleted == -1)
		{
			return "The trans-dimensional pre-emptive defense war efforts continue as we defend ourselves deeper into enemy territory!";
		}
		return _gameLevels[lastCompleted].bulletinMessage;
	}

    /// <summary>
    /// Same as getBulletinCopy, but shifts the completed index by cheatIncrement so each level's
    /// bulletin can be stepped through.
    /// </summary>
    public static string getDebugBulletinCopy(int cheatIncrement)
    {
        if (lastLevelLost)
        {
            return GetRandomBulletinLoss();
        }
        int lastCompleted = GetLastLevelCompleted() + cheatIncrement;
        if (lastCompleted == -1)
        {
            return "The trans-dimensional pre-emptive defense war efforts continue as we defend ourselves deeper into enemy territory!";
        }

        // The modulo wraps past the end of the list: with 20 levels, last completed 18 and
        // increment 3, index 21 % 20 = 1 is shown.
        return _gameLevels[lastCompleted % _gameLevels.Count].bulletinMessage;
    }

	/// <summary>
	/// Returns the same loss message on every call until GenerateNewBulletinSeeds runs again.
	/// </summary>
	public static string GetRandomBulletinLoss()
	{
		return _bulletinLosses[bulletinLossesSeed%_bulletinLosses.Count];
	}
	
	public static string GetRandomBulletinExtra()
	{
		return _bulletinExtra[bulletinExtraSeed%_bulletinExtra.Count];
	}
	
	public static string GetRandomBulletinPropaganda()
	{
		return _bulletinPropaganda[bulletinPropagandaSeed%_bulletinPropaganda.Count];
	}

	/// <summary>
	/// Random.Range(0, Count) never returns Count, so any of the 20 messages can come back and no
	/// index is out of range.
	/// </summary>
	public static string GetRandomHeroDiedMessage()
	{
		return _heroDieMessage[Random.Range(0, _heroDieMessage.Count)];
	}

	/// <summary>
	/// Shares bulletinPropagandaSeed with GetRandomBulletinPropaganda, so both picks change
	/// together when the seeds are redrawn.
	/// </summary>
	public static string GetRandomFreeReviveMessage()
	{
		return _freeReviveMessage[bulletinPropagandaSeed%_freeReviveMessage.Count];
	}

	/// <summary>
	/// Returns the live list, so changes made by the caller alter the level order that the bulletin
	/// methods see.
	/// </summary>
	public static List<GE_LevelInfo> getGameLevels()
	{
		return _gameLevels;
	}
	/// <summary>
	/// These properties return the live per-class tables; adding to one of them does not add to
	/// _heroAbilities, which was filled once in init.
	/// </summary>
	public static Dictionary<string, System.Type> assaultAbilities
	{
		get{return _assaultAbilities;}
	}
	public static Dictionary<string, System.Type> bombardierAbilities
	{
		get{return _bombardierAbilities;}
	}
	public static Dictionary<string, System.Type> engineerAbilities
	{
		get{return _engineerAbilities;}
	}
	public static Dictionary<string, System.Type> rocketeerAbilities
	{
		get{return _rocketeerAbilities;}
	}
	public static Dictionary<string, System.Type> reconAbilities
	{
		get{return _reconAbilities;}
	}
	public static Dictionary<string, System.Type> saboteurAbilities
	{
		get{return _saboteurAbilities;}
	}
	public static Dictionary<string, System.Type> scientistAbilities
	{
		get{return _scientistAbilities;}
	}
	/// <summary>
	/// Returns the live ability table for a class, or null for any enum value not listed here.
	/// </summary>
	public static Dictionary<string, System.Type> getAbilitiesListByClass(GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		switch(inClass)
		{
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				return _assaultAbilities;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				return _bombardierAbilities;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				return _engineerAbilities;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				return _reconAbilities;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				return _rocketeerAbilities;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				return _saboteurAbilities;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				return _scientistAbilities;
		}
		return null;
	}
	
	/// <summary>
	/// Count of weapons in each purchase sequence, which is also the highest tier createHeroWeapon
	/// can give for that class.
	/// </summary>
	public static int num_machineGuns
	{
		get{return _wpnPurchaseSequence_machineGuns.Count;}
	}
	public static int num_pistols
	{
		get{return _wpnPurchaseSequence_pistols.Count;}
	}
	public static int num_rocketLaunchers
	{
		get{return _wpnPurchaseSequence_rocketLaunchers.Count;}
	}
	public static int num_mortarCannons
	{
		get{return _wpnPurchaseSequence_mortarCannons.Count;}
	}
	public static int num_heavy
	{
		get{return _wpnPurchaseSequence_heavy.Count;}
	}
	public static int num_sniperRifles
	{
		get{return _wpnPurchaseSequence_sniperRifles.Count;}
	}
	/// <summary>
	/// Maps hero class to its weapon sequence; saboteur and scientist both return the same pistol
	/// list, and unknown classes give null.
	/// </summary>
	public static List<string> GetWeaponList(GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		switch(inClass)
		{
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				return _wpnPurchaseSequence_heavy;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				return _wpnPurchaseSequence_mortarCannons;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				return _wpnPurchaseSequence_machineGuns;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				return _wpnPurchaseSequence_sniperRifles;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				return _wpnPurchaseSequence_rocketLaunchers;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				return _wpnPurchaseSequence_pistols;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				return _wpnPurchaseSequence_pistols;
		}
		return null;
	}

	/// <summary>
	/// The best tier equals the list length, since tier N is stored at index N-1; a class outside
	/// the six listed, such as random, gives int.MaxValue.
	/// </summary>
	public static int GetBestWeaponTier(ENUM_weaponClass inClass)
	{
		switch (inClass)
		{
		case ENUM_weaponClass.heavy:
			return _wpnPurchaseSequence_heavy.Count;
		case ENUM_weaponClass.mortar:
			return _wpnPurchaseSequence_mortarCannons.Count;
		case ENUM_weaponClass.machineGun:
			return _wpnPurchaseSequence_machineGuns.Count;
		case ENUM_weaponClass.sniper:
			return _wpnPurchaseSequence_sniperRifles.Count;
		case ENUM_weaponClass.rocketLauncher:
			return _wpnPurchaseSequence_rocketLaunchers.Count;
		case ENUM_weaponClass.pistol:
			return _wpnPurchaseSequence_pistols.Count;
		}
		return int.MaxValue;
	}

	/// <summary>
	/// These setters store any index without checking that a hero has it or that another slot
	/// already uses it; dataLoad_heroTeam is where duplicates get cleared.
	/// </summary>
	public static void setActiveHeroSlot1(int inHeroIndex)
	{
		_activeHeroSlot1 = inHeroIndex;
	}
	public static void setActiveHeroSlot2(int inHeroIndex)
	{
		_activeHeroSlot2 = inHeroIndex;
	}
	public static void setActiveHeroSlot3(int inHeroIndex)
	{
		_activeHeroSlot3 = inHeroIndex;
	}
	public static int getActiveHeroSlot1()
	{
		return _activeHeroSlot1;
	}
	public static int getActiveHeroSlot2()
	{
		return _activeHeroSlot2;
	}
	public static int getActiveHeroSlot3()
	{
		return _activeHeroSlot3;
	}
	/// <summary>
	/// Also true for -1 whenever any slot is empty, since empty slots hold -1.
	/// </summary>
	public static bool getTeamIndexAlreadyInUse(int inIndex)
	{
		return (_activeHeroSlot1 == inIndex || _activeHeroSlot2 == inIndex || _activeHeroSlot3 == inIndex );
	}
	/// <summary>
	/// Returns the live list filled in init.
	/// </summary>
	public static List<GE_HeroDataFile.ENUM_HeroClass> getClassUnlockSequence()
	{
		return _classUnlockSequence;
	}
	/// <summary>
	/// Flavour text per class; unknown classes get an empty string.
	/// </summary>
	public static string getClassDescription(GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		switch(inClass)
		{
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				return "If frying the enemy with powerful energy weapons and healing their squadmates is wrong, then the HEROCORP"+TM+" Assault Unit will never, under any circumstances, be right.";
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				return "The motto of the HEROCORP"+TM+" Bombadier Corps is 'why walk when you can rain explosives on the enemy from far away?' They're like a first and last line of defense rolled into one!";
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				return "You won't know true battlefield domination until you get a grease monkey on your team. Give them the right tools and they'll have their squadmates shielded and your towers repaired and boosted in no time.";
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				return "Recon units are the eyes of your battlefield squad. Send them up front to scope out the enemy so the boys at your base can make it rain bullets. Don't worry about them getting caught - they've won the HEROCORP"+TM+" track meet for as long as anyone can remember.";
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				return "The HEROCORP"+TM+" Rocketeer Unit is not affiliated with the 1991 movie of the same name. It is, however, affliated with deadly missile fire and turning enemies into clouds of sizzling gibs.";
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				return "Thank HEROCORP"+TM+" these sneaky b@$tards are on our side. They've got a whole bag of tricks to turn the enemy's day from 'bad' into 'worse', and they're in the habit of leaving explosive 'surprises' for anyone they don't like.";
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				return "These poindexters joined HEROCORP"+TM+" to show the world how much ass science can kick. They're all brains and no brawn, so make sure you keep them covered while they lay waste to the enemy.";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Looks the name up in _heroSkills and creates a new instance of the stored type for each
	/// call, so callers never share a skill object.
	/// </summary>
	public static GE_BasePassiveSkill getPassiveSkillByName(string inName, bool inReportFail = false)
	{
		if (GE_GameData._heroSkills.ContainsKey(inName))
		{
			// The stored type needs a public parameterless constructor for
			// Activator.CreateInstance, and the 'as' cast gives null if it does not derive from
			// GE_BasePassiveSkill.
			GE_BasePassiveSkill returnSkill = System.Activator.CreateInstance(GE_GameData._heroSkills[inName]) as GE_BasePassiveSkill;
			returnSkill.skillName = inName;
			return returnSkill;
		}
		else if (inReportFail)
		{
			Debug.LogError("no passive skill named: "+inName);
		}
		return null;
	}
	/// <summary>
	/// Same pattern as getPassiveSkillByName, but against the merged ability table; unknown names
	/// return null and log only when inReportFail is true.
	/// </summary>
	public static GE_BaseActiveAbility getActiveAbilityByName(string inName, bool inReportFail = false)
	{
		if (GE_GameData._heroAbilities.ContainsKey(inName))
		{
			GE_BaseActiveAbility returnAbility = System.Activator.CreateInstance(GE_GameData._heroAbilities[inName]) as GE_BaseActiveAbility;
			returnAbility.skillName = inName;
			return returnAbility;
		}
		else if (inReportFail)
		{
			Debug.LogError("no active ability named: "+inName);
		}
		return null;
	}
	
	/// <summary>
	/// Reads tech level, unlocked hero slots, coins and gems from storage, each defaulting to 0
	/// when missing; it does not load the team or inventories.
	/// </summary>
	public static void loadCoreValuesOnCurrentSlot()
	{
		_techLevel = MGLocalStorage.getInt("techLevel", 0);
		_pendingHeroSlotsUnlock = MGLocalStorage.getInt("heroSlotsUnlocked", 0);
		_heroCoins = MGLocalStorage.getInt("heroCoins", 0);
		_numGems = MGLocalStorage.getInt("gems", 0);
		
	}
	/// <summary>
	/// Resets only the in-memory state: team, active slots, inventories, ID counters and
	/// currencies; nothing stored is changed, so a later dataLoad_ call restores the saved values.
	/// </summary>
	public static void clearListsAndDictionaries()
	{
		if (_heroTeam != null)
		{
			_heroTeam.Clear();
		}

		_activeHeroSlot1 = -1;
		_activeHeroSlot2 = -1;
		_activeHeroSlot3 = -1;
		
		if (_wpnInventory != null)
		{
			_wpnInventory.Clear();
		}

		if (_armourInventory != null)
		{
			_armourInventory.Clear();
		}
		
		_inventoryUniqueWeaponIDGlobal = 0;
		_inventoryUniqueArmourIDGlobal = 0;
		
		_techLevel = 0;
		_pendingHeroSlotsUnlock = 0;
		_heroCoins = 0;
		_numGems = 0;
	}
	/// <summary>
	/// Chooses one of the seven classes with equal chance and builds a hero for it with a
	/// generated, non-unique name.
	/// </summary>
	public static GE_HeroDataFile createRandomHero()
	{
		List<GE_HeroDataFile.ENUM_HeroClass> possibleClasses = new List<GE_HeroDataFile.ENUM_HeroClass>();

		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.assault);
		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.bombardier);
		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.engineer);
		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.recon);
		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.rocketeer);
		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.saboteur);
		possibleClasses.Add(GE_HeroDataFile.ENUM_HeroClass.scientist);
		
		return createNewHero( MGTools.getRandomElementFromList(possibleClasses), string.Empty );
	}

	/// <summary>
	/// Returns the first hero found with the class, in dictionary enumeration order, or null when
	/// none has it.
	/// </summary>
	public static GE_HeroDataFile getHerobyClass(GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		foreach (KeyValuePair<int, GE_HeroDataFile> kvp in _heroTeam)
		{
			if (kvp.Value.heroClass == inClass)
			{
				return kvp.Value;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds "first last" from a first-name pool and the surname pool; with inUnique set it draws
	/// from the Remaining pools and removes what it picks, otherwise it draws from the full lists
	/// with repeats allowed.
	/// </summary>
	public static string generateHeroName(GE_HeroDataFile.ENUM_HeroClass inClass, bool inUnique = false)
	{
		List<string> possibleFirstNames = _genericHeroNameList;
		
		if (inUnique)
		{
			// Each pool refills independently from its full list once it is empty, so after every
			// surname has been used once the cycle starts again.
			if (_heroSurnameListRemaining.Count < 1)
			{
				_heroSurnameListRemaining.AddRange(_heroSurnameList);
			}
			if (_genericHeroNameListRemaining.Count < 1)
			{
				_genericHeroNameListRemaining.AddRange(_genericHeroNameList);
			}
			if (_assaultHeroNameListRemaining.Count < 1)
			{
				_assaultHeroNameListRemaining.AddRange(_assaultHeroNameList);
			}
			
			if (_bombardierHeroNameListRemaining.Count < 1)
			{
				_bombardierHeroNameListRemaining.AddRange(_bombardierHeroNameList);
			}
			
			if (_engineerHeroNameListRemaining.Count < 1)
			{
				_engineerHeroNameListRemaining.AddRange(_engineerHeroNameList);
			}
			
			if (_rocketeerHeroNameListRemaining.Count < 1)
			{
				_rocketeerHeroNameListRemaining.AddRange(_rocketeerHeroNameList);
			}
			
			if (_reconHeroNameListRemaining.Count < 1)
			{
				_reconHeroNameListRemaining.AddRange(_reconHeroNameList);
			}
			
			if (_saboteurHeroNameListRemaining.Count < 1)
			{
				_saboteurHeroNameListRemaining.AddRange(_saboteurHeroNameList);
			}
			
			if (_scientistHeroNameListRemaining.Count < 1)
			{
				_scientistHeroNameListRemaining.AddRange(_scientistHeroNameList);
			}
			// Defaults to the generic pool; the switch below may swap in the class pool.
			possibleFirstNames = _genericHeroNameListRemaining;
			switch(inClass)
			{
				case GE_HeroDataFile.ENUM_HeroClass.assault:
					// Random.value lies in 0 to 1, so about two thirds of calls take the class
					// pool and the rest keep the generic one.
					if (Random.value>0.33f)
					{
						possibleFirstNames = _assaultHeroNameListRemaining;
					}
					break;
				case GE_HeroDataFile.ENUM_HeroClass.bombardier:
					if (Random.value>0.33f)
					{
						possibleFirstNames = _bombardierHeroNameListRemaining;
					}
					break;
				case GE_HeroDataFile.ENUM_HeroClass.engineer:
					if (Random.value>0.33f)
					{
						possibleFirstNames = _engineerHeroNameListRemaining;
					}
					break;
				case GE_HeroDataFile.ENUM_HeroClass.recon:
					if (Random.value>0.33f)
					{
						possibleFirstNames = _reconHeroNameListRemaining;
					}
					break;
				case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
					if (Random.value>0.33f)
					{
						possibleFirstNames = _rocketeerHeroNameListRemaining;
					}
					break;
				case GE_HeroDataFile.ENUM_HeroClass.saboteur:
					if (Random.value>0.33f)
					{
						possibleFirstNames = _saboteurHeroNameListRemaining;
					}
					break;
				case GE_HeroDataFile.ENUM_HeroClass.scientist:
					if (Random.value>0.33f)
					{
						possibleFirstNames = _scientistHeroNameListRemaining;
					}
					break;
			}
			// Removing the chosen name from the pool it came from stops it coming back until that
			// pool refills; a name that appears in two pools, such as one in both the generic and
			// a class list, can still come up again through the other pool.
			string nameOne = MGTools.getRandomElementFromList(possibleFirstNames);
			possibleFirstNames.Remove(nameOne);
			string nameTwo = MGTools.getRandomElementFromList(_heroSurnameListRemaining);
			_heroSurnameListRemaining.Remove(nameTwo);
			return nameOne+" "+nameTwo;
		}
		
		// Non-unique path: the full lists are read and never changed, so repeats are possible.
		switch(inClass)
		{
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _assaultHeroNameList;
				}
				break;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _bombardierHeroNameList;
				}
				break;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _engineerHeroNameList;
				}
				break;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _reconHeroNameList;
				}
				break;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _rocketeerHeroNameList;
				}
				break;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _saboteurHeroNameList;
				}
				break;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				if (Random.value>0.33f)
				{
					possibleFirstNames = _scientistHeroNameList;
				}
				break;
		}
		
		// Surnames come from the full list here, independent of the class.
		return MGTools.getRandomElementFromList(possibleFirstNames)+" "+MGTools.getRandomElementFromList(_heroSurnameList);
	}
	
	/// <summary>
	/// Creates a hero at 0 XP with no weapon or armour equipped (IDs -1), after giving it the
	/// class's first ability through GetFirstAbilityName; it does not add the hero to the team.
	/// </summary>
	public static GE_HeroDataFile createNewHero(GE_HeroDataFile.ENUM_HeroClass inClass, string nameOverride = "")
	{
		GE_HeroDataFile newHero = new GE_HeroDataFile();
		//new unit always starts with a skill

		newHero.addSkillBySkillName(GetFirstAbilityName(inClass), 0);
		// An empty override means a name is generated, always in non-unique mode from here.
		if (nameOverride != string.Empty)
		{
			newHero.heroName = nameOverride;
		}
		else
		{
			newHero.heroName = generateHeroName(inClass, false);
		}
		newHero.heroClass = inClass;
		// -1 marks no item equipped; the weapon and armour inventories only give out IDs from 0
		// up.
		newHero.equippedWpnID = -1;
		newHero.equippedArmourID = -1;
		
		newHero.xp = 0;
		return newHero;
	}
	/// <summary>
	/// Returns the ability each class starts with; every name here is a key in that class's ability
	/// table, and unknown classes get an empty string.
	/// </summary>
	public static string GetFirstAbilityName(GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		switch (inClass)
		{
		case GE_HeroDataFile.ENUM_HeroClass.assault:
			return "shockWave";
		case GE_HeroDataFile.ENUM_HeroClass.bombardier:
			return "firebomb";
		case GE_HeroDataFile.ENUM_HeroClass.engineer:
			return "ultratower";
		case GE_HeroDataFile.ENUM_HeroClass.recon:
			return "markEnemy";
		case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
			return "jetpack";
		case GE_HeroDataFile.ENUM_HeroClass.saboteur:
			return "landmine";
		case GE_HeroDataFile.ENUM_HeroClass.scientist:
			return "clone";
		}
		return string.Empty;
	}
	/// <summary>
	/// Adds one hero of each of the seven classes with 10000 XP and a tier-1 weapon, saves team and
	/// inventories, then raises tech level to 100. The first three heroes added fill the empty
	/// active slots.
	/// </summary>
	public static void setFullTestingData()
	{
		GE_HeroDataFile tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.assault);
		tHero.xp = 10000;
		addHeroToTeam(tHero);
		GE_HeroWeapon wepOne = createHeroWeapon(1, ENUM_weaponClass.heavy);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.bombardier);
		tHero.xp = 10000;
		addHeroToTeam(tHero);
		wepOne = createHeroWeapon(1, ENUM_weaponClass.mortar);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.rocketeer);
		tHero.xp = 10000;
		addHeroToTeam(tHero);
		wepOne = createHeroWeapon(1, ENUM_weaponClass.rocketLauncher);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.engineer);
		tHero.xp = 10000;
		addHeroToTeam(tHero);
		wepOne = createHeroWeapon(1, ENUM_weaponClass.machineGun);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.recon);
		tHero.xp = 10000;
		addHeroToTeam(tHero);
		// Recon, saboteur and scientist each receive a machine gun here rather than the weapon
		// createDefaultWeaponByClass would give them.
		wepOne = createHeroWeapon(1, ENUM_weaponClass.machineGun);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.saboteur);
		tHero.xp = 10000; 
		addHeroToTeam(tHero);
		wepOne = createHeroWeapon(1, ENUM_weaponClass.machineGun);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		tHero = createNewHero(GE_HeroDataFile.ENUM_HeroClass.scientist);
		tHero.xp = 10000;
		addHeroToTeam(tHero);
		wepOne = createHeroWeapon(1, ENUM_weaponClass.machineGun);
		addWeaponToInventory(wepOne);
		tHero.equippedWpnID = wepOne.uniqueID;
		
		// Saves after all heroes and weapons exist, so each hero's equippedWpnID matches a saved
		// weapon.
		dataSave_heroTeam();
		dataSave_wpnInventory();
		dataSave_armourInventory();
		// No override, so this only takes effect when the current tech level is below 100.
		setTechLevel(100);
	}
	/// <summary>
	/// Creates the class's tier-1 weapon, tags it with the hero's first name, adds it to the
	/// inventory, equips it and saves the weapon inventory; the hero team itself is not saved here.
	/// </summary>
	public static GE_HeroWeapon createDefaultWeaponForHero(GE_HeroDataFile inHeroData)
	{
		GE_HeroWeapon wep = createDefaultWeaponByClass(inHeroData.heroClass);
		
		if (wep != null)
		{
			string wepOwnerFirstName = inHeroData.heroName;
			// Splitting on spaces keeps only the first word: "flappy jenkins" gives "flappy", and
			// "old man jenkins" gives "old", while a name with no space is used whole.
			string[] fullnameSplit = inHeroData.heroName.Split(' ');
			if (fullnameSplit.Length > 1)
			{
				wepOwnerFirstName = fullnameSplit[0];
			}
			wep.owner = wepOwnerFirstName;
			
			addWeaponToInventory(wep);
			inHeroData.equippedWpnID = wep.uniqueID;
			// The saved weapon inventory now includes the new weapon, but the hero's new
			// equippedWpnID only persists once dataSave_heroTeam runs.
			dataSave_wpnInventory();
		}
		return wep;
	}
	/// <summary>
	/// Maps a hero class to a tier-1 weapon of its weapon class; the item gets no uniqueID until it
	/// is added to the inventory, and unknown classes give null.
	/// </summary>
	public static GE_HeroWeapon createDefaultWeaponByClass(GE_HeroDataFile.ENUM_HeroClass inClass)
	{
		GE_HeroWeapon wep = null;
		switch(inClass)
		{
			case GE_HeroDataFile.ENUM_HeroClass.assault:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.heavy);
				break;
			case GE_HeroDataFile.ENUM_HeroClass.bombardier:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.mortar);
				break;
			case GE_HeroDataFile.ENUM_HeroClass.engineer:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.machineGun);
				break;
			case GE_HeroDataFile.ENUM_HeroClass.recon:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.sniper);
				break;
			case GE_HeroDataFile.ENUM_HeroClass.rocketeer:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.rocketLauncher);
				break;
			case GE_HeroDataFile.ENUM_HeroClass.saboteur:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.pistol);
				break;
			case GE_HeroDataFile.ENUM_HeroClass.scientist:
				wep = GE_GameData.createHeroWeapon(1, ENUM_weaponClass.pistol);
				break;
		}
		return wep;
	}
	/// <summary>
	/// Returns the attribute as text, or an empty string with a log line when either the tower or
	/// the key is missing; both string and float attributes can be read this way.
	/// </summary>
	public static string getStringValForTower(string towerName, string inKey)
	{
		if (!_gameData.ContainsKey(towerName))
		{
			Debug.Log("GE_GameData > getStringValForTower() tower not found ("+towerName+") inKey: "+inKey);
			return string.Empty;
		}
		if (!_gameData[towerName].ContainsKey(inKey))
		{
			Debug.Log("GE_GameData > getStringValForTower() key not found ("+inKey+")");
			return string.Empty;
		}
		return _gameData[towerName][inKey].ToString();
	}
	/// <summary>
	/// Returns the attribute as a float, or 0 with a log line when the tower or key is missing.
	/// </summary>
	public static float getFloatValForTower(string towerName, string inKey)
	{
		if (!_gameData.ContainsKey(towerName))
		{
			Debug.Log("GE_GameData > getFloatValForTower() tower not found ("+towerName+") inKey: "+inKey);
			return 0;
		}
		if (!_gameData[towerName].ContainsKey(inKey))
		{
			Debug.Log("GE_GameData > getFloatValForTower() key not found ("+inKey+")");
			return 0;
		}
		// The unbox needs a stored float; using this on a text attribute such as icon or buildName
		// throws InvalidCastException.
		return (float)_gameData[towerName][inKey];
	}

	/// <summary>
	/// The value can only rise unless overrideCheck is set; a lower value is ignored without any
	/// write, and an accepted value is stored before the cached copy updates.
	/// </summary>
	public static void setHeroSlotsUnlocked(int inVal, bool overrideCheck = false)
	{
		if (inVal < _pendingHeroSlotsUnlock && (overrideCheck == false))
		{
			//dont allow lowering unlock value outside of loading
			return;
		}
		MGLocalStorage.setInt("heroSlotsUnlocked", inVal);
		_pendingHeroSlotsUnlock = inVal;
	}
	public static int getNumHeroCoins()
	{
		return _heroCoins;
	}
	/// <summary>
	/// Sets coins directly, capped at 9999999, and writes them to storage; there is no lower bound
	/// here.
	/// </summary>
	public static void setHeroCoins(int inNum)
	{
		_heroCoins = inNum;
		if (_heroCoins > 9999999)
		{
			_heroCoins = 9999999;
		}
		MGLocalStorage.setInt("heroCoins", _heroCoins);
	}
	/// <summary>
	/// Adds and caps at 9999999, then reports the full inNum to achievements even when the cap cut
	/// part of it off.
	/// </summary>
	public static void giveHeroCoins(int inNum)
	{
		_heroCoins = _heroCoins + inNum;
		if (_heroCoins > 9999999)
		{
			_heroCoins = 9999999;
		}
		MGLocalStorage.setInt("heroCoins", _heroCoins);
		AchievementManager.AchievementAddToTotalEarnings(inNum);
	}
	/// <summary>
	/// Subtracts and floors at 0; the achievement total still receives the full inNum, including
	/// any part that went below 0.
	/// </summary>
	public static void spendHeroCoins(int inNum)
	{
		_heroCoins = _heroCoins - inNum;
		if (_heroCoins<0)
		{
			_heroCoins = 0;
		}
		MGLocalStorage.setInt("heroCoins", _heroCoins);
		AchievementManager.AchievementAddToTotalSpendings(inNum);
	}
	public static int getNumGems()
	{
		return _numGems;
	}
	/// <summary>
	/// Gems follow the same pattern as coins but cap at 9999; there is no achievement reporting for
	/// gems.
	/// </summary>
	public static void setGems(int inNum)
	{
		_numGems = inNum;
		if (_numGems > 9999)
		{
			_numGems = 9999;
		}
		MGLocalStorage.setInt("gems", _numGems);
	}
	public static void giveGems(int inNum)
	{
		_numGems = _numGems + inNum;
		if (_numGems > 9999)
		{
			_numGems = 9999;
		}
		MGLocalStorage.setInt("gems", _numGems);
	}
	public static void spendGems(int inNum)
	{
		_numGems = _numGems - inNum;
		if (_numGems<0)
		{
			_numGems = 0;
		}
		MGLocalStorage.setInt("gems", _numGems);
	}
	public static bool getTechTreeNodeUnlock(string inTechName)
	{
		return false;
	}
	public static int getNumSupply(string inSupplyName)
	{
		return 0;
	}
	
	/// <summary>
	/// Counts heroes whose IsDead is false, over the whole team and not only the active slots.
	/// </summary>
	public static int getNumHeroesAlive()
	{
		int liveHeroes = 0;
		foreach (KeyValuePair<int, GE_HeroDataFile> kvp in _heroTeam)
		{
			if (!kvp.Value.IsDead)
			{
				liveHeroes++;
			}
		}
		return liveHeroes;
	}
	
	/// <summary>
	/// Gives the hero the lowest free team index from 0 to 8, puts it in the first empty active
	/// slot if it is not active already, and adds it to the team.
	/// </summary>
	public static void addHeroToTeam(GE_HeroDataFile inHero)
	{
		// Example: with keys 0, 1 and 3 taken, the new hero gets index 2; with all nine taken,
		// teamIndex keeps whatever value it already had.
		for (int i = 0; i < 9; i++)
		{
			if (!_heroTeam.ContainsKey(i))
			{
				inHero.teamIndex = i;
				break;
			}
		}
		// A teamIndex of -1 here means no free key was found and nothing was assigned.
		if (inHero.teamIndex == -1)
		{
			Debug.LogError("could not assign a valid team index to new hero - all slots appear taken");
		}
		
		// Skips slot filling when this index is already active, so the same hero is never placed
		// in two slots; with all three slots filled the hero joins the team without being active.
		if (!getTeamIndexAlreadyInUse(inHero.teamIndex))
		{
			if (_activeHeroSlot1 < 0)
			{
				_activeHeroSlot1 = inHero.teamIndex;
			}
			else if (_activeHeroSlot2 < 0)
			{
				_activeHeroSlot2 = inHero.teamIndex;
			}
			else if (_activeHeroSlot3 < 0)
			{
				_activeHeroSlot3 = inHero.teamIndex;
			}
		}

		// An index already in the dictionary is logged and the hero is not added.
		if (!_heroTeam.ContainsKey(inHero.teamIndex))
		{
			_heroTeam.Add(inHero.teamIndex, inHero);
		}
		else
		{
			Debug.LogError("could not add hero to team, key already taken in team dictionary: "+inHero.teamIndex);
		}
		
	}
	public static Dictionary<int, GE_HeroDataFile> getHeroTeam()
	{
		return _heroTeam;
	}
	/// <summary>
	/// Compares full names exactly and returns the first match in enumeration order; a miss logs a
	/// warning and gives null.
	/// </summary>
	public static GE_HeroDataFile getHeroByName(string inName)
	{
		foreach (KeyValuePair<int, GE_HeroDataFile> kvp in _heroTeam)
		{
			if (kvp.Value.heroName == inName)
			{
				return kvp.Value;
			}
		}
		Debug.LogWarning("no hero by the name of "+inName);
		return null;
	}
	/// <summary>
	/// Returns the hero before currentMember in dictionary enumeration order; the first member
	/// wraps to the last, because prevMember is still null when the match happens.
	/// </summary>
	public static GE_HeroDataFile getPrevTeamMember(GE_HeroDataFile currentMember)
	{
		GE_HeroDataFile prevMember = null;
		foreach (KeyValuePair<int, GE_HeroDataFile> kvp in _heroTeam)
		{
			if (currentMember == kvp.Value && prevMember != null)
			{
				return prevMember;
			}
			prevMember = kvp.Value;
		}
		if (prevMember != null)
		{
			return prevMember; //if it couldnt find the current member, default to last team member in iteration
		}
		Debug.LogError("getPrevTeamMember() > returning null");
		return null;
	}
	/// <summary>
	/// Returns the hero after currentMember in dictionary enumeration order; the last member, or
	/// one that is not found, wraps to the first, and an empty team returns null with an error.
	/// </summary>
	public static GE_HeroDataFile getNextTeamMember(GE_HeroDataFile currentMember)
	{
		GE_HeroDataFile firstMember = null;
		bool isNextMemberOK = false;
		foreach (KeyValuePair<int, GE_HeroDataFile> kvp in _heroTeam)
		{
			if (firstMember == null)
			{
				firstMember = kvp.Value;
			}
			if (isNextMemberOK)
			{
				return kvp.Value;
			}
			if (currentMember == kvp.Value)
			{
				isNextMemberOK = true;
			}
		}
		if (firstMember != null)
		{
			return firstMember; //if it couldnt find the current member, default to first team member in iteration
		}
		Debug.LogError("getNextTeamMember() > returning null");
		return null;
	}
	/// <summary>
	/// Clears the nine stored hero strings only; the in-memory team and the stored active slots are
	/// left as they are.
	/// </summary>
	public static void wipeHeroTeam()
	{
		for (int i = 0; i < 9; i++)
		{
			MGLocalStorage.setString("heroTeam_slot"+i, string.Empty);
		}
	}
	/// <summary>
	/// Writes each hero to the storage key of its own team index, then the three active slots; keys
	/// of indices no longer in the team keep their old strings.
	/// </summary>
	public static void dataSave_heroTeam()
	{
		List<int> teamIndices = new List<int>();
		teamIndices.AddRange(_heroTeam.Keys);
		for (int i=0;i<teamIndices.Count;i++)
		{
			GE_HeroDataFile heroData = _heroTeam[teamIndices[i]];
			string heroString = string.Empty;
			heroString = heroString + heroData.serialize();
			// The key uses heroData.teamIndex rather than the dictionary key, so both need to
			// match for a load to place the hero back where it was.
			MGLocalStorage.setString("heroTeam_slot"+heroData.teamIndex, heroString);
		}
		
		MGLocalStorage.setInt("activeSlot1", _activeHeroSlot1);
		MGLocalStorage.setInt("activeSlot2", _activeHeroSlot2);
		MGLocalStorage.setInt("activeSlot3", _activeHeroSlot3);
	}
	/// <summary>
	/// Rebuilds the team from the nine stored slot strings, reads the active slots, then clears
	/// slot 2 or slot 3 when it repeats another slot; slot 1 is never changed here.
	/// </summary>
	public static void dataLoad_heroTeam()
	{
		_heroTeam.Clear();
		for (int i=0;i<9;i++)
		{
			string savedHeroString = MGLocalStorage.getString("heroTeam_slot"+i);
			if (savedHeroString != null && savedHeroString != string.Empty)
			{
				GE_HeroDataFile heroData = new GE_HeroDataFile();
				heroData.deserializeData(savedHeroString);
				// Each hero keeps the index of the slot it was saved in, which the stored
				// active-slot indices below refer to.
				heroData.teamIndex = i;
				_heroTeam.Add(i, heroData);
			}
		}
		// A missing key defaults to 0, not -1, so an empty save points slot 1, 2 and 3 at team
		// index 0 until the duplicate checks below run.
		_activeHeroSlot1 = MGLocalStorage.getInt("activeSlot1", 0);
		_activeHeroSlot2 = MGLocalStorage.getInt("activeSlot2", 0);
		_activeHeroSlot3 = MGLocalStorage.getInt("activeSlot3", 0);
		
		// Example: an empty save gives 0, 0, 0; slot 2 equals slot 1 and becomes -1, then slot 3
		// equals slot 1 and becomes -1, leaving 0, -1, -1. Each change is written back to storage.
		if (_activeHeroSlot2 > -1)
		{
			if (_activeHeroSlot2 == _activeHeroSlot1 ||
				_activeHeroSlot2 == _activeHeroSlot3)
			{
				Debug.LogWarning("_activeHeroSlot2 & (1 or 3) have the samme hero index > _activeHeroSlot2: "+_activeHeroSlot2);
				_activeHeroSlot2 = -1;
				MGLocalStorage.setInt("activeSlot2", _activeHeroSlot2);
			}
		}
		if (_activeHeroSlot3 > -1)
		{
			if (_activeHeroSlot3 == _activeHeroSlot1 ||
				_activeHeroSlot3 == _activeHeroSlot2)
			{
				Debug.LogWarning("_activeHeroSlot3 & (1 or 2) have the samme hero index > _activeHeroSlot3: "+_activeHeroSlot3);
				_activeHeroSlot3 = -1;
				MGLocalStorage.setInt("activeSlot3", _activeHeroSlot3);
			}
		}
	}

	/// <summary>
	/// Revives only when the global "premiumUnlock" value is exactly 1; otherwise nothing happens
	/// and nothing is reported.
	/// </summary>
	public static void TryPremiumReviveHero(GE_HeroDataFile heroData)
	{
		if ( MGLocalStorage.getGlobalFloat("premiumUnlock", 0) == 1 )
		{
			heroData.ReviveHero();
		}
	}

	/// <summary>
	/// Drops an inventory weapon whose prefab is no longer found by the asset lookup; this changes
	/// memory only, so a later dataSave_wpnInventory is needed to make the removal persist.
	/// </summary>
	public static void purgeMissingWeapon(int inID)
	{
		if (_wpnInventory.ContainsKey(inID))
		{
			if (OTTTDAssets.instance.checkWeaponExists(_wpnInventory[inID].prefabName) == false)
			{
				Debug.Log("### NB: purging a weapon that had no associated prefab: "+_wpnInventory[inID].prefabName);
				_wpnInventory.Remove(inID);
			}
		}
	}
	
	/// <summary>
	/// Builds a weapon of the given class and tier; tiers below 1 become 1, and tiers past the list
	/// end give the last, highest weapon. The random class picks one of the six real classes, and
	/// any other class logs and returns null.
	/// </summary>
	public static GE_HeroWeapon createHeroWeapon(int tier, ENUM_weaponClass inClass)
	{
		if (tier < 1)
		{
			tier = 1;
		}
		ENUM_weaponClass weaponClassToCreate = inClass;
		// Random is resolved before the switch, so the stored weaponClass is always one of the six
		// concrete classes.
		if (inClass == ENUM_weaponClass.random)
		{
			List<ENUM_weaponClass> possibleWeapons = new List<ENUM_weaponClass>();
			possibleWeapons.Add(ENUM_weaponClass.machineGun);
			possibleWeapons.Add(ENUM_weaponClass.heavy);
			possibleWeapons.Add(ENUM_weaponClass.mortar);
			possibleWeapons.Add(ENUM_weaponClass.pistol);
			possibleWeapons.Add(ENUM_weaponClass.rocketLauncher);
			possibleWeapons.Add(ENUM_weaponClass.sniper);
			weaponClassToCreate = MGTools.getRandomElementFromList(possibleWeapons);
		}
		GE_HeroWeapon tWeapon = new GE_HeroWeapon();
		tWeapon.weaponClass = weaponClassToCreate;
		switch (weaponClassToCreate)
		{
		case ENUM_weaponClass.machineGun:
			// Example: heavy at tier 6 has only 4 entries, so it falls back to index 3, the last
			// heavy weapon; at tier 2 it uses index 1.
			if (_wpnPurchaseSequence_machineGuns.Count >= tier)
			{
				tWeapon.prefabName = _wpnPurchaseSequence_machineGuns[tier-1];
			}
			else
			{
				tWeapon.prefabName = _wpnPurchaseSequence_machineGuns[_wpnPurchaseSequence_machineGuns.Count-1];
			}
			break;
		case ENUM_weaponClass.heavy:
			if (_wpnPurchaseSequence_heavy.Count >= tier)
			{
				tWeapon.prefabName = _wpnPurchaseSequence_heavy[tier-1];
			}
			else
			{
				tWeapon.prefabName = _wpnPurchaseSequence_heavy[_wpnPurchaseSequence_heavy.Count-1];
			}
			break;
		case ENUM_weaponClass.mortar:
			if (_wpnPurchaseSequence_mortarCannons.Count >= tier)
			{
				tWeapon.prefabName = _wpnPurchaseSequence_mortarCannons[tier-1];
			}
			else
			{
				tWeapon.prefabName = _wpnPurchaseSequence_mortarCannons[_wpnPurchaseSequence_mortarCannons.Count-1];
			}
			break;
		case ENUM_weaponClass.pistol:
			if (_wpnPurchaseSequence_pistols.Count >= tier)
			{
				tWeapon.prefabName = _wpnPurchaseSequence_pistols[tier-1];
			}
			else
			{
				tWeapon.prefabName = _wpnPurchaseSequence_pistols[_wpnPurchaseSequence_pistols.Count-1];
			}
			break;
		case ENUM_weaponClass.rocketLauncher:
			if (_wpnPurchaseSequence_rocketLaunchers.Count >= tier)
			{
				tWeapon.prefabName = _wpnPurchaseSequence_rocketLaunchers[tier-1];
			}
			else
			{
				tWeapon.prefabName = _wpnPurchaseSequence_rocketLaunchers[_wpnPurchaseSequence_rocketLaunchers.Count-1];
			}
			break;
		case ENUM_weaponClass.sniper:
			if (_wpnPurchaseSequence_sniperRifles.Count >= tier)
			{
				tWeapon.prefabName = _wpnPurchaseSequence_sniperRifles[tier-1];
			}
			else
			{
				tWeapon.prefabName = _wpnPurchaseSequence_sniperRifles[_wpnPurchaseSequence_sniperRifles.Count-1];
			}
			break;
		default:
			Debug.LogError("bad wpn class");
			return null;
		}
		
		// The product of five values in 0 to 1, times 5, truncated: most rolls give 0 bonuses, 1
		// needs a product of at least 0.2, and 5 only occurs when every value is exactly 1.
		int numBonusesRoll = (int)(Random.value * Random.value * Random.value * Random.value * Random.value * 5);
		for (int numBonus=0;numBonus < numBonusesRoll;numBonus++)
		{
			// Each bonus is drawn from all twelve IDs with replacement, so the same bonus can be
			// added more than once, each time with value 1.
			List<int> bonusListID = new List<int>();
			bonusListID.AddRange(_weaponBonusIDs.Keys);
			tWeapon.addBonusEffect(MGTools.getRandomElementFromList(bonusListID), 1);
		}
		return tWeapon;
	}
	/// <summary>
	/// Stamps the next ID on the weapon and stores it; run dataLoad_wpnInventory first, or the
	/// counter can hit an ID already loaded and Add will throw.
	/// </summary>
	public static void addWeaponToInventory(GE_HeroWeapon wpn)
	{
		wpn.uniqueID = _inventoryUniqueWeaponIDGlobal;
		_wpnInventory.Add(_inventoryUniqueWeaponIDGlobal, wpn);
		_inventoryUniqueWeaponIDGlobal++;
	}
	public static Dictionary<int, GE_HeroWeapon> getWeaponInventory()
	{
		return _wpnInventory;
	}
	public static GE_HeroWeapon getWeaponByID( int inID)
	{
		if (_wpnInventory.ContainsKey(inID))
		{
			return _wpnInventory[inID];
		}
		return null;
	}

	/// <summary>
	/// Returns the first owned weapon using this prefab in enumeration order, or null; it does not
	/// tell apart several copies of the same weapon.
	/// </summary>
	public static GE_HeroWeapon getWeaponByPrefabName( string inWeaponName)
	{
		foreach (GE_HeroWeapon gWep in _wpnInventory.Values)
		{
			if (gWep.prefabName == inWeaponName)
			{
				return gWep; // found a wep using this prefab, return it
			}
		}
		return null;
	}

	public static void wipeWpnInventory()
	{
		MGLocalStorage.setString("wpnInventory", string.Empty);
	}
	/// <summary>
	/// Joins each serialized weapon with '^', so serialize must never output that character; an
	/// empty inventory stores an empty string.
	/// </summary>
	public static void dataSave_wpnInventory()
	{
		string tString = string.Empty;
		int index = 0;
		foreach (KeyValuePair<int, GE_HeroWeapon> kvp in _wpnInventory)
		{
			if (index > 0)
			{
				tString = tString + "^";
			}
			tString = tString + kvp.Value.serialize();
			index ++;
		}
		MGLocalStorage.setString("wpnInventory", tString);
	}
	/// <summary>
	/// Splits the stored string on '^' and rebuilds the inventory by uniqueID, then moves the ID
	/// counter past the highest loaded ID; an empty string loads nothing and resets the counter to
	/// 0.
	/// </summary>
	public static void dataLoad_wpnInventory()
	{
		_wpnInventory.Clear();
		
		int maxInventoryID = -1;
		
		string wpnData = MGLocalStorage.getString("wpnInventory");
		if (wpnData != string.Empty)
		{
			string[] wpnDataArray = wpnData.Split('^');
			for (int i=0;i<wpnDataArray.Length;i++)
			{
				GE_HeroWeapon gHWData = new GE_HeroWeapon();
				gHWData.deserializeData(wpnDataArray[i]);
				
				if (gHWData.uniqueID > maxInventoryID)
				{
					maxInventoryID = gHWData.uniqueID;
				}
				
				// A repeated uniqueID keeps the first weapon loaded and logs the second instead of
				// throwing.
				if (!_wpnInventory.ContainsKey(gHWData.uniqueID))
				{
					_wpnInventory.Add(gHWData.uniqueID, gHWData);
				}
				else
				{
					Debug.LogError("already have an inventory item with key: "+gHWData.uniqueID+" (wdata.uniqueID"+gHWData.prefabName+") >>> ("+_wpnInventory[gHWData.uniqueID].prefabName+")");
				}
			}
		}
		// Example: loaded IDs 0, 3 and 7 set the counter to 8, so gaps left by removed items are
		// never reused.
		_inventoryUniqueWeaponIDGlobal = maxInventoryID+1;
	}
	public static void wipeArmourInventory()
	{
		MGLocalStorage.setString("armourInventory", string.Empty);
	}
	/// <summary>
	/// Same ID scheme as addWeaponToInventory, using the armour counter, so weapon and armour IDs
	/// are separate ranges.
	/// </summary>
	public static void addArmourToInventory(GE_HeroArmour armour)
	{
		armour.uniqueID = _inventoryUniqueArmourIDGlobal;
		_armourInventory.Add(_inventoryUniqueArmourIDGlobal, armour);
		_inventoryUniqueArmourIDGlobal++;
	}
	public static Dictionary<int, GE_HeroArmour> getArmourInventory()
	{
		return _armourInventory;
	}
	public static GE_HeroArmour getArmourByID( int inID)
	{
		if (_armourInventory.ContainsKey(inID))
		{
			return _armourInventory[inID];
		}
		return null;
	}
	public static void dataSave_armourInventory()
	{
		string tString = string.Empty;
		int index = 0;
		foreach (KeyValuePair<int, GE_HeroArmour> kvp in _armourInventory)
		{
			if (index > 0)
			{
				tString = tString + "^";
			}
			tString = tString+kvp.Value.serialize();
			index ++;
		}
		MGLocalStorage.setString("armourInventory", tString);
	}
	public static void dataLoad_armourInventory()
	{
		// Empty elements are dropped, so an empty stored string loads no armour.
		string[] armourData = MGLocalStorage.getString("armourInventory").Split(new char[] {'^'}, System.StringSplitOptions.RemoveEmptyEntries);
		_armourInventory.Clear();
		
		int maxInventoryID = -1;
		
		for (int i=0;i<armourData.Length;i++)
		{
			GE_HeroArmour gHAData = new GE_HeroArmour();
			gHAData.deserializeData(armourData[i]);
			
			if (gHAData.uniqueID > maxInventoryID)
			{
				maxInventoryID = gHAData.uniqueID;
			}
			
			// Unlike the weapon loader, a repeated uniqueID here makes Add throw instead of being
			// logged.
			_armourInventory.Add(gHAData.uniqueID, gHAData);
		}
		_inventoryUniqueArmourIDGlobal = maxInventoryID+1;
	}
	/// <summary>
	/// Resets only the stored value; the cached _techLevel keeps its old value until
	/// loadCoreValuesOnCurrentSlot reads storage again.
	/// </summary>
	public static void resetTechLevel()
	{
		MGLocalStorage.setInt("techLevel", 0);
	}
	/// <summary>
	/// Tech level only rises unless overrideVal is set; an equal or lower value is ignored and
	/// nothing is written.
	/// </summary>
	public static void setTechLevel(int inTechLevel, bool overrideVal = false)
	{
		if (inTechLevel > _techLevel || overrideVal == true)
		{
			MGLocalStorage.setInt("techLevel", inTechLevel);
			_techLevel = inTechLevel;
		}
	}
	public static int getTechLevel()
	{
		return _techLevel;
	}
	public static int getHeroSlotsUnlocked()
	{
		return _pendingHeroSlotsUnlock;
	}
	/// <summary>
	/// Keeps the best rating per level, keyed by the level's prefab name; a lower rating is ignored
	/// unless inOverride is set. Any rating above 0 counts as completed for GetLastLevelCompleted.
	/// </summary>
	public static void setLevelRecord(string inLevel, int inRating, bool inOverride = false)
	{
		int checkRating = MGLocalStorage.getInt(inLevel, 0);
		if (checkRating<inRating || inOverride)
		{
			MGLocalStorage.setInt(inLevel, inRating);
		}
	}
	public static int getLevelRecord(string inLevel)
	{
		return MGLocalStorage.getInt(inLevel, 0);
	}

	/// <summary>
	/// Flags are stored per weapon name as 1 or 0; a missing key reads as not notified.
	/// </summary>
	public static void setWeaponNotified(string inWeaponName, bool notified)
	{
		MGLocalStorage.setInt("weapon_notification_"+inWeaponName, notified? 1: 0);
	}

	public static bool getWeaponNotified(string inWeaponName)
	{
		return (MGLocalStorage.getInt("weapon_notification_"+inWeaponName, 0)==1);
	}

	/// <summary>
	/// Marks every weapon except the first of each class sequence as not notified, using the
	/// weaponName on the prefab's GE_BaseWeapon component as the key; the shared pistol list is
	/// visited twice, which just rewrites the same keys.
	/// </summary>
	public static void resetWeaponsNotified()
	{
		List<string> weaponList = null;
		GE_BaseWeapon tWeaponData;
		GE_HeroDataFile.ENUM_HeroClass[] heroClasses = new GE_HeroDataFile.ENUM_HeroClass[]
		{
			GE_HeroDataFile.ENUM_HeroClass.assault,
			GE_HeroDataFile.ENUM_HeroClass.bombardier,
			GE_HeroDataFile.ENUM_HeroClass.engineer,
			GE_HeroDataFile.ENUM_HeroClass.recon,
			GE_HeroDataFile.ENUM_HeroClass.rocketeer,
			GE_HeroDataFile.ENUM_HeroClass.saboteur,
			GE_HeroDataFile.ENUM_HeroClass.scientist
		};
		for (int classIndex = 0; classIndex < heroClasses.Length; classIndex++)
		{
			weaponList = GetWeaponList(heroClasses[classIndex]);
			//skip the first wpn for initial wpn given to each class, just set the rest as non-notified
			for (int i = 1; i < weaponList.Count; i++)
			{
				// Needs the asset lookup to find every listed prefab; a missing one gives null and
				// the GetComponent call then throws.
				tWeaponData = OTTTDAssets.instance.getHeroWeaponByName(weaponList[i]).GetComponent<GE_BaseWeapon>();
				setWeaponNotified(tWeaponData.weaponName, false);
			}
		}
	}

	/// <summary>
	/// Keyed by the class's integer enum value, so reordering the enum would move saved flags to
	/// other classes.
	/// </summary>
	public static void setSkillNotified(int inHeroClass, bool notified)
	{
		MGLocalStorage.setInt("skill_notification_"+inHeroClass, notified? 1: 0);
	}
	
	public static bool getSkillNotified(int inHeroClass)
	{
		return (MGLocalStorage.getInt("skill_notification_"+inHeroClass, 0)==1);
	}
	
	public static void resetSkillsNotified()
	{
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.assault, false);
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.bombardier, false);
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.engineer, false);
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.recon, false);
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.rocketeer, false);
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.saboteur, false);
		setSkillNotified((int)GE_HeroDataFile.ENUM_HeroClass.scientist, false);
	}

	/// <summary>
	/// Count of free revives spent, stored per save and defaulting to 0.
	/// </summary>
	public static int getFreeRevivesUsed()
	{
		return MGLocalStorage.getInt("free_revives", 0);
	}

	public static void setFreeRevivesUsed(int inValue)
	{
		MGLocalStorage.setInt("free_revives", inValue);
	}
	
	public static void resetFreeRevivesUsed()
	{
		MGLocalStorage.setInt("free_revives", 0);
	}

	/// <summary>
	/// Returns the planet prefab for the two known ground themes and null for any other.
	/// </summary>
	public static Transform GetPlanetPrefab(GE_GameMap.GROUND_TEXTURE inTheme)
	{
		switch (inTheme)
		{
		case GE_GameMap.GROUND_TEXTURE.steamCrust:
			return OTTTDAssets.instance.planetPrefabSteamcrust;
		case GE_GameMap.GROUND_TEXTURE.horror:
			return OTTTDAssets.instance.planetPrefabHorror;
		}
		return null;
	}

	/// <summary>
	/// Stored with setGlobalInt, so it is shared across save slots; getDaysPlayed returns -1 when
	/// the ID has never been set.
	/// </summary>
	public static void setDaysPlayed(string ID, int value)
	{
		MGLocalStorage.setGlobalInt("days_played_"+ID, value);
	}

	public static int getDaysPlayed(string ID)
	{
		return MGLocalStorage.getGlobalInt("days_played_"+ID, -1);
	}

	/// <summary>
	/// Achievement progress is global too, keyed by achievement ID and defaulting to 0.
	/// </summary>
	public static void setAchievementData(string achievementID, int inValue)
	{
		MGLocalStorage.setGlobalInt("Achievements_" + achievementID, inValue);
	}
	
	public static int getAchievementData(string achievementID)
	{
		return MGLocalStorage.getGlobalInt("Achievements_" + achievementID, 0);
	}
	
	/// <summary>
	/// Stored globally as 1 or 0; a missing key reads as false.
	/// </summary>
	public static void setAskedToReview(bool inValue)
	{
		MGLocalStorage.setGlobalInt("Reviewed", (inValue ? 1 : 0));
	}

	public static bool getAskedToReview()
	{
		return (MGLocalStorage.getGlobalInt("Reviewed", 0) == 1);
	}
}
