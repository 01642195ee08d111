/*
 * Design-time converter for image index properties. Besides plain numbers it offers, as standard
 * values, -1 (no image) and every index of the image list the edited object reports through
 * IImageListAccessor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrivoTra.Forms.Design
{
	internal class ImageIndexConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<int> values = new List<int>();
			values.Add(-1);
			ImageList imageList = ImageIndexEditor.GetImageList(context);
			if (imageList != null)
				for (int i = 0; i < imageList.Images.Count; i++)
					values.Add(i);
			return new StandardValuesCollection(values);
		}
	}
}
