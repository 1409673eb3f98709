// Stand-in for the OBDAVIA.MobileMovieTexture video plug-in (outside code, a renderer): it decodes and
// draws nothing. Play opens the Ogg Theora file under StreamingAssets and reads its length from the file
// itself; the movie's time then runs with the frames unless paused, and onFinished is raised once when
// LoopCount plays have passed.
using System;
using System.IO;
using UnityEngine;

namespace OBDAVIA
{
	public class MobileMovieTexture : MonoBehaviour
	{
		public delegate void OnFinished(MobileMovieTexture sender);

		public event OnFinished onFinished;

		public string Path;
		public int LoopCount = 1;
		public bool PlayAutomatically;
		public bool Pause;

		bool _playing;
		int _loops;
		float _length;
		float _time;

		public bool IsPlaying { get { return _playing; } }

		public void Play()
		{
			string file = System.IO.Path.Combine(Application.streamingAssetsPath, Path);
			_playing = File.Exists(file);
			if (!_playing)
			{
				Debug.LogError("MobileMovieTexture: could not open " + Path);
				return;
			}
			_length = TheoraLength(File.ReadAllBytes(file));
			_loops = 0;
			_time = 0f;
		}

		public void Stop()
		{
			_playing = false;
			_time = 0f;
		}

		void Update()
		{
			if (!_playing || Pause)
			{
				return;
			}
			_time += Time.deltaTime;
			if (_time < _length)
			{
				return;
			}
			_time -= _length;
			_loops++;
			if (_loops >= LoopCount)
			{
				Stop();
				onFinished?.Invoke(this);
			}
		}

		/// <summary>
		/// Seconds of video: the frame rate from the identification header, the frame count from the
		/// granule position of the stream's last page (key frame number above the shift, frames since
		/// it below).
		/// </summary>
		static float TheoraLength(byte[] d)
		{
			uint serial = 0, numerator = 0, denominator = 1;
			int shift = 0;
			long granule = 0;
			bool found = false;
			for (int p = 0; p + 27 <= d.Length && d[p] == 'O' && d[p + 1] == 'g' && d[p + 2] == 'g' && d[p + 3] == 'S';)
			{
				int body = p + 27 + d[p + 26], size = 0;
				for (int i = p + 27; i < body; i++)
				{
					size += d[i];
				}
				uint page_serial = BitConverter.ToUInt32(d, p + 14);
				if (!found && size >= 42 && d[body] == 0x80 && System.Text.Encoding.ASCII.GetString(d, body + 1, 6) == "theora")
				{
					found = true;
					serial = page_serial;
					numerator = BigEndian(d, body + 22);
					denominator = BigEndian(d, body + 26);
					shift = ((d[body + 40] << 8 | d[body + 41]) >> 5) & 31;
				}
				else if (found && page_serial == serial && BitConverter.ToInt64(d, p + 6) >= 0)
				{
					granule = BitConverter.ToInt64(d, p + 6);
				}
				p = body + size;
			}
			long frames = (granule >> shift) + (granule & ((1L << shift) - 1));
			return numerator == 0 ? 0f : frames * (float)denominator / numerator;
		}

		static uint BigEndian(byte[] d, int at)
		{
			return (uint)(d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]);
		}
	}
}
