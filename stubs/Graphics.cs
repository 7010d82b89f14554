// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Graphics. There is no renderer
// here: the context has a 960x544 screen and takes every state and draw call without drawing.
// Textures and shader programs read their files, so a missing file throws as on the device.
using System;
using System.IO;
using Sce.PlayStation.Core.Imaging;

namespace Sce.PlayStation.Core.Graphics
{
	public enum EnableMode
	{
		Blend,
		CullFace,
		DepthTest,
		Dither,
		PolygonOffsetFill,
		ScissorTest,
		StencilTest,
	}

	public enum BlendFuncMode
	{
		Add,
	}

	public enum BlendFuncFactor
	{
		One,
		SrcAlpha,
		OneMinusSrcAlpha,
	}

	public enum DrawMode
	{
		TriangleStrip,
	}

	public enum VertexFormat
	{
		Float2,
		Float4,
	}

	public class Screen
	{
		public ImageRect Rectangle = new ImageRect (0, 0, 960, 544);
	}

	public class GraphicsContext
	{
		public Screen Screen = new Screen ();

		public void SetViewport (ImageRect rectangle) { }

		public void SetClearColor (float r, float g, float b, float a) { }

		public void Clear () { }

		public void SwapBuffers () { }

		public void Enable (EnableMode mode) { }

		public void Disable (EnableMode mode) { }

		public void SetBlendFunc (BlendFuncMode mode, BlendFuncFactor source, BlendFuncFactor destination) { }

		public void SetShaderProgram (ShaderProgram program) { }

		public void SetVertexBuffer (int index, VertexBuffer buffer) { }

		public void SetTexture (int index, Texture2D texture) { }

		public void DrawArrays (DrawMode mode, int first, int count) { }
	}

	public class ShaderProgram : IDisposable
	{
		public ShaderProgram (string fileName)
		{
			File.ReadAllBytes (fileName);
		}

		public void SetUniformBinding (int index, string name) { }

		public void SetUniformValue (int index, ref Vector2 value) { }

		public void SetUniformValue (int index, ref Vector4 value) { }

		public void SetUniformValue (int index, ref Matrix4 value) { }

		public void Dispose () { }
	}

	public class VertexBuffer : IDisposable
	{
		public VertexBuffer (int vertexCount, int indexCount, params VertexFormat[] formats) { }

		public void SetVertices (int stream, float[] vertices) { }

		public void SetIndices (ushort[] indices) { }

		public void Dispose () { }
	}

	public class Texture2D : IDisposable
	{
		public int Width;
		public int Height;

		/// <summary>
		/// Takes the size from the PNG header: big-endian width and height at bytes 16 and 20.
		/// </summary>
		public Texture2D (string fileName, bool mipmap)
		{
			byte[] header = new byte[24];
			using (FileStream stream = File.OpenRead (fileName))
			{
				stream.ReadExactly (header, 0, header.Length);
			}
			Width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
			Height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
		}

		public void Dispose () { }
	}
}
