/*
 * Draws a textured, tinted rectangle from a sub-rectangle of a texture, in normal or additive
 * blending. The parameter Render overload turns pixel coordinates for the sprite and the texture
 * region into position, scale and normalized texture-coordinate uniforms, then draws through the
 * parameterless one. Begin binds the shader, vertex buffer and render state, so it comes before
 * Render.
 */
using Sce.PlayStation.Core;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
	//	色テクスチャを格子点ごとに補間して出力するシェーダプログラムを使用する2D矩形描画のエフェクトクラス

	public class EffectSprite2D : EffectBase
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

		// テクスチャ座標を格納する配列（小数点がある値なので、floatを使用）
		// インデックス番号0、1、2、3は、頂点座標の配列に対応している
		private static float[] texcoords = new float[]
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
			1.0f, 1.0f, 1.0f, 1.0f,
			1.0f, 1.0f, 1.0f, 1.0f,
			1.0f, 1.0f, 1.0f, 1.0f,
			1.0f, 1.0f, 1.0f, 1.0f
		};

		// インデックスを格納する配列
		// vertices、texcoordsのインデックス番号に対応した順番で格納する
		private static ushort[] indices = new ushort[]
		{
			0, 1, 2, 3 // 三角形ストリップ形式で設定
		};

		private VertexBuffer vertexBuffer;

		/// <summary>
		/// Normal selects alpha blending; Additive adds the source colour to the destination,
		/// brightening it.
		/// </summary>
		public enum BlendMode
		{
			Normal,
			Additive
		};

		private BlendMode blendMode;

		private Texture2D texture;

		private Vector2 position;

		private Vector2 scale;

		private Vector4 color;

		private Vector2 texCoord0;

		private Vector2 texCoord1;

		public override void Initialize (GraphicsContext graphics, string fileName)
		{
			base.Initialize (graphics, fileName);

			shaderProgram.SetUniformBinding (0, "u_Position");
			shaderProgram.SetUniformBinding (1, "u_Scale");

			shaderProgram.SetUniformBinding (2, "u_Color");

			shaderProgram.SetUniformBinding (3, "u_TexCoord0");
			shaderProgram.SetUniformBinding (4, "u_TexCoord1");

			// Three streams for four vertices: 2-float positions, 2-float texture coordinates and
			// 4-float colours, in stream order 0, 1, 2.
			vertexBuffer = new VertexBuffer (4, 4, VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4);

			vertexBuffer.SetVertices (0, vertices);
			vertexBuffer.SetVertices (1, texcoords);
			vertexBuffer.SetVertices (2, colors);

			vertexBuffer.SetIndices (indices);

			// Stays Normal until a Render call passes another mode; the chosen mode is kept in the
			// field between calls.
			blendMode = BlendMode.Normal;
		}

		public override void Terminate ()
		{
			vertexBuffer.Dispose ();
			
			base.Terminate ();
		}

		public override void Begin ()
		{
			base.Begin ();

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
			// 合成モード切替
			if (blendMode == BlendMode.Normal)
			{
				graphics.SetBlendFunc (BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);
			}
			else if (blendMode == BlendMode.Additive)
			{
				// One, One: source and destination are summed, ignoring alpha.
				graphics.SetBlendFunc (BlendFuncMode.Add, BlendFuncFactor.One, BlendFuncFactor.One);
			}

			// paramertを設定する
			shaderProgram.SetUniformValue (0, ref position);
			shaderProgram.SetUniformValue (1, ref scale);

			shaderProgram.SetUniformValue (2, ref color);

			shaderProgram.SetUniformValue (3, ref texCoord0);
			shaderProgram.SetUniformValue (4, ref texCoord1);

			graphics.SetTexture (0, texture); // テクスチャをセットする

			graphics.DrawArrays (DrawMode.TriangleStrip, 0, 4); // 配列を指定した順番で使用し、三角形ストリップを繰り返し描画する
		}

		public void Render
		(
			BlendMode blendMode, Texture2D texture,
			float spriteX0, float spriteY0, float spriteX1, float spriteY1,
			float textureX0, float textureY0, float textureX1, float textureY1,
			float colorR, float colorG, float colorB, float colorA
		)
		{
			// h and v are a quarter of one texel in normalized units; a 256-wide texture gives h =
			// 1/1024.
			float h = 1.0f / texture.Width / 4.0f;
			float v = 1.0f / texture.Height / 4.0f;

			float u = spriteX1 - spriteX0;
			float w = spriteY1 - spriteY0;

			float p = textureX1 - textureX0;
			float q = textureY1 - textureY0;

			position.X = spriteX0;
			position.Y = spriteY0;
			
			scale.X = u;
			scale.Y = w;

			color.X = colorR;
			color.Y = colorG;
			color.Z = colorB;
			color.W = colorA;

			// Each edge of the region is pulled a quarter texel inward so sampling stays inside
			// it: for x from 0 to 64 in a 256-wide texture, u runs from about 0.00098 to 0.24902.
			texCoord0.X = textureX0 / texture.Width + h;
			texCoord0.Y = textureY0 / texture.Height + v;

			// textureX0 + p equals textureX1, so this is the far edge of the region.
			texCoord1.X = (textureX0 + p) / texture.Width - h;
			texCoord1.Y = (textureY0 + q) / texture.Height - v;

			this.blendMode = blendMode;
			this.texture = texture;	// テクスチャをセット

			Render ();
		}
	}
}
