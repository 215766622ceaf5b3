/*
 * Plays the game through the Play base: each test holds keys, steps frames and checks positions,
 * animator flags, sounds, labels and game statics. Every frame is a fixed 0.02 s at timeScale 1,
 * so 25 frames are 0.5 s and 50 frames one second, which is how the frame counts below turn into
 * speeds and delays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each job of the game, played from scene 0.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void Move()
    {
        Vector3 start = Player.transform.position;
        Engine.Hold(KeyCode.W);
        Engine.Hold(KeyCode.D);
        // A travel of 2.5 in 0.5 s is 5 units per second; with W and D both held the step is
        // diagonal, so x and z must match.
        Frames(25);
        Vector3 moved = Player.transform.position - start;
        Assert.Equal(2.5, moved.magnitude, 3);
        Assert.Equal(moved.x, moved.z, 3);
        Animator animator = Player.transform.GetComponentInChildren<Animator>();
        Assert.True(animator.GetBool("Walk") && animator.GetBool("Droite"));
        Engine.Release(KeyCode.D);
        Frames(1);
        Assert.False(animator.GetBool("Droite"));
    }

    [Fact]
    public void Attack()
    {
        Engine.Hold(KeyCode.UpArrow);
        Frames(1);
        GameObject hand = GameObject.Find("Hand(Clone)");
        Assert.Equal(Player.transform.position, hand.transform.position);
        Frames(20);
        Assert.Equal(0.2, (hand.transform.position - Player.transform.position).z, 3);
        // The hand spawns on the player and moves forward in z. UpArrow is still held, so the hand
        // is gone at 31 frames, still absent at 49 and back by 52: a held key attacks again after
        // about one second.
        Frames(10);
        Assert.Null(GameObject.Find("Hand(Clone)"));
        Frames(18);
        Assert.Null(GameObject.Find("Hand(Clone)"));
        Frames(3);
        Assert.NotNull(GameObject.Find("Hand(Clone)"));
    }

    [Fact]
    public void MonstersAppear()
    {
        Transform[] monsters = Monsters(0);
        // Monsters are the children of Room(0).GetChild(1), in child order; the constructor's
        // frame already turned the placeholders into clones, so no FakeOpponent is left.
        Assert.Equal(new[] { "Ennemi CAC(Clone)", "Ennemi Distance(Clone)" }, monsters.Select(m => m.name));
        Assert.Equal(new Vector3(3, 0, -3), monsters[1].position);
        Assert.Equal(BEHAVIOURTYPE.DISTANCE, monsters[1].GetComponent<OpponentBehaviour>()._Type);
        Assert.Equal(3, Monsters(1).Length);
        Assert.Empty(Object.FindObjectsOfType<FakeOpponent>());
    }

    [Fact]
    public void MonstersAct()
    {
        Transform melee = Monsters(0)[0];
        Frames(2);
        Assert.True(Played("feu"));
        PlaySound sounds = Object.FindObjectOfType<PlaySound>();
        Assert.Equal(2f, sounds._Zombie.volume + sounds._Poulpe.volume);
        Transform fireBall = GameObject.Find("FireBall(Clone)").transform;
        Vector3 shot = fireBall.position;
        Vector3 start = melee.position;
        // Over 10 frames (0.2 s) the melee monster covers 0.4, that is 2 units per second toward
        // the player, and the fireball 2.0, that is 10 per second.
        Frames(10);
        Assert.Equal(0.4, Vector3.Distance(start, melee.position), 3);
        Assert.True(Vector3.Distance(melee.position, Player.transform.position) < Vector3.Distance(start, Player.transform.position));
        Assert.Equal(2.0, Vector3.Distance(shot, fireBall.position), 3);
        Assert.Single(Object.FindObjectsOfType<ProjectileBehaviour>());
    }

    [Fact]
    public void Combat()
    {
        Transform melee = Monsters(0)[0];
        Strike(melee);
        Assert.Equal(200 - 101, melee.GetComponent<LifeManager>()._Life);
        Assert.True(Played("poing"));
        Assert.False(Played("ko"));
        SpriteRenderer sprite = melee.GetComponentInChildren<SpriteRenderer>();
        // The hit tints the sprite red for under two frames and, within them, pushes the monster
        // more than 0.2 along +x, away from the player.
        Assert.Equal(Color.red, sprite.color);
        float hitAt = melee.position.x;
        Frames(2);
        Assert.Equal(Color.white, sprite.color);
        Assert.True(melee.position.x > hitAt + 0.2f);
    }

    [Fact]
    public void MonsterDeath()
    {
        Transform melee = Monsters(0)[0];
        LifeManager life = melee.GetComponent<LifeManager>();
        // With Game.Curve(0, 3) as loot chance the drop is named "3"; 50 life is below the 101 a
        // strike takes, so one strike kills.
        life._LootChance = Game.Curve(0, 3);
        life._Life = 50;
        Strike(melee);
        Assert.Single(Monsters(0));
        Assert.Equal("3", Object.FindObjectsOfType<LootBehaviour>().Single().name);
        Assert.True(Played("loot"));
    }

    [Fact]
    public void Rooms()
    {
        Button sacrifice = GameObject.Find("SacrificeButton").GetComponent<Button>();
        Text sacrificeLabel = sacrifice.transform.GetChild(0).GetComponent<Text>();
        ClearRoom(4);
        // Clearing room 0 takes the upgrade count from 10 to 9, enables the sacrifice button with
        // a red label, drops item 4 and silences the zombie track.
        Assert.Equal("9 rooms unitl next upgrade", Label("RoomDebug"));
        Assert.True(sacrifice.interactable);
        Assert.Equal(Color.red, sacrificeLabel.color);
        Assert.Equal("4", Object.FindObjectsOfType<LootBehaviour>().Single().name);
        Assert.Equal(0f, Object.FindObjectOfType<PlaySound>()._Zombie.volume);

        Engine.Hold(KeyCode.D);
        // Walks right for at most 200 frames until the room index leaves 0; the button then turns
        // grey and disabled again.
        for (int i = 0; i < 200 && Player.GetComponent<ChangeRoom>()._RoomIndex == 0; i++)
        {
            Frames(1);
        }
        Engine.Release(KeyCode.D);
        Assert.Equal(new Vector3(15.25f, 0, 0), Player.transform.position);
        Assert.True(Played("porte"));
        Assert.False(sacrifice.interactable);
        Assert.Equal(Color.grey, sacrificeLabel.color);
        Assert.Equal(new Vector3(40, 0, 0), Room(2).position);
        Frames(150);
        Assert.Equal("Ennemy level : 1", Label("RoomIndex"));
        Assert.Equal(0, Room(0).childCount);
        Assert.Equal(new Vector3(20, 0, 0), Camera.main.transform.parent.position);
    }

    [Fact]
    public void PickUpLoot()
    {
        ClearRoom(5);
        // Waits 25 frames, then walks right for 30 frames (3 units at 5 per second) onto the
        // dropped item 5, which is added with the "parade" sound.
        Frames(25);
        Hold(KeyCode.D, 30);
        Assert.Equal(1, Inventory._Inventory[5]);
        Assert.True(Played("parade"));
        Assert.Empty(Object.FindObjectsOfType<LootBehaviour>());
    }

    [Fact]
    public void OpenInventory()
    {
        Inventory._Inventory[3] = 2;
        Hold(KeyCode.I, 1);
        Assert.True(GameObject.Find("Inventory").GetComponent<Canvas>().enabled);
        // At timeScale 0 deltaTime is 0, so holding D moves the player by nothing.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("2", GameObject.Find("Inventory").transform.Find("Items/0/3/Text").GetComponent<Text>().text);
        Vector3 player = Player.transform.position;
        Hold(KeyCode.D, 10);
        Assert.Equal(player, Player.transform.position);
        // Items/0/3 is item 3 in row 0 of the grid, rows of five as in Offer; the click moves one
        // of the two to the first slot of altar row 0.
        Game.Click("Inventory/Items/0/3/Icon");
        Assert.Equal(1, Inventory._Inventory[3]);
        Assert.Equal(3, Altar.Rows[0]._Buttons[0].Value);
        Hold(KeyCode.I, 1);
        Assert.False(GameObject.Find("Inventory").GetComponent<Canvas>().enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Sacrifice()
    {
        Hold(KeyCode.I, 1);
        Offer(2, 4);
        Offer(2, 6);
        Assert.Equal(2, Altar.ActiveRow);
        Assert.Equal(Color.red, Altar.transform.Find("2/Selector").GetComponent<Image>().color);
        Assert.Equal(Color.white, Altar.transform.Find("0/Selector").GetComponent<Image>().color);
        Assert.Equal("10", Altar.transform.Find("2/Sum").GetComponent<Text>().text);
        ClearRoom(0);
        GameObject player = Player;
        Game.Click("SacrificeButton");
        // The sacrifice stores each row's sum in BonusManager, restores timeScale 1 and replaces
        // the player, so the old object compares equal to null.
        Assert.Equal(new[] { 0, 0, 10, 0, 0 }, BonusManager._Manager._Bonuses);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(player == null);
        Assert.NotNull(Player);
    }

    [Fact]
    public void Bonuses()
    {
        Hold(KeyCode.I, 1);
        Offer(0, 1);
        Offer(1, 2);
        ClearRoom(0);
        Game.Click("SacrificeButton");
        // "rituel" plays between 23 and 43 frames after the sacrifice; a first sum of 1 gives the
        // sword, as 1 mod 4 does in RuleTests.
        Frames(23);
        Assert.False(Played("rituel"));
        Frames(20);
        Assert.True(Played("rituel"));
        Assert.True(GameObject.Find("BonusManager").transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(WEAPONTYPE.SWORD, CharacterStats._Stats._WeaponType);
        Assert.Equal(1.2, CharacterStats._Stats._PlayerAttackSpeed, 3);
        Assert.Equal("\n1) Weapon : SWORD basic\nTemporary Bonuses : \nYour weapon is less heavy\n\nPermanent Bonuses : ", Label("TempBonus"));
    }

    [Fact]
    public void CameraGlide()
    {
        ClearRoom(0);
        Transform camera = Camera.main.transform;
        float start = Vector3.Distance(camera.position, Player.transform.position);
        Game.Click("Player");
        // The click moves the camera 2% of the distance at once; it then glides until within 0.1
        // and stays there.
        Assert.Equal(start * 0.98, Vector3.Distance(camera.position, Player.transform.position), 2);
        for (int i = 0; i < 600 && Vector3.Distance(camera.position, Player.transform.position) > 0.1f; i++)
        {
            Frames(1);
        }
        Vector3 stop = camera.position;
        Assert.True(Vector3.Distance(stop, Player.transform.position) <= 0.1f);
        Frames(5);
        Assert.Equal(stop, camera.position);
    }
}
