/*
 * Declares an internal contract for types that can hand out a Windows Forms ImageList.
 */
using System.Windows.Forms;

namespace PrivoTra.Forms.Design
{
	internal interface IImageListAccessor
	{
		ImageList GetImageList();
	}
}
