using UnityEngine;

/// <summary>
/// Holds a main cube prefab reference. Start and Update do nothing.
/// </summary>
public class SceneController : MonoBehaviour
{
	public GameObject mainCubePrefab;
	
	private bool created = false;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
