/*
 * Every physics step rewrites the three jumpAble entries of the linked DestroyBlock from this
 * object's x position. Positive and negative x get mirrored patterns, and the band -1 < x < 1
 * overrides both.
 */
using UnityEngine;

public class ChangeMovements : MonoBehaviour
{
	public DestroyBlock dest;
	Transform currentTransform;
	string currentname;
	void Start()
	{
		currentTransform = transform;
		currentname = gameObject.name;
	}

	void FixedUpdate()
	{
		if (currentTransform.position.x > 0.0f)
		{
			currentname = "ctrl_Left";
			if (dest != null)
			{
				dest.jumpAble [0] = -2; dest.jumpAble [1] = -2; dest.jumpAble [2] = 2;
			}

		}
		else if (currentTransform.position.x < 0.0f)
		{
			currentname = "ctrl_Right";
			if (dest != null)
			{
				dest.jumpAble[0] = 2; dest.jumpAble[1] = -2; dest.jumpAble[2] = -2;
			}
		}

		// For example, x = 0.5 first gets -2,-2,2 and then -2,2,-2 here.
		if (currentTransform.position.x < 1.0f)
		{
			if (currentTransform.position.x > -1.0f) 
			{
				if (dest != null) {
					dest.jumpAble [0] = -2; dest.jumpAble [1] = 2; dest.jumpAble [2] = -2;
				}
			} 
		}
	}
}
