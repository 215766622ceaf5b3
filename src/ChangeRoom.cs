/*
 * Runs the chain of rooms held as children of _RoomContainer, with _RoomIndex pointing at the
 * current one. Each frame it moves the camera rig toward that room. The first time the room's
 * second child has no children left, it marks the room complete and rolls loot. Touching the
 * trigger named Exit advances the index, teleports the player, appends a random room and clears
 * the old room three seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChangeRoom : MonoBehaviour
{
    public int _RoomIndex = 0;
    public GameObject _RoomContainer;
    private GameObject _Player;
    private Transform _CamContainer;
    public float _RoomLenght = 5f;
    private bool _RoomComplete = false;

    public AnimationCurve _DefaultLootChance;

    public static bool NoDamages = true;
    public int NumberOfRoomPrefabs;

    private void Awake()
    {
        _Player = GameObject.FindGameObjectWithTag("Player");
        _CamContainer = Camera.main.transform.parent;
        _SacButton = GameObject.Find("SacrificeButton").GetComponent<Button>();
        _RoomIndexText = GameObject.Find("RoomIndex").GetComponent<Text>();
    }

    void Update()
    {
        // The rig moves one unit per frame along the normalized direction and snaps once within a
        // unit; a room 20 units away takes about 20 frames.
        Vector3 ToTarget = _RoomContainer.transform.GetChild(_RoomIndex).position - _CamContainer.position;
        _CamContainer.position += ToTarget.normalized;
        if (Vector3.Distance(_CamContainer.position, _RoomContainer.transform.GetChild(_RoomIndex).position) < 1f)
        {
            _CamContainer.position = _RoomContainer.transform.GetChild(_RoomIndex).position;
        }

        // _RoomComplete limits Loot to once per room; TPToNextRoom resets it.
        if (!_RoomComplete && _RoomContainer.transform.GetChild(_RoomIndex).GetChild(1).childCount == 0)
        {
            _RoomComplete = true;
            Loot();
        }
        _RoomIndexText.text = "Ennemy level : " + _RoomIndex;
    }

    private void OnTriggerEnter(Collider _Coll)
    {
        if (_Coll.name == "Exit")
        {
            StartCoroutine(CleanRoom(_RoomIndex));
            _SacButton.interactable = false;
            _SacButton.transform.GetChild(0).GetComponent<Text>().color = Color.grey;
            _RoomIndex++;
            // The teleport needs the child at the new index to exist already, so CreateRoom runs
            // after it and keeps the container one room ahead.
            TPToNextRoom();
            CreateRoom();
            PlaySound._PlaySound.PlayOneSound("porte");
        }
    }

    private void TPToNextRoom()
    {
        _RoomComplete = false;
        // With _RoomLenght 5, the player lands 4.75 units left of the room's centre along x.
        _Player.transform.position = _RoomContainer.transform.GetChild(_RoomIndex).position - new Vector3(_RoomLenght-0.25f, 0, 0);
    }

    
    public static bool _CanSacrifice = true;
    private Button _SacButton;
    private Text _RoomIndexText;
    private void CreateRoom()
    {
        // The integer Random.Range excludes its upper bound, so prefabs Room0 to
        // Room(NumberOfRoomPrefabs - 1) can be chosen.
        GameObject newRoom = Instantiate(Resources.Load("Rooms/Room" + Random.Range(0, NumberOfRoomPrefabs)), Vector3.zero, Quaternion.identity) as GameObject;
        newRoom.transform.position = _RoomContainer.transform.GetChild(_RoomContainer.transform.childCount - 1).position + new Vector3(20f, 0f, 0f);
        newRoom.transform.SetParent(_RoomContainer.transform);
    }

    private void Loot()
    {
        _SacButton.interactable = true;
        _SacButton.transform.GetChild(0).GetComponent<Text>().color = Color.red;
        BonusManager._Manager._RoomToNextUpgrade -= 1;
        GameObject.Find("RoomDebug").GetComponent<Text>().text = BonusManager._Manager._RoomToNextUpgrade + " rooms unitl next upgrade";
        // The roll is 0 to 100, shrunk to 0 to 60 while NoDamages is set, then mapped through the
        // curve and rounded. A result of 0 drops nothing; any other result names the prefab under
        // Loot.
        float _RandomValue = Random.Range(0f, 100f);
        if (NoDamages)
        {
            _RandomValue *= .6f;
        }

        int _ChanceStat = Mathf.RoundToInt(_DefaultLootChance.Evaluate(_RandomValue));
        if (_ChanceStat == 0)
        {
            return;
        }

        GameObject newLoot = Instantiate(Resources.Load("Loot/" + _ChanceStat), _RoomContainer.transform.GetChild(_RoomIndex).position, Quaternion.identity) as GameObject;
        newLoot.transform.Rotate(90, 0, 0);
        newLoot.name = _ChanceStat.ToString();
        PlaySound._PlaySound.PlayOneSound("loot");
    }

    private IEnumerator CleanRoom(int Index)
    {
        yield return new WaitForSeconds(3f);
        // Only the room's children are destroyed, so the room itself stays in the container and
        // the child indices used by _RoomIndex remain valid.
        foreach (Transform T in _RoomContainer.transform.GetChild(Index))
        {
            Destroy(T.gameObject);
        }
    }
}
