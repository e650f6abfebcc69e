// Stand-in for the Unity engine's assets and loading (WWW, AssetBundle, TextAsset, Texture,
// Renderer, Material, Shader, ParticleSystem, Collider, Animation, AudioClip, AudioSource,
// RenderSettings) and for the sign-in service behind Social, which is not rebuilt. An asset bundle
// here is a zip whose entry names are the asset paths: a .prefab entry holds tree lines (see
// Host.Build), a .bytes entry a table, a .png a blank image.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Fetches a file:// or http:// url for real; a coroutine that yields it waits for it.</summary>
	public class WWW
	{
		static HttpClient client = new HttpClient();
		byte[] data;
		string failure;
		Task fetch;

		public WWW(string url)
		{
			fetch = Task.Run(async delegate
			{
				try
				{
					Uri uri = new Uri(url);
					data = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : await client.GetByteArrayAsync(uri);
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
			});
		}

		public bool isDone
		{
			get { return fetch.IsCompleted; }
		}

		public float progress
		{
			get { return isDone ? 1.0f : 0.0f; }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public byte[] bytes
		{
			get { return data; }
		}

		public string text
		{
			get { return null == data ? string.Empty : Encoding.UTF8.GetString(data); }
		}
	}

	public class AssetBundle : Object
	{
		/// <summary>The full paths of the bundles loaded and not yet unloaded.</summary>
		internal static HashSet<string> open = new HashSet<string>();
		ZipArchive zip;
		string path;
		Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>Null when the file is missing, no bundle, or already loaded and not unloaded.</summary>
		public static AssetBundle CreateFromFile(string path)
		{
			string fullPath = Path.GetFullPath(path);
			if (open.Contains(fullPath))
			{
				Debug.Log("AssetBundle already loaded : " + path);
				return null;
			}
			try
			{
				AssetBundle bundle = new AssetBundle { zip = ZipFile.OpenRead(fullPath), path = fullPath, name = Path.GetFileName(path) };
				open.Add(fullPath);
				return bundle;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>Frees the file for another load; the assets already taken from it stay, whatever the flag.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			open.Remove(path);
			zip.Dispose();
		}

		public bool Contains(string name)
		{
			return null != zip.GetEntry(name);
		}

		public Object LoadAsset(string name)
		{
			Object asset;
			if (loaded.TryGetValue(name, out asset))
			{
				return asset;
			}
			ZipArchiveEntry entry = zip.GetEntry(name);
			if (null == entry)
			{
				return null;
			}
			MemoryStream content = new MemoryStream();
			using (Stream stream = entry.Open())
			{
				stream.CopyTo(content);
			}
			string assetName = Path.GetFileNameWithoutExtension(name);
			switch (Path.GetExtension(name))
			{
			case ".prefab":
				asset = Host.Build(assetName, Encoding.UTF8.GetString(content.ToArray()), true);
				break;
			case ".bytes":
				asset = new TextAsset { bytes = content.ToArray(), name = assetName };
				break;
			default:
				asset = new Texture { name = assetName };
				break;
			}
			loaded[name] = asset;
			return asset;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}
	}

	public class Texture : Object
	{
	}

	public class Shader : Object
	{
		public Shader(string name)
		{
			this.name = name;
		}

		/// <summary>The runtime shader of that name the host registered, else null.</summary>
		public static Shader Find(string name)
		{
			Shader found;
			Host.shaders.TryGetValue(name, out found);
			return found;
		}
	}

	public class Material : Object
	{
		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = null == shader ? string.Empty : shader.name;
		}
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];

		// "Renderer=ShaderA;ShaderB": one material a shader, each with a shader of its own.
		internal override void Configure(string arg)
		{
			sharedMaterials = Array.ConvertAll(arg.Split(';'), shaderName => new Material(new Shader(shaderName)));
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Collider : Component
	{
	}

	public class Animation : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Plays nothing aloud: it keeps the clips played.</summary>
	public class AudioSource : Behaviour
	{
		public List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			played.Add(clip);
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	/// <summary>The sign-in service is not rebuilt: this keeps what was reported.</summary>
	public static class Social
	{
		public static List<string> reported = new List<string>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reported.Add(achievementID);
			callback(true);
		}
	}
}
