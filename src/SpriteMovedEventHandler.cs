/*
 * A callback given a GameObject; ItemInfo passes itself when its flight or animation ends.
 */
using UnityEngine;

public delegate void SpriteMovedEventHandler(GameObject obj);
