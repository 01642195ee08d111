/*
 * A designer-hidden component that holds one resource column's header settings: caption, index
 * into a resource's subitem data, width, text, caption and image alignment, and a free tag. Most
 * setters compare the new value with the stored one and return early when they match; otherwise
 * they store it and call change, which forwards to the owning collection's resync. Width passes
 * reload true; the other properties pass false. A column belongs to at most one collection: attach
 * records the owner and detach clears it. Until a column is attached, changes are only stored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using PrivoTra.Properties;

namespace PrivoTra.Calendars {
	/// <summary>Encapsulates a resource item header in an upper part of a calendar resources list.</summary>
	[DesignTimeVisible(false), ToolboxItem(false), ComVisible(true),
	DefaultProperty("Caption"), DesignerCategory("code")]
	public class ResourceColumn : Component {
		string caption = "";
		/// <summary>
		/// -1 means no index was given; attach replaces it with the column's position in its
		/// collection.
		/// </summary>
		int dataIndex=-1;
		int width = 50;
		ContentAlignment textAlign = ContentAlignment.MiddleLeft;
		ContentAlignment captionAlign = ContentAlignment.MiddleCenter;
		ImageHAlign imageAlign;
		object tag;
		/// <summary>
		/// The owning collection, null while the column is detached; every notification goes
		/// through it, so a detached column notifies nobody.
		/// </summary>
		ResourceColumnCollection coll;

		/// <summary>Constructs a ResourceColumn component.</summary>
		public ResourceColumn() {}

		/// <summary>Constructs a ResourceColumn component.</summary>
		/// <param name="caption">Name of this property.</param>
		/// <param name="dataIndex">Index of this column in a resource item subitems data.</param>
		public ResourceColumn(string caption, int dataIndex) {
			this.caption = caption;
			this.dataIndex = dataIndex;
		}

		/// <summary>Overriden. Returns text value of the column.</summary>
		public override string ToString() {
			return Caption;
		}

		/// <summary>Gets or sets resource column title displayed as a header in an upper part of a list.</summary>
		[DefaultValue(""), Category("Appearance"), Localizable(true),
		Description("A resource column title displayed as a header in an upper part of a list.")]
		public string Caption {
			get { return caption; }
			set {
				// Null is turned into an empty string, so Caption and ToString never return null.
				if(value == null) value = "";
				if(caption == value) return;
				caption = value; change(false);
				// Only a caption change also calls MarkChangeKey, and it does so after the resync.
				if(coll != null) coll.MarkChangeKey();
			}
		}
		/// <summary>Gets or sets index of data displayed by this column and contained by a SubItems collection of an Resource object.</summary>
		[DefaultValue(-1), Category("Appearance"),
		Description("Get or set an index of data displayed by this column and contained by a SubItems collection of an Resource object.")]
		public int DataIndex {
			get { return dataIndex; }
			set {
				if(dataIndex == value) return;
				dataIndex = value; change(false);
			}
		}
		/// <summary>Gets or sets width of the column displayed on a list.</summary>
		[DefaultValue(50), Category("Appearance"),
		Description("Get or set a width of a column displayed on a list.")]
		public int Width {
			get { return width; }
			set {
				if(width == value) return;
				width = value; change(true);
			}
		}
		/// <summary>Gets or sets text alignment of a resource column.</summary>
		[DefaultValue(ContentAlignment.MiddleLeft), Category("Appearance"),
		Description("Gets or sets the alignment of text in the resource box.")]
		public ContentAlignment TextAlign {
			get { return textAlign; }
			set {
				if(textAlign == value) return;
				textAlign = value; change(false);
			}
		}
		/// <summary>Gets or sets caption text alignment of a resource column.</summary>
		[DefaultValue(ContentAlignment.MiddleCenter), Category("Appearance"),
		Description("Gets or sets the alignment of the resource caption box")]
		public ContentAlignment CaptionAlign {
			get { return captionAlign; }
			set {
				if(captionAlign == value) return;
				captionAlign = value; change(false);
			}
		}
		/// <summary>Gets or sets alignment of images contained in a calendar if any.</summary>
		[DefaultValue(ImageHAlign.Left), Category("Appearance"),
		Description("Determines a portion of a resource item rectangle to draw images in.")]
		public ImageHAlign ImageAlign {
			get { return imageAlign; }
			// There is no equality check here, so assigning the current value still triggers a
			// resync.
			set { imageAlign = value; change(false); }
		}
		/// <summary>Gets or sets object for purposes of a .NET framework user code.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag {
			get { return tag; }
			// Tag is user data only; setting it never notifies the collection.
			set { tag = value; }
		}
		private void change(bool reload) {
			if(coll != null) coll.resync(reload);
		}
		internal void attach(ResourceColumnCollection newColl) {
			// Attaching a column that already has an owner throws, so detach must run before the
			// column can join another collection.
			if(coll != null) throw new InvalidOperationException(Resources.ExMultipleCollection);
			coll = newColl;
			// For example, a column made with the parameterless constructor that newColl.IndexOf
			// reports at position 2 gets dataIndex 2. An explicit index such as 0 is kept.
			if(dataIndex == -1) dataIndex = newColl.IndexOf(this);
		}
		/// <summary>
		/// Only the owner link is cleared; dataIndex keeps any value that attach filled in.
		/// </summary>
		internal void detach() { coll = null; }
	}
}
