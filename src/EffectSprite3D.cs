/*
 * Draws a textured, tinted quad in 3D: a fixed quad from -1 to 1 is placed by a world matrix and
 * projected by a combined view-projection matrix. The projection and view properties keep that
 * combined matrix and the inverse view up to date whenever either is set, so both must be assigned
 * before drawing. Begin binds the shader, vertex buffer and render state; the parameter Render
 * overload fills colour and texture-region uniforms and then draws.
 */
using Sce.PlayStation.Core;

using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace VelvaDex
{
	//	色テクスチャを格子点ごとに補間して出力するシェーダプログラムを使用する3D矩形描画のエフェクトクラス

	public class EffectSprite3D : EffectBase
	{
		// 4つの頂点を格納する配列（小数点がある値なので、floatを使用）
		// インデックス番号0：スプライトの左下の頂点、1：スプライトの右下の頂点、2：スプライトの左上の頂点、3：スプライトの右上の頂点
		private static float[] vertices = new float[]
		{
			-1.0f,  1.0f,
			-1.0f, -1.0f,
			 1.0f,  1.0f,
			 1.0f, -1.0f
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

		public enum BlendMode
		{
			Normal,
			Additive
		};

		private BlendMode blendMode;

		private Texture2D texture;

		private Vector4 color;

		private Vector2 texCoord0;

		private Vector2 texCoord1;

		private Matrix4 _projection;
		private Matrix4 _view;
		private Matrix4 _viewInverse;
		private Matrix4 _viewProjection;
		private Matrix4 _world;

		public Matrix4 projection
		{
			set
			{
				_projection = value;

				// Uses the current view, so projection and view can be assigned in either order;
				// the product is right once both are set.
				_viewProjection = _projection * _view;
			}

			get
			{
				return _projection;
			}
		}

		public Matrix4 view
		{
			set
			{
				_view = value;
				// The inverse is recomputed on every view assignment, replacing anything set
				// directly through viewInverse.
				_viewInverse = _view.Inverse ();
				_viewProjection = _projection * _view;
			}

			get
			{
				return _view;
			}
		}

		public Matrix4 viewInverse
		{
			set
			{
				// Sets only the stored inverse; viewProjection is not touched.
				_viewInverse = value;
			}

			get
			{
				return _viewInverse;
			}
		}

		public Matrix4 world
		{
			set
			{
				// The world matrix sizes and places the quad; a scale of 2 on x gives a quad four
				// units wide, since the vertices span -1 to 1.
				_world = value;
			}

			get
			{
				return _world;
			}
		}

		public override void Initialize (GraphicsContext graphics, string fileName)
		{
			base.Initialize (graphics, fileName);

			shaderProgram.SetUniformBinding (0, "u_ViewProjection");
			shaderProgram.SetUniformBinding (1, "u_WorldMatrix");

			shaderProgram.SetUniformBinding (2, "u_Color");

			shaderProgram.SetUniformBinding (3, "u_TexCoord0");
			shaderProgram.SetUniformBinding (4, "u_TexCoord1");

			vertexBuffer = new VertexBuffer (4, 4, VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4);

			vertexBuffer.SetVertices (0, vertices);
			vertexBuffer.SetVertices (1, texcoords);
			vertexBuffer.SetVertices (2, colors);

			vertexBuffer.SetIndices (indices);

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

			// Depth testing is off here too, so quads are not hidden by depth and later draws
			// cover earlier ones.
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
				graphics.SetBlendFunc (BlendFuncMode.Add, BlendFuncFactor.One, BlendFuncFactor.One);
			}

			// paramertを設定する
			shaderProgram.SetUniformValue (0, ref _viewProjection);
			shaderProgram.SetUniformValue (1, ref _world);

			shaderProgram.SetUniformValue (2, ref color);

			shaderProgram.SetUniformValue (3, ref texCoord0);
			shaderProgram.SetUniformValue (4, ref texCoord1);

			graphics.SetTexture (0, texture); // テクスチャをセットする

			graphics.DrawArrays (DrawMode.TriangleStrip, 0, 4); // 配列を指定した順番で使用し、三角形ストリップを繰り返し描画する
		}

		public void Render
		(
			BlendMode blendMode, Texture2D texture,
			float textureX0, float textureY0, float textureX1,
			float textureY1, float colorR, float colorG, float colorB, float colorA
		)
		{
			// Same quarter-texel inset as the 2D sprite; there is no screen rectangle here because
			// placement comes from world.
			float h = 1.0f / texture.Width / 4.0f;
			float v = 1.0f / texture.Height / 4.0f;

			float p = textureX1 - textureX0;
			float q = textureY1 - textureY0;

			color.X = colorR;
			color.Y = colorG;
			color.Z = colorB;
			color.W = colorA;

			texCoord0.X = textureX0 / texture.Width + h;
			texCoord0.Y = textureY0 / texture.Height + v;

			texCoord1.X = (textureX0 + p) / texture.Width - h;
			texCoord1.Y = (textureY0 + q) / texture.Height - v;

			// The mode and texture stay in the fields, so a later parameterless Render reuses
			// them.
			this.blendMode = blendMode;
			this.texture = texture;	// テクスチャをセット

			Render ();
		}
	}
}
