// The Player's scene for GameLogic (the level engine), the debug Save and Load buttons: a level with the buttons on an object of their own.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void Scene_SaveButtons()
		{
			BuildLevel("WAAA_Church_open_Altar");
			Add<GameLogic>(Make("SaveButtons"));
		}
	}
}
