/*
 * Empty MonoBehaviour: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class ButtonChangeSprite : MonoBehaviour 
{
	public ButtonChangeSprite()
	{

	}

	void Start()
	{

	}

	void Update()
	{

	}
}
