using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LocalisationTests
{
	[Fact]
	public void ShippedStringsAreReadWithTheirChains()
	{
		Fresh.Engine();
		AndroidStringsReader.LoadLocalization("system");
		Assert.Equal("New game", AndroidStringsReader.GetString("menu_new"));
		Assert.Equal("s55_grandpa2", AndroidStringsReader.GetNext("s55_grandpa1"));
		Assert.Null(AndroidStringsReader.GetNext("s55_grandpa4"));
		Assert.Null(AndroidStringsReader.GetNext("menu_new"));
	}

	/// <summary>Strings in Data/ name menu_new in both files: the scene file's comes last and stands.</summary>
	[Fact]
	public void StringNamedAgainInTheSceneFileTakesThePlaceOfTheFirst()
	{
		Fresh.Engine();
		string shipped = Resources.root;
		try
		{
			Resources.root = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data");
			Unload();
			AndroidStringsReader.LoadLocalization("system");
			Assert.Equal("New game, again", AndroidStringsReader.GetString("menu_new"));
			Assert.Equal("s1", AndroidStringsReader.GetNext("menu_new"));
			Assert.Equal("Next", AndroidStringsReader.GetString("s1"));
		}
		finally
		{
			Resources.root = shipped;
			Unload();
			AndroidStringsReader.LoadLocalization("system");
		}
	}

	static void Unload()
	{
		foreach (string file in new[] { "strings", "sceneER" })
			Resources.UnloadAsset(Resources.Load("Localization/values/" + file));
	}

	[Fact]
	public void UnknownIdIsAnErrorAndGivesNull()
	{
		Fresh.Engine();
		AndroidStringsReader.LoadLocalization("system");
		Assert.Null(AndroidStringsReader.GetString("no_such_id"));
		Assert.Contains(EngineHost.errors, e => e.Contains("no_such_id"));
	}

	/// <summary>Every GetString("...") id in the scripts and the pickup line of every shipped item sprite.</summary>
	[Fact]
	public void EveryIdTheCodeNamesIsShipped()
	{
		Fresh.Engine();
		AndroidStringsReader.LoadLocalization("system");
		string src = System.AppContext.BaseDirectory;
		while (!System.IO.File.Exists(System.IO.Path.Combine(src, "Game.sln"))) src = System.IO.Path.GetDirectoryName(src);
		src = System.IO.Path.Combine(src, "src");
		List<string> ids = new List<string>();
		foreach (string file in System.IO.Directory.GetFiles(src, "*.cs"))
			foreach (Match m in Regex.Matches(System.IO.File.ReadAllText(file), @"GetString\(\s*""([^""]+)""\s*\)"))
				ids.Add(m.Groups[1].Value);
		foreach (string sprite in System.IO.Directory.GetFiles(System.IO.Path.Combine(src, "Resources", "_Sprites"), "*.png"))
			ids.Add(System.IO.Path.GetFileNameWithoutExtension(sprite));
		Assert.True(ids.Count > 100);
		foreach (string id in ids)
			Assert.True(AndroidStringsReader.GetString(id) != null, id);
	}
}
