/*
 * Backs a five-by-five grid of item slots: AddObject fills the first empty slot of the selected
 * row, pressing a slot returns its item to the inventory, and every change refreshes that slot's
 * icon and the row's total. SacrificeSelf stores the five row sums as bonuses, restores the time
 * scale and reloads scene 0. The UI is located by position: rows are this object's children, a
 * row's first child is its selector, slots sit at child indices 1 to 5, and the last child shows
 * the sum.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SacrificeManager: MonoBehaviour {
	public InventoryManager _InventoryManager;
	public int ActiveRow;

	public Row[] Rows = new Row[5];

	public int LastRowItem;

	// Start is called before the first frame update
	void Start()
	{
		CleanRows();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetActiveRow(GameObject Targ)
	{
		transform.GetChild(ActiveRow).
			GetChild(0).
			GetComponent <Image>().
			color = Color.white;
		// The row index is read from the selector's parent name, so row objects must be named 0 to
		// 4.
		ActiveRow = int.Parse(Targ.transform.parent.name);
		Targ.GetComponent <Image>().color = Color.red;
	}

	public void OnObjectButtonPressed(GameObject Position)
	{
		// Slot buttons are named 1 to 5, hence the minus one.
		int Val = Rows[int.Parse(Position.transform.parent.name)]._Buttons[int.Parse(Position.name) - 1].Value;

		print(Val);
		_InventoryManager._Inventory[Val]++;
		SetObject(0, int.Parse(Position.transform.parent.name), int.Parse(Position.transform.name) - 1);
	}

	public void SetObject(int Value, int Row, int RowButton)
	{
		Rows[Row]._Buttons[RowButton].Value = Value;
		// Zero means empty, so the icon is cleared and hidden; any other value loads the sprite
		// Objects/<value>.
		if (Rows[Row]._Buttons[RowButton].Value == 0)
		{
			transform.GetChild(Row).
				GetChild(RowButton + 1).
				GetChild(1).
				GetComponent <Image>().
				sprite = null;
			transform.GetChild(Row).
				GetChild(RowButton + 1).
				GetChild(1).
				GetComponent <Image>().
				enabled = false;
		} else
		{
			transform.GetChild(Row).
				GetChild(RowButton + 1).
				GetChild(1).
				GetComponent <Image>().
				enabled = true;
			transform.GetChild(Row).
				GetChild(RowButton + 1).
				GetChild(1).
				GetComponent <Image>().
				sprite = Resources.Load <Sprite>("Objects/" + Value);
		}

		UpdateAddition(Row);
	}

	public void UpdateAddition(int Row)
	{
		int Sum = 0;
		for (int i = 0; i < 5; i ++)
		{
			Sum += Rows[Row]._Buttons[i].Value;
		}

		transform.
			GetChild(Row).
			GetChild(transform.GetChild(Row).childCount - 1).
			GetComponent <Text>().
			text = Sum.ToString();
	}

	public void AddObject(int Value)
	{
		int RowButton = GetFirstEmptyButton(ActiveRow);
		// In a full row the item in the fifth slot goes back to the inventory before it is replaced.
		if (Rows[ActiveRow]._Buttons[RowButton].Value != 0)
			_InventoryManager._Inventory[Rows[ActiveRow]._Buttons[RowButton].Value]++;
		SetObject(Value, ActiveRow, RowButton);
	}

	public int GetFirstEmptyButton(int _Row)
	{
		for (int i = 0; i < 5; i ++)
		{
			if (Rows[_Row]._Buttons[i].Value == 0)
			{
				return i;
			}
		}

		// A full row reports its last slot, which AddObject then overwrites.
		return 4;
	}

	public void CleanRows()
	{
		for (int r = 0; r < 5; r ++)
		{
			for (int c = 0; c < 5; c ++)
			{
				SetObject(0, r, c);
			}
		}
	}

	public void SacrificeSelf()
	{
		BonusManager._Manager._Bonuses = new int[5];
		int[] ResultArray = new int[5];
		for (int r = 0; r < 5; r ++)
		{
			for (int c = 0; c < 5; c ++)
			{
				ResultArray[r] += Rows[r]._Buttons[c].Value;
			}
		}

		BonusManager._Manager._Bonuses = ResultArray;

		Time.timeScale = 1;
		SceneManager.LoadScene(0);
	}

	[System.Serializable]
	public class Row
	{
		public bool Activated;
		public GameObject _Object;

		public RowButton[] _Buttons = new RowButton[5];
	}

	[System.Serializable]
	public class RowButton
	{
		public int Value;
	}
}
