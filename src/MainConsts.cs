/*
 * Holds game-wide tuning values, feature flags and scene and map names read by other classes, plus
 * a debug logging helper. Only the three CAT_ values are const, which fixes them at compile time
 * in every caller. Every other field is a plain public static that any code can reassign at
 * runtime. Flags such as PAYWALL and DEBUG_MODE are read each time they are checked, as the
 * location onActivate and eventHit handlers do.
 */
using UnityEngine;

public class MainConsts {

	public const float CAT_WALK_SPEED = 0.5f;
	public const float CAT_RUN_SPEED = 1.1f;
	public const float CAT_FOLLOWING_UPDATE_ROTATION = 0.2f;
	
	public static string VERSION_STR = "1.03";

	/// <summary>
	/// While false, DebugLog drops every message. Callers still build their message strings before
	/// calling it.
	/// </summary>
	public static bool DEBUG_MODE = false;

    //wersja FREE - wszystko odblokowane, trzy nowe sceny
	public static bool FREE2PLAY = false;
	//true - blokada bramek w demo
	public static bool PAYWALL = true;

	//wysylaj logi
	public static bool SEND_SCENE_LOG = false;

	//blokada demo
	public static bool DEMO_BLOCK = true;
	//krotsze demo
	public static bool SHORT_DEMO_BLOCK = false;

	//max inwentarza
	public static int MAX_INV = 16;

	public static float SPEECH_TIME = 3.5f;
	public static float MESSAGE_TIME = 6f;
	public static float SILENT_MOVIE_TIME = 6.5f;
	public static float HINT_ITEM_TIME = 2.5f;
	public static float HINT_ITEM_FREQ = 0.4f;
	public static float CURSOR_MOUSEOVER_FREQ = 0.1f;
	
	//close chapter count to enable bonus
	public static int BONUS_CHAPTER_COUNT = 5;
	//close chapters count to enable coin minigame
	public static int COIN_CHAPTER_COUNT = 6;

	public static float ANIMATED_TEXT_SPEED = 0.03f;

	//szybkosc "stepu"
	public static float HINT_EFFECT_SPEED = 0.025f;
	//o ile bedzie sie podswietlac wolniej w danym kroku
	public static float HINT_EFFECT_ADDITIONAL_MOVE = 0.1f;

	public static float ORDER_CHECK_MENU = 600f;
	public static float ORDER_CHECK_MENU_GOLD = 60f;






	public static float HINT_LOAD_TIME = 64f;
	public static int HINT_LOAD_SPEED_EASY = 32;
	public static int HINT_LOAD_SPEED_MEDIUM = 4;
	public static int HINT_LOAD_SPEED_HARD = 1;

	public static int HINT_STEPS = 5;

	public static int ACTIVE_PARTS_EASY = 8;
	public static int ACTIVE_PARTS_MEDIUM = 52;

	public static int FREE_HINTS = 7;
	
	//po jakim czasie istnienia puzzle przechodzi z easy na medium
	public static float TIME_TO_MOVE_HARD = 20f;

	public static int CLICK_LIMIT_EASY = 28;
	public static int CLICK_LIMIT_MEDIUM = 9;
	public static int CLICK_LIMIT_HARD = 2;

	public static float CAT_BORING = 5f;
	public static float CAT_TOUCH = 1.5f;

	public static string SCENE_GRANDPA_HOUSE_S = "scene0";
	public static string SCENE_GRANDPA_CORRIDOR_S = "scene1";
	public static string SCENE_GRANDPA_INSIDE_S = "er2";
	public static string SCENE_BONUSES_S = "sceneBonusItems";

	public static string SCENE_SORCRESS_S = "scene3";
	public static string SCENE_ENGINE_FACTORY_S = "scene4";
	public static string SCENE_ZEPPELIN_S = "scene5";

	public static string SCENE_DREAM_S = "scene2a";
	
	public static string SCENE_PAYWALL = "scenePayWall";
	public static string SCENE_MAIN_MENU_S = "sceneMfake";
	public static string SCENE_MAIN_CUTSCENE_S = "sceneC0pre";
	
	/// <summary>
	/// Static initializers run in textual order, so this copies "scene0" when the type is
	/// initialized. A later reassignment of SCENE_GRANDPA_HOUSE_S does not change it.
	/// </summary>
	public static string SCENE_DEFAULT = MainConsts.SCENE_GRANDPA_HOUSE_S;

	public static string MAP_GRANDPA_HOUSE = "map_grandpa1";
	public static string MAP_GRANDPA_HOUSE_INSIDE = "map_grandpa2";
	public static string MAP_FACTORY = "map_factory";

	public static float S00_SQUIRREL_TIME = 6.5f;
	public static float S00_SQUIRREL_FOLLOWING_TIME = 3f;

	public static Color color_npc = Color.black;
	public static Color color_hero = Color.black;
	
	public static FontStyle style_npc = FontStyle.Italic;
	public static FontStyle style_hero = FontStyle.Italic;
	
	/// <summary>
	/// DEBUG_MODE is checked on every call, so switching it at runtime affects the next message
	/// logged.
	/// </summary>
	public static void DebugLog(string msg) {
		if(DEBUG_MODE) {
			Debug.Log(msg);
		}
	}


}
