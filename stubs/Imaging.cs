// Stand-in for the PlayStation Mobile runtime's Sce.PlayStation.Core.Imaging: the pixel rectangle
// that the screen and the viewport are given in.
namespace Sce.PlayStation.Core.Imaging
{
	public struct ImageRect
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public ImageRect (int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}
	}
}
