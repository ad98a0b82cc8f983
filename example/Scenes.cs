/*
 * Builds each scene in code instead of loading it: Register pairs every scene name with a method
 * that creates that scene's objects and sets their fields. Fill gives each public GameObject or
 * Component field that is still null a new object named after the field. Each builder therefore
 * sets the values it cares about first and calls Fill afterwards. MainMenu and Level both go
 * through Common for the managers and the GUI; Level adds a player with guns, a target, birds and
 * a walking enemy.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velnotia.CrossPromo;

/// <summary>
/// The build list, and what each scene would hold in the editor, put together in code.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Cleared first, so registering again leaves no duplicate scene names in the list.
		Engine.buildList.Clear();
		Engine.buildList.Add(("MainMenu", MainMenu));
		// Level1 and MainScene build the same level: 3 kills, with birds starting at 20, 30 and
		// the appended 100. Level2 needs 2 kills, 1 of them in the head, with birds at 20 and 100.
		Engine.buildList.Add(("Level1", () => Level(3, 0, 0, 20, 30)));
		Engine.buildList.Add(("Level2", () => Level(2, 1, 0, 20)));
		Engine.buildList.Add(("Level3", () => Level(3, 0, 2, 20, 30)));
		Engine.buildList.Add(("MainScene", () => Level(3, 0, 0, 20, 30)));
		Engine.buildList.Add(("Intro", () => Fill(Add<IntroAnimManager>("IntroAnimManager"))));
	}

	static GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
	{
		// The tag defaults to "Untagged", and an object without a parent stays at the root.
		GameObject o = new GameObject(name) { tag = tag };
		if (parent) o.transform.SetParent(parent);
		return o;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// Fills a component's empty inspector fields with new objects named after the fields.
	static T Fill<T>(T c, Transform parent = null) where T : Component
	{
		// Only public instance fields are seen, not properties or non-public fields, and a field
		// that is already set keeps its value.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
			{
				GameObject o = Obj(f.Name, parent);
				// For a component type, the new object's own component is reused when it has one,
				// so a Transform field gets that object's Transform.
				f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)o : o.GetComponent(f.FieldType) ?? o.AddComponent(f.FieldType));
			}
		return c;
	}

	static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToArray();
	}

	static GameObject[] Objs(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Obj(name + i)).ToArray();
	}

	static Camera MainCamera(Transform parent)
	{
		Camera cam = Add<Camera>("Main Camera", parent);
		// Tagged after Add, which uses Obj's default tag; Camera.main finds its camera by this
		// tag.
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<Animator>();
		return cam;
	}

	// Gun i has 2 + i zoom steps from 40 degrees down, and clips of 10, 20 and 100 (infinite).
	static GunHanddle Guns(GameObject holder)
	{
		GunHanddle handle = holder.AddComponent<GunHanddle>();
		handle.Guns = Enumerable.Range(0, 3).Select(i => Add<Gun>("Gun" + i, holder.transform)).ToArray();
		for (int i = 0; i < 3; i++)
		{
			handle.Guns[i].ClipSize = handle.Guns[i].Clip = new[] { 10, 20, 100 }[i];
			handle.Guns[i].ZoomFOVLists = Enumerable.Range(0, 2 + i).Select(k => 40f - 10f * k).ToArray();
		}
		return handle;
	}

	// What the menu and the levels share.
	static void Common(GunHanddle guns, FPSController motor)
	{
		Add<EventSystem>("EventSystem");
		SoundManager sound = Fill(Add<SoundManager>("SoundManager"));
		// The click clip lasts 0.2 seconds. The running clip keeps the default length and is
		// looped by SoundManager.PlayerRunning while its value is above 0.
		sound.ButtonAudioSource.clip = new AudioClip { name = "click", length = 0.2f };
		sound.RunningAudioSource.clip = new AudioClip { name = "running" };
		Add<AdsManager>("AdsManager");
		Add<AnalyticsManager>("AnalyticsManager");
		GuiManager gui = Add<GuiManager>("GuiManager");
		// These GUI fields are set before Fill(gui), which then leaves them alone and creates only
		// the ones still null.
		gui.gunHanddle = guns;
		gui.FPSmotor = motor;
		gui.uiPanels = Objs("panel", 13);
		gui.specsPanels = Objs("specs", 3);
		gui.levelButtons = Enumerable.Range(1, 3).Select(i => Add<Button>("Level" + i + "Button")).ToArray();
		gui.actionCam = Obj("actionCam", null, "actioncam");
		Fill(gui);
		// Set after Fill, because Fill only creates these objects: the loading bar starts empty
		// and headShot starts hidden.
		gui.loadingBar.fillAmount = 0;
		gui.headShot.SetActive(false);
		// The saved gun, gun 0 at the start, is owned.
		gui.buyButton.gameObject.SetActive(false);
	}

	static void MainMenu()
	{
		Camera cam = MainCamera(null);
		// With no motor given, the menu's GUI gets a null FPSmotor.
		Common(Guns(Obj("GunDisplay")), null);
		Add<LevelManager>("LevelManager");
		GunSelection shop = Add<GunSelection>("GunSelection");
		shop.MainCam = cam.gameObject;
		shop.GunSelectionCam = Add<Camera>("GunSelectionCam").gameObject;
		shop.gunPrices = new[] { 0, 500, 1500 };
		Add<FindTimeLeft>("FindTimeLeft").time = 20;
		Add<cache_image>("cache_image");
		string url = Environment.GetEnvironmentVariable("PROMO_URL") ?? "";
		Promo(Add<CrossPromoController>("CrossPromoController")).DescriptorUrl = url;
		CrossPromoControllerNew promo = Promo(Add<CrossPromoControllerNew>("CrossPromoControllerNew"));
		promo.DescriptorUrl = url;
		promo.UTM_Tracker = "&referrer=utm_source%3Dsniper%26utm_medium%3Dcrosspromo";
		// True only when PROMO_DELETE_FILE is exactly "1".
		promo.delete_file = Environment.GetEnvironmentVariable("PROMO_DELETE_FILE") == "1";
	}

	// A promo window, hidden, with its parts inside it.
	static T Promo<T>(T controller) where T : Component
	{
		GameObject window = Obj("PromoWindow");
		// Looked up by reflection because T is only known to be a Component; a type without a
		// public PromoWindow field throws here. Setting it before Fill stops Fill from making a
		// second window and puts the other parts under this one.
		controller.GetType().GetField("PromoWindow").SetValue(controller, window);
		Fill(controller, window.transform);
		// Hidden after filling, so every part under it is hidden in the hierarchy too.
		window.SetActive(false);
		return controller;
	}

	// Birds fly along the player's line of aim (+z) to a shared target at z 60: one from each of
	// the near starts, away from the player, and one from z 100 towards it, head first.
	static void Level(int kills, int headShots, int bodyShots, params float[] starts)
	{
		GameObject player = Obj("Player", null, "Player");
		FPSController motor = player.AddComponent<FPSController>();
		GunHanddle guns = Guns(player);
		PlayerHealth health = player.AddComponent<PlayerHealth>();
		health.playerHealth = 100;
		health.damageFactor = 50;
		// The main camera is a child of the player, and GunHanddle.Shoot casts its ray from
		// Camera.main.
		MainCamera(player.transform);
		Common(guns, motor);
		LevelManager level = Add<LevelManager>("LevelManager");
		level.killsRequired = kills;
		level.headShotRequired = headShots;
		level.bodyShotRequired = bodyShots;
		level.levelTimer = 120;
		// Level2 reads "Shoot 2 birds, 1 in the head".
		level.levelDescription = "Shoot " + kills + " birds" + (headShots > 0 ? ", " + headShots + " in the head" : "") + (bodyShots > 0 ? ", " + bodyShots + " in the body" : "");
		level.animalParentObj = Obj("Birds");
		Transform target = Obj("Target").transform;
		target.position = new Vector3(0, 0, 60);
		foreach (float z in starts.Append(100))
		{
			DeerAnimator bird = Creature("Bird", level.animalParentObj.transform, new Vector3(0, 0, z), target);
			bird.gameObject.AddComponent<MapMarker>();
			// The body is a sphere of radius 1 at the start. The head, a child tagged "Head", sits
			// 1.2 nearer the target: at 21.2 for the bird starting at 20 and at 98.8 for the one
			// at 100. Shoot reads this tag and reaches the bird through the head's parent.
			bird.gameObject.AddComponent<SphereCollider>().radius = 1f;
			GameObject head = Obj("Head", bird.transform, "Head");
			head.transform.position = new Vector3(0, 0, z < 60 ? z + 1.2f : z - 1.2f);
			head.AddComponent<SphereCollider>().radius = 0.3f;
		}
		// Stands apart from the Birds parent, at x 40; its null target is replaced by its own
		// transform below.
		DeerAnimator enemy = Creature("Enemy", null, new Vector3(40, 0, 0), null);
		enemy.deerState = DeerAnimator.deerAnimationState.walk;
		enemy.target = enemy.transform;
		enemy.GetComponent<RandomlyActivate>().isPlayOnLoop = true;
		enemy.gameObject.AddComponent<NavMeshAgent>();
		enemy.gameObject.AddComponent<NavigationScript>();
	}

	static DeerAnimator Creature(string name, Transform parent, Vector3 position, Transform target)
	{
		GameObject creature = Obj(name, parent);
		creature.transform.position = position;
		creature.AddComponent<Animation>();
		RandomlyActivate voice = creature.AddComponent<RandomlyActivate>();
		voice.zombieSounds = Clips(name + "Call", 2);
		voice.hitSound = new AudioClip { name = name + "Hit" };
		DeerAnimator deer = creature.AddComponent<DeerAnimator>();
		deer.target = target;
		return deer;
	}
}
