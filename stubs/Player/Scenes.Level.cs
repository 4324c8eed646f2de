// The Player's level scenes: built from a level's data, as the editor once did.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static bool BuildLevel(string name)
		{
			return false;
		}
	}
}
