// Stand-in for the Unity engine (not Unity itself): time, logging, resources, files, audio, sprites,
// colliders, the scene loader and immediate-mode GUI, with only the members that src/ calls. Nothing is
// drawn or heard: a sprite is its name, a clip its length, and the host reads their state.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float smoothDeltaTime { get { return Engine.FrameTime; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("ERROR: " + message);
		}
	}

	public static class Application
	{
		static string _data_path;

		/// <summary>The src/ folder (Unity's Assets) of the checkout that holds this build.</summary>
		public static string dataPath
		{
			get
			{
				if (_data_path == null)
				{
					DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
					while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
					{
						dir = dir.Parent;
					}
					_data_path = Path.Combine(dir == null ? Directory.GetCurrentDirectory() : dir.FullName, "src");
				}
				return _data_path;
			}
		}

		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadLater(name);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object
	{
	}

	public static class Resources
	{
		/// <summary>A TextAsset from Resources/PATH.json or .txt, a Sprite from Resources/PATH.png, else null.</summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (type == typeof(TextAsset))
			{
				foreach (string extension in new[] { ".json", ".txt" })
				{
					if (File.Exists(file + extension))
					{
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + extension) };
					}
				}
			}
			if (type == typeof(Sprite) && File.Exists(file + ".png"))
			{
				return new Sprite { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f, 1f);
		public int sortingOrder;
	}

	public class Collider : Behaviour
	{
	}

	public class CanvasRenderer : Component
	{
		float _alpha = 1f;

		public void SetAlpha(float alpha)
		{
			_alpha = alpha;
		}

		public float GetAlpha()
		{
			return _alpha;
		}
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}

	public class PropertyAttribute : Attribute
	{
	}

	public static class GUI
	{
		/// <summary>True in the OnGUI that follows the host's press of this label.</summary>
		public static bool Button(Rect position, string text)
		{
			return Engine.guiLabel == text;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		AudioClip _clip;
		bool _playing;
		bool _paused;

		public float time;

		public AudioClip clip
		{
			get { return _clip; }
			set
			{
				_clip = value;
				Stop();
			}
		}

		public bool isPlaying { get { return _playing && !_paused && _clip != null && !_clip.destroyed && time < _clip.length; } }

		/// <summary>Resumes a paused clip, else starts it from the beginning.</summary>
		public void Play()
		{
			if (!(_playing && _paused))
			{
				time = 0f;
			}
			_playing = true;
			_paused = false;
		}

		public void Pause()
		{
			_paused = true;
		}

		/// <summary>Resumes a paused clip; else does nothing.</summary>
		public void UnPause()
		{
			_paused = false;
		}

		public void Stop()
		{
			_playing = _paused = false;
			time = 0f;
		}

		internal void Advance(float seconds)
		{
			if (isPlaying)
			{
				time = Math.Min(time + seconds, _clip.length);
				_playing = time < _clip.length;
			}
		}
	}

	/// <summary>Reads a file:// address at once.</summary>
	public class WWW : YieldInstruction
	{
		string _path;

		public WWW(string url)
		{
			_path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
		}

		/// <summary>A clip as long as the MP3, or null where the file is missing or no MP3.</summary>
		public AudioClip GetAudioClip(bool threeD)
		{
			if (!File.Exists(_path))
			{
				return null;
			}
			try
			{
				using (NLayer.MpegFile mp3 = new NLayer.MpegFile(_path))
				{
					float length = (float)mp3.Duration.TotalSeconds;
					return length > 0f ? new AudioClip { name = Path.GetFileNameWithoutExtension(_path), length = length } : null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
