/*
 * Mirrors this component's enabled state onto the child object, activating or deactivating it.
 */
using UnityEngine;

// Child on/off with parent.
public class ChildLite : MonoBehaviour
{
	[SerializeField]
	private Transform child;
	
	private void OnEnable()
	{
		if(child) 
		{
			child.gameObject.SetActive(true);
		}
	}

	private void OnDisable()
	{	
		if(child) 
		{
			child.gameObject.SetActive(false);
		}
	}
}
