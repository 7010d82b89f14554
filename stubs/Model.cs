// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.HighLevel.Model: a model and the
// shader program it is drawn with read their files; drawing only hands them to the context, which
// draws nothing.
using System;
using System.IO;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.Model
{
	public class BasicProgram : ShaderProgram
	{
		public BasicProgram (string fileName, object option1, object option2) : base (fileName) { }
	}

	public class BasicModel : IDisposable
	{
		public BasicModel (string fileName, int index)
		{
			File.ReadAllBytes (fileName);
		}

		public void Draw (GraphicsContext graphics, BasicProgram program)
		{
			graphics.SetShaderProgram (program);
		}

		public void Dispose () { }
	}
}
