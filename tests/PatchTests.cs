/*
 * Runs the AssetBundleManager patch flow against bundles published into the test folder's server
 * directory. The check reports through a callback, the download fetches what the check queued, and
 * the fetched files are read from "DownLoad.File : " log lines. The tests cover what the check
 * queues after a hash, presence or size change; skipping a path that leaves the folder and a file
 * the server lacks; starting without the server from complete local bundles only; and what the
 * loaded bundles give.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Talmeria.Up;
using UnityEngine;
using Xunit;

public class PatchTests
{
	List<string> events = new List<string>();
	AssetBundleManager manager;
	/// <summary>
	/// Field initializers run for each test instance, so every test gets its own engine and folder.
	/// </summary>
	string folder = Engine.Fresh();

	AssetBundleManager Manager(string url)
	{
		manager = Singleton<AssetBundleManager>.Instance;
		manager.url = url;
		// Every callback appends to events, so tests can wait on the list and see which callback
		// came first.
		manager.SetPatchCheckCallback(() => events.Add("checked"));
		manager.SetPatchDownLoadCallback(() => events.Add("done"));
		manager.SetExitPopupCallback((notice, button) => events.Add(notice + "|" + button));
		return manager;
	}

	// The check, then the download of what it queued; gives the files fetched.
	string[] Patch()
	{
		events.Clear();
		Host.log.Clear();
		manager.PatchVersionCheck();
		// The test steps the host until some callback fires, and requires that callback to be
		// "checked".
		Assert.True(Host.StepUntil(() => 0 < events.Count));
		Assert.Equal("checked", events[0]);
		manager.PatchDownload();
		Assert.True(Host.StepUntil(() => events.Contains("done")));
		// Keeps the text after the last "/", which is the bundle file name.
		return Host.log.Where(line => line.StartsWith("DownLoad.File : ")).Select(line => line.Substring(line.LastIndexOf('/') + 1)).ToArray();
	}

	string Server(string file)
	{
		return Path.Combine(folder, "server", file);
	}

	[Fact]
	public void CheckQueuesAnotherHashAndALocalFileGoneOrResized()
	{
		Manager(Engine.Bundles(folder));
		Patch();

		string version = File.ReadAllText(Server("version.html"));
		// Groups are published in ordinal name order, so the first line is background's. Changing
		// its first character alters that hash. Ball's file is deleted and character's grows by
		// one byte, so all three are queued.
		File.WriteAllText(Server("version.html"), "x" + version.Substring(1));
		File.Delete(Path.Combine(folder, "ball/ball_00"));
		File.AppendAllText(Path.Combine(folder, "character/character_00"), "x");

		Assert.Equal(new[] { "background_00", "ball_00", "character_00" }, Patch());
	}

	[Fact]
	public void DownloadSkipsAPathOutsideTheFolderAndAFileTheServerLacks()
	{
		// One level below the test's folder, so ".." stays inside it.
		Application.persistentDataPath = Path.Combine(folder, "local");
		Manager(Engine.Bundles(folder));
		// Two crafted lines are followed by the original last line, which is ui's because ui comes
		// last in ordinal order. The ".." entry must be skipped, while the missing file is
		// attempted.
		File.WriteAllText(Server("version.html"), "a|../escape/evil_00|10\nb|ui/missing_00|10\n" + File.ReadAllLines(Server("version.html")).Last() + "\n");

		Assert.Equal(new[] { "missing_00", "ui_00" }, Patch());
		Assert.Contains("DownLoad.File skipped : ../escape/evil_00", Host.log);
		Assert.False(Directory.Exists(Path.Combine(folder, "escape")));
		Assert.Equal(new[] { "ui/ui_00" }, Singleton<VersionData>.Instance.GetBundleList().Keys);

		// Nothing was saved for missing_00, so the next check queues it again.
		Assert.Equal(new[] { "missing_00" }, Patch());
	}

	[Fact]
	public void UnreachableServerStartsFromCompleteLocalBundlesOnly()
	{
		Manager(Engine.Bundles(folder));
		Patch();
		// The file URL points at a folder that does not exist. With complete local bundles the
		// check ends with done, not checked.
		Manager("file://" + folder + "/nowhere/");
		events.Clear();
		manager.PatchVersionCheck();
		Assert.True(Host.StepUntil(() => 0 < events.Count));
		Assert.Equal(new[] { "done" }, events);

		// A server that takes the connection and never answers is given up after the 5 seconds.
		TcpListener stalled = new TcpListener(IPAddress.Loopback, 0);
		stalled.Start();
		Manager("http://localhost:" + ((IPEndPoint)stalled.LocalEndpoint).Port + "/");
		events.Clear();
		manager.PatchVersionCheck();
		// A larger bound for StepUntil leaves room for the five seconds the stalled connection
		// waits.
		Assert.True(Host.StepUntil(() => 0 < events.Count, 20000));
		Assert.Equal(new[] { "done" }, events);
		stalled.Stop();

		// One extra byte makes the local data bundle incomplete. With no server, the exit popup
		// callback then fires with its notice and button.
		File.AppendAllText(Path.Combine(folder, "data/data_00"), "x");
		events.Clear();
		manager.PatchVersionCheck();
		Assert.True(Host.StepUntil(() => 0 < events.Count));
		Assert.Equal(new[] { "Got nothing\nelse to load.|Done!" }, events);
	}

	[Fact]
	public void LoadedBundlesGiveCopiesTablesSpritesAndRuntimeShaders()
	{
		Manager(Engine.Bundles(folder));
		Patch();
		// Registers a runtime shader named Standard. The backboard's first material must use that
		// instance, while its second keeps Legacy Shaders/Diffuse.
		Shader runtime = Host.shaders["Standard"] = new Shader("Standard");

		Assert.True(manager.LoadBundle());
		// A second load, as after a new patch, frees the files of the first.
		Assert.True(manager.LoadBundle());
		Assert.Equal(new[] { "background", "ball", "character", "data", "ui" }, manager.assetBundles.Keys.OrderBy(k => k));
		GameObject stand = manager.AssetInstantiate("background", "ballstand_01");
		Assert.Equal("ballstand_01", stand.name);
		Assert.NotNull(stand.transform.FindChild("Fever_Fx"));
		// Each AssetInstantiate call returns a new object.
		Assert.NotSame(stand, manager.AssetInstantiate("background", "ballstand_01"));
		Material[] materials = stand.transform.FindChild("ballstand_backboard").GetComponent<Renderer>().sharedMaterials;
		Assert.Same(runtime, materials[0].shader);
		Assert.Equal("Legacy Shaders/Diffuse", materials[1].shader.name);

		Assert.Contains("\"COIN\"", manager.AssetDataTable("data", "GiftCoinTable").text);
		Assert.Equal("cha_01", manager.AssetLoadUI("character", "cha_01").name);
		// Unknown asset or bundle names give null.
		Assert.Null(manager.AssetInstantiate("background", "nothing"));
		Assert.Null(manager.AssetInstantiate("nothing", "ballstand_01"));
		Assert.Null(manager.AssetDataTable("data", "nothing"));
		Assert.Null(manager.AssetLoadUI("ball", "nothing"));
	}
}
