/*
 * Serializable data holder for a distance and an answer that defaults to 42.
 */
using System;
using UnityScript.Lang;
using Object = System.Object;

[Serializable]
public class	myClass
{
	public	double	distance;
	public	int		answer = 42;
}
