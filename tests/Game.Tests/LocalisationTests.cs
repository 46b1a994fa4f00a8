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

	[Fact]
	public void UnknownIdIsAnErrorAndGivesNull()
	{
		Fresh.Engine();
		AndroidStringsReader.LoadLocalization("system");
		Assert.Null(AndroidStringsReader.GetString("no_such_id"));
		Assert.Contains(EngineHost.errors, e => e.Contains("no_such_id"));
	}

	[Fact]
	public void EveryIdTheCodeNamesIsShipped()
	{
		Fresh.Engine();
		AndroidStringsReader.LoadLocalization("system");
		foreach (string file in new[] { "string-keys.txt", "item-names.txt" })
			foreach (string id in System.IO.File.ReadAllLines(System.IO.Path.Combine(SharedDir(), file)))
				if (id.Trim() != "" && !id.StartsWith("#"))
					Assert.True(AndroidStringsReader.GetString(id.Trim()) != null, id);
	}

	static string SharedDir()
	{
		for (string d = System.AppContext.BaseDirectory; d != null; d = System.IO.Path.GetDirectoryName(d))
			if (System.IO.File.Exists(System.IO.Path.Combine(d, "..", "shared", "string-keys.txt")))
				return System.IO.Path.Combine(d, "..", "shared");
		throw new System.Exception("shared/ not found");
	}
}
