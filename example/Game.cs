// The host's part of the game, which the engine's editor would hold: scene 0 and the Resources
// prefabs, built in code, and clicks on objects. The example and the tests both start here.
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Start tells physics to skip every pair between these two layers, so the player on
    /// PlayerLayer never touches the weapons that Weapon puts on WeaponLayer.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int WeaponLayer = 9;
    /// <summary>
    /// This is handed to ChangeRoom, and it equals the count of Room templates that Start registers
    /// and that BuildScene places.
    /// </summary>
    public const int NumberOfRoomPrefabs = 2;
    /// <summary>
    /// Each name becomes a child "SND_&lt;name&gt; (1)" of the Sounds object in BuildScene, and
    /// Program strips that prefix and suffix again when it prints what played.
    /// </summary>
    public static readonly string[] Sounds = { "porte", "loot", "parade", "coup", "poing", "epee", "baton", "hache", "arc", "ko", "feu", "rituel" };

    /// <summary>
    /// A fresh start of the program: registers the prefabs and scene 0, then loads it.
    /// </summary>
    public static void Start()
    {
        // Reset comes first so that a second Start begins with no objects, templates or held keys
        // from the run before. It must also come before IgnoreLayerCollision, because Reset clears
        // the ignored layer pairs.
        Engine.Reset();
        Physics.IgnoreLayerCollision(PlayerLayer, WeaponLayer);
        // Each weapon template is a trigger sphere whose radius is its reach. AddResource takes
        // the template out of the live scene, so it only serves as a source for copies.
        Engine.AddResource("Hand", Weapon("Hand", 1.2f));
        Engine.AddResource("Sword", Weapon("Sword", 1.5f));
        Engine.AddResource("Staff", Weapon("Staff", 1.5f));
        // The axe gets its Blade and Burst children before it is registered, so that AddResource
        // takes them out of the live scene together with it.
        GameObject axe = Weapon("Axe", 2f);
        Make("Blade", axe.transform);
        Make("Burst", axe.transform).AddComponent<ParticleSystem>();
        Engine.AddResource("Axe", axe);
        GameObject arrow = Weapon("Arrow", 0.5f);
        // The speed is set on the template, and Clone copies public fields, so every copy made
        // from it starts with a speed of 0.5.
        arrow.AddComponent<ProjectileBehaviour>()._Speed = 0.5f;
        Engine.AddResource("Arrow", arrow);

        // By Room's rule the last spawn of each room is ranged and the rest are melee. Room0 has
        // melee at (2,0,2) and ranged at (3,0,-3); Room1 has melee at (1,0,3) and (1,0,-3), and
        // ranged at (4,0,0).
        Room(0, new Vector3(2, 0, 2), new Vector3(3, 0, -3));
        Room(1, new Vector3(1, 0, 3), new Vector3(1, 0, -3), new Vector3(4, 0, 0));
        // The strings are both the object names and the Resources keys. Each monster gets 200 life
        // and the same speed and cooldown.
        Monster("Ennemi CAC", BEHAVIOURTYPE.CAC);
        Monster("Ennemi Distance", BEHAVIOURTYPE.DISTANCE);
        // The fireball is tagged Ennemi and keeps the default layer, so the ignored layer pair
        // does not stop it from touching the player.
        GameObject fireBall = Make("FireBall");
        fireBall.tag = "Ennemi";
        Trigger(fireBall, 0.3f);
        fireBall.AddComponent<ProjectileBehaviour>()._Speed = 0.2f;
        Engine.AddResource("FireBall", fireBall);

        // This builds ten loot templates under "Loot/1" to "Loot/10". Each has a matching Sprite
        // under "Objects/i", named by its number, which BuildScene's inventory icons load for
        // slots 1 to 10.
        for (int i = 1; i <= 10; i++)
        {
            GameObject loot = Make("Loot" + i);
            loot.AddComponent<LootBehaviour>();
            Trigger(loot, 0.5f);
            Engine.AddResource("Loot/" + i, loot);
            Engine.AddResource("Objects/" + i, new Sprite { name = i.ToString() });
        }
        foreach (string effect in new[] { "CritDamage", "Poison", "Stun" })
        {
            GameObject particles = Make(effect);
            particles.AddComponent<ParticleSystem>();
            Engine.AddResource(effect, particles);
        }
        // Load(0) runs BuildScene at once and wakes its objects. The first load sends no
        // OnLevelWasLoaded.
        Engine.AddScene(0, BuildScene);
        Engine.Load(0);
    }

    /// <summary>
    /// Clicks the object at a path from a root, e.g. "Inventory/Altar/2/3", and runs the frame that
    /// the click falls in. A Button that is not interactable, or on a hidden Canvas, ignores it.
    /// False where there is no such object.
    /// </summary>
    public static bool Click(string path)
    {
        // The path is split at the first slash only. For "Inventory/Altar/2/3", GameObject.Find
        // gets "Inventory", and Transform.Find follows "Altar/2/3" down through the children.
        string[] parts = path.Split('/', 2);
        GameObject root = GameObject.Find(parts[0]);
        // With no slash the root itself is the target. When the root is missing, the target stays
        // null and Click returns false.
        Transform target = root == null || parts.Length == 1 ? root?.transform : root.transform.Find(parts[1]);
        if (target == null)
        {
            return false;
        }
        // The loop walks from the target up through every parent. Any disabled Canvas on the way
        // hides the target, for example every slot under "Inventory" while that canvas is off.
        bool shown = true;
        for (Transform t = target; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            shown &= canvas == null || canvas.enabled;
        }
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable && shown)
        {
            button.onClick();
        }
        // The frame runs even when the button ignored the click, so each successful Click advances
        // time by one frame. True only means that the object exists.
        Engine.Frame();
        return true;
    }

    static void BuildScene()
    {
        // Program.Show finds these labels by name.
        foreach (string label in new[] { "LifeDebug", "RoomIndex", "RoomDebug", "TempBonus" })
        {
            Make(label).AddComponent<Text>();
        }
        GameObject sacrificeButton = Make("SacrificeButton");
        Button button = sacrificeButton.AddComponent<Button>();
        // The Sacrifice button starts off, with a grey label. Show reports "red" or "grey" from
        // the Text on this button's child 0.
        button.interactable = false;
        Text buttonLabel = Make("Text", sacrificeButton.transform).AddComponent<Text>();
        buttonLabel.text = "Sacrifice";
        buttonLabel.color = Color.grey;

        GameObject rooms = Make("Rooms");
        // The Room0 copy goes at x=0 and the Room1 copy at x=20. Parenting them in order under
        // Rooms makes the child index equal the room index, which Show pairs with
        // ChangeRoom._RoomIndex.
        for (int i = 0; i < 2; i++)
        {
            GameObject room = (GameObject)Object.Instantiate(Resources.Load("Rooms/Room" + i), new Vector3(20 * i, 0, 0), Quaternion.identity);
            room.transform.SetParent(rooms.transform);
        }

        // The player starts at (-3,0,0). The Rigidbody makes its sphere count in physics, since a
        // pair only touches when one side has a body.
        GameObject player = Make("Player", null, new Vector3(-3, 0, 0));
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<CharacterStats>();
        player.AddComponent<CharacterMove>();
        player.AddComponent<Attack>();
        ChangeRoom changeRoom = player.AddComponent<ChangeRoom>();
        changeRoom._RoomContainer = rooms;
        changeRoom.NumberOfRoomPrefabs = NumberOfRoomPrefabs;
        // The curve's keys are (0,1) and (60,10). Curve builds it from time/value pairs.
        changeRoom._DefaultLootChance = Curve(0, 1, 60, 10);
        LifeManager life = player.AddComponent<LifeManager>();
        // The player gets 1000 life. DamageReduction has keys (0,0) and (100,80), and knock-back
        // resistance has keys (0,1) and (10,0.2).
        life._Life = 1000;
        life.DamageReduction = Curve(0, 0, 100, 80);
        life._KnockBackResist = Curve(0, 1, 10, 0.2f);
        GameObject sprite = Make("Sprite", player.transform);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<SpriteRenderer>();

        // The camera sits 10 units above the origin inside CamContainer. The MainCamera tag is
        // what Camera.main and Show look up.
        GameObject camera = Make("Main Camera", Make("CamContainer").transform, new Vector3(0, 10, 0));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        TranslateCamera glide = camera.AddComponent<TranslateCamera>();
        // Clicking the player glides the camera to him.
        player.AddComponent<Button>().onClick = () => glide.GoToObject(player.transform);

        GameObject inventory = Make("Inventory");
        // The inventory canvas starts disabled, so Click ignores every button beneath it while the
        // canvas stays off.
        inventory.AddComponent<Canvas>().enabled = false;
        GameObject items = Make("Items", inventory.transform);
        InventoryManager inventoryManager = items.AddComponent<InventoryManager>();
        inventoryManager.RowsContainer = items.transform;
        // There are two rows, "0" and "1", and slot names run r*5+c. Row 0 holds 1 to 5 and row 1
        // holds 6 to 10; for example r=1, c=3 gives slot "8", with sprite "Objects/8", at path
        // "Inventory/Items/1/8/Icon".
        for (int r = 0; r < 2; r++)
        {
            Transform row = Make(r.ToString(), items.transform).transform;
            for (int c = 1; c <= 5; c++)
            {
                Transform slot = Make((r * 5 + c).ToString(), row).transform;
                GameObject icon = Make("Icon", slot);
                icon.AddComponent<Image>().sprite = Resources.Load<Sprite>("Objects/" + (r * 5 + c));
                // The icon is declared inside the loop, so each lambda captures its own icon
                // rather than the last one made.
                icon.AddComponent<Button>().onClick = () => inventoryManager.OnObjectClicked(icon);
                Make("Text", slot).AddComponent<Text>();
            }
        }

        GameObject altar = Make("Altar", inventory.transform);
        SacrificeManager sacrificeManager = altar.AddComponent<SacrificeManager>();
        sacrificeManager._InventoryManager = inventoryManager;
        // The two managers hold each other. The Sacrifice button's click is wired only here
        // because the SacrificeManager exists only from this point.
        inventoryManager._SacManager = sacrificeManager;
        button.onClick = sacrificeManager.SacrificeSelf;
        // Each altar row's children are ordered as Selector (child 0), slots "1" to "5" (children
        // 1 to 5) and Sum (child 6). Show reads GetChild(6) as the sum, so this order must hold.
        for (int r = 0; r < 5; r++)
        {
            Transform row = Make(r.ToString(), altar.transform).transform;
            GameObject selector = Make("Selector", row);
            selector.AddComponent<Image>();
            selector.AddComponent<Button>().onClick = () => sacrificeManager.SetActiveRow(selector);
            sacrificeManager.Rows[r] = new SacrificeManager.Row();
            for (int c = 1; c <= 5; c++)
            {
                GameObject slot = Make(c.ToString(), row);
                slot.AddComponent<Button>().onClick = () => sacrificeManager.OnObjectButtonPressed(slot);
                Make("Frame", slot.transform).AddComponent<Image>();
                Make("Item", slot.transform).AddComponent<Image>();
                // Slot c fills _Buttons[c - 1], so button index and slot name stay one apart.
                sacrificeManager.Rows[r]._Buttons[c - 1] = new SacrificeManager.RowButton();
            }
            Make("Sum", row).AddComponent<Text>();
        }

        Make("InventoryKey").AddComponent<ActivateInventory>()._InventoryKey = KeyCode.I;

        GameObject sounds = Make("Sounds");
        PlaySound playSound = sounds.AddComponent<PlaySound>();
        foreach (string sound in Sounds)
        {
            Make("SND_" + sound + " (1)", sounds.transform).AddComponent<AudioSource>();
        }
        // Zombie and Poulpe are set directly on PlaySound rather than found by name. Show prints
        // their volumes.
        playSound._Zombie = Make("Zombie", sounds.transform).AddComponent<AudioSource>();
        playSound._Poulpe = Make("Poulpe", sounds.transform).AddComponent<AudioSource>();

        GameObject bonusManager = Make("BonusManager");
        bonusManager.AddComponent<BonusManager>();
        Make("Ritual", bonusManager.transform).AddComponent<ParticleSystem>();
    }

    static GameObject Weapon(string name, float radius)
    {
        GameObject weapon = Make(name);
        // The Damage tag and WeaponLayer are what separate weapon triggers from the player in
        // physics.
        weapon.tag = "Damage";
        weapon.layer = WeaponLayer;
        Trigger(weapon, radius);
        weapon.AddComponent<WeaponBehaviour>();
        return weapon;
    }

    /// <summary>
    /// Child 0 the floor, child 1 the group of placeholders (melee first, then ranged), and an exit
    /// on the east side.
    /// </summary>
    static void Room(int index, params Vector3[] spawns)
    {
        GameObject room = Make("Room" + index);
        Make("Floor", room.transform).AddComponent<SpriteRenderer>();
        GameObject group = Make("Monsters", room.transform);
        for (int i = 0; i < spawns.Length; i++)
        {
            FakeOpponent spawn = Make("Spawn", group.transform, spawns[i]).AddComponent<FakeOpponent>();
            // With n spawns, indexes 0 to n-2 are melee and n-1 is ranged. Room1's three spawns
            // give CAC, CAC, DISTANCE; a room with one spawn gets only a ranged one.
            spawn._Type = i < spawns.Length - 1 ? BEHAVIOURTYPE.CAC : BEHAVIOURTYPE.DISTANCE;
        }
        // The template is built at the origin, so the exit lies 5 units east of the room's centre.
        Trigger(Make("Exit", room.transform, new Vector3(5, 0, 0)), 0.5f);
        Engine.AddResource("Rooms/Room" + index, room);
    }

    static void Monster(string path, BEHAVIOURTYPE type)
    {
        GameObject monster = Make(path);
        monster.tag = "Ennemi";
        // Under this host's physics step, drag 10 keeps 1 - 10*0.02 = 0.8 of the velocity after
        // each frame.
        monster.AddComponent<Rigidbody>().drag = 10f;
        monster.AddComponent<SphereCollider>();
        OpponentBehaviour behaviour = monster.AddComponent<OpponentBehaviour>();
        behaviour._Type = type;
        behaviour._Speed = 2f;
        behaviour._CooldownTime = 2f;
        LifeManager life = monster.AddComponent<LifeManager>();
        life._Life = 200;
        // Loot chance has keys (0,0), (40,0) and (100,10).
        life._LootChance = Curve(0, 0, 40, 0, 100, 10);
        Make("Sprite", monster.transform).AddComponent<SpriteRenderer>();
        Engine.AddResource(path, monster);
    }

    static void Trigger(GameObject go, float radius)
    {
        SphereCollider collider = go.AddComponent<SphereCollider>();
        // A trigger pair gets OnTriggerEnter and OnTriggerStay messages instead of
        // OnCollisionStay.
        collider.isTrigger = true;
        collider.radius = radius;
    }

    /// <summary>
    /// A curve from pairs of time and value.
    /// </summary>
    public static AnimationCurve Curve(params float[] pairs)
    {
        // The pair count comes from integer division, so a lone last value is dropped.
        // Curve(0,0,40,0,100,10) gives keys (0,0), (40,0) and (100,10).
        Keyframe[] keys = new Keyframe[pairs.Length / 2];
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i] = new Keyframe(pairs[2 * i], pairs[2 * i + 1]);
        }
        return new AnimationCurve(keys);
    }

    static GameObject Make(string name, Transform parent = null, Vector3 offset = default)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // The offset is added to the parent's position at the time of creation; with no parent it
        // is a world position. The default offset of zero places a child on its parent.
        go.transform.position = (parent == null ? Vector3.zero : parent.position) + offset;
        return go;
    }
}
