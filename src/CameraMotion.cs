/*
 * Reads a list of camera shots from an XML file and, for the shot chosen by SetState, eases the
 * camera position and look-at point between that shot's start and end values to build projection
 * and view matrices.
 */
using System.IO;
using System.Xml.Serialization;
using Sce.PlayStation.Core;

namespace VelvaDex
{
	// シーンに使用するカメラの行列を生成するためのクラス

	public class CameraMotion
	{
		/// <summary>
		/// One shot; XmlSerializer fills these public fields, one array element per camera in the
		/// file.
		/// </summary>
		public class CameraMotionElement
		{
			public float positionFromX;
			public float positionFromY;
			public float positionFromZ;

			public float positionToX;
			public float positionToY;
			public float positionToZ;

			public float lookAtFromX;
			public float lookAtFromY;
			public float lookAtFromZ;

			public float lookAtToX;
			public float lookAtToY;
			public float lookAtToZ;
		}

		// シーンに使用する複数のカメラデータを格納する配列

		private CameraMotionElement[] element;

		private int activeId = 0; // 使用したいカメラデータの配列要素のインデックス

		private float offset = 0.0f; // カメラの移動量の補間割合

		public CameraMotion (string filename)
		{
			XmlSerializer serializer = new XmlSerializer (typeof (CameraMotionElement[]));

			FileStream stream = new FileStream (filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);

			element = (CameraMotionElement[]) serializer.Deserialize (stream);

			stream.Close ();
		}

		/// <summary>
		/// activeId must lie between 0 and GetCameraCount() - 1, and offset normally runs from 0 to
		/// 1.
		/// </summary>
		public void SetState (int activeId, float offset)
		{
			this.activeId = activeId;

			this.offset = offset;
		}

		public void CreateMatrix (out Matrix4 projection, out Matrix4 view)
		{
			CameraMotionElement currentElement = element[activeId];

			Vector3 position, lookAt;

			float inter = offset;

			// Maps offset to a cosine ease-in-out: 0 gives cos(180°) = -1 and so 0, 0.5 gives
			// cos(270°) = 0 and so 0.5, 1 gives cos(360°) = 1 and so 1; values outside 0 to 1 are
			// not clamped and swing back.
			float radian = inter * 180.0f + 180.0f;

			inter = ((float)System.Math.Cos (FMath.Radians (radian)) + 1.0f) / 2.0f;

			position.X = FMath.Lerp (currentElement.positionFromX, currentElement.positionToX, inter);
			position.Y = FMath.Lerp (currentElement.positionFromY, currentElement.positionToY, inter);
			position.Z = FMath.Lerp (currentElement.positionFromZ, currentElement.positionToZ, inter);

			lookAt.X = FMath.Lerp (currentElement.lookAtFromX, currentElement.lookAtToX, inter);
			lookAt.Y = FMath.Lerp (currentElement.lookAtFromY, currentElement.lookAtToY, inter);
			lookAt.Z = FMath.Lerp (currentElement.lookAtFromZ, currentElement.lookAtToZ, inter);

			float aspectRatio = (float)GameCore.virtualScreenWidth / GameCore.virtualScreenHeight;

			// 45-degree field of view with near and far planes at 50 and 1000, using the virtual
			// screen's aspect ratio.
			projection = Matrix4.Perspective (FMath.Radians (45.0f), aspectRatio, 50.0f, 1000.0f);

			view = Matrix4.LookAt (position, lookAt, Vector3.UnitY);
		}

		public int GetCameraCount ()
		{
			return element.Length;
		}
	}
}
