using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine and the scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program afresh on scene 0, as the example does, and runs its first frame,
/// in which the placeholders become monsters.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Game.Start();
        Frames(1);
        AudioSource.played.Clear();
    }

    protected static GameObject Player
    {
        get { return GameObject.FindGameObjectWithTag("Player"); }
    }

    protected static float PlayerLife
    {
        get { return Player.GetComponent<LifeManager>()._Life; }
    }

    protected static InventoryManager Inventory
    {
        get { return Object.FindObjectOfType<InventoryManager>(); }
    }

    protected static SacrificeManager Altar
    {
        get { return Object.FindObjectOfType<SacrificeManager>(); }
    }

    protected static Transform Room(int index)
    {
        return Player.GetComponent<ChangeRoom>()._RoomContainer.transform.GetChild(index);
    }

    protected static Transform[] Monsters(int room)
    {
        return Room(room).GetChild(1).Cast<Transform>().ToArray();
    }

    protected static bool Played(string sound)
    {
        return AudioSource.played.Contains("SND_" + sound + " (1)");
    }

    protected static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    protected static void Hold(KeyCode key, int frames)
    {
        Engine.Hold(key);
        Frames(frames);
        Engine.Release(key);
    }

    /// <summary>
    /// Puts the monster where a strike to the right reaches it, and strikes.
    /// </summary>
    protected static void Strike(Transform monster)
    {
        monster.position = Player.transform.position + new Vector3(1.5f, 0, 0);
        Hold(KeyCode.RightArrow, 2);
    }

    /// <summary>
    /// The monsters of room 0 die without loot; the room then drops the item (0 for none).
    /// </summary>
    protected static void ClearRoom(int item)
    {
        Player.GetComponent<ChangeRoom>()._DefaultLootChance = Game.Curve(0, item);
        foreach (Transform monster in Monsters(0))
        {
            LifeManager life = monster.GetComponent<LifeManager>();
            life._LootChance = Game.Curve(0, 0);
            life._Life = 0;
        }
        Frames(2);
    }

    /// <summary>
    /// With the inventory open, puts one of the item on an altar row as a player does.
    /// </summary>
    protected static void Offer(int row, int item)
    {
        Inventory._Inventory[item]++;
        Game.Click("Inventory/Altar/" + row + "/Selector");
        Game.Click("Inventory/Items/" + (item - 1) / 5 + "/" + item + "/Icon");
    }
}
