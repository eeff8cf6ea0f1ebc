// The scenes of the build, in build order, made in code as Unity loads a scene's root objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Register hands the host one builder per scene, and each builder creates that scene's root
/// objects on load, starting from BuildCommon and adding only what its scene needs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Same names in the same order as the AddScene calls in Register, which set the build order.
    /// </summary>
    public static readonly List<string> names = new List<string> { "Disclaimer", "Menu", "Narrative", "Game", "End" };

    public static void Register(string dataPath, string savePath)
    {
        // Reset comes first: it clears the scene list, so calling Register again starts from an
        // empty list instead of appending the five scenes a second time.
        Host.Reset();
        // Setting the data path also drops the cached resource roots and loaded resources, so
        // later loads read from the new folder.
        Host.SetDataPath(dataPath);
        Host.SetSavePath(savePath);
        Directory.CreateDirectory(savePath);
        Host.AddScene("Disclaimer", BuildDisclaimer);
        Host.AddScene("Menu", BuildMenu);
        Host.AddScene("Narrative", BuildNarrative);
        Host.AddScene("Game", BuildGame);
        Host.AddScene("End", BuildEnd);
    }

    /// <summary>
    /// Walks up from the program's base folder to the first folder holding src/Resources and
    /// returns its src: a base of /work/game/bin/Debug beside /work/game/src/Resources gives
    /// /work/game/src. With no match it falls back to src under the working folder.
    /// </summary>
    public static string FindDataPath()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
            {
                return Path.Combine(dir.FullName, "src");
            }
        }
        return Path.GetFullPath("src");
    }

    /// <summary>
    /// With a parent, the false keeps the new object's local position, rotation and scale rather
    /// than its world ones; without a parent the object stays at the scene root.
    /// </summary>
    private static GameObject Create(string name, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent, false);
        }
        return obj;
    }

    private static GameObject CreateUI(string name, Transform parent)
    {
        GameObject obj = Create(name, parent);
        obj.EnsureRectTransform();
        return obj;
    }

    /// <summary>
    /// Makes the objects every scene shares and returns the canvas for the caller's UI; extra
    /// manager types go onto the same Managers object after the six shared ones, before the
    /// IMSceneManager object.
    /// </summary>
    private static Transform BuildCommon(params Type[] managers)
    {
        GameObject camera = Create("Main Camera");
        // The tag lets Camera.main find this camera, which CameraManager and ShowWorld read.
        camera.tag = "MainCamera";
        // CameraManager takes the size it finds at start as zoom 1, so zooms scale from this 5:
        // zoom 2 gives size 2.5.
        camera.AddComponent<Camera>().orthographicSize = 5;
        Create("EventSystem").AddComponent<EventSystem>();
        GameObject canvas = Create("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject globals = Create("Globals");
        globals.AddComponent<StatusGlobals>();
        globals.AddComponent<ConfigGlobals>();
        globals.AddComponent<LabelGlobals>();
        globals.AddComponent<UnitDataGlobals>();
        globals.AddComponent<MusicDataGlobals>();
        globals.AddComponent<CodexGlobals>();
        globals.AddComponent<ControlGlobals>();
        Create("Audio").AddComponent<Audio>();
        GameObject managersObject = Create("Managers");
        managersObject.AddComponent<LocalizationManager>();
        managersObject.AddComponent<LabelDataManager>();
        managersObject.AddComponent<FontSizeManager>();
        managersObject.AddComponent<ConfigManager>();
        managersObject.AddComponent<ColorDataManager>();
        managersObject.AddComponent<CodexManager>();
        foreach (Type type in managers)
        {
            managersObject.AddComponent(type);
        }
        Create("IMSceneManager").AddComponent<IMSceneManager>();
        return canvas.transform;
    }

    private static GameObject CreateFader(Transform canvas)
    {
        GameObject fader = CreateUI("Fader", canvas);
        Image image = fader.AddComponent<Image>();
        image.sprite = Resources.Load<Sprite>("Images/UI/blank");
        image.color = Color.black;
        fader.AddComponent<Fader>(); // fades out as the scene starts
        return fader;
    }

    private static void BuildDisclaimer()
    {
        Transform canvas = BuildCommon();
        GameObject disclaimer = CreateUI("Disclaimer", canvas);
        GameObject text = CreateUI("Text", disclaimer.transform);
        text.AddComponent<TextMeshProUGUI>();
        text.AddComponent<FadeTextMesh>();
        text.AddComponent<Labeller>().id = "DISCLAIMER";
        text.AddComponent<DisclaimerText>();
        GameObject logo = CreateUI("Logo", disclaimer.transform);
        Image logoImage = logo.AddComponent<Image>();
        logoImage.sprite = Resources.Load<Sprite>("Images/UI/logo");
        logoImage.color = new Color(1, 1, 1, 0);
        logo.AddComponent<UIAnimator>();
        logo.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        // Made after the text and logo, so as the later sibling it draws over both.
        GameObject overlay = CreateUI("Overlay", disclaimer.transform);
        overlay.AddComponent<Image>().color = Color.black;
        overlay.AddComponent<UIAnimator>();
        disclaimer.AddComponent<Disclaimer>();
    }

    private static void BuildMenu()
    {
        BuildCommon();
        MainMenuHandler menu = Create("Menu").AddComponent<MainMenuHandler>();
        SetMenu(menu);
    }

    /// <summary>
    /// Shared by the main menu and the pause menu, so both load from one prefab folder and play the
    /// same sounds.
    /// </summary>
    private static void SetMenu(Menu menu)
    {
        menu.directory = "Prefabs/Menu";
        menu.openSfx = "UI/ui_open";
        menu.backSfx = "UI/button_cancel";
    }

    /// <summary>
    /// World parts shared by Narrative and Game; the fader is the canvas's first child, so UI added
    /// to the canvas afterwards draws above it.
    /// </summary>
    private static void BuildWorld(Transform canvas)
    {
        CreateFader(canvas);
        Create("Areas");
        Create("CameraManager").AddComponent<CameraManager>();
        Create("PeekManager").AddComponent<PeekManager>();
        Create("StageDirectionManager").AddComponent<StageDirectionManager>();
        PauseMenuHandler pause = Create("PauseMenu").AddComponent<PauseMenuHandler>();
        SetMenu(pause);
    }

    /// <summary>
    /// Nine world managers, added on top of the shared ones only in Narrative and Game.
    /// </summary>
    private static Type[] worldManagers = new Type[]
    {
        typeof(UnitManager), typeof(ItemManager), typeof(CombineManager), typeof(UnitItemsManager),
        typeof(AreaManager), typeof(RouteManager), typeof(InteractableManager), typeof(InventoryManager),
        typeof(DialogueManager)
    };

    private static void BuildNarrative()
    {
        Transform canvas = BuildCommon(worldManagers);
        BuildWorld(canvas);
        CreateUI("Narrative", canvas).AddComponent<NarrativeManager>(); // its text crawl is drawn on the canvas
        GameObject skipper = CreateUI("Skipper", canvas);
        Sprite blank = Resources.Load<Sprite>("Images/UI/blank");
        GameObject bar = CreateUI("Bar", skipper.transform);
        bar.AddComponent<Image>().sprite = blank;
        GameObject inner = CreateUI("Bar", bar.transform);
        inner.AddComponent<Image>().sprite = blank;
        CreateUI("BarHolder", bar.transform).AddComponent<Image>().sprite = blank;
        bar.AddComponent<ColorBar>();
        skipper.AddComponent<Skipper>();
    }

    private static void BuildGame()
    {
        Transform canvas = BuildCommon(worldManagers);
        BuildWorld(canvas);
        CreateUI("Alerts", canvas).AddComponent<Alerts>();
        // These lookups depend on the names given in BuildCommon; with a renamed object Find
        // returns null and the next call throws.
        GameObject.Find("Main Camera").AddComponent<FadeCursor>();
        // Only Game turns the inventory on; Narrative gets the same InventoryManager without this.
        GameObject.Find("Managers").GetComponent<InventoryManager>().hasInventory = true;
    }

    private static void BuildEnd()
    {
        Transform canvas = BuildCommon();
        CreateFader(canvas);
    }

    // The world part of `show`: the areas and their units, with positions and animations.
    public static string ShowWorld()
    {
        StringBuilder builder = new StringBuilder();
        if (AreaManager.Instance == null || AreaManager.Instance.dictAreas == null)
        {
            return string.Empty;
        }
        Transform camera = Camera.main.transform;
        builder.AppendLine("camera at (" + camera.position.x.ToString("0.00") + ", " + camera.position.y.ToString("0.00") + ") size=" + Camera.main.orthographicSize.ToString("0.00"));
        foreach (KeyValuePair<string, Area> pair in AreaManager.Instance.dictAreas)
        {
            if (pair.Value == null || !pair.Value.gameObject.activeInHierarchy)
            {
                continue;
            }
            // Area.Refresh moves the areas without the player off screen: positions are given within the area.
            Vector3 origin = pair.Value.transform.position;
            // Only an origin of exactly 0,0 counts as on screen: an area at (40, 0) is marked off
            // screen, and its unit at world (41.5, -2) is listed at (1.50, -2.00).
            builder.AppendLine("area " + pair.Key + (origin.x == 0 && origin.y == 0 ? "" : " (off screen)"));
            foreach (Unit unit in pair.Value.GetComponentsInChildren<Unit>())
            {
                Vector3 position = unit.transform.position - origin;
                builder.Append("  unit " + unit.gameObject.name + " at (" + position.x.ToString("0.00") + ", " + position.y.ToString("0.00") + ")");
                Spine.Unity.SkeletonAnimation skeleton = unit.GetComponent<Spine.Unity.SkeletonAnimation>();
                // Track 0 must hold an animation before any track is listed; the face and pose
                // tracks are each checked on their own.
                if (skeleton != null && skeleton.AnimationState.GetCurrent(0) != null)
                {
                    builder.Append(" anim=" + skeleton.AnimationState.GetCurrent(0).Animation.Name);
                    for (int track = SpineUnit.TRACK_BROWS; track <= SpineUnit.TRACK_POSE; track++) // face (brows, eyes, mouth) and pose
                    {
                        Spine.TrackEntry entry = skeleton.AnimationState.GetCurrent(track);
                        // Brows get face=, eyes and mouth a slash, pose gets pose=, empty tracks
                        // add nothing: frown, wide, open and point give face=frown/wide/open
                        // pose=point, while empty brows leave /wide/open.
                        builder.Append(entry == null ? "" : (track == SpineUnit.TRACK_BROWS ? " face=" : track == SpineUnit.TRACK_POSE ? " pose=" : "/") + entry.Animation.Name);
                    }
                }
                // A negative x scale means a mirrored unit; any other scale, zero included, is
                // reported as facing right.
                builder.Append(unit.transform.localScale.x < 0 ? " facing left" : " facing right");
                // Matched by exact name, the form Unity gives a copy instantiated from an object
                // named LanternLight.
                Transform lantern = unit.transform.Find("LanternLight(Clone)");
                if (lantern != null)
                {
                    Color color = lantern.GetComponent<Light>().color;
                    builder.Append(" lantern=(" + color.r.ToString("0.00") + ", " + color.g.ToString("0.00") + ", " + color.b.ToString("0.00") + ")");
                    builder.Append(" at (" + (lantern.position - origin).x.ToString("0.00") + ", " + (lantern.position - origin).y.ToString("0.00") + ")");
                }
                builder.AppendLine();
            }
            foreach (Item item in pair.Value.GetComponentsInChildren<Item>())
            {
                // An item's position is read from its ChildObj child, not from the item's own
                // transform.
                Vector3 position = item.transform.Find("ChildObj").position - origin;
                builder.AppendLine("  item " + item.GetItemData().GetString("id") + " at (" + position.x.ToString("0.00") + ", " + position.y.ToString("0.00") + ")");
            }
            foreach (Indicator indicator in pair.Value.GetComponentsInChildren<Indicator>())
            {
                Transform t = indicator.transform;
                // A missing sprite prints an empty name; the indicator is placed by its local
                // height and x scale under its parent.
                builder.AppendLine("  indicator " + (t.GetComponent<SpriteRenderer>().sprite != null ? t.GetComponent<SpriteRenderer>().sprite.name : "") + " over " + t.parent.name + " at height " + t.localPosition.y.ToString("0.00") + " scale " + t.localScale.x.ToString("0.00"));
            }
            foreach (Clock clock in pair.Value.GetComponentsInChildren<Clock>())
            {
                // Hands turn clockwise as z falls, so 360 minus z, folded by % 360, is degrees
                // past 12: an hour hand at z 270 gives 90/30 = 3, a minute hand at z 180 gives 30;
                // rounding up to 12 or 60 folds back to 0.
                int hour = Mathf.RoundToInt((360 - clock.transform.Find("HourHand").eulerAngles.z) % 360 / 30) % 12;
                int minute = Mathf.RoundToInt((360 - clock.transform.Find("MinuteHand").eulerAngles.z) % 360 / 6) % 60;
                // Hour 0 is printed as 12, so 0:05 reads 12:05.
                builder.AppendLine("  clock " + clock.name + " at " + (hour == 0 ? 12 : hour) + ":" + minute.ToString("00"));
            }
        }
        return builder.ToString();
    }
}
