using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Pfim;

namespace _009
{
	/// <summary>
	/// Lecture des images du jeu (.tga et .dds) pour les afficher dans les PictureBox.
	/// </summary>
	public class TGAReader
	{
		/// <summary>
		/// Decodes a .tga or .dds file into a Bitmap; returns null when the file is not there.
		/// </summary>
		public static Bitmap Get_Bitmap_From_File(string path)
		{
			if (!Path.FileExists(path))
				return null;
			using (IImage image = Pfim.Pfim.FromFile(path))
			{
				PixelFormat format;
				switch (image.Format)
				{
					case Pfim.ImageFormat.Rgba32: format = PixelFormat.Format32bppArgb; break;
					case Pfim.ImageFormat.Rgb24: format = PixelFormat.Format24bppRgb; break;
					case Pfim.ImageFormat.R5g6b5: format = PixelFormat.Format16bppRgb565; break;
					case Pfim.ImageFormat.R5g5b5: format = PixelFormat.Format16bppRgb555; break;
					case Pfim.ImageFormat.R5g5b5a1: format = PixelFormat.Format16bppArgb1555; break;
					default: format = PixelFormat.Format8bppIndexed; break;
				}
				Bitmap bitmap = new Bitmap(image.Width, image.Height, format);
				if (format == PixelFormat.Format8bppIndexed)
				{
					// Gray levels: the palette maps each byte to its own shade.
					ColorPalette palette = bitmap.Palette;
					for (int i = 0; i < 256; i++)
						palette.Entries[i] = Color.FromArgb(i, i, i);
					bitmap.Palette = palette;
				}
				BitmapData data = bitmap.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, format);
				int rowBytes = Math.Min(image.Stride, data.Stride);
				for (int row = 0; row < image.Height; row++)
					Marshal.Copy(image.Data, row * image.Stride, data.Scan0 + row * data.Stride, rowBytes);
				bitmap.UnlockBits(data);
				return bitmap;
			}
		}
	}
}
