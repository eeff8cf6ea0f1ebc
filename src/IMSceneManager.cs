/*
 * Finds every Manager in the scene, sorts them by loadOrder and calls Load on each one not yet
 * loaded. It then checks every frame until all report loaded. After that it hands over the areas
 * parent, sets up either the narrative or the area game from StatusGlobals.status, and raises
 * OnEventSceneReady. The status is guessed from which managers exist only when none is already
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

// Starts its scene: loads every Manager of the scene (dependencies first), then sets up the narrative or the sector.
public class IMSceneManager : MonoBehaviour
{
    public delegate void EventSceneReady();
    public event EventSceneReady OnEventSceneReady;

    public string areasName = "Areas";

    // Managers loaded in this order (by class name); the others after them, NarrativeManager last.
    private static readonly string[] loadOrder = new string[]
    {
        "LocalizationManager",
        "LabelDataManager",
        "FontSizeManager",
        "ConfigManager",
        "ColorDataManager",
        "CodexManager",
        "CameraManager",
        "UnitManager",
        "ItemManager",
        "CombineManager",
        "UnitItemsManager",
        "AreaManager",
        "RouteManager",
        "InteractableManager",
        "InventoryManager",
        "DialogueManager",
        "StageDirectionManager",
    };

    private const string LAST = "NarrativeManager";

    private List<Manager> managers;
    /// <summary>
    /// settingUp turns on once loading starts; ready stops Update from polling after SetUp has run
    /// once.
    /// </summary>
    private bool settingUp;
    private bool ready;
    private UIAnimator fader;

    private static IMSceneManager _me;

    public static IMSceneManager Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<IMSceneManager>();
            }

            return _me;
        }
    }

    private void Start()
    {
        // The status must be known first, because CheckReady may run SetUp right here if every
        // Manager finished loading synchronously.
        DetermineStatus();
        LoadManagers();
        CheckReady();
    }

    private void Update()
    {
        if (settingUp && !ready)
        {
            CheckReady();
        }
    }

    private void DetermineStatus()
    {
        StatusGlobals statusGlobals = StatusGlobals.Instance;
        if (statusGlobals == null || !string.IsNullOrEmpty(statusGlobals.status))
        {
            return;
        }

        if (FindObjectOfType<NarrativeManager>() != null)
        {
            statusGlobals.status = StatusGlobals.NARRATIVE;
        }
        else if (FindObjectOfType<AreaManager>() != null)
        {
            statusGlobals.status = StatusGlobals.GAME;
        }
        else
        {
            statusGlobals.status = StatusGlobals.MENU;
        }
    }

    private void LoadManagers()
    {
        // OrderBy is a stable sort, so managers with equal indexes, such as all unlisted ones,
        // keep the order FindObjectsOfType returned.
        managers = FindObjectsOfType<Manager>().OrderBy(DetermineLoadIndex).ToList();

        settingUp = true;

        foreach (Manager manager in managers)
        {
            if (manager.loaded)
            {
                continue;
            }

            manager.Load();
        }
    }

    private int DetermineLoadIndex(Manager manager)
    {
        string name = manager.GetType().Name;

        if (name == LAST)
        {
            // With seventeen listed names, unlisted managers sort at 17 and NarrativeManager at
            // 18, after all of them.
            return loadOrder.Length + 1;
        }

        int index = Array.IndexOf(loadOrder, name);
        if (index < 0)
        {
            return loadOrder.Length;
        }

        return index;
    }

    private void CheckReady()
    {
        foreach (Manager manager in managers)
        {
            // A destroyed Manager compares equal to null and is skipped, so it does not hold back
            // readiness.
            if (manager != null && !manager.loaded)
            {
                return;
            }
        }

        ready = true;
        SetUp();
    }

    private void SetUp()
    {
        AreaManager areaManager = AreaManager.Instance;
        if (areaManager != null)
        {
            areaManager.SetAreasTransform(GetAreasTransform());
        }

        if (StatusGlobals.Instance != null && StatusGlobals.Instance.status == StatusGlobals.NARRATIVE)
        {
            SetUpNarrative();
        }
        else if (StatusGlobals.Instance != null && StatusGlobals.Instance.status == StatusGlobals.GAME && areaManager != null)
        {
            areaManager.SetUp();
        }

        if (OnEventSceneReady != null)
        {
            OnEventSceneReady();
        }
    }

    // The narrative's sector is set up: the Game scene after it (its end, a skip) loads its next sector.
    private void SetUpNarrative()
    {
        NarrativeManager.Instance.SetUp();
        // sectorToLoad is static, so the value outlives this scene and is still there once the
        // next one loads.
        AreaManager.sectorToLoad = NarrativeManager.Instance.GetNarrativeData().nextSector;

        // A narrative scene must contain a PauseMenuHandler, a Skipper and a Canvas/Fader with a
        // UIAnimator, because each is used directly.
        FindObjectOfType<PauseMenuHandler>().SetAction(false);
        FindObjectOfType<Skipper>().OnEventSkipped += LoadNextScene;
        fader = GameObject.Find("Canvas/Fader").GetComponent<UIAnimator>();
        fader.OnEventEndAnimation += HandleEventEndFade;
    }

    // the closing fade of the narrative is done
    private void HandleEventEndFade()
    {
        // The end event comes after every fader animation; one that ends below full opacity, such
        // as a fade-in, is ignored.
        if (fader.GetAlpha() == 1)
        {
            LoadNextScene();
        }
    }

    private void LoadNextScene()
    {
        // Loads the scene after the active one in build order; both the skip and the closing fade
        // lead here.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private Transform GetAreasTransform()
    {
        // GameObject.Find sees only active objects, so an inactive Areas object leads to a new
        // empty one being created.
        GameObject areas = GameObject.Find(areasName);
        if (areas == null)
        {
            areas = new GameObject();
            areas.name = areasName;
        }

        return areas.transform;
    }

    public Transform GetCanvas()
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            return null;
        }

        return canvas.transform;
    }
}
