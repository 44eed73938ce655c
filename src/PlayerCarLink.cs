using UnityEngine;

/// <summary>
/// Holds two object references and has no behaviour of its own.
/// </summary>
public class PlayerCarLink : MonoBehaviour
{
	public GameObject GunshipControllerHuey;
	public GameObject ChopperLinkHuey;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
