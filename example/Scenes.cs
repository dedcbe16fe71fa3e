// The game's scenes, built in code as the host would load them. Only the objects and components
// that the scripts look up, name or tag are here, with the colliders and cameras that clicking and
// landing need. Art and sounds are blank placeholders: named clips, hidden or shown sprites.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder below runs inside Engine.Load while loading is set, so AddComponent awakens nothing
/// yet; once the builder returns, Load awakens every root object, so the fields set here are in
/// place before any Awake runs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A name's index here is its build index, since Register adds the scenes in this same order;
    /// Game.Start looks a name up here when its argument is not a number, so "space" boots scene 1.
    /// </summary>
    public static readonly string[] Names = { "workshop", "space", "story", "texttest" };

    /// <summary>What each workshop button does when clicked, as the scene wires it.</summary>
    public static readonly Dictionary<string, Action<Buttons>> Clicks = new Dictionary<string, Action<Buttons>>
    {
        { "Clear", b => b.ClearCanvas() },
        { "Save", b => b.Save() },
        { "Load", b => b.Load() },
    };

    /// <summary>
    /// Runs once, from Game's static constructor, before Game.Start boots any scene.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(Names[0], Workshop);
        Engine.AddScene(Names[1], Space);
        Engine.AddScene(Names[2], Story);
        Engine.AddScene(Names[3], TextTest);
    }

    // The grid is the backdrop, whole cells around the origin; the tray lies at x 11..17, its
    // icons at x 14, y 6, 2, -2 and -6.
    static void Workshop()
    {
        // Size 10 makes the 1080-pixel screen height 20 units tall, so 1920 pixels span about 35.6
        // units; the backdrop's 60 by 40 collider at z 1 therefore covers every point the mouse
        // can reach, behind everything else as seen from the camera at z -10.
        MainCamera("Main Camera", 0, 0, -10, 10);
        Make("Backdrop", null, 0, 0, 1).AddComponent<BoxCollider>().size = new Vector3(60, 40, 1);

        GameObject controller = Make("Controller");
        controller.AddComponent<AudioSource>();
        var workshop = controller.AddComponent<BuilderWorkshopController>();
        workshop.hullX = workshop.lightHullX = workshop.thrusterX = workshop.bursterX = 99;
        workshop.audioClips = Clips("place", "arrow", "delete", "trash", "save", "clear", "error");
        // Workshop prefabs get the Draggable tag, which is the tag TrayScript's OnTriggerStay
        // checks when a block overlaps the tray.
        workshop.hullCubePrefab = Block("HullCube Prefab", false, true);
        workshop.lightHullCubePrefab = Block("LightHullCube Prefab", false, true);
        workshop.thrusterCubePrefab = Block("ThrusterCube Prefab", true, true);
        workshop.bursterCubePrefab = Block("BursterCube Prefab", true, true);
        workshop.keybindHelp = Make("Keybind Help", null, 0, -9);
        workshop.keybindHelp.AddComponent<TextMeshProUGUI>().text = "Arrow keys: which key fires it";

        GameObject inventory = Make("Inventory");
        string[] blocks = { "HullCube", "LightHullCube", "ThrusterCube", "BursterCube" };
        for (int i = 0; i < blocks.Length; i++)
        {
            // Slots sit at x 11 and y 6 - 4i, so i from 0 to 3 gives 6, 2, -2 and -6; for example,
            // the ThrusterCube Slot is at (11, -2), level with its tray icon.
            Make("Count", Make(blocks[i] + " Slot", inventory, 11, 6 - 4 * i)).AddComponent<TextMeshPro>();
        }
        Make("Mass Number").AddComponent<TextMeshProUGUI>();

        GameObject tray = Make("Tray", null, 14, 0);
        var trigger = tray.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        // Centred on the tray at (14, 0), a height of 20 covers y -10 to 10, so all four icons lie
        // inside the trigger.
        trigger.size = new Vector3(6, 20, 5);
        tray.AddComponent<TrayScript>();
        for (int i = 0; i < blocks.Length; i++)
        {
            // Local z -6 under the tray at z 0 puts each icon at world z -6, nearer the camera at
            // z -10 than the backdrop at z 1.
            GameObject icon = Make(blocks[i] + "_Tray", tray, 0, 6 - 4 * i, -6);
            icon.tag = "TrayIcon";
            icon.AddComponent<BoxCollider>();
        }
        GameObject trash = Make("Trash", null, 14, -9);
        trash.AddComponent<TrashAnimation>();
        // The lid must be the trash's first child, because TrashAnimation.Start takes child 0.
        Make("Lid", trash);

        // This exact name is what Game.Step's "type" command finds before setting the text.
        Make("TextMeshPro - InputField").AddComponent<TMP_InputField>();
        GameObject label = Make("Rocket Name Label");
        // Added first, the RectTransform replaces the plain Transform in slot 0 and copies its
        // local position, angles and scale.
        label.AddComponent<RectTransform>();
        label.AddComponent<TextBGResize>();
        GameObject name = Make("Rocket Name", label);
        name.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 40);
        name.AddComponent<Text>();
        foreach (string button in Clicks.Keys)
        {
            // Each button is named by its Clicks key, because Game.Step's press and release find
            // the object by that name and then call Clicks with the same word.
            GameObject b = Make(button);
            b.AddComponent<Buttons>();
            GameObject tooltip = Make(button + " Tooltip", b);
            tooltip.AddComponent<TextMeshProUGUI>().text = button + " the rocket";
            // Hidden while the scene is still loading, so Awake on its components waits until
            // SetActive(true), and GameObject.Find and show skip it meanwhile.
            tooltip.SetActive(false);
            b.AddComponent<Mouseover>().tooltip = tooltip;
        }
    }

    static void Space()
    {
        SolarSystem();
        // With Earth at x 40 and scale 5, a local position of (0, 0.55) at scale 0.1 puts the
        // rocket at world (40, 2.75) with scale 0.5.
        Rocket(GameObject.Find("Earth"), 0, 0.55f, 0.1f);
        Make("Breadcrumbs");
        // It starts over Earth at x 40, and its MainCamera tag makes it Camera.main, which
        // Game.Frame uses to turn the mouse into screen pixels.
        MainCamera("Follow Camera", 40, 0, -50, 20).AddComponent<FollowCamera>();
        Make("Space Controller").AddComponent<SpaceController>();
        var instantiator = Make("Rocket Instantiator").AddComponent<RocketInstantiator>();
        instantiator.hullCubePrefab = Block("HullCube Prefab", false, false);
        instantiator.lightHullCubePrefab = Block("LightHullCube Prefab", false, false);
        instantiator.thrusterCubePrefab = Block("ThrusterCube Prefab", true, false);
        instantiator.bursterCubePrefab = Block("BursterCube Prefab", true, false);
    }

    // The tutorial: the rocket floats 30 units from the Sun with three hull blocks.
    static void Story()
    {
        SolarSystem();
        RocketController rocket = Rocket(GameObject.Find("Solar System"), 0, 30, 0.5f);
        rocket.grounded = false;
        rocket.gravityOn = false;
        rocket.targetingNodeOn = false;
        for (int x = -1; x <= 1; x++)
        {
            // Made after Rocket returns, so the Targeting Node stays child 0 and the three cubes
            // follow it at local x -1, 0 and 1.
            Make("HullCube", rocket.gameObject, x, 0).AddComponent<BoxCollider>();
        }
        rocket.GetComponent<Rigidbody>().mass = 3;
        Make("Breadcrumbs");
        MainCamera("Follow Camera", 0, 30, -50, 20).AddComponent<FollowCamera>();
        Make("Canvas");
        GameObject story = Make("Story Controller");
        story.AddComponent<AudioSource>();
        var controller = story.AddComponent<StoryController>();
        // TextBox returns a prefab, and Engine.Live and GameObject.Find skip prefabs, so the box
        // never runs or shows itself; only copies made by Instantiate join the scene.
        controller.textBox = TextBox();
        controller.sfx = Clips("story");
    }

    static void TextTest()
    {
        Make("Canvas");
        GameObject test = Make("Text Test Controller");
        test.AddComponent<AudioSource>();
        var controller = test.AddComponent<TextTestController>();
        controller.textBox = TextBox();
        controller.sfx = Clips("test");
    }

    // The Sun, Earth and the red planet on its hinge. Planets have scale 5, the size that the
    // rocket's vertOffset of 0.55 sets it on.
    static void SolarSystem()
    {
        GameObject system = Make("Solar System");
        Body("Sun", system, 0, 20, 1000, 12, 30);
        Body("Earth", system, 40, 5, 300, 3.5f, 15);
        GameObject hinge = Make("RedPlanet Hinge", system);
        hinge.AddComponent<HingeRotator>();
        // RedPlanet's x is local to the hinge, which sits at the Solar System's origin, so the
        // planet starts 70 units left of the Sun, on the side opposite Earth at 40.
        Body("RedPlanet", hinge, -70, 5, 300, 3.5f, 15);
    }

    static void Body(string name, GameObject parent, float x, float scale, float pull, float minRange, float maxRange)
    {
        GameObject body = Make(name, parent, x, 0, 0, scale);
        body.AddComponent<Planet>();
        var gravity = body.AddComponent<GravityEmitter>();
        gravity.massMultiplier = pull;
        gravity.minRange = minRange;
        gravity.maxRange = maxRange;
        body.AddComponent<ReferencePoint>();
        body.AddComponent<SphereCollider>();
    }

    // The rocket, at world scale 0.5, with the targeting node at child 0 and its panel's six texts.
    static RocketController Rocket(GameObject parent, float x, float y, float scale)
    {
        GameObject rocket = Make("Rocketship", parent, x, y, 0, scale);
        rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<AudioSource>();
        rocket.AddComponent<GravityReceiver>();
        rocket.AddComponent<ReferencePoint>().rocket = true;
        var controller = rocket.AddComponent<RocketController>();
        controller.thrust = 10;
        controller.breadcrumbInterval = 0.5f;
        controller.thrustSfx = new AudioClip { name = "thrust" };
        controller.hitSfx = new AudioClip { name = "land" };
        controller.launchSfx = new AudioClip { name = "launch" };
        controller.nodeToggleSfx0 = new AudioClip { name = "node on" };
        controller.nodeToggleSfx1 = new AudioClip { name = "node off" };
        // Made during loading and then marked as a prefab, so this breadcrumb template is never
        // awakened, updated or shown, and the next Load removes it from the object list with the
        // rest of the scene.
        GameObject crumb = Make("Breadcrumb Prefab");
        crumb.AddComponent<SpriteRenderer>();
        crumb.AddComponent<Breadcrumb>();
        controller.breadcrumbRef = Engine.Prefab(crumb);
        GameObject explosion = Make("Explosion Prefab");
        explosion.AddComponent<AudioSource>();
        var blast = explosion.AddComponent<Explosion>();
        blast.explodeSfx = new AudioClip { name = "explode" };
        blast.loseSfx = new AudioClip { name = "lose" };
        controller.explosionRef = Engine.Prefab(explosion);

        GameObject node = Make("Targeting Node", rocket);
        node.AddComponent<TargetingNode>();
        GameObject panel = Make("Panel", node);
        // Made before the texts, so the background is the panel's child 0 and the six texts are
        // children 1 to 6, in this order.
        Make("Panel Background", panel);
        foreach (string text in new[] { "Name", "Coordinates", "Distance", "Velocity", "Speed", "Rotation" })
        {
            Make(text, panel).AddComponent<TextMeshProUGUI>();
        }
        return controller;
    }

    // A block: a unit cube with a box collider. A thruster's or burster's has its exhaust at child
    // 0; in the workshop it is draggable and has its arrow at child 1.
    static GameObject Block(string name, bool thruster, bool workshop)
    {
        GameObject block = Make(name);
        block.AddComponent<BoxCollider>();
        if (workshop)
        {
            block.tag = "Draggable";
        }
        if (thruster)
        {
            // At local y -0.75 the exhaust sits just below the cube's bottom face at -0.5; its
            // sprite starts hidden, and ThrusterAnimation shows it only while a Thrust keeps its
            // timer running.
            GameObject exhaust = Make("Exhaust", block, 0, -0.75f);
            exhaust.AddComponent<SpriteRenderer>().enabled = false;
            if (workshop)
            {
                Make("Arrow", block).AddComponent<ArrowKeyEditor>();
            }
            else
            {
                exhaust.AddComponent<ThrusterAnimation>();
                block.AddComponent<ArrowKeySetting>();
            }
        }
        // Marking the block only after its children are built makes the whole block a prefab,
        // exhaust and arrow included.
        return Engine.Prefab(block);
    }

    // The dialogue box: the text at child 2 and placeholder blips.
    static GameObject TextBox()
    {
        GameObject box = Make("Text Box");
        box.AddComponent<RectTransform>();
        box.AddComponent<AudioSource>();
        var writer = box.AddComponent<AutotypingText>();
        writer.ac = Clips("blip 1", "blip 2", "blip 3");
        writer.audCD = 0.1f;
        Make("Background", box);
        Make("Portrait", box);
        Make("Text", box).AddComponent<TextMeshProUGUI>();
        return Engine.Prefab(box);
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for; TextTest builds no camera, so in that
    /// scene Game.Frame feeds the mouse at screen zero.
    /// </summary>
    static GameObject MainCamera(string name, float x, float y, float z, float size)
    {
        GameObject camera = Make(name, null, x, y, z);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = size;
        return camera;
    }

    /// <summary>
    /// A clip carries only a name, which AudioSource.PlayOneShot prints after "[sound]".
    /// </summary>
    static AudioClip[] Clips(params string[] names)
    {
        return Array.ConvertAll(names, n => new AudioClip { name = n });
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are relative to the parent; the scale is
    /// uniform and defaults to 1.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float scale = 1)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localScale = Vector3.one * scale;
        return g;
    }
}
