/*
 * Draws a rectangle with four colour uniforms through a shader, using a fixed unit-square vertex
 * buffer plus position and scale uniforms. Begin binds the program and vertex buffer and sets
 * render state, so it comes before any Render; the parameter Render overload fills the uniforms
 * and then calls the parameterless one.
 */
using Sce.PlayStation.Core;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
	//	色を格子点ごとに補間して出力するシェーダプログラムを使用する2D矩形描画のエフェクトクラス

	public class EffectColor2D : EffectBase
	{
		// 4つの頂点を格納する配列（小数点がある値なので、floatを使用）
		// インデックス番号0：スプライトの左下の頂点、1：スプライトの右下の頂点、2：スプライトの左上の頂点、3：スプライトの右上の頂点
		private static float[] vertices = new float[]
		{
			0.0f, 0.0f,
			0.0f, 1.0f,
			1.0f, 0.0f,
			1.0f, 1.0f
		};

		// 色情報を格納する配列（小数点がある値なので、floatを使用）
		// インデックス番号0、1、2、3は、頂点座標の配列に対応している
		private static float[] colors = new float[]
		{
			1.0f, 0.0f, 0.0f, 0.0f,
			0.0f, 1.0f, 0.0f, 0.0f,
			0.0f, 0.0f, 1.0f, 0.0f,
			0.0f, 0.0f, 0.0f, 1.0f
		};

		// インデックスを格納する配列
		// vertices、colorsのインデックス番号に対応した順番で格納する
		private static ushort[] indices = new ushort[]
		{
			0, 1, 2, 3 // 三角形ストリップ形式で設定
		};

		private VertexBuffer vertexBuffer;

		private Vector2 position;

		private Vector2 scale;

		private Vector4 color0;
		private Vector4 color1;
		private Vector4 color2;
		private Vector4 color3;

		public override void Initialize (GraphicsContext graphics, string fileName)
		{
			base.Initialize (graphics, fileName);

			// Slots 0 to 5 tie each uniform name to the index that SetUniformValue uses in Render.
			shaderProgram.SetUniformBinding (0, "u_Position");
			shaderProgram.SetUniformBinding (1, "u_Scale");

			shaderProgram.SetUniformBinding (2, "u_Color0");
			shaderProgram.SetUniformBinding (3, "u_Color1");
			shaderProgram.SetUniformBinding (4, "u_Color2");
			shaderProgram.SetUniformBinding (5, "u_Color3");

			// Four vertices and four indices in two streams: stream 0 holds the 2-float corner
			// positions and stream 1 the 4-float colours.
			vertexBuffer = new VertexBuffer (4, 4, VertexFormat.Float2, VertexFormat.Float4);

			vertexBuffer.SetVertices (0, vertices);
			vertexBuffer.SetVertices (1, colors);
			vertexBuffer.SetIndices (indices);
		}

		public override void Terminate ()
		{
			vertexBuffer.Dispose ();
			
			base.Terminate ();
		}

		public override void Begin ()
		{
			base.Begin ();

			// Blending is on while depth test and culling are off, so rectangles overlap in call
			// order and either winding is drawn.
			graphics.Enable (EnableMode.Blend);
			graphics.Disable (EnableMode.CullFace);
			graphics.Disable (EnableMode.DepthTest);
			graphics.Disable (EnableMode.Dither);
			graphics.Disable (EnableMode.PolygonOffsetFill);
			graphics.Disable (EnableMode.ScissorTest);
			graphics.Disable (EnableMode.StencilTest);
			
			graphics.SetVertexBuffer (0, vertexBuffer); // 頂点配列をセットする
		}

		public override void Render ()
		{
			// Standard alpha blending: source times its alpha plus destination times one minus
			// that alpha.
			graphics.SetBlendFunc (BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);
		
			shaderProgram.SetUniformValue (0, ref position);
			shaderProgram.SetUniformValue (1, ref scale);

			shaderProgram.SetUniformValue (2, ref color0);
			shaderProgram.SetUniformValue (3, ref color1);
			shaderProgram.SetUniformValue (4, ref color2);
			shaderProgram.SetUniformValue (5, ref color3);

			// The four vertices form a triangle strip, giving two triangles that cover the
			// rectangle.
			graphics.DrawArrays (DrawMode.TriangleStrip, 0, 4);
		}

		public void Render
		(
			float spriteX0, float spriteY0, float spriteX1, float spriteY1,
			float colorR0, float colorG0, float colorB0, float colorA0,
			float colorR1, float colorG1, float colorB1, float colorA1,
			float colorR2, float colorG2, float colorB2, float colorA2,
			float colorR3, float colorG3, float colorB3, float colorA3
		)
		{
			// Corner coordinates become an origin and a size: (100, 50) to (300, 150) gives
			// position (100, 50) and scale (200, 100); if x1 is less than x0 the scale is
			// negative.
			float u = spriteX1 - spriteX0;
			float v = spriteY1 - spriteY0;

			position.X = spriteX0;
			position.Y = spriteY0;
			
			scale.X = u;
			scale.Y = v;

			color0.X = colorR0;
			color0.Y = colorG0;
			color0.Z = colorB0;
			color0.W = colorA0;

			color1.X = colorR1;
			color1.Y = colorG1;
			color1.Z = colorB1;
			color1.W = colorA1;

			color2.X = colorR2;
			color2.Y = colorG2;
			color2.Z = colorB2;
			color2.W = colorA2;

			color3.X = colorR3;
			color3.Y = colorG3;
			color3.Z = colorB3;
			color3.W = colorA3;

			Render ();
		}
	}
}
