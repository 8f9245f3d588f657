/*
 * Once isMove is set, moves the object along local -z until world z reaches -6.
 */
using UnityEngine;

[System.Serializable]
public class UFOMove : MonoBehaviour
{
	public bool isMove  = false;
	public virtual void Update()
	{
		if(isMove)
		{
			if(transform.position.z > -6)
			{
				transform.Translate(0,0,Time.deltaTime * -2.7f);
			}
		}
	}
}
