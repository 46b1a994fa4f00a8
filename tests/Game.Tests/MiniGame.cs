using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A mini-game as a story scene holds it: a location "game" in the plain game scene with the game on
/// it, the pieces as touchable objects in its view, a hidden reward item and the way back. Entering
/// the location starts the game, as the game joins it.
/// </summary>
static class MiniGame
{
	public static GameManager gm;

	public static GameObject Build(int difficulty = 1)
	{
		gm = Fresh.NewGame(difficulty);
		UnityEngine.Random.seed = 3;
		return Scenes.Location(gm.transform, "game", 1000);
	}

	/// <summary>A touchable piece at a point of the game's view, counted from its centre.</summary>
	public static GameObject Piece(GameObject parent, string name, float x, float y)
	{
		return Fresh.Item(name, 1000 + x, y, parent.transform).gameObject;
	}

	/// <summary>A diode with its green and red lights.</summary>
	public static GameObject Diode(GameObject parent, string name)
	{
		GameObject d = Piece(parent, name, 0, 300);
		new GameObject("greenDiode").transform.parent = d.transform;
		new GameObject("redDiode").transform.parent = d.transform;
		return d;
	}

	public static Texture2D Texture(string name, int w, int h)
	{
		Texture2D t = new Texture2D(w, h);
		t.name = name;
		return t;
	}

	/// <summary>Enters the game's location: the game starts.</summary>
	public static T Start<T>(GameObject loc) where T : miniGameManager
	{
		T game = loc.GetComponent<T>();
		GameObject reward = Piece(loc, "itemGear", 0, -300);
		reward.GetComponent<ItemInfo>().setRendererAndColliderActive(false);
		game.itemForSuccess = reward;
		game.successLocation = GameObject.Find("location00");
		EngineHost.Step();
		gm.goToLocation(loc);
		EngineHost.Run(0.2f);
		Assert.Same(loc, gm.getActiveMiniGame());
		return game;
	}

	public static void Click(GameObject piece)
	{
		Ui.ClickWorld(piece.transform.position);
	}

	/// <summary>The reward is in the inventory and the player is back where the game was entered from.</summary>
	public static void Won()
	{
		EngineHost.Run(6f);
		Assert.Equal(1, GameState.getInstance().getSpriteCount("itemGear"));
		Assert.Equal("location00", gm.getCurrentLocation().name);
		Assert.Null(gm.getActiveMiniGame());
	}

	public static void NotWon()
	{
		EngineHost.Run(0.5f);
		Assert.False(GameState.getInstance().containsItem("itemGear"));
		Assert.Equal("game", gm.getCurrentLocation().name);
	}

	/// <summary>The frame's tiles: the texture drawn, the part of it shown and where.</summary>
	public static List<GuiDraw> Tiles(string texturePrefix, int count)
	{
		for (int i = 0; i < 30; i++)
		{
			List<GuiDraw> tiles = EngineHost.draws.FindAll(d => d.kind == "Texture" && d.text.StartsWith(texturePrefix));
			if (tiles.Count == count) return tiles;
			EngineHost.Step();
		}
		throw new Exception("tiles not all drawn");
	}

	/// <summary>The part of the texture a tile shows: x, y, width, height.</summary>
	public static float[] Part(GuiDraw tile)
	{
		string[] p = tile.text.Substring(tile.text.IndexOf('(') + 1).TrimEnd(')').Split(',');
		return Array.ConvertAll(p, s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>Column and row of a tile in a grid of n columns and m rows with the given gap.</summary>
	public static int[] Cell(GuiDraw tile, int n, int m, float gap)
	{
		Rect r = tile.rect;
		return new[] { (int)Math.Round((r.x - (Screen.width - n * r.width) / 2) / (r.width + gap)),
			(int)Math.Round((r.y - (Screen.height - m * r.height) / 2) / (r.height + gap)) };
	}

	public static void ClickTile(GuiDraw tile)
	{
		Ui.ClickAt(tile.rect.x + tile.rect.width / 2, tile.rect.y + tile.rect.height / 2);
	}
}
