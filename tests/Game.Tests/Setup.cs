using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine with no saved preferences, as at a first start of the game.</summary>
static class Fresh
{
	public static void Engine()
	{
		EngineHost.Reset();
		PlayerPrefs.file = null;
		PlayerPrefs.DeleteAll();
	}
}
