using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code: the loader, and "main" with the objects the scripts expect to
/// find there, each built inactive and filled so that Awake sees its fields.
/// </summary>
public static class Scenes
{
	public const string First = "loader";
	public const string Main = "main";

	/// The menu's hero preview stands away from the track and the tutorial's ground.
	static readonly Vector3 heroPreviewPosition = new Vector3(-100f, 0f, 0f);

	public static void Register()
	{
		SceneManager.RegisterScene(First, () => Build.Scene("LoaderScene", go => Build.Add<LoaderScene>(go)));
		SceneManager.RegisterScene(Main, BuildMain);
	}

	static void BuildMain()
	{
		Build.Scene("RenderCamera", go => Build.Add<Camera>(go));
		Build.Scene("EventSystem", go => Build.Add<EventSystem>(go));
		Canvas canvas = null;
		Build.Scene("Canvas", go =>
		{
			canvas = Build.Add<Canvas>(go);
			Build.Add<CanvasScaler>(go);
			Build.Add<ContentFitter>(go);
		});
		Build.Scene("UIManager", go => Build.Add<UIManager>(go, m => m.canvas = canvas));
		Build.Scene("RescMgr", go => Build.Add<RescMgr>(go, r =>
		{
			r.tp1Icons = Icons(Config.heroes_id.Select(id => "raw_data/heroes/" + id));
			r.tp4Icons = Icons(new[] { "raw_data/boost_data" });
		}));
		Build.Scene("AudioManager", go => Build.Add<AudioManager>(go,
			a => a.bgmAudioClip = Enum.GetNames(typeof(BGM)).Select(Build.Clip).ToArray()));
		Build.Scene("HeroSelection", go =>
		{
			go.transform.position = heroPreviewPosition;
			var cam = Build.Obj("SecondaryCamera", go.transform, false);
			Build.Add<Camera>(cam);
			Build.Add<HeroSelection>(go, h => h.secondaryCamera = cam);
		});
		// The name the native ads plugin sends its messages to.
		Build.Scene("ThirdPartyCallback", go => Build.Add<ThirdPartyCallback>(go));
		Build.Scene("Initializer", go => Build.Add<Initializer>(go));
	}

	/// A blank sprite for each "icon" name in the given data files, so the sprites follow the data.
	static Sprite[] Icons(IEnumerable<string> dataPaths) => dataPaths
		.SelectMany(p => Regex.Matches(Resources.Load<TextAsset>(p).text, "\"icon\"\\s*:\\s*\"([^\"]*)\"").Select(m => m.Groups[1].Value))
		.Distinct().Select(Build.Sprite).ToArray();
}
