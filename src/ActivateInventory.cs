/*
 * Shows or hides the Canvas on the object named "Inventory" each time the configured key is
 * pressed, pausing game time while it is visible and restoring normal speed once hidden.
 */
using UnityEngine;

public class ActivateInventory : MonoBehaviour 
{
	GameObject _InventoryCanvas;
	public KeyCode _InventoryKey;
	bool _InventoryActive;
	// Use this for initialization
	void Awake () 
	{
		_InventoryCanvas = GameObject.Find("Inventory");
		_InventoryActive = _InventoryCanvas.GetComponent<Canvas>().enabled;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (Input.GetKeyDown(_InventoryKey))
        {
			_InventoryActive = !_InventoryActive;
			_InventoryCanvas.GetComponent<Canvas>().enabled = _InventoryActive;

			if (_InventoryActive)
            {
				Time.timeScale = 0f;
            }

			else
            {
				Time.timeScale = 1f;
			}
		}
	}
}
