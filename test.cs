using System;
using UnityEngine;

[Serializable]
public class	test : MonoBehaviour
{
	public	myClass	c = new myClass();
	
	public virtual void Main()
	{
		// The float literal widens to double, so distance holds about 5.19999981, not exactly 5.2.
		c.distance = 5.2f;
		c.answer = 1;
	}
}
