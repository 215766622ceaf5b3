// Console host for the game's scripts: plays the commands typed on standard input, one a line, and
// after each prints what the screen would show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const string Usage = "commands: hold KEY..., release KEY..., press KEY, wait N, click PATH, quit (keys: "
        + "W A S D, UpArrow DownArrow LeftArrow RightArrow, I)";

    public static void Main()
    {
        // The scene must be built before Show, which looks up the player, labels and managers by
        // name, tag or type.
        Game.Start();
        Console.WriteLine(Usage);
        Show();
        string line;
        // The loop ends at the end of input or on "quit". Blank lines are skipped without showing
        // anything.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                return;
            }
            // A bad key name or unknown command throws ArgumentException, a bad number throws
            // FormatException, and a missing argument throws IndexOutOfRangeException. Each prints
            // the usage and skips Show.
            try
            {
                Play(words);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(Usage);
                continue;
            }
            Show();
        }
    }

    static void Play(string[] words)
    {
        switch (words[0])
        {
            case "hold":
                // Several keys can be given at once. They stay held across frames until a release.
                foreach (string key in words.Skip(1))
                {
                    Engine.Hold(Enum.Parse<KeyCode>(key, true));
                }
                break;
            case "release":
                foreach (string key in words.Skip(1))
                {
                    Engine.Release(Enum.Parse<KeyCode>(key, true));
                }
                break;
            case "press":
                // Hold marks the key as fresh, so the single frame sees it as just pressed. It is
                // released before the next command.
                KeyCode pressed = Enum.Parse<KeyCode>(words[1], true);
                Engine.Hold(pressed);
                Engine.Frame();
                Engine.Release(pressed);
                break;
            case "wait":
                // "wait 50" runs 50 frames, which is one second of game time at timeScale 1. Zero
                // or a negative count runs none.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame();
                }
                break;
            case "click":
                // Click runs its own frame whenever the object exists.
                if (!Game.Click(words[1]))
                {
                    Console.WriteLine("no object at " + words[1]);
                }
                break;
            default:
                throw new ArgumentException(words[0]);
        }
    }

    static void Show()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        ChangeRoom rooms = player.GetComponent<ChangeRoom>();
        Button sacrifice = GameObject.Find("SacrificeButton").GetComponent<Button>();
        InventoryManager inventory = Object.FindObjectOfType<InventoryManager>();
        SacrificeManager altar = Object.FindObjectOfType<SacrificeManager>();
        Console.WriteLine("---");
        Console.WriteLine(string.Join(" | ", new[] { "LifeDebug", "RoomIndex", "RoomDebug" }.Select(Label)));
        // Each line after the first of the multi-line bonus text is indented under its heading.
        Console.WriteLine("TempBonus: " + Label("TempBonus").Replace("\n", "\n  "));
        Console.WriteLine("Sacrifice button: " + (sacrifice.interactable ? "on" : "off")
            + (sacrifice.transform.GetChild(0).GetComponent<Text>().color.Equals(Color.red) ? " (red)" : " (grey)"));
        Console.WriteLine("Inventory " + (GameObject.Find("Inventory").GetComponent<Canvas>().enabled ? "open" : "closed")
            + ", items 1-10: " + string.Join(" ", inventory._Inventory.Skip(1)));
        // Each row prints its five button values and then the Sum text from child 6 of that altar
        // row.
        Console.WriteLine("Altar rows: " + string.Join("  ", altar.Rows.Select((row, r) =>
            r + ":[" + string.Join(" ", row._Buttons.Select(b => b.Value)) + "]=" + altar.transform.GetChild(r).GetChild(6).GetComponent<Text>().text))
            + ", active row " + altar.ActiveRow);
        Animator animator = player.transform.GetComponentInChildren<Animator>();
        Console.WriteLine("Weapon " + CharacterStats._Stats._WeaponType + ", player at " + player.transform.position
            + " life " + player.GetComponent<LifeManager>()._Life + (animator.GetBool("Walk") ? " walking" : "")
            + (animator.GetBool("Droite") ? " right" : "") + ", camera at " + Camera.main.transform.position);
        // This takes the current room under the container, then its child 1, which Room makes the
        // group of monsters.
        Transform group = rooms._RoomContainer.transform.GetChild(rooms._RoomIndex).GetChild(1);
        Console.WriteLine("Monsters in room " + rooms._RoomIndex + ": " + string.Join(", ", group.Cast<Transform>().Select(m =>
            m.name + " at " + m.position + (m.GetComponent<LifeManager>() is LifeManager life ? " life " + life._Life : "")
            + (m.GetComponentInChildren<SpriteRenderer>()?.color.Equals(Color.red) == true ? " red" : "")
            + (m.GetComponent<OpponentBehaviour>()?.Stunned == true ? " stunned" : ""))));
        // Union merges the transforms of projectiles and weapons and drops duplicates, so an
        // object carrying both prints once.
        Console.WriteLine("Flying: " + string.Join(", ", Object.FindObjectsOfType<ProjectileBehaviour>().Select(p => p.transform)
            .Union(Object.FindObjectsOfType<WeaponBehaviour>().Select(w => w.transform)).Select(t => t.name + " at " + t.position)));
        Console.WriteLine("Loot: " + string.Join(", ", Object.FindObjectsOfType<LootBehaviour>().Select(l => "item " + l.name + " at " + l.transform.position)));
        PlaySound sounds = Object.FindObjectOfType<PlaySound>();
        Console.WriteLine("Sounds: " + string.Join(" ", AudioSource.played.Select(s => s.Replace("SND_", "").Replace(" (1)", "")))
            + " | zombie volume " + sounds._Zombie.volume + ", poulpe volume " + sounds._Poulpe.volume);
        // Clearing the list makes each Show list only the sounds played since the one before.
        AudioSource.played.Clear();
    }

    static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }
}
