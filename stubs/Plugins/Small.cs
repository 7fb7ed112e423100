// Stand-ins for small outside libraries: uTools' tween components (they keep their duration), ST's debug log, STS's
// WWW wrapper, and Unity.IO.Compression (handing on to System.IO.Compression).
using System.Collections.Generic;
using System.IO;

namespace uTools
{
	/// <summary>
	/// Each of these keeps only its duration and never changes the object, where the uTools tween
	/// components animate it over that time.
	/// </summary>
	public class uButtonScale : UnityEngine.MonoBehaviour
	{
		public float duration;
	}

	public class uTweenPosition : UnityEngine.MonoBehaviour
	{
		public float duration;
	}
}

namespace ST
{
	public static class DebugLog
	{
		public static void Debug(string format, params object[] args)
		{
			UnityEngine.Debug.Log(args.Length == 0 ? format : string.Format(format, args));
		}

		public static void Error(string message) { UnityEngine.Debug.LogError(message); }
	}
}

namespace STS
{
	public class WWW : UnityEngine.CustomYieldInstruction
	{
		readonly UnityEngine.WWW mWWW;

		public WWW(string url) { mWWW = new UnityEngine.WWW(url); }
		public WWW(UnityEngine.WWW www) { mWWW = www; }

		public bool isDone { get { return mWWW.isDone; } }
		public string error { get { return mWWW.error; } }
		public string text { get { return mWWW.text; } }
		public byte[] bytes { get { return mWWW.bytes; } }
		public Dictionary<string, string> responseHeaders { get { return mWWW.responseHeaders; } }
		public override bool keepWaiting { get { return !mWWW.isDone; } }
	}
}

namespace Unity.IO.Compression
{
	public enum CompressionMode { Decompress, Compress }

	public class GZipStream : Stream
	{
		readonly System.IO.Compression.GZipStream mStream;

		public GZipStream(Stream stream, CompressionMode mode)
		{
			mStream = new System.IO.Compression.GZipStream(stream, mode == CompressionMode.Decompress ? System.IO.Compression.CompressionMode.Decompress : System.IO.Compression.CompressionMode.Compress);
		}

		public override bool CanRead { get { return mStream.CanRead; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return mStream.CanWrite; } }
		public override long Length { get { throw new System.NotSupportedException(); } }
		public override long Position { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
		public override void Flush() { mStream.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { return mStream.Read(buffer, offset, count); }
		public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
		public override void SetLength(long value) { throw new System.NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { mStream.Write(buffer, offset, count); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				mStream.Dispose();
			base.Dispose(disposing);
		}
	}
}
