/*
 * Design-time editor for image index properties: the property grid paints, beside the index, the
 * image it selects from the image list the edited object reports through IImageListAccessor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PrivoTra.Forms.Design
{
	internal class ImageIndexEditor : UITypeEditor
	{
		/// <summary>
		/// The image list of the edited object, or null when it has none.
		/// </summary>
		internal static ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context == null)
				return null;
			IImageListAccessor accessor = context.Instance as IImageListAccessor;
			return accessor == null ? null : accessor.GetImageList();
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			ImageList imageList = GetImageList(e.Context);
			if (imageList == null || !(e.Value is int))
				return;
			int index = (int)e.Value;
			if (index >= 0 && index < imageList.Images.Count)
				e.Graphics.DrawImage(imageList.Images[index], e.Bounds);
		}
	}
}
