/*
 * Base for the draw effects: Initialize loads a shader program from a file, Begin binds it, Render
 * draws, End is an empty hook, and Terminate releases the program.
 */
using Sce.PlayStation.Core;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
	public abstract class EffectBase
	{
		protected GraphicsContext graphics;

		protected ShaderProgram shaderProgram;

		public virtual void Initialize (GraphicsContext graphics, string fileName)
		{
			this.graphics = graphics;

			shaderProgram = new ShaderProgram (fileName);
		}

		public virtual void Terminate ()
		{
			shaderProgram.Dispose ();
		}

		public virtual void Begin ()
		{
			graphics.SetShaderProgram (shaderProgram); // シェーダプログラムをセットする
		}

		public virtual void End ()
		{
		}

		public abstract void Render ();
	}
}
