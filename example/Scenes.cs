/*
 * Builds the title screen and the level in code and registers each builder with the engine under
 * its scene name. Each builder creates objects with Make or Body, adds components and fills the
 * fields the scripts read. Engine.SetField is used for fields that are not public. A builder runs
 * while the engine's loading flag is set, and afterwards the engine activates every active root
 * object. So the references wired here, such as the player on the shop, the obstacles and the
 * fabric, are in place before that activation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes as their scene files would: objects, components and the fields the
/// editor sets.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are the ones SceneManager.LoadScene must be given; Session.Start loads
        // "TitleScreen".
        Engine.RegisterScene("TitleScreen", TitleScreen);
        Engine.RegisterScene("Final", Final);
    }

    private static void TitleScreen()
    {
        // Menu gets both canvases before any button listener can call it.
        Menu menu = Make("Menu").AddComponent<Menu>();
        menu.blaetterCanvas = Make("Panel").AddComponent<Canvas>();
        menu.creditsCanvas = Make("Credits").AddComponent<Canvas>();
        // The three buttons are children of Panel, so they share its active state. The button is
        // named "Credits Button" because Session.Find returns the first name match, and the canvas
        // is already named "Credits".
        Make("Start", menu.blaetterCanvas.gameObject).AddComponent<Button>().onClick.AddListener(menu.start);
        Make("Credits Button", menu.blaetterCanvas.gameObject).AddComponent<Button>().onClick.AddListener(menu.credits);
        Make("Quit", menu.blaetterCanvas.gameObject).AddComponent<Button>().onClick.AddListener(menu.quit);
    }

    private static void Final()
    {
        // Each upgrade costs the given metal. The same seven instances go to Player,
        // MovementUpgrades and the shop, so all three refer to the same objects.
        Upgrade magnet = NewUpgrade("Magnet", 2), lifting1 = NewUpgrade("Lifting1", 3), lifting2 = NewUpgrade("Lifting2", 5),
            teleport = NewUpgrade("Teleport", 4), jump = NewUpgrade("Jump", 2), hover = NewUpgrade("Hover", 3),
            hoverWithTrash = NewUpgrade("HoverWithTrash", 4);
        // Flush reads the game state through IngameStateManager.Instance.
        Make("GameState").AddComponent<IngameStateManager>();
        // The Player's ResourceText field is pointed at this Text below.
        Text metal = Make("Metal").AddComponent<Text>();
        metal.text = "0";

        // The robot faces +z; it drives and grabs along -z, and its camera looks on from behind.
        GameObject robot = Body("Robot", null, new Vector3(0, 0.186f, 0), "Player");
        robot.AddComponent<Rigidbody>();
        GameObject model = Make("Model", robot);
        Animator animator = model.AddComponent<Animator>();
        // Model's single Animator is shared by the event handler, the Player and PlayerMovement.
        Engine.SetField(model.AddComponent<AnimationEventHandler>(), "animator", animator);
        // The offset is relative to Robot. At (0, 0.186, 0) that puts the camera at (0, 1.386,
        // 2.5), and the yaw of 180 turns it to look along -z at the robot.
        GameObject mainCamera = Make("Main Camera", robot, new Vector3(0, 1.2f, 2.5f));
        mainCamera.transform.rotation = Quaternion.Euler(20, 180, 0);
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<AudioSource>();
        Player player = robot.AddComponent<Player>();
        Engine.SetField(player, "ResourceText", metal);
        Engine.SetField(player, "animator", animator);
        player.carriedObjectHeight = 0.5f;
        player.magnet = magnet;
        player.lifting1 = lifting1;
        player.lifting2 = lifting2;
        player.teleport = teleport;
        PlayerMovement movement = robot.AddComponent<PlayerMovement>();
        movement.Animator = animator;
        movement.TurnSpeed = 2;
        movement.MovementSpeed = 10;
        movement.WaitTillIdleFactor = 3;
        robot.AddComponent<Gravity>();
        MovementUpgrades movementUpgrades = robot.AddComponent<MovementUpgrades>();
        movementUpgrades.jump = jump;
        movementUpgrades.hover = hover;
        movementUpgrades.hoverwithtrash = hoverWithTrash;
        movementUpgrades.jumpforce = 300;
        movementUpgrades.hoverduration = 2;
        robot.AddComponent<WaterInteraction>();

        // Starts inactive at (0, 20, -20), pitched 45 degrees down toward +z over the play area.
        GameObject animCam = Make("AnimCam", null, new Vector3(0, 20, -20), false);
        animCam.transform.rotation = Quaternion.Euler(45, 0, 0);
        AreaHandler area = Make("AreaHandler").AddComponent<AreaHandler>();
        area.PlayerCam = mainCamera.GetComponent<Camera>();
        area.AnimCam = animCam.AddComponent<Camera>();
        area.AnimDuration = 2;
        // A default position puts the canvas at the origin. It starts inactive, like WinCanvas.
        area.StartCanvas = Make("StartCanvas", null, default, false);
        area.StartCanvas.AddComponent<Canvas>();
        area.WinCanvas = Make("WinCanvas", null, default, false);
        area.WinCanvas.AddComponent<Canvas>();
        GameObject beach = Make("Beach"), forest = Make("Forest");
        // The pieces lie in front of the robot along -z, at its height of 0.186. Weight and metal
        // run from Can (1, 2) to Fridge (3, 6). Beach and Forest sit at the origin, so these
        // offsets are also world positions.
        NewWaste("Can", beach, 1, 2, new Vector3(0, 0.186f, -1));
        NewWaste("Bottle", beach, 1, 2, new Vector3(0.4f, 0.186f, -1.3f));
        NewWaste("Tire", beach, 2, 4, new Vector3(-0.4f, 0.186f, -1.6f));
        NewWaste("Fridge", forest, 3, 6, new Vector3(0, 0.186f, -2.2f));
        // The list holds the two group roots, not the individual pieces.
        area.WasteContainer = new List<GameObject> { beach, forest };
        area.PlantContainer = new List<GameObject>();
        foreach (string name in new[] { "Plant1", "Plant2" })
        {
            // The Count is read before Add, so Plant1 gets x = 0 * 4 - 2 = -2 and Plant2 gets x =
            // 1 * 4 - 2 = 2, both at z = -4.
            GameObject plant = Make(name, null, new Vector3(area.PlantContainer.Count * 4 - 2, 0, -4), false);
            plant.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            plant.AddComponent<PlantGrow>();
            area.PlantContainer.Add(plant);
        }

        GameObject fabric = Body("Fabric", null, new Vector3(3, 0, 3));
        Fabric fabricScript = fabric.AddComponent<Fabric>();
        fabricScript.Animator = fabric.AddComponent<Animator>();
        fabricScript.player = player;
        fabric.AddComponent<AudioSource>();
        Body("WasteMachine", null, new Vector3(-3, 0, 3)).AddComponent<WasteMachine>();

        GameObject shop = Body("Shop", null, new Vector3(3, 0, -3));
        shop.AddComponent<AudioSource>();
        GameObject shopUI = Make("ShopUI", shop, default, false);
        shopUI.AddComponent<Canvas>();
        GameObject buttons = Make("Buttons", shopUI);
        UpgradeManager upgradeManager = shop.AddComponent<UpgradeManager>();
        // One "Buy <name>" button, each with a "<name> Text" label child, is made under Buttons
        // per upgrade, in this list order.
        upgradeManager.AvailableUpgrades = new List<Upgrade> { magnet, lifting1, lifting2, teleport, jump, hover, hoverWithTrash };
        foreach (Upgrade upgrade in upgradeManager.AvailableUpgrades)
        {
            GameObject button = Make("Buy " + upgrade.Name, buttons);
            button.AddComponent<Button>();
            Make(upgrade.Name + " Text", button).AddComponent<Text>();
        }
        upgradeManager.UpgradeRootNode = shopUI;
        upgradeManager.ButtonsNode = buttons;
        Engine.SetField(upgradeManager, "player", player);

        // The Gate is set up with resourceUnlock and an amount of 3, while the Rock is set up with
        // upgradeUnlock and lifting2. The gate's animation events reach it through the obstacle
        // field on GateModel's handler.
        UnlockArea gate = Obstacle("Gate", new Vector3(-3, 0, -3), player);
        Engine.SetField(gate, "resourceUnlock", true);
        Engine.SetField(gate, "resourceAmount", 3);
        GameObject gateModel = Make("GateModel", gate.gameObject);
        Animator gateAnimator = gateModel.AddComponent<Animator>();
        Engine.SetField(gate, "animator", gateAnimator);
        AnimationEventHandler gateEvents = gateModel.AddComponent<AnimationEventHandler>();
        Engine.SetField(gateEvents, "animator", gateAnimator);
        Engine.SetField(gateEvents, "obstacle", gate);
        UnlockArea rock = Obstacle("Rock", new Vector3(0, 0, 6), player);
        Engine.SetField(rock, "upgradeUnlock", true);
        Engine.SetField(rock, "upgrade", lifting2);

        // The Sea sits half a unit below the ground and carries the "Water" tag.
        waterAnim water = Body("Sea", null, new Vector3(0, -0.5f, 8), "Water").AddComponent<waterAnim>();
        water.speed = 50;
        water.offset = 8;
        Body("Planet", null, default, "World");
        Make("Cloud", null, new Vector3(0, 10, 0)).AddComponent<Cloud>();
        Make("Windmill", null, new Vector3(-5, 1, 0)).AddComponent<RotateAnimation>().speed = 2;
    }

    // Positions are given relative to the parent, as a scene file keeps them.
    private static GameObject Make(string name, GameObject parent = null, Vector3 position = default, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        // Adds the parent's world position to the offset. For example, Main Camera under Robot at
        // (0, 0.186, 0) with (0, 1.2, 2.5) lands at (0, 1.386, 2.5).
        go.transform.position = (parent == null ? default : parent.transform.position) + position;
        // The active state is set last, after parenting and positioning, so objects made with
        // active false stay hidden.
        go.SetActive(active);
        return go;
    }

    // An object with a collider, for contacts and triggers.
    private static GameObject Body(string name, GameObject parent, Vector3 position, string tag = "Untagged")
    {
        GameObject go = Make(name, parent, position);
        go.tag = tag;
        go.AddComponent<BoxCollider>();
        return go;
    }

    private static Upgrade NewUpgrade(string name, int metalCost)
    {
        // Upgrades are ScriptableObjects, so they come from CreateInstance rather than a
        // constructor.
        Upgrade upgrade = ScriptableObject.CreateInstance<Upgrade>();
        upgrade.Name = name;
        upgrade.MetalCost = metalCost;
        return upgrade;
    }

    // Waste with its grab prompt at child 0, the prompt's canvas at the prompt's child 0.
    private static void NewWaste(string name, GameObject group, int weight, int metalGain, Vector3 position)
    {
        GameObject trash = Body(name, group, position, "Trash");
        trash.AddComponent<Rigidbody>();
        Waste waste = trash.AddComponent<Waste>();
        waste.Weight = weight;
        waste.MetalGain = metalGain;
        // Body adds no children, so the prompt becomes child 0, which is the child Waste.ShowMenu
        // and DisableMenu switch.
        GameObject prompt = Make(name + "Prompt", trash, new Vector3(0, 0.5f, 0), false);
        Make(name + "PromptCanvas", prompt).AddComponent<Canvas>();
    }

    // An obstacle with its menu and the camera that glides back to the robot's when it unlocks.
    private static UnlockArea Obstacle(string name, Vector3 position, Player player)
    {
        GameObject obstacle = Body(name, null, position);
        obstacle.AddComponent<AudioSource>();
        UnlockArea area = obstacle.AddComponent<UnlockArea>();
        GameObject menu = Make(name + "Menu", obstacle, new Vector3(0, 1, 0), false);
        menu.AddComponent<Canvas>();
        // The menu's interactable field points back at the UnlockArea that owns it.
        Engine.SetField(menu.AddComponent<InteractMenu>(), "interactable", area);
        // The camera starts inactive at an offset of (0, 3, 4), so for the Gate at (-3, 0, -3) it
        // sits at (-3, 3, 1).
        GameObject cam = Make(name + "Cam", obstacle, new Vector3(0, 3, 4), false);
        Engine.SetField(area, "player", player);
        Engine.SetField(area, "interactMenu", menu);
        Engine.SetField(area, "animCam", cam.AddComponent<Camera>());
        Engine.SetField(area, "camAnimTime", 1f);
        return area;
    }
}
