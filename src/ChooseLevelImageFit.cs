/*
 * Also runs in edit mode. It only holds two static sizes, 700 by 525 and 300 by 225, both 4:3, and
 * its methods are empty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChooseLevelImageFit : MonoBehaviour 
{
	public static Vector2 imageSize = new Vector2 (700 , 525);
	public static Vector2 elementSize = new Vector2 (300 , 225);

	public ChooseLevelImageFit()
	{
		
	}

	void Start()
	{
        
	}

	void Update()
	{

	}
}
