using UnityEngine;

/// <summary>
/// Items used by a click in the inventory instead of a drag onto the scene: the maps. Using one
/// enables its mini-map; the item stays, as the chapter ends remove it together with the map.
/// </summary>
public class ItemsLogic {

	public static bool canbeUsedImmediately(Sprite item) {
		return getMap(item) != null;
	}

	public static bool useImmediately(GameManager gm, Sprite item) {
		string map = getMap(item);
		if (map != null)
			gm.setMiniMapEnabled(map);
		return false;
	}

	private static string getMap(Sprite item) {
		if (item.name == "itemPapers")
			return MainConsts.MAP_GRANDPA_HOUSE;
		if (item.name == "itemFactoryMap")
			return MainConsts.MAP_FACTORY;
		return null;
	}
}
