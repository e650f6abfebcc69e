using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new engine for each test, with an empty persistent data folder of its own.</summary>
static class Engine
{
	public static string Fresh()
	{
		Host.Reset();
		string folder = Path.Combine(Path.GetTempPath(), "court-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		return folder;
	}

	/// <summary>Publishes the placeholder bundles into the folder's "server" and gives their url.</summary>
	public static string Bundles(string folder)
	{
		return Program.Publish(Path.Combine(AppContext.BaseDirectory, "bundles"), Path.Combine(folder, "server"));
	}

	/// <summary>The mouse for the next frame, then the frame.</summary>
	public static void Frame(bool held, float x, float y, float seconds = 1.0f / 60)
	{
		Host.SetMouse(held, x, y);
		Host.Step(seconds);
	}
}
