/*
 * Draws an on-screen map for the map id that GameManager reports as enabled, and turns clicks on
 * its markers into travel. Init loads the map and marker textures and fixes one centred map
 * rectangle and one marker size from the screen size, and every later call reuses them through
 * static fields. getLocationRect places each known location at fixed fractions of that rectangle
 * and returns a rect at x = -1000 for names it does not know on the current map. showMiniMap draws
 * markers and a legend from those rects, and manageClicks hit-tests the same rects against the
 * mouse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniMap
{
    /// <summary>
    /// Map textures keyed by the string that gm.getMiniMapEnabled() returns; an enabled id missing
    /// from here makes both public methods do nothing for that map.
    /// </summary>
    private static Dictionary<string, Texture2D> maps;
    private static Texture2D circle;
    private static Texture2D greencircle;
    private static Texture2D exclamation;
    /// <summary>
    /// Screen rectangle of the map, set once in Init; every marker and legend rect is computed as
    /// an offset inside it.
    /// </summary>
    private static Rect mapRect;
    private static GUIStyle _legendStyle;
    /// <summary>
    /// Side length in pixels of each marker, also used as the spacing unit of the legend; derived
    /// in Init from the map height.
    /// </summary>
    private static int circleSize;
    /// <summary>
    /// Makes showMiniMap run Init on its first call, while manageClicks instead checks maps for
    /// null.
    /// </summary>
    private static bool _firstInit = true;

    /// <summary>
    /// Returns true after starting travel to the first open location, other than the current one,
    /// whose marker contains a left-button press made this frame. Returns false when the enabled
    /// map has no texture or nothing is hit. Clicks are ignored while a minigame or cutscene is
    /// active.
    /// </summary>
    public static bool manageClicks(GameManager gm)
    {
        if (MiniMap.maps == null)
        {
            Init(gm);
        }

        // Input.mousePosition counts y up from the bottom of the screen while GUI rects count down
        // from the top, so y is flipped before hit-testing.
        Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        if (!MiniMap.maps.ContainsKey(gm.getMiniMapEnabled()))
        {
            return false;
        }

        String[] openLocations = gm.getOpenLocations();

        for (int i = 0; i < openLocations.Length; i++)
        {
            // The current location is skipped, so clicking the marker where the player already
            // stands never starts travel.
            if (!(openLocations[i] == gm.getCurrentLocation().name))
            {
                Rect locRect = MiniMap.getLocationRect(gm, openLocations[i], mapRect);
                // x == -1000 is what getLocationRect returns for a location with no place on this
                // map, so such locations cannot be clicked.
                if (!(locRect.x == -1000) && gm.getActiveMiniGame() == null && gm.getActiveCutscene() == null && Input.GetMouseButtonDown(0) && locRect.Contains(m))
                {
                    string sceneOfLocation = gm.getHintsManager().getLocationsSceneNumber(openLocations[i]);

                    // A location in another scene needs the state to record the target scene and
                    // location and then reload the game; a location in the loaded scene is reached
                    // directly through its GameObject, found by name.
                    if (sceneOfLocation != gm.getSceneNumber())
                    {
                        gm.getState().setSceneAndLocation(gm, sceneOfLocation, openLocations[i]);
                        gm.getState().LoadGame(gm);
                    }
                    else
                    {
                        gm.goToLocation(GameObject.Find(openLocations[i]), false, null);
                    }

                    // Returns at the first hit, so one click starts at most one trip.
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Draws, in this order, the map, the current-location marker (circle), action icons, markers
    /// for the other open locations (greencircle) and the legend, so later draws sit on top of
    /// earlier ones. When MainConsts.FREE2PLAY is set and the super variable map_actions is not
    /// "1", the action row of the legend can also buy map_actions on click.
    /// </summary>
    public static void showMiniMap(GameManager gm)
    {
        // Flipped into GUI coordinates as in manageClicks; here it is only used for the purchase
        // hit-test in the legend.
        Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        // Init has to run before any rect below is computed, since mapRect and circleSize are zero
        // until then.
        if (MiniMap._firstInit)
        {
            Init(gm);
            MiniMap._firstInit = false;
        }

        // An enabled map id with no texture draws nothing at all, legend included.
        if (!MiniMap.maps.ContainsKey(gm.getMiniMapEnabled()))
        {
            return;
        }

        GUI.DrawTexture(mapRect, MiniMap.maps[gm.getMiniMapEnabled()]);
        Rect selfRect = getLocationRect(gm, gm.getCurrentLocation().name, mapRect);

        // The current location gets its marker only when it has a position on this map.
        if (!(selfRect.x == -1000))
        {
            GUI.DrawTexture(selfRect, MiniMap.circle);
        }

        String[] openLocations = gm.getOpenLocations();

        // Action icons are shown when MainConsts.FREE2PLAY is not set, or when it is set and the
        // super variable map_actions holds "1".
        if (!MainConsts.FREE2PLAY || gm.getState().getSuperVar("map_actions") == "1")
        {
            // Only difficulty levels below 2 show action icons; the legend row further down uses a
            // different test (level != 2).
            if (gm.getState().getDifficultyLevel() != 2 && gm.getState().getDifficultyLevel() < 2)
            {
                ArrayList placesWithActions = gm.getHintsManager().getPlacesWithAction();

                for (int i = 0; i < placesWithActions.Count; i++)
                {
                    // showing action marker only for open locations
                    bool showForOpenLoc = false;
                    // A place with an action is marked only if it is also in openLocations; the
                    // inner loop stops at the first match.
                    for (int j = 0; j < openLocations.Length && !showForOpenLoc; j++)
                    {
                        if (openLocations[j] == (String)placesWithActions[i])
                            showForOpenLoc = true;
                    }

                    if (showForOpenLoc)
                    {
                        Rect locRect = getLocationRect(gm, (String)placesWithActions[i], mapRect);
                        if (!(locRect.x == -1000))
                        {
                            // Moves the icon right by three quarters of a marker so it sits beside
                            // the location circle; with circleSize 47 the shift is 35.25 pixels.
                            locRect.x = (locRect.x + (circleSize * 0.75f));
                            GUI.DrawTexture(locRect, MiniMap.exclamation);
                        }
                    }
                }
            }
        }

        // Drawn after the action icons, so where an icon and a green circle overlap, the circle is
        // on top.
        for (int i = 0; i < openLocations.Length; i++)
        {
            if (!(openLocations[i] == gm.getCurrentLocation().name))
            {
                Rect locRect = getLocationRect(gm, openLocations[i], mapRect);
                if (!(locRect.x == -1000))
                {
                    GUI.DrawTexture(locRect, MiniMap.greencircle);
                }
            }
        }

        // Legend.

        // Green circle.
        GUI.DrawTexture(getSpecialRect("greenCircle", mapRect), MiniMap.greencircle);

        // Green circle text.
        GUI.Label(getSpecialRect("greenCircleTxt", mapRect), AndroidStringsReader.GetString("general_visited"), MiniMap._legendStyle);

        // Red circle.
        GUI.DrawTexture(getSpecialRect("redCircle", mapRect), MiniMap.circle);

        // Red circle text.
        GUI.Label(getSpecialRect("redCircleTxt", mapRect), AndroidStringsReader.GetString("general_youarehere"), MiniMap._legendStyle);

        // The exclamation row of the legend appears at every difficulty except 2; its text depends
        // on whether map actions are available and, if not, on whether the player can afford them.
        if (gm.getState().getDifficultyLevel() != 2)
        {
            // Exclamation circle.
            GUI.DrawTexture(getSpecialRect("exclamation", mapRect), MiniMap.exclamation);

            if (!MainConsts.FREE2PLAY || gm.getState().getSuperVar("map_actions") == "1")
            {
                // Exclamation circle text.
                GUI.Label(getSpecialRect("exclamationTxt", mapRect), AndroidStringsReader.GetString("general_action"), MiniMap._legendStyle);
            }
            else if (PaymentManager.getInstance().canBuy(gm.getState(), "map_actions"))
            {
                // Exclamation circle text.
                GUI.Label(getSpecialRect("exclamationTxt", mapRect), AndroidStringsReader.GetString("general_action_pay"), MiniMap._legendStyle);

                // A left-button press on the offer text buys map_actions. On success, the super
                // variable set here turns the action icons on from the next call, since this
                // frame's icons are already drawn.
                if (Input.GetMouseButtonDown(0))
                {
                    if (getSpecialRect("exclamationTxt", mapRect).Contains(m))
                    {
                        bool itemBought = PaymentManager.getInstance().buyItem(gm.getState(), "map_actions");

                        if (itemBought)
                        {
                            gm.getState().addSuperVar("map_actions", "1");
                        }
                    }
                }
            }
            else
            {
                // Exclamation circle text.
                GUI.Label(getSpecialRect("exclamationTxt", mapRect), AndroidStringsReader.GetString("general_action_pay2"), MiniMap._legendStyle);
            }
        }
    }

    /// <summary>
    /// Loads the three map textures and the marker icons by name from the GUI manager's ResHolder.
    /// It then sizes the map to 90% of the limiting screen side, keeping the proportions of the
    /// MAP_GRANDPA_HOUSE texture, and centres it.
    /// </summary>
    private static void Init(GameManager gm)
    {
        MiniMap.maps = new Dictionary<string, Texture2D>();
        MiniMap.maps.Add(MainConsts.MAP_GRANDPA_HOUSE, gm.getGUIManager().rsHolder.FindTexture("map01"));
        MiniMap.maps.Add(MainConsts.MAP_FACTORY, gm.getGUIManager().rsHolder.FindTexture("map02"));
        MiniMap.maps.Add(MainConsts.MAP_GRANDPA_HOUSE_INSIDE, gm.getGUIManager().rsHolder.FindTexture("map01a"));
        MiniMap.circle = gm.getGUIManager().rsHolder.FindTexture("blue_circle");
        MiniMap.exclamation = gm.getGUIManager().rsHolder.FindTexture("exclamation");
        MiniMap.greencircle = gm.getGUIManager().rsHolder.FindTexture("green_circle");

        // Only this texture's proportions are used, so all three maps are drawn into the same
        // rectangle.
        float ratio = ((float)MiniMap.maps[MainConsts.MAP_GRANDPA_HOUSE].width / MiniMap.maps[MainConsts.MAP_GRANDPA_HOUSE].height);
        float w, h;

        // Portrait screens fit the width and landscape screens fit the height. Example: on
        // 1920x1080 with a 1024x768 texture (ratio 1.333), h = 972 and w = 1296, so x = 312 and y
        // = 54.
        if (Screen.width < Screen.height)
        {
            w = (int)(Screen.width * 0.9);
            h = (int)(w / ratio);
        }
        else
        {
            h = (int)(Screen.height * 0.9);
            w = (int)(h * ratio);
        }

        float x = (Screen.width - w) / 2;
        float y = (Screen.height - h) / 2;
        MiniMap.mapRect = new Rect(x, y, w, h);

        _legendStyle = new GUIStyle();
        _legendStyle.font = gm.getGUIManager().getMainFont();

        // Marker size scales with the map height; for h = 972 it is (int)47.46 = 47 pixels.
        MiniMap.circleSize = (int)(0.048828125f * h);
    }

    /// <summary>
    /// Returns a circleSize square whose top-left corner sits at fixed fractions of mapRect, chosen
    /// by the enabled map and then by the location name. A name is matched only inside the branch
    /// for the current map. Example: location10 on MAP_GRANDPA_HOUSE with mapRect (312, 54, 1296,
    /// 972) gives x = 312 + 648 = 960 and y = 54 + 554.04 = 608.04.
    /// </summary>
    private static Rect getLocationRect(GameManager gm, string locName, Rect mapRect)
    {
        if (gm.getMiniMapEnabled() == MainConsts.MAP_GRANDPA_HOUSE)
        {
            if (locName == "location00")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.24f), mapRect.y + (mapRect.height * 0.57f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location10")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.5f), mapRect.y + (mapRect.height * 0.57f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location10a")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.58f), mapRect.y + (mapRect.height * 0.57f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location11")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.78f), mapRect.y + (mapRect.height * 0.4f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location11a")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.7f), mapRect.y + (mapRect.height * 0.4f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location12")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.472f), mapRect.y + (mapRect.height * 0.28f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location13")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.8f), mapRect.y + (mapRect.height * 0.665f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location13a")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.72f), mapRect.y + (mapRect.height * 0.665f), MiniMap.circleSize, MiniMap.circleSize);
            }
        }

        if (gm.getMiniMapEnabled() == MainConsts.MAP_GRANDPA_HOUSE_INSIDE)
        {
            if (locName == "pokojKorytarz")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.52f), mapRect.y + (mapRect.height * 0.54f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojKuchnia")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.66f), mapRect.y + (mapRect.height * 0.41f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojLazienka")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.64f), mapRect.y + (mapRect.height * 0.49f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojPracownia")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.41f), mapRect.y + (mapRect.height * 0.54f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojSalon")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.61f), mapRect.y + (mapRect.height * 0.23f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojSalon2")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.37f), mapRect.y + (mapRect.height * 0.23f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojJadalnia")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.55f), mapRect.y + (mapRect.height * 0.39f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojSypialnia")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.37f), mapRect.y + (mapRect.height * 0.38f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "pokojSchowek")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.36f), mapRect.y + (mapRect.height * 0.465f), MiniMap.circleSize, MiniMap.circleSize);
            }
        }

        if (gm.getMiniMapEnabled() == MainConsts.MAP_FACTORY)
        {
            if (locName == "location40")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.3f), mapRect.y + (mapRect.height * 0.28f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location41")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.35f), mapRect.y + (mapRect.height * 0.22f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location42")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.13f), mapRect.y + (mapRect.height * 0.22f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location43")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.26f), mapRect.y + (mapRect.height * 0.12f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location44")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.77f), mapRect.y + (mapRect.height * 0.23f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location44a")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.68f), mapRect.y + (mapRect.height * 0.23f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location45")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.65f), mapRect.y + (mapRect.height * 0.14f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location46")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.77f), mapRect.y + (mapRect.height * 0.14f), MiniMap.circleSize, MiniMap.circleSize);
            } else if (locName == "location47")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.245f), mapRect.y + (mapRect.height * 0.47f), MiniMap.circleSize, MiniMap.circleSize);
            } else if (locName == "location47a")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.16f), mapRect.y + (mapRect.height * 0.55f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location48")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.58f), mapRect.y + (mapRect.height * 0.47f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location48a")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.56f), mapRect.y + (mapRect.height * 0.52f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location49")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.43f), mapRect.y + (mapRect.height * 0.46f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location4b")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.78f), mapRect.y + (mapRect.height * 0.46f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location4c")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.86f), mapRect.y + (mapRect.height * 0.55f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location4d")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.5f), mapRect.y + (mapRect.height * 0.565f), MiniMap.circleSize, MiniMap.circleSize);
            }
            else if (locName == "location4e")
            {
                return new Rect(mapRect.x + (mapRect.width * 0.91f), mapRect.y + (mapRect.height * 0.61f), MiniMap.circleSize, MiniMap.circleSize);
            }
        }

        // Covers an unknown name or map. Callers test for the x of -1000, and the zero size means
        // Rect.Contains cannot match it either.
        return new Rect(-1000, -1000, 0, 0);
    }

    /// <summary>
    /// Lays out the legend as three rows that start at 64% of the map height and 10% of its width.
    /// Each row has a circleSize icon and a label placed circleSize + 5 pixels to its right, 25
    /// markers wide. With circleSize 47, the icons sit 0, 49 and 98 pixels below the first row's
    /// top, and the labels sit 9.4, 64.86 and 112.8 pixels below it.
    /// </summary>
    private static Rect getSpecialRect(string str, Rect mapRect)
    {
        float factor = 0.64f;

        if (str == "greenCircle")
        {
            return new Rect(mapRect.x + (mapRect.width * 0.1f), mapRect.y + (mapRect.height * factor), MiniMap.circleSize, MiniMap.circleSize);
        }
        else if (str == "greenCircleTxt")
        {
            return new Rect(mapRect.x + (mapRect.width * 0.1f) + MiniMap.circleSize + 5, mapRect.y + (mapRect.height * factor) + (0.2f * MiniMap.circleSize), MiniMap.circleSize * 25, MiniMap.circleSize);
        }
        else if (str == "redCircle")
        {
            return new Rect(mapRect.x + (mapRect.width * 0.1f), mapRect.y + (mapRect.height * factor) + MiniMap.circleSize + 2, MiniMap.circleSize, MiniMap.circleSize);
        }
        else if (str == "redCircleTxt")
        {
            return new Rect(mapRect.x + (mapRect.width * 0.1f) + MiniMap.circleSize + 5, mapRect.y + (mapRect.height * factor) + (1.38f * MiniMap.circleSize), MiniMap.circleSize * 25, MiniMap.circleSize);
        }
        else if (str == "exclamation")
        {
            return new Rect(mapRect.x + (mapRect.width * 0.1f), mapRect.y + (mapRect.height * factor) + (2 * MiniMap.circleSize) + 4, MiniMap.circleSize, MiniMap.circleSize);
        }
        else if (str == "exclamationTxt")
        {
            return new Rect(mapRect.x + (mapRect.width * 0.1f) + MiniMap.circleSize + 5, mapRect.y + (mapRect.height * factor) + (2.4f * MiniMap.circleSize), MiniMap.circleSize * 25, MiniMap.circleSize);
        }

        // An unrecognised key returns the whole map rectangle, so a label drawn with it spans the
        // entire map.
        return mapRect;
    }
}
