/*
 * Tracks counts of ten inventory items and hands one to the sacrifice manager when its slot is
 * clicked. Slots are numbered from 1 by walking the rows under RowsContainer. GetObjectIndex and
 * GetText share this numbering, so slot N shows and spends _Inventory[N]. Counts are written to
 * the slot labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    public SacrificeManager _SacManager;

    public Transform RowsContainer;

    public int[] _Inventory = new int[11];

	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        UpdateInventoryCount();
	}

    public void OnObjectClicked(GameObject _Target)
    {
        // A clicked object whose parent is not a slot maps to index 0, which no label shows.
        if (_Inventory[GetObjectIndex(_Target)] <= 0)
        {
            return;
        }

        _Inventory[GetObjectIndex(_Target)]--;
        _SacManager.AddObject(GetObjectIndex(_Target));
    }

    public int GetObjectIndex(GameObject Target)
    {
        int row = 0;
        int slot = 0;
        // Numbering assumes every row has as many slots as the first; with rows of 5, the third
        // slot of the second row is 3 + 1 * 5 = 8.
        int amount = RowsContainer.GetChild(0).childCount;
        foreach (Transform L in RowsContainer)
        {
            foreach (Transform T in L)
            {
                slot++;
                if (T == Target.transform.parent)
                {
                    return (slot + row * amount);
                }
            }
            slot = 0;
            row++;
        }
        print(row);
        return 0;
    }

    public void UpdateInventoryCount()
    {
        for (int i = 1; i <= 10; i++)
        {
            GetText(i).text = _Inventory[i].ToString();
        }
    }

    public Text GetText(int ID)
    {
        int row = 0;
        int slot = 0;
        int amount = RowsContainer.GetChild(0).childCount;
        foreach (Transform L in RowsContainer)
        {
            foreach (Transform t in L)
            {
                slot++;
                if (slot + row * amount == ID)
                {
                    return t.Find("Text").GetComponent<Text>();
                }
            }
            slot = 0;
            row++;
        }
        return null;
    }
}
