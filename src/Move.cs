/*
 * While isMove is true, moves the object each frame 1.5 units/s along local x and 3 back along z.
 */
using System;
using UnityEngine;

[Serializable]
public class Move : MonoBehaviour
{
    public bool isMove;
    public virtual void Update()
    {
        if (isMove)
            transform.Translate(Time.deltaTime * 1.5F, 0f, Time.deltaTime * -3);
    }
}
