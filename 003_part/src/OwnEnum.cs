using UnityEngine;

/// <summary>
/// The trailing comma after Second is allowed and adds no value.
/// </summary>
public enum OwnEnum 
{
	First,	//the name of the first number of enum that has a value of 0
	Second,    //the name of the second number of enum that has a value of 1
}
