using UnityEngine;

namespace PrineVia {
/// <summary>
/// Holds the menu buttons assigned in the Inspector.
/// </summary>
public class TBMenu : MonoBehaviour {
	
	[Tooltip("Drag TBLookMenuItem objects into here.")]
	public TBMenuButton[] menuItems;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
}
