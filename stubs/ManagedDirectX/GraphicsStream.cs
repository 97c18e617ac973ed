// Stand-in for Managed DirectX 9 (Microsoft.DirectX): GraphicsStream over unmanaged memory, written from zViewer's callers.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.DirectX
{
	public unsafe class GraphicsStream : Stream
	{
		IntPtr data, buffer;
		long length, position;
		bool owned;
		internal object owner;
		internal int stride;

		public GraphicsStream(IntPtr memory, long memoryLength, IntPtr buffer)
		{
			data = memory; length = memoryLength; this.buffer = buffer;
		}

		internal GraphicsStream(IntPtr memory, long memoryLength, object owner, int stride)
		{
			data = memory; buffer = memory; length = memoryLength; this.owner = owner; this.stride = stride;
		}

		internal GraphicsStream(byte[] bytes, bool free)
		{
			length = bytes.Length;
			data = buffer = Marshal.AllocHGlobal((int)Math.Max(1, length));
			Marshal.Copy(bytes, 0, data, bytes.Length);
			owned = free;
		}

		internal static GraphicsStream FromInts(int[] values)
		{
			byte[] b = new byte[values.Length * 4];
			Buffer.BlockCopy(values, 0, b, 0, b.Length);
			return new GraphicsStream(b, false);
		}

		internal void WriteInts(int[] values)
		{
			Marshal.Copy(values, 0, data, (int)Math.Min(values.Length, length / 4));
		}

		public IntPtr InternalData { get { return data; } }
		public IntPtr InternalBuffer { get { return buffer; } }
		public void* InternalDataPointer { get { return (void*)data; } }

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return true; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { return length; } }
		public override long Position { get { return position; } set { position = value; } }
		public override void Flush() { }
		public override long Seek(long offset, SeekOrigin origin)
		{
			position = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? position + offset : length + offset;
			return position;
		}
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override int Read(byte[] buffer, int offset, int count)
		{
			int n = (int)Math.Max(0, Math.Min(count, length - position));
			if (n > 0) Marshal.Copy((IntPtr)((byte*)data + position), buffer, offset, n);
			position += n;
			return n;
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			if (position + count > length) throw new IOException("GraphicsStream: write past the end");
			Marshal.Copy(buffer, offset, (IntPtr)((byte*)data + position), count);
			position += count;
		}
		protected override void Dispose(bool disposing)
		{
			if (owned && data != IntPtr.Zero) { Marshal.FreeHGlobal(data); data = buffer = IntPtr.Zero; length = 0; }
			owned = false;
			base.Dispose(disposing);
		}
		~GraphicsStream() { Dispose(false); }
	}
}
