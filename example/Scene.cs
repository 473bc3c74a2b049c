// The host's part: builds the scene that Unity would load, with blank placeholder art. The prefabs sit
// under an inactive holder, as assets outside the scene; the scene is built switched off, then switched on
// and its first frame run.
using System;
using System.IO;
using Newtonsoft.Json;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Fills by hand the fields that Unity would fill from the inspector, all before the scene is
/// activated, so each script's Awake and Start find them set.
/// </summary>
public static class Scene
{
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f), Green = new Color(0.3f, 0.8f, 0.3f), Yellow = new Color(1, 0.8f, 0.2f), Blue = new Color(0.2f, 0.5f, 1);

    /// <summary>
    /// SetParent with false keeps the node's local values, so it sits at its parent's origin; ui
    /// nodes get a RectTransform, which Build later casts Content to.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Gives each component a node of its own under the parent.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new() => Node(name, parent).AddComponent<T>();

    public static void Build()
    {
        Engine.Reset();
        var assets = new GameObject("Assets");
        // Switching off only the holder keeps the prefabs under it from ever waking in place.
        assets.SetActive(false);
        var scene = new GameObject("Scene");
        // Stays off until the end of Build, so no script wakes with its fields still unset.
        scene.SetActive(false);
        Transform a = assets.transform, s = scene.transform;

        Camera.main = Add<Camera>("Main Camera", s);
        // The camera starts at x 0, which State prints as camera x 0.00.
        Camera.main.transform.position = new Vector3(0, 0, -50);
        Add<Main>("Main", s);

        GamePlay gamePlay = Add<GamePlay>("GamePlay", s);
        gamePlay.butterfly_prefab = Butterfly(a);
        gamePlay.package_prefab = Package(a);
        // A package appears once 30 seconds of game time have passed, and again every 30 after
        // that, since GamePlay sets its count back to 0.
        gamePlay.packageInterval = 30;
        // species.json is read from beside the program, one ButterflyInfo per entry.
        gamePlay.butterflyInfos = JsonConvert.DeserializeObject<ButterflyInfo[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "species.json")));
        foreach (ButterflyInfo info in gamePlay.butterflyInfos)
        {
            // Blank art: each species gets an empty thumbnail and one material shared by both
            // sides of its wings.
            info.thumbnail = new Sprite();
            info.wingFront = info.wingBack = new Material();
        }

        Background background = Add<Background>("Background", s);
        Transform b = background.transform;
        background.speedDelta = 0.1f;
        // Named so that State can print which sprite the back shows.
        background.back_day = new Sprite { name = "day" };
        background.back_night = new Sprite { name = "night" };
        background.box = background.gameObject.AddComponent<BoxCollider2D>();
        background.box.size = new Vector2(40, 20);
        background.back = Add<SpriteRenderer>("Back", b);
        background.dust = Add<ParticleSystem>("Dust", b);
        // Two lights and two plants, each on its own node.
        background.lights = new[] { Add<SpriteRenderer>("Light", b), Add<SpriteRenderer>("Light", b) };
        background.plants = new[] { Add<SpriteRenderer>("Plant", b), Add<SpriteRenderer>("Plant", b) };

        Breedhouse breedhouse = Add<Breedhouse>("Breedhouse", s);
        breedhouse.slots = new BreedhouseSlot[6];
        // Six slots, indexed 0 to 5, the numbers that tap slot takes.
        for (int i = 0; i < 6; i++) breedhouse.slots[i] = Slot(i, breedhouse.transform);

        Add<FlockController>("FlockController", s);
        TopBar topBar = Add<TopBar>("TopBar", s);
        topBar.nectarLabel = Add<TextMeshProUGUI>("Nectar", topBar.transform);
        topBar.levelLabel = Add<TextMeshProUGUI>("Level", topBar.transform);
        topBar.progress = Progress(topBar.transform);
        Add<BubbleBar>("BubbleBar", s);
        SoundBase sound = Add<SoundBase>("SoundBase", s);
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.click = new AudioClip { name = "click" };
        sound.collect = new AudioClip { name = "collect" };
        sound.tapPlant = new AudioClip { name = "tapPlant" };
        Tutorial tutorial = Add<Tutorial>("Tutorial", s);
        tutorial.pointer = Node("Pointer", tutorial.transform).transform;

        List list = Add<List>("List", s);
        list.panel = Node("Panel", list.transform, true);
        // The panel starts shrunk to nothing, as List.Hide leaves it, which matches isOpen
        // starting false.
        list.panel.transform.localScale = Vector3.zero;
        ButterflyListSection section = list.butterflies = Add<ButterflyListSection>("Butterflies", list.panel.transform);
        section.section = section.gameObject;
        // The badge hangs under List rather than under the panel, so it stays visible when the
        // closed panel is scaled to zero.
        section.badge = Node("Badge", list.transform, true);
        section.scrollRect = Add<ScrollRect>("Scroll", section.transform);
        // Content sits in a Viewport under the ScrollRect; the scroll command moves this Content.
        section.scrollRect.content = (RectTransform)Node("Content", Node("Viewport", section.scrollRect.transform, true).transform, true).transform;
        section.butterflyButton_prefab = Row(a);

        MysteriousPackagePopup popup = Add<MysteriousPackagePopup>("MysteriousPackagePopup", s);
        // The window is the object that Popup.Show and Hide switch, and the one the collect
        // commands check.
        popup.popup = Node("Window", popup.transform, true);
        popup.label = Add<TextMeshProUGUI>("Label", popup.popup.transform);
        popup.collectButton = Add<Button>("Collect", popup.popup.transform);
        popup.collectButton.image = popup.collectButton.gameObject.AddComponent<Image>();
        popup.availableColor = Green;
        popup.notAvailableColor = Grey;

        // Activating the scene wakes its scripts; Frame(0) then runs a first frame with no time
        // passing, so the first Update fills the labels before any command while the package count
        // stays at 0.
        scene.SetActive(true);
        Engine.Frame(0);
    }

    static BreedhouseSlot Slot(int index, Transform parent)
    {
        BreedhouseSlot slot = Add<BreedhouseSlot>("Slot " + index, parent);
        Transform t = slot.transform;
        slot.index = index;
        // Three to a row, three units apart: x = index % 3 * 3 - 3 and y = index / 3 * -3, so slot
        // 0 is at (-3, 0) and slot 4 at (0, -3).
        t.localPosition = new Vector3(index % 3 * 3 - 3, index / 3 * -3, 0);
        slot.placeholder = Add<SpriteRenderer>("Placeholder", t);
        slot.placeholderCollider = slot.gameObject.AddComponent<BoxCollider2D>();
        slot.upgrade = Add<ParticleSystem>("Upgrade", t);
        slot.caterpillar = Add<SkeletonAnimation>("Caterpillar", t);
        // Caterpillar and chrysalis both start hidden; State tells the two apart by whether the
        // chrysalis is active.
        slot.caterpillar.gameObject.SetActive(false);
        slot.chrysalis = Add<SkeletonAnimation>("Chrysalis", t);
        slot.chrysalis.gameObject.SetActive(false);
        // The chrysalis tint runs from green at 0 to yellow at 1.
        slot.chrysalisTint = new Gradient { colorKeys = new[] { new GradientColorKey(Green, 0), new GradientColorKey(Yellow, 1) } };

        BreedhouseWaiting waiting = Add<BreedhouseWaiting>("Waiting", t);
        Transform button = Node("Button", waiting.transform).transform;
        // Points the waiting view back at its own slot.
        waiting.parent = slot;
        waiting.timeLabel = Add<TextMeshPro>("Time", waiting.transform);
        waiting.button = Add<SpriteRenderer>("Background", button);
        waiting.RVIcon = Add<SpriteRenderer>("RVIcon", button);
        waiting.fill = Add<SpriteRenderer>("Fill", button);
        waiting.mask = Add<SpriteMask>("Mask", button);
        waiting.availableColor = Green;
        waiting.notAvailableColor = Grey;
        return slot;
    }

    static GameObject Butterfly(Transform parent)
    {
        Butterfly butterfly = Add<Butterfly>("Butterfly", parent);
        Transform t = butterfly.transform;
        butterfly.gameObject.AddComponent<SortingGroup>();
        // The Plus prefab is a sibling in the holder, not a child of the butterfly, so it is not
        // copied along with each butterfly.
        Plus plus = Add<Plus>("Plus", parent);
        plus.label = plus.gameObject.AddComponent<TextMeshPro>();
        butterfly.plus_prefab = plus.gameObject;
        butterfly.tap = Add<ParticleSystem>("Tap", t);
        butterfly.tapCollider = butterfly.gameObject.AddComponent<Collider>();
        // The tap collider, mesh, flock child and waypoint trigger all start off in the prefab.
        butterfly.tapCollider.enabled = false;
        butterfly.mesh = Node("Mesh", t);
        butterfly.mesh.SetActive(false);
        butterfly.wingLeftBack = Add<MeshRenderer>("WingLeftBack", butterfly.mesh.transform);
        butterfly.wingRightBack = Add<MeshRenderer>("WingRightBack", butterfly.mesh.transform);
        butterfly.wingLeftFront = Add<MeshRenderer>("WingLeftFront", butterfly.mesh.transform);
        butterfly.wingRightFront = Add<MeshRenderer>("WingRightFront", butterfly.mesh.transform);
        butterfly.child = butterfly.gameObject.AddComponent<FlockChild>();
        butterfly.child.enabled = false;
        butterfly.flockWaypointTrigger = butterfly.gameObject.AddComponent<FlockWaypointTrigger>();
        butterfly.flockWaypointTrigger.enabled = false;
        return butterfly.gameObject;
    }

    static GameObject Package(Transform parent)
    {
        MysteriousPackage package = Add<MysteriousPackage>("Package", parent);
        package.rigid = package.gameObject.AddComponent<Rigidbody2D>();
        package.parachute = Add<SpriteRenderer>("Parachute", package.transform);
        package.lines = new[] { Add<LineRenderer>("Rope", package.parachute.transform), Add<LineRenderer>("Rope", package.parachute.transform) };
        Transform box = Node("Box", package.transform).transform;
        // The box hangs one unit below the package's origin.
        box.localPosition = Vector3.down;
        package.boxJoint = box.gameObject.AddComponent<HingeJoint2D>();
        package.boxAnchor = Node("Anchor", box).transform;
        return package.gameObject;
    }

    static GameObject Row(Transform parent)
    {
        // Made as a UI node, so the row has a RectTransform like the rest of the list.
        ButterflyButton row = Node("Row", parent, true).AddComponent<ButterflyButton>();
        Transform t = row.transform;
        row.icon = Add<Image>("Icon", t);
        row.iconEgg = Add<Image>("Egg", t);
        row.iconCaterpillar = Add<Image>("Caterpillar", t);
        row.iconChrysalis = Add<Image>("Chrysalis", t);
        row.progress = Progress(t);
        row.titleLabel = Add<TextMeshProUGUI>("Title", t);
        row.descriptionLabel = Add<TextMeshProUGUI>("Description", t);
        row.buyButton = Button("Buy", t);
        row.buy10xButton = Button("Buy10x", t);
        // The x10 button starts hidden, and the x10 command refuses while it stays hidden.
        row.buy10xButton.gameObject.SetActive(false);
        row.buyColor = Green;
        row.hatchColor = Yellow;
        row.upgradeColor = Blue;
        row.notAvailableColor = Grey;
        return row.gameObject;
    }

    /// <summary>
    /// Builds the buy and x10 buttons: an Image background on the node and a label child, whose
    /// text State prints.
    /// </summary>
    static UpgradeButton Button(string name, Transform parent)
    {
        UpgradeButton button = Add<UpgradeButton>(name, parent);
        button.background = button.gameObject.AddComponent<Image>();
        button.label = Add<TextMeshProUGUI>("Label", button.transform);
        return button;
    }

    static ProgressBar Progress(Transform parent)
    {
        ProgressBar progress = Add<ProgressBar>("Progress", parent);
        // SetAmount writes this Image's fillAmount, which State prints as progress.
        progress.fill = Add<Image>("Fill", progress.transform);
        return progress;
    }
}
