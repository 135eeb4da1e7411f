/*
 * Builds and serves pools of scene objects: lanes, obstacles, coins, mana orbs, power-ups,
 * enemies, dynamite and explosions. InitializePooling loads the prefabs from Resources one group
 * at a time and creates the copies hidden under holder objects. The getters then return a free
 * copy, or null when none is free. The pool also tracks which of the forest and village blueprints
 * is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WorldObjectPool : SingletonMonoBehaviour<WorldObjectPool>
{
	const string PATH_COIN = "Prefabs/Item/Coin"; 
	const string PATH_MANA = "Prefabs/Item/Mana";
	const string PATH_MAGNET = "Prefabs/Item/Magnet"; 
	const string PATH_SHIELD = "Prefabs/Item/Shield"; 
	const string PATH_PEASANT = "Prefabs/Mice/Peasant"; 
	const string PATH_TANKER = "Prefabs/Mice/Tanker"; 
	const string PATH_KNIGHT = "Prefabs/Mice/Knight"; 
	const string PATH_MOLE = "Prefabs/Mice/Mole"; 
	const string PATH_SPEEDSTER = "Prefabs/Mice/Speedster";
	const string PATH_DYNAMITE = "Prefabs/Item/bomb";
	const string PATH_EXPLOSION = "Prefabs/FX/FXCharlesDestroyEnvi";

	/// <summary>
	/// Enemy prefabs pooled by PoolEnemies, two copies of each.
	/// </summary>
	static readonly string[] ENEMIES =
	{
		PATH_PEASANT,
		PATH_TANKER,
		PATH_KNIGHT,
		PATH_MOLE,
	};

	private List<ObstacleInfo> obstacles;
	private List<LaneInfo> lanes;
	private List<LaneItem> coins;
	private List<LaneItem> manaOrbs;
	private List<LaneItem> powerUps;
	private List<EnemyInfo> enemies;
	private List<CharlesDynamite> dynamites;
	private List<GameObject> dynamiteExplosion;

	public GameObject lanesHolder;
	public GameObject obstaclesHolder;
	public GameObject itemHolders;

	private BlueprintData activeBlueprint;
	public BlueprintData forestBlueprint;
	public BlueprintData villageBlueprint;

	public List<LaneInfo> Lanes
	{
		get
		{
			return lanes;
		}
	}

	/// <summary>
	/// Each step yields until the one before it has finished, so the groups load in this order,
	/// ending with the audio preload. Every getter relies on the lists these steps create.
	/// </summary>
	public IEnumerator InitializePooling()
	{
		yield return StartCoroutine(InitializeLane());
		yield return StartCoroutine(InitializeObstacles());
		yield return StartCoroutine(PoolCoins());
		yield return StartCoroutine(PoolManaOrbs());
		yield return StartCoroutine(PoolEnemies());
		yield return StartCoroutine(PoolPowerUps());
		yield return StartCoroutine(PoolDynamites());
		yield return StartCoroutine(AudioManager.Instance.PreloadSFXs());
	}

	void OnEnable()
	{
		// Lanes stay hidden while the tutorial is unfinished.
		if(!UserDataManager.Instance.IsTutorialFinished)
		{
			lanesHolder.SetActive(false);
		}else{
			lanesHolder.SetActive(true);
		}
	}

	IEnumerator AddLoadedLanes()
	{
		yield return StartCoroutine(LoadLanes(forestBlueprint));
		yield return StartCoroutine(LoadLanes(villageBlueprint));
	}

	IEnumerator LoadLanes(BlueprintData bd)
	{
		// Each lane resource is loaded and pooled three times. A missing prefab is skipped with a
		// warning.
		foreach(string lane in bd.laneResources) 
		{
			ResourceRequest rr = Resources.LoadAsync<GameObject>(lane);
			yield return rr;

			GameObject prefab = rr.asset as GameObject;
			if( prefab == null){
				Debug.LogWarning("Lane prefab not found! Name: " + lane);
				continue;
			}
			PoolLanes(prefab);
			PoolLanes(prefab);
			PoolLanes(prefab);
		}
	}

	IEnumerator AddLoadedObstacles()
	{
		yield return StartCoroutine(LoadObstacles(forestBlueprint));
		yield return StartCoroutine(LoadObstacles(villageBlueprint));
	}

	IEnumerator LoadObstacles(BlueprintData bd)
	{
		// Each obstacle resource is pooled twice.
		foreach(string obs in bd.obstacleResources) 
		{
			ResourceRequest rr = Resources.LoadAsync<GameObject>(obs);
			yield return rr;

			GameObject prefab = rr.asset as GameObject;
			PoolObstacle(prefab);
			PoolObstacle(prefab);
		}
	}


	IEnumerator InitializeLane()
	{
		lanes = new List<LaneInfo>();
		yield return StartCoroutine(AddLoadedLanes());
	}

	void PoolLanes(GameObject prefab)
	{
		// Copies without a LaneInfo component are not added to the pool.
		LaneInfo info = Instantiate(prefab, lanesHolder.transform, false).GetComponent<LaneInfo>();

		if(info != null){
			info.HideLane();
			lanes.Add(info);
		}
	}

	IEnumerator InitializeObstacles()
	{
		obstacles = new List<ObstacleInfo>();
		yield return StartCoroutine(AddLoadedObstacles());
	}

	void PoolObstacle(GameObject prefab)
	{
		ObstacleInfo obs = Instantiate(prefab, obstaclesHolder.transform, false).GetComponent<ObstacleInfo>();

		if(obs != null){
			obs.HideObstacle();
			obstacles.Add(obs);
		}
	}

	IEnumerator PoolCoins()
	{
		coins = new List<LaneItem>();
		ResourceRequest rr = Resources.LoadAsync<GameObject>(PATH_COIN);
		yield return rr;
		GameObject coinPrefab = rr.asset as GameObject;
		// Fixed pool sizes: 100 coins here, 20 mana orbs, 3 shields and 3 magnets, 6 dynamites and
		// 12 explosions.
		for(int i=0; i<100; ++i){
			LaneItem item = Instantiate(coinPrefab, itemHolders.transform, false).GetComponent<LaneItem>();
			item.HideItem();
			coins.Add(item);
		}
	}

	IEnumerator PoolManaOrbs()
	{
		manaOrbs = new List<LaneItem>();
		ResourceRequest rr = Resources.LoadAsync<GameObject>(PATH_MANA);
		yield return rr;
		GameObject manaPrefab = rr.asset as GameObject;
		for(int i=0; i<20; ++i){
			LaneItem item = Instantiate(manaPrefab, itemHolders.transform, false).GetComponent<LaneItem>();
			item.HideItem();
			manaOrbs.Add(item);
		}
	}

	IEnumerator PoolEnemies()
	{
		enemies = new List<EnemyInfo>();
		foreach(string path in ENEMIES)
		{
			ResourceRequest rr = Resources.LoadAsync<GameObject>(path);
			yield return rr;
			GameObject enemyPrefab = rr.asset as GameObject;

			// Two copies of each of the four enemy paths give eight enemies in all.
			for(int i=0; i<2; ++i){
				EnemyInfo info = Instantiate(enemyPrefab, obstaclesHolder.transform, false).GetComponent<EnemyInfo>();
				if(info == null){
					Debug.Break();
				}
				enemies.Add(info);
			}
		}
	}

	IEnumerator PoolDynamites()
	{
		dynamites = new List<CharlesDynamite>();
		dynamiteExplosion = new List<GameObject>();
		ResourceRequest rr = Resources.LoadAsync<GameObject>(PATH_DYNAMITE);
		yield return rr;
		GameObject dynamite = rr.asset as GameObject;
		rr = Resources.LoadAsync<GameObject>(PATH_EXPLOSION);
		yield return rr;
		GameObject dynaexplo = rr.asset as GameObject;

		for(int i=0; i<6; ++i){
			CharlesDynamite cd = Instantiate(dynamite, itemHolders.transform).GetComponent<CharlesDynamite>();
			// Dynamites are parked at z -20, not deactivated. GetDynamite tells whether one is
			// free by IsThrown.
			cd.transform.position = new Vector3(0, 0, -20);
			dynamites.Add(cd);
		}

		for(int i=0; i<12; ++i){
			GameObject go = Instantiate(dynaexplo, itemHolders.transform);
			go.SetActive(false);
			dynamiteExplosion.Add(go);
		}
	}

	IEnumerator PoolPowerUps()
	{
		powerUps = new List<LaneItem>();

		ResourceRequest rr = Resources.LoadAsync<GameObject>(PATH_SHIELD);
		yield return rr;
		GameObject shieldPrefab = rr.asset as GameObject;

		rr = Resources.LoadAsync<GameObject>(PATH_MAGNET);
		yield return rr;
		GameObject magnetPrefab = rr.asset as GameObject;

		// Shields and magnets alternate in the list. GetPowerUp picks by itemType.
		for(int i=0; i<3; ++i){
			PoolPowerUp(shieldPrefab);
			PoolPowerUp(magnetPrefab);
		}
	}

	void PoolPowerUp(GameObject prefab)
	{
		LaneItem power = Instantiate(prefab, itemHolders.transform, false).GetComponent<LaneItem>();
		if(power != null){
			power.HideItem();
			powerUps.Add(power);
		}
	}

	public LaneInfo GetRandomFreeLane()
	{
		// Returns null if lane pooling has not begun.
		if(this.lanes == null)
			return null;

		// Only lanes whose isInUse is false are drawn from.
		return GetRandomLaneInfo(lanes.FindAll(lane => !lane.isInUse));
	}

	LaneInfo GetRandomLaneInfo(List<LaneInfo> lanes)
	{
		if(lanes.Count == 0)
			return null;
		
		if(lanes.Count == 1)
			return lanes[0];

		// The integer Random.Range leaves out its maximum, so the index runs from 0 to Count-1.
		return lanes[UnityEngine.Random.Range(0, lanes.Count)];
	}

	public LaneInfo GetLane(LaneBlueprint lb)
	{
		LaneInfo foundLane = null;
		// Returns the first lane in pool order that passes CheckValidLane, not a random one, or
		// null if none passes.
		for(int i=0, a=lanes.Count; i<a; ++i){
			if(lanes[i].CheckValidLane(lb))
			{
				foundLane = lanes[i];
				break;
			}
		}
		return foundLane;
	}

	public ObstacleInfo GetObstacle(ObstacleType obsT, BlueprintTheme bt)
	{
		// Matches type, theme and free state. A random pick is made among all matches.
		return GetRandomObstacleInfo(obstacles.FindAll(obs => obs.IsType(obsT) && !obs.isInUse && obs.obsTheme == bt));
	}

	public ObstacleInfo GetObstacle(ObstacleType obsT, int obsSize, BlueprintTheme bt)
	{
		// Also requires an exact size match, so a size with no pooled obstacle gives null.
		return GetRandomObstacleInfo(obstacles.FindAll(obs => obs.IsType(obsT) && !obs.isInUse && obs.obsSize == obsSize && obs.obsTheme == bt));
	}
	
	ObstacleInfo GetRandomObstacleInfo(List<ObstacleInfo> obstacles)
	{
		if(obstacles.Count == 0)
			return null;

		if(obstacles.Count == 1)
			return obstacles[0];
		
		return obstacles[UnityEngine.Random.Range(0, obstacles.Count)];
	}

	public LaneItem GetCoin()
	{
		// List.Find returns the first available coin, or null when all are in use. The other
		// single-item getters work the same way.
		return coins.Find(coin => coin.IsAvailable());
	}

	public LaneItem GetManaOrb()
	{
		return manaOrbs.Find(mana => mana.IsAvailable());
	}

	public LaneItem GetPowerUp(LaneItemType itemType)
	{
		return powerUps.Find(power => power.itemType == itemType && power.IsAvailable());
	}

	public List<ObstacleInfo> GetInUseObstacles()
	{
		return obstacles.FindAll(obs => obs.isInUse);
	}

	public EnemyInfo GetPeasant()
	{
		// Each enemy getter picks the first inactive copy with the matching enemyId.
		return enemies.Find(ei => !ei.IsActive() && ei.enemyId == EnemyId.PEASANT);
	}

	public EnemyInfo GetTanker()
	{
		return enemies.Find(ei => !ei.IsActive() && ei.enemyId == EnemyId.TANKER);
	}

	public EnemyInfo GetKnight()
	{
		return enemies.Find(ei => !ei.IsActive() && ei.enemyId == EnemyId.KNIGHT);
	}

	public EnemyInfo GetMole()
	{
		return enemies.Find(ei => !ei.IsActive() && ei.enemyId == EnemyId.MOLE);
	}

	public GameObject GetExplosion()
	{
		// An explosion counts as free while it is inactive in the hierarchy.
		return dynamiteExplosion.Find(go => !go.activeInHierarchy);
	}

	public CharlesDynamite GetDynamite()
	{
		return dynamites.Find(dyn => !dyn.IsThrown());
	}

	public void UpdateActiveItemPosition()
	{
		// Skipped entirely while the tutorial is unfinished.
		if(!UserDataManager.Instance.IsTutorialFinished)
		{
			return;
		}

		dynamites.ForEach(dyn => {
			// Only active, enabled dynamites have their reset position updated.
			if(dyn.isActiveAndEnabled)
				dyn.UpdateResetPosition();
		});
	}

	public BlueprintData GetActiveBlueprint()
	{
		return activeBlueprint;
	}

	public void SwitchBlueprint()
	{
		// A null active blueprint, as before the first call, switches to forest. After that each
		// call toggles between forest and village.
		if(activeBlueprint == forestBlueprint){
			activeBlueprint = villageBlueprint;
		}else{
			activeBlueprint = forestBlueprint;
		}
		
	}
}
