// The ShopScene scene and its prefabs (HOST-B fills this).
using UnityEngine;

static partial class Scenes
{
	static void RegisterShop()
	{
	}
}
