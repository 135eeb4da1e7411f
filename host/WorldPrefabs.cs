using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the run's prefabs in code and serves them by Resources path: the gameplay root with its
/// pool and blueprints, the heroes, items, mice, FX, and every lane and obstacle the blueprints name.
/// </summary>
public static class WorldPrefabs
{
	/// Lanes are laid 10 apart (Treadmill), each 10 long centred on its z, in three strips.
	public const float LaneLength = 10f;
	public const float StripWidth = 1.5f;
	/// A jump lane's gap across the width, centred on the lane.
	public const float JumpGap = 3f;

	static readonly LanePosition[] Strips = { LanePosition.Left, LanePosition.Mid, LanePosition.Right };
	static readonly Dictionary<LanePosition, float> StripX = new Dictionary<LanePosition, float>
		{ { LanePosition.Left, -1.5f }, { LanePosition.Mid, 0f }, { LanePosition.Right, 1.5f } };

	/// Each theme's obstacles: two blocks, a wide block, two slide bars, two low jumpable ones.
	static readonly (ObstacleType type, int size)[] ObstacleKinds =
	{
		(ObstacleType.Collider, 1), (ObstacleType.Collider, 1), (ObstacleType.Collider, 2),
		(ObstacleType.Slide, 1), (ObstacleType.Slide, 1), (ObstacleType.Jumpable, 1), (ObstacleType.Jumpable, 1),
	};
	static readonly string[] ForestObstacles = { "Rock", "Stump", "FallenTree", "Branch", "Vines", "Log", "Roots" };
	static readonly string[] VillageObstacles = { "Crate", "Barrel", "Cart", "Sign", "Banner", "Fence", "Hay" };

	public static void Register()
	{
		Item("Coin", LaneItemType.Coin, "Coin", true);
		Item("Mana", LaneItemType.Mana, "ManaOrb", false);
		Item("Shield", LaneItemType.Shield, "Untagged", false);
		Item("Magnet", LaneItemType.Magnet, "Untagged", false);
		Build.Prefab("Prefabs/Item/bomb", go => Build.Add<CharlesDynamite>(go));
		Fx("Prefabs/FX/FXCharlesDestroyEnvi");

		Mouse("Peasant", EnemyId.PEASANT, "EnemyNormal", go => Build.Add<EnemyPeasant>(go, r => r.mesh = Mesh<SkinnedMeshRenderer>(go, "mesh", 1)));
		Mouse("Tanker", EnemyId.TANKER, "EnemyNormal", go => Build.Add<EnemyTanker>(go, r =>
		{
			r.mesh = Mesh<SkinnedMeshRenderer>(go, "mesh", 4);
			r.meshShield = Mesh<MeshRenderer>(go, "meshShield", 1);
		}));
		Mouse("Knight", EnemyId.KNIGHT, "EnemySlideable", go => Build.Add<EnemyKnight>(go, r => r.mesh = Mesh<SkinnedMeshRenderer>(go, "mesh", 1)));
		Mouse("Mole", EnemyId.MOLE, "EnemyNormal", go => Build.Add<EnemyMole>(go, r => r.meshes = new[] { Mesh<MeshRenderer>(go, "mesh", 1) }));

		Hero("oliver", typeof(OliverDisplay), typeof(OliverSkill));
		Hero("bob", typeof(BobDisplay), typeof(BobSkill));
		Hero("noir", typeof(NoirDisplay), typeof(NoirSkill));
		Hero("charles", typeof(CharlesDisplay), typeof(CharlesSkill));
		Hero("hana", typeof(HanaDisplay), typeof(HanaSkill));
		Hero("hugo", typeof(HugoDisplay), null);
		Hero("mura", typeof(MuraDisplay), typeof(MuraSkill));

		GameplayPrefab(Blueprint(BlueprintTheme.Forest, ForestObstacles), Blueprint(BlueprintTheme.Village, VillageObstacles));
	}

	#region Gameplay
	static void GameplayPrefab(BlueprintData forest, BlueprintData village)
	{
		var hurtFx = Fx("Prefabs/FX/MuraHurtFX");
		var hitFx = Fx("Prefabs/FX/ObstacleHitFX");
		Build.Prefab("Prefabs/Gameplay/Gameplay", go =>
		{
			var t = go.transform;
			var cam = Build.Obj("GameCamera", t);
			cam.transform.localPosition = new Vector3(0, 3, -5);
			Build.Add<Gameplay>(go, gp =>
			{
				gp.treadmill = Build.Add<Treadmill>(Build.Obj("Treadmill", t));
				gp.rendercam = Build.Add<Camera>(cam);
				gp.gameCam = Build.Add<CameraMovement>(cam, c => c.Cam = Build.Obj("CameraTarget", t));
				gp.fxCamStartDash = Build.Obj("fxCamStartDash", cam.transform, false);
				// Init puts the UI canvas here; until then a hidden blank one.
				gp.uicanvas = Build.Add<Canvas>(Build.Obj("uicanvas", t, false));
				gp.gameSFX = Build.Add<GameVFX>(Build.Obj("GameVFX", t), v =>
				{
					v.manaFX = Particles(v.transform, "manaFX", 3);
					v.coinFx = Particles(v.transform, "coinFx", 2);
					v.charlesVFX = Particles(v.transform, "charlesVFX", 1);
					v.muraVFX = Particles(v.transform, "muraVFX", 1);
					SetPrivate(v, "muraHurtFXPrefab", hurtFx);
					SetPrivate(v, "obstacleHitFXPrefab", hitFx);
				});
			});
			// Its holders are filled in as empty children.
			Build.Add<WorldObjectPool>(Build.Obj("WorldObjectPool", t), p =>
			{
				p.forestBlueprint = forest;
				p.villageBlueprint = village;
			});
		});
	}

	static GameObject Particles(Transform parent, string name, int count)
	{
		var go = Build.Obj(name, parent);
		for (int i = 0; i < count; i++)
			Build.Add<ParticleSystem>(Build.Obj(name + i, go.transform));
		return go;
	}

	static GameObject Fx(string path) => Build.Prefab(path, go => Build.Add<ParticleSystem>(go));

	static void SetPrivate(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	#endregion

	#region Heroes, items, mice
	/// A hero at "Prefabs/Heroes/<id>" (HeroData.name matches without case): controller off until
	/// the run turns it on, its display and skill, a trigger box above the ground ray's origin.
	static void Hero(string id, Type display, Type skill)
	{
		Build.Prefab("Prefabs/Heroes/" + id, go =>
		{
			var anim = Build.Add<Animator>(go);
			Build.Add<CatController>(go, c =>
			{
				c.anim = anim;
				c.meshes = Build.Add<CharacterMeshes>(Build.Obj("Meshes", go.transform),
					m => m.meshes = new[] { Mesh<SkinnedMeshRenderer>(m.gameObject, "Body", 1) });
				c.enabled = false;
			});
			var d = go.AddComponent(display);
			d.GetType().GetField("magnet").SetValue(d, Build.Obj("magnet", go.transform, false));
			if (skill != null && go.AddComponent(skill) is CharlesSkill charles)
				charles.bomb = Build.Obj("bomb", go.transform, false);
			Build.Box(go, new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.8f, 0.8f), true);
			Build.Add<Rigidbody>(go);
		});
	}

	static void Item(string name, LaneItemType type, string tag, bool magnetable)
	{
		Build.Prefab("Prefabs/Item/" + name, go =>
		{
			go.tag = tag;
			Build.Add<LaneItem>(go, i =>
			{
				i.itemType = type;
				i.magnetable = magnetable;
				i.released = true;      // free in the pool until a lane places it
				i.col = Build.Box(go, new Vector3(0, 0.5f, 0), new Vector3(0.6f, 0.8f, 0.6f), true);
			});
		});
	}

	static void Mouse(string name, EnemyId id, string tag, Func<GameObject, EnemyRoutine> routine)
	{
		Build.Prefab("Prefabs/Mice/" + name, go =>
		{
			go.tag = tag;
			var anim = Build.Add<Animator>(go);
			var box = Build.Box(go, new Vector3(0, 0.5f, 0), new Vector3(1f, 1.2f, 1f), true);
			var r = routine(go);
			Build.Add<EnemyInfo>(go, e =>
			{
				e.enemyId = id;
				e.routine = r;
				e.anim = anim;
				e.col = box;
			});
		});
	}

	static T Mesh<T>(GameObject parent, string name, int materials) where T : Renderer =>
		Build.Add<T>(Build.Obj(name, parent.transform),
			r => r.materials = Enumerable.Range(0, materials).Select(i => new Material { name = name + i }).ToArray());

	#endregion

	#region Lanes and obstacles
	/// A theme's blueprint with its lanes (paths under Prefabs/Lanes/<theme>/) and obstacles
	/// (Prefabs/Obstacles/<theme>/): every kind its generator asks for, with enough copies (3 a
	/// path) for the 7 lanes that can be active at once.
	static BlueprintData Blueprint(BlueprintTheme theme, string[] obstacleNames)
	{
		bool village = theme == BlueprintTheme.Village;
		var lanes = new List<string>();
		void Lane(string name, LaneType type, LaneSpecial special, LanePosition pos = LanePosition.All) =>
			lanes.Add(LanePrefab($"Prefabs/Lanes/{theme}/{name}", type, pos, special, theme));

		Lane("Start", LaneType.Primary, LaneSpecial.SpecialTag1);
		for (int i = 1; i <= 3; i++)
			Lane("Primary_" + i, LaneType.Primary, LaneSpecial.None);
		if (village)
		{
			Lane("Start2", LaneType.Primary, LaneSpecial.SpecialTag2);
			Lane("WallStart", LaneType.Primary, LaneSpecial.WallStart);
			for (int i = 1; i <= 3; i++)
				Lane("Walled_" + i, LaneType.Primary, LaneSpecial.Walled);
		}
		else
		{
			Lane("Jump", LaneType.Jump, LaneSpecial.None);
			Lane("CliffStart", LaneType.CliffStart, LaneSpecial.None);
			Lane("CliffEnd", LaneType.CliffEnd, LaneSpecial.None);
		}
		foreach (var pos in Strips)
		{
			Lane("Cliff_" + pos, LaneType.Cliff, LaneSpecial.None, pos);
			// The village asks for open (1) and walled (2) cliff ends.
			Lane("OneCliffEnd_" + pos, LaneType.OneCliffEnd, village ? LaneSpecial.None | LaneSpecial.Walled : LaneSpecial.None, pos);
			Lane("Bridge_" + pos, LaneType.Bridge, LaneSpecial.None, pos);
		}

		var obstacles = ObstacleKinds.Select((k, i) =>
			ObstaclePrefab($"Prefabs/Obstacles/{theme}/{obstacleNames[i]}", k.type, k.size, theme)).ToArray();

		var bp = ScriptableObject.CreateInstance<BlueprintData>();
		bp.name = theme + "Blueprint";
		bp.bTheme = theme;
		bp.laneResources = lanes.ToArray();
		bp.obstacleResources = obstacles;
		return bp;
	}

	static string LanePrefab(string path, LaneType type, LanePosition pos, LaneSpecial special, BlueprintTheme theme)
	{
		Build.Prefab(path, go => Build.Add<LaneInfo>(go, l =>
		{
			l.laneType = type;
			l.lanePos = pos;
			l.laneSpecial = special;
			l.lTheme = theme;
			// Ground strips, top at y 0, 1 deep.
			l.col = Strips.SelectMany(s => Ground(type, s == pos).Select(z =>
				Build.Box(go, new Vector3(StripX[s], -0.5f, (z.from + z.to) / 2), new Vector3(StripWidth, 1f, z.to - z.from), false))).ToArray();
		}));
		return path;
	}

	/// The z spans of one strip's ground, by lane type (atLanePos: the strip is at the lane's lanePos).
	static IEnumerable<(float from, float to)> Ground(LaneType type, bool atLanePos)
	{
		const float half = LaneLength / 2;
		switch (type)
		{
			case LaneType.Cliff:           // the hole runs the whole lane at lanePos
				if (!atLanePos) yield return (-half, half);
				break;
			case LaneType.OneCliffEnd:     // the hole's last half; ground comes back midway
				yield return (atLanePos ? 0f : -half, half);
				break;
			case LaneType.Bridge:          // only the bridge is ground
				if (atLanePos) yield return (-half, half);
				break;
			case LaneType.Jump:            // a gap across the width
				yield return (-half, -JumpGap / 2);
				yield return (JumpGap / 2, half);
				break;
			default:
				yield return (-half, half);
				break;
		}
	}

	/// Colliders sit on the root (the hero looks the ObstacleInfo up from the collider). A block is
	/// 1.5 high; a slide bar is tagged Slideable (passed by sliding); a jumpable one is 0.3 high,
	/// under the hero's box (0.2 above its feet) for most of a jump. Size 2 covers two strips
	/// from x 0 (Left+Mid) or x 2 (Mid+Right), as ObstacleInfo places it.
	static string ObstaclePrefab(string path, ObstacleType type, int size, BlueprintTheme theme)
	{
		Build.Prefab(path, go => Build.Add<ObstacleInfo>(go, o =>
		{
			o.obsType = type;
			o.obsSize = size;
			o.obsTheme = theme;
			o.isJumpable = type == ObstacleType.Jumpable;
			go.tag = type == ObstacleType.Slide ? "Slideable" : "Obstacle";
			float height = type == ObstacleType.Jumpable ? 0.3f : type == ObstacleType.Slide ? 2f : 1.5f;
			var box = size == 2 ? new Vector3(-1f, height / 2, 0) : new Vector3(0, height / 2, 0);
			o.col = new[] { Build.Box(go, box, new Vector3(size == 2 ? 3.5f : 1.2f, height, type == ObstacleType.Collider ? 1f : 0.5f), true) };
		}));
		return path;
	}
	#endregion
}
