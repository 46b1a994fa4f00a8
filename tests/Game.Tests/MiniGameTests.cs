/*
 * Each test builds a mini-game location with MiniGame.Build, adds one game manager component and
 * wires its pieces as scene objects. MiniGame.Start then enters the location and hands the reward
 * and the way back to the game. Clicks on world objects or on drawn GUI tiles drive the game, and
 * MiniGame.Won or NotWon checks the outcome. Tile games are read back from the recorded GUI draws:
 * Part gives the slice of the texture a tile shows, which is its home, and Cell gives the screen
 * cell it stands in, so the solving loops compare home against place. MiniGame.gm is the static
 * that Build sets, so Build must run first in every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests
{
	[Fact]
	public void HiddenObjectsFoundEndTheGame()
	{
		GameObject loc = MiniGame.Build();
		HOPManager hop = loc.AddComponent<HOPManager>();
		GameObject shelf = MiniGame.Piece(loc, "shelf", 0, 200);
		// With its collider off the shelf cannot be clicked itself; only the cup and the key take
		// clicks.
		shelf.GetComponent<Collider>().enabled = false;
		GameObject[] found = { MiniGame.Piece(shelf, "cup", -100, 0), MiniGame.Piece(loc, "key", 100, 0) };
		for (int i = 0; i < found.Length; i++)
		{
			// The cup is looked for as itemCandle and the key as itemGear, and index records each
			// one's order in the found array.
			found[i].AddComponent<HOPItem>().strIDName = found[i].name == "cup" ? "itemCandle" : "itemGear";
			found[i].GetComponent<HOPItem>().index = i;
		}
		// An item of another game, in the start location, is not this game's.
		Fresh.Item("otherGamesItem", 0, 0).gameObject.AddComponent<HOPItem>();
		MiniGame.Start<HOPManager>(loc);
		// After the start the GUI must hold something named for the candle, taken from the cup's
		// strIDName.
		Assert.NotNull(Ui.Find("candle"));
		MiniGame.Click(found[0]);
		// One item of two found is not a win.
		MiniGame.NotWon();
		MiniGame.Click(found[1]);
		MiniGame.Won();
	}

	[Fact]
	public void KeypadTakesTheCodeAndFailsOnAWrongDigit()
	{
		GameObject loc = MiniGame.Build();
		DigitalKeyboardMiniGame pad = loc.AddComponent<DigitalKeyboardMiniGame>();
		// The code has two digits, matching the two diodes, one lit per correct digit.
		pad.theCode = "31";
		pad.diods = new[] { MiniGame.Diode(loc, "d1"), MiniGame.Diode(loc, "d2") };
		pad.Buttons = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Key i stands at x = i * 100 and is labelled i + 1, so Buttons[2] is "3" and
			// Buttons[0] is "1"; each gets a "press" clip for its press animation.
			pad.Buttons[i] = MiniGame.Piece(loc, "key" + (i + 1), i * 100, 0);
			pad.Buttons[i].AddComponent<Animation>().AddClip("press", 0.1f);
			GameObject label = new GameObject("label");
			label.transform.parent = pad.Buttons[i].transform;
			label.AddComponent<TextMesh>().text = "" + (i + 1);
		}
		MiniGame.Start<DigitalKeyboardMiniGame>(loc);
		// "3" is the first digit of "31", so the first diode turns green.
		MiniGame.Click(pad.Buttons[2]);
		Assert.True(pad.diods[0].transform.Find("greenDiode").gameObject.activeSelf);
		MiniGame.Click(pad.Buttons[1]);
		// A wrong digit starts the entry again.
		Assert.False(pad.diods[0].transform.Find("greenDiode").gameObject.activeSelf);
		MiniGame.NotWon();
		// Entered afresh as "3" then "1", the code is complete and the game is won.
		MiniGame.Click(pad.Buttons[2]);
		MiniGame.Click(pad.Buttons[0]);
		MiniGame.Won();
	}

	[Fact]
	public void PhotoSwapPutsEveryPieceBack()
	{
		GameObject loc = MiniGame.Build();
		// A 400 by 300 photo is cut into the 12 pieces of a 4 by 3 grid, read back below.
		loc.AddComponent<FotoSwitchGameManager>().theFoto = MiniGame.Texture("photo", 400, 300);
		MiniGame.Start<FotoSwitchGameManager>(loc);
		// The home cell comes from the slice's texture fraction: column = round(x * 4) and row = 2
		// - round(y * 3), because texture y counts up from the bottom. A slice at (0.75, 0.667) is
		// home at column 3, row 0, the top right.
		Func<GuiDraw, int[]> home = t => { float[] p = MiniGame.Part(t); return new[] { (int)Math.Round(p[0] * 4), 2 - (int)Math.Round(p[1] * 3) }; };
		// The shuffle moves every piece, the last one too.
		Assert.NotEqual(new[] { 3, 2 }, MiniGame.Cell(MiniGame.Tiles("photo", 12).First(t => home(t)[0] == 3 && home(t)[1] == 2), 4, 3, 1));
		// Fill the cells in reading order: each piece goes along its row, then up its column.
		for (int ty = 0; ty < 3; ty++)
			for (int tx = 0; tx < 4; tx++)
				while (MiniGame.gm.getActiveMiniGame() != null)
				{
					// The tiles are read again on each step because every swap moves two of them.
					List<GuiDraw> tiles = MiniGame.Tiles("photo", 12);
					// This is the piece that belongs in cell (tx, ty).
					GuiDraw piece = tiles.First(t => home(t)[0] == tx && home(t)[1] == ty);
					int[] at = MiniGame.Cell(piece, 4, 3, 1);
					// The piece is home, so the next cell in reading order is filled.
					if (at[0] == tx && at[1] == ty) break;
					// The piece first steps one column towards tx, then one row up. Cells earlier
					// in reading order are already filled and lie either in earlier rows or to the
					// left in this row, and the piece never passes through them, so no placed
					// piece is displaced.
					int[] to = at[0] != tx ? new[] { at[0] + Math.Sign(tx - at[0]), at[1] } : new[] { at[0], at[1] - 1 };
					MiniGame.ClickTile(piece);
					// A swap is two clicks: the piece, then the tile now standing in the target
					// cell.
					MiniGame.ClickTile(tiles.First(t => MiniGame.Cell(t, 4, 3, 1).SequenceEqual(to)));
				}
		// The while loops stop as soon as the game is no longer active, so the final swap ends
		// them.
		MiniGame.Won();
	}

	[Fact]
	public void GearsOfOneColourWin()
	{
		GameObject loc = MiniGame.Build();
		GearsColorsManager gears = loc.AddComponent<GearsColorsManager>();
		gears.materials = new[] { new Material(), new Material(), new Material() };
		gears.gears = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Gear i starts with material i, so the gears read red, grn, blu.
			gears.materials[i].name = new[] { "red", "grn", "blu" }[i];
			gears.gears[i] = MiniGame.Piece(loc, "gear" + i, i * 100, 0);
			gears.gears[i].renderer.material = gears.materials[i];
		}
		MiniGame.Start<GearsColorsManager>(loc);
		// A click turns the gear one colour on and the next one colour back.
		MiniGame.Click(gears.gears[0]);
		Assert.Equal("grn", gears.gears[0].renderer.material.name);
		Assert.Equal("red", gears.gears[1].renderer.material.name);
		MiniGame.NotWon();
		// By the same rule gear1 goes from red on to grn and gear2 goes from blu back to grn, so
		// all three are grn and the game is won.
		MiniGame.Click(gears.gears[1]);
		MiniGame.Won();
	}

	[Fact]
	public void MemoryPairsAllTurnedUpWin()
	{
		GameObject loc = MiniGame.Build();
		MemoryGameManager memory = loc.AddComponent<MemoryGameManager>();
		// Six faces dealt to the 12 cards give six pairs.
		memory.cardGraphic = Enumerable.Range(0, 6).Select(i => MiniGame.Texture("card" + i, 128, 192)).ToArray();
		MiniGame.Start<MemoryGameManager>(loc);
		// The shuffle moves every card, the last one drawn too.
		Assert.NotEqual(new[] { 3, 2 }, MiniGame.Cell(MiniGame.Tiles("card", 12)[11], 4, 3, 4));
		// Look at every card once: it shows its face while selected, and a second click turns it back.
		Dictionary<string, List<Rect>> faces = new Dictionary<string, List<Rect>>();
		// The list is copied first, so the loop visits each card position once even though clicks
		// redraw the tiles.
		foreach (GuiDraw card in MiniGame.Tiles("card", 12).ToList())
		{
			MiniGame.ClickTile(card);
			// The face is read from the tile drawn at the card's rectangle while it is selected;
			// the first word of the draw text is the texture name.
			string face = MiniGame.Tiles("card", 12).First(t => t.rect.x == card.rect.x && t.rect.y == card.rect.y).text.Split(' ')[0];
			if (!faces.ContainsKey(face)) faces[face] = new List<Rect>();
			// Rectangles are grouped by face, so each list ends with the two positions of one
			// pair.
			faces[face].Add(card.rect);
			MiniGame.ClickTile(card);
		}
		// Six distinct faces show that every face was seen, as two cards each.
		Assert.Equal(6, faces.Count);
		foreach (List<Rect> pair in faces.Values)
			foreach (Rect r in pair)
				Ui.ClickAt(r.x + r.width / 2, r.y + r.height / 2);
		MiniGame.Won();
	}

	[Fact]
	public void SlidingTilesInOrderWin()
	{
		GameObject loc = MiniGame.Build();
		MoveOnePuzzle puzzle = loc.AddComponent<MoveOnePuzzle>();
		// A 300 by 200 photo in 3 by 2 slices; five tiles are drawn and one cell stays empty.
		puzzle.theFoto = MiniGame.Texture("photo", 300, 200);
		puzzle.slicesNumberX = 3;
		puzzle.slicesNumberY = 2;
		MiniGame.Start<MoveOnePuzzle>(loc);
		// The board as the player sees it: which piece (home cell x + 3 y) stands in each cell; 5 is the gap.
		Func<int[]> board = () =>
		{
			// Every cell starts as 5, so the cell that no tile covers keeps 5 and marks the gap.
			int[] b = Enumerable.Repeat(5, 6).ToArray();
			foreach (GuiDraw t in MiniGame.Tiles("photo", 5))
			{
				float[] p = MiniGame.Part(t);
				int[] c = MiniGame.Cell(t, 3, 2, 4);
				// Piece number = round(x * 3) + 3 * (1 - round(y * 2)). A slice at (0.667, 0.5) is
				// piece 2 on the top row, and one at y 0 is on the bottom row, so piece 5 is the
				// missing bottom-right one and "012345" is solved.
				b[c[0] + 3 * c[1]] = (int)Math.Round(p[0] * 3) + 3 * (1 - (int)Math.Round(p[1] * 2));
			}
			return b;
		};
		// Breadth-first search for the moves, each a piece next to the gap.
		string start = string.Concat(board()), goal = "012345";
		// from maps each reached state to the state it came from, with null for the start, and
		// also serves as the visited set.
		Dictionary<string, string> from = new Dictionary<string, string> { { start, null } };
		Queue<string> queue = new Queue<string>(new[] { start });
		// If the goal cannot be reached from the start, the queue runs empty and Dequeue throws
		// InvalidOperationException.
		while (!from.ContainsKey(goal))
		{
			string s = queue.Dequeue();
			int gap = s.IndexOf('5');
			// The neighbours of the gap are the cells above and below (plus or minus 3), left
			// unless in column 0 and right unless in column 2, with -1 standing for none. Gap 3
			// gives 0, 6, -1 and 4, and the range check drops 6 and -1.
			foreach (int n in new[] { gap - 3, gap + 3, gap % 3 > 0 ? gap - 1 : -1, gap % 3 < 2 ? gap + 1 : -1 })
			{
				if (n < 0 || n > 5) continue;
				char[] next = s.ToCharArray();
				next[gap] = s[n];
				next[n] = '5';
				string ns = new string(next);
				// A state is queued only the first time it is reached, so its recorded predecessor
				// lies on a shortest path.
				if (!from.ContainsKey(ns)) { from[ns] = s; queue.Enqueue(ns); }
			}
		}
		List<string> path = new List<string>();
		// Walking back from the goal and inserting at the front gives the states in move order,
		// without the start.
		for (string s = goal; s != start; s = from[s]) path.Insert(0, s);
		foreach (string s in path)
		{
			// After a move the gap stands where the moved piece was, so clicking the tile in that
			// cell slides it into the gap.
			int cell = s.IndexOf('5');
			GuiDraw tile = MiniGame.Tiles("photo", 5).First(t => { int[] c = MiniGame.Cell(t, 3, 2, 4); return c[0] + 3 * c[1] == cell; });
			MiniGame.ClickTile(tile);
		}
		MiniGame.Won();
	}

	[Fact]
	public void MultiPhotoSwitchWinsWithEverySliceOnTheFirstPhoto()
	{
		GameObject loc = MiniGame.Build();
		// Two 300 by 300 photos; the 12 slices drawn come from either one.
		loc.AddComponent<MultiFotoSwitchGameManager>().theFotos = new[] { MiniGame.Texture("p0", 300, 300), MiniGame.Texture("p1", 300, 300) };
		MiniGame.Start<MultiFotoSwitchGameManager>(loc);
		for (int i = 0; i < 12; i++)
		{
			// The drawn slices are read afresh each time, because a click can redraw them.
			GuiDraw slice = MiniGame.Tiles("p", 12)[i];
			// With two photos, one click is expected to turn a p1 slice to p0.
			if (!slice.text.StartsWith("p0 ")) MiniGame.ClickTile(slice);
			// The last slice is not checked, because its click can end the game.
			if (i < 11) Assert.StartsWith("p0 ", MiniGame.Tiles("p", 12)[i].text);
		}
		MiniGame.Won();
	}

	/// <summary>A pipe of the steam game, a valve or a plain one with its steam; its one output leads out until set.</summary>
	static SteamObject Pipe(GameObject loc, string name, float x, bool valve)
	{
		// A pipe is a piece offset x from the view's centre.
		SteamObject so = MiniGame.Piece(loc, name, x, 0).AddComponent<SteamObject>();
		// The location's steam3DManager must already be added, or parent ends up null.
		so.parent = loc.GetComponent<steam3DManager>();
		so.valve = valve;
		so.inputs = new GameObject[0];
		// The single output slot stays null until the test fills it.
		so.outputs = new GameObject[1];
		// A valve gets a diode group with green and red lights; a plain pipe gets a steam particle
		// system.
		GameObject part = new GameObject(valve ? "diodeGroup" : "GameSteamSmall");
		part.transform.parent = so.transform;
		if (valve) { new GameObject("greenDiode").transform.parent = part.transform; new GameObject("redDiode").transform.parent = part.transform; }
		else part.AddComponent<ParticleSystem>();
		return so;
	}

	[Fact]
	public void SteamReachesOnlyTheRightOutletOrTheGameStartsAgain()
	{
		GameObject loc = MiniGame.Build();
		loc.AddComponent<steam3DManager>();
		SteamObject input = Pipe(loc, "input", -200, false), valveA = Pipe(loc, "valveA", -100, true), valveB = Pipe(loc, "valveB", 100, true);
		SteamObject wrong = Pipe(loc, "wrong", -100, false), right = Pipe(loc, "right", 100, false);
		// Both outlets are put at the same point.
		wrong.transform.position = right.transform.position = new Vector3(1000, 200, 0);
		// Only the input pipe has an input slot, left null.
		input.inputs = new GameObject[1];
		// The layout is: input to valveA to wrong, and input to valveB to right.
		input.outputs = new[] { valveA.gameObject, valveB.gameObject };
		valveA.outputs = new[] { wrong.gameObject };
		valveB.outputs = new[] { right.gameObject };
		valveA.valveOpen = true;
		// Of the two outlets, only right counts as a valid output.
		right.isValidOutput = true;
		MiniGame.Start<steam3DManager>(loc);
		// Closing the only open valve leaves no outlet: the valves are set back.
		MiniGame.Click(valveA.gameObject);
		// One frame for the game to set the valves back.
		EngineHost.Step();
		Assert.True(valveA.valveOpen);
		// With both valves open, steam also reaches the wrong outlet, so there is no win.
		MiniGame.Click(valveB.gameObject);
		MiniGame.NotWon();
		// Closing valveA leaves steam reaching only right, which wins.
		MiniGame.Click(valveA.gameObject);
		MiniGame.Won();
	}

	[Fact]
	public void SteamPipesInALoopAreReportedNotFollowedForever()
	{
		GameObject loc = MiniGame.Build();
		loc.AddComponent<steam3DManager>();
		SteamObject input = Pipe(loc, "input", -200, false), a = Pipe(loc, "a", 0, false), b = Pipe(loc, "b", 200, false);
		input.inputs = new GameObject[1];
		input.outputs = new[] { a.gameObject };
		a.outputs = new[] { b.gameObject };
		// a and b feed each other, which closes a loop.
		b.outputs = new[] { a.gameObject };
		MiniGame.Start<steam3DManager>(loc);
		// The error is logged and Start returned, so the loop was reported rather than followed
		// without end.
		Assert.Contains(EngineHost.errors, e => e.Contains("Pipes are in cycle!"));
	}

	[Fact]
	public void AnagramLettersSwappedIntoTheWord()
	{
		GameObject loc = MiniGame.Build();
		Anagram3DManager anagram = loc.AddComponent<Anagram3DManager>();
		// The scene lists the letters in any order; on screen they stand left to right.
		float[] xs = { 200, 0, 100, 300 };
		anagram.letters = new GameObject[4];
		anagram.finalMeshes = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			anagram.letters[i] = MiniGame.Piece(loc, "letter" + i, xs[i], 0);
			anagram.letters[i].AddComponent<MeshFilter>().mesh = new Mesh();
			// Each letter's mesh is named after the letter of WORD at its starting slot x / 100;
			// letter0 at x 200 is R and letter1 at x 0 is W.
			anagram.letters[i].GetComponent<MeshFilter>().mesh.name = "" + "WORD"[(int)xs[i] / 100];
			anagram.finalMeshes[i] = new GameObject("" + "WORD"[i]);
		}
		MiniGame.Start<Anagram3DManager>(loc);
		// The screen order is recomputed from the x positions on every call, as clicks move the
		// letters.
		Func<GameObject[]> shown = () => anagram.letters.OrderBy(l => l.transform.position.x).ToArray();
		// This is a bubble sort on the screen order. The left letter of an out-of-order pair is
		// clicked, on the expectation that it swaps with its right neighbour, and four passes
		// cover the three a four-letter word can need.
		for (int pass = 0; pass < 4; pass++)
			for (int i = 0; i < 3; i++)
				if (gm() && "WORD".IndexOf(shown()[i].GetComponent<MeshFilter>().mesh.name) > "WORD".IndexOf(shown()[i + 1].GetComponent<MeshFilter>().mesh.name))
					MiniGame.Click(shown()[i]);
		Assert.Equal("WORD", string.Concat(shown().Select(l => l.GetComponent<MeshFilter>().mesh.name)));
		MiniGame.Won();
	}

	/// <summary>
	/// True while a mini-game is active; the loops use it to stop clicking once the game has ended.
	/// </summary>
	static bool gm() { return MiniGame.gm.getActiveMiniGame() != null; }

	[Fact]
	public void RotatedObjectsAllInPlaceWin()
	{
		GameObject loc = MiniGame.Build();
		RotateObjectsGame rotate = loc.AddComponent<RotateObjectsGame>();
		rotate.rotObjs = new RotateObject[2];
		for (int i = 0; i < 2; i++)
		{
			rotate.rotObjs[i] = MiniGame.Piece(loc, "wheel" + i, i * 100, 0).AddComponent<RotateObject>();
			rotate.rotObjs[i].rotationsNumber = 4;
			// Wheel 0 must rest at rotation 1 and wheel 1 at rotation 2, each out of 4.
			rotate.rotObjs[i].winRotation = 1 + i;
		}
		MiniGame.Start<RotateObjectsGame>(loc);
		// Each wheel is clicked until it shows its win rotation, at most four times, stopping once
		// the game ends.
		foreach (RotateObject wheel in rotate.rotObjs)
			for (int n = 0; n < 4 && gm() && wheel.currentRotate != wheel.winRotation; n++)
				MiniGame.Click(wheel.gameObject);
		MiniGame.Won();
	}

	[Fact]
	public void SafeOpensOnTheDialCodeAndRestartsOnAWrongOne()
	{
		GameObject loc = MiniGame.Build();
		SafeMiniGame safe = loc.AddComponent<SafeMiniGame>();
		// Two parts to the code, one diode for each.
		safe.theCode = "10L-75R";
		safe.diods = new[] { MiniGame.Diode(loc, "d1"), MiniGame.Diode(loc, "d2") };
		safe.LButton = MiniGame.Piece(loc, "left", -200, 0);
		safe.RButton = MiniGame.Piece(loc, "right", 200, 0);
		safe.Handle = MiniGame.Piece(loc, "handle", 0, 150);
		safe.DialKnob = MiniGame.Piece(loc, "knob", 0, 0);
		safe.EnterButton = MiniGame.Piece(loc, "enter", 0, -150);
		safe.EnterButton.AddComponent<Animation>().AddClip("push", 0.1f);
		MiniGame.Start<SafeMiniGame>(loc);
		// Left with the handle and the dial turned, the safe is set back when entered again.
		foreach (GameObject go in new[] { safe.RButton, safe.DialKnob })
			MiniGame.Click(go);
		// Leaving for location00 and entering again should reset the safe.
		MiniGame.gm.goToLocation(GameObject.Find("location00"));
		MiniGame.gm.goToLocation(loc);
		// rotation.z is the quaternion's z component; 0 means no turn about z.
		Assert.Equal(0f, safe.Handle.transform.rotation.z, 3);
		Assert.Equal(0f, safe.DialKnob.transform.rotation.z, 3);
		// Entering with nothing dialled is wrong, so the first diode stays off.
		foreach (GameObject go in new[] { safe.RButton, safe.EnterButton })
			MiniGame.Click(go);
		EngineHost.Step();
		Assert.False(safe.diods[0].transform.Find("greenDiode").gameObject.activeSelf);
		// Left and two dial clicks give the first part, 10L, and the first diode goes green.
		foreach (GameObject go in new[] { safe.LButton, safe.DialKnob, safe.DialKnob, safe.EnterButton })
			MiniGame.Click(go);
		Assert.True(safe.diods[0].transform.Find("greenDiode").gameObject.activeSelf);
		MiniGame.NotWon();
		// Turning right from the start goes round to 75.
		foreach (GameObject go in new[] { safe.RButton, safe.DialKnob, safe.EnterButton })
			MiniGame.Click(go);
		MiniGame.Won();
	}

	[Fact]
	public void PileTakenFromTheTopFreesTheReward()
	{
		GameObject loc = MiniGame.Build();
		Pile3DMiniGame pile = loc.AddComponent<Pile3DMiniGame>();
		PileObject top = MiniGame.Piece(loc, "plank", 0, 50).AddComponent<PileObject>();
		PileObject bottom = MiniGame.Piece(loc, "crate", 0, -50).AddComponent<PileObject>();
		// The plank blocks nothing, the crate lies under the plank, and the chest is blocked by
		// both.
		top.blocking = new GameObject[0];
		bottom.blocking = new[] { top.gameObject };
		bottom.GetComponent<Collider>().enabled = false;
		pile.blockades = new[] { top, bottom };
		pile.reward = MiniGame.Piece(loc, "chest", 300, 0).AddComponent<PileObject>();
		pile.reward.blocking = new[] { top.gameObject, bottom.gameObject };
		MiniGame.Start<Pile3DMiniGame>(loc);
		// A blocked crate ignores the click and is still there after three seconds.
		MiniGame.Click(bottom.gameObject);
		EngineHost.Run(3f);
		Assert.True(bottom.gameObject.activeSelf);
		MiniGame.Click(top.gameObject);
		EngineHost.Run(3f);
		// Taking the plank frees the crate, and its collider is switched on.
		Assert.True(bottom.collider.enabled);
		MiniGame.Click(bottom.gameObject);
		MiniGame.Won();
	}

	[Fact]
	public void SwitchesAllOnWin()
	{
		GameObject loc = MiniGame.Build();
		SwitchesManager board = loc.AddComponent<SwitchesManager>();
		board.switches = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			board.switches[i] = MiniGame.Piece(loc, "switch" + i, i * 100, 0);
			board.switches[i].AddComponent<SwitchItem>().signalDiode = MiniGame.Diode(loc, "light" + i);
		}
		// switch0 flips both switches and switch1 flips only itself.
		board.switches[0].GetComponent<SwitchItem>().switchesDependncy = board.switches;
		board.switches[1].GetComponent<SwitchItem>().switchesDependncy = new[] { board.switches[1] };
		MiniGame.Start<SwitchesManager>(loc);
		MiniGame.Click(board.switches[1]);
		MiniGame.NotWon();
		// switch0 flips itself on and switch1 back off: one of two is on, so there is no win.
		MiniGame.Click(board.switches[0]);
		Assert.True(board.switches[0].GetComponent<SwitchItem>().signalDiode.transform.Find("greenDiode").gameObject.activeSelf);
		MiniGame.NotWon();
		// switch1 on again makes both on, which wins.
		MiniGame.Click(board.switches[1]);
		MiniGame.Won();
	}

	[Fact]
	public void InstructionsAndSkipGiveTheRewardOnce()
	{
		GameObject loc = MiniGame.Build(1);
		GearsColorsManager gears = loc.AddComponent<GearsColorsManager>();
		gears.infoString = "general_diff_medium_info";
		gears.materials = new[] { new Material(), new Material() };
		gears.materials[0].name = "red";
		gears.materials[1].name = "grn";
		gears.gears = new[] { MiniGame.Piece(loc, "gear0", 0, 0), MiniGame.Piece(loc, "gear1", 100, 0) };
		gears.gears[0].renderer.material = gears.materials[0];
		gears.gears[1].renderer.material = gears.materials[1];
		MiniGame.Start<GearsColorsManager>(loc);
		// The instructions button shows the message looked up by infoString.
		Ui.Click("instr_btn");
		EngineHost.Step();
		Assert.Equal(AndroidStringsReader.GetString("general_diff_medium_info"), MiniGame.gm.getGUIManager().Messages.getActiveMessage());
		Ui.Click("Close");
		// The skip waits for a full gauge.
		Ui.Click("skip_btn");
		// The gauge is not yet full, so the skip does nothing.
		MiniGame.NotWon();
		// With the hint state set to 0, the next skip press is taken.
		MiniGame.gm.getGUIManager().setHintState(0);
		EngineHost.Step();
		Ui.Click("skip_btn");
		MiniGame.Won();
		MiniGame.gm.forceMiniGameSkip();
		EngineHost.Run(3f);
		// A forced skip after the win gives no second reward.
		Assert.Equal(1, GameState.getInstance().getSpriteCount("itemGear"));
	}
}
