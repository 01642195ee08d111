/*
 * Describes one calendar resource whose text and image index live in a first ResourceItem, with
 * any further items forming extra columns. Setters that affect drawing compare against the old
 * value and, on a real change, call change, which asks the owning ResourceCollection to resync.
 * Visible instead marks the visible collection dirty directly. attach sets the owning collection
 * and detach clears it. Index and VisibleIndex call Check on that collection's Visible before
 * returning their stored numbers. A nested converter lets the designer emit a constructor call for
 * a resource.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Text;
using PrivoTra.Properties;
using System.Runtime.InteropServices;
using PrivoTra.Forms.Design;

namespace PrivoTra.Calendars
{
	[DesignTimeVisible( false )]
	[DefaultProperty( "Text" )]
	[TypeConverterAttribute( typeof( Resource.Converter ) )]
	[ComVisible( true )]
	public class Resource : IImageListAccessor
	{
		private ResourceItemCollection subItems;
		/// <summary>
		/// subItems is created only when first needed; until then resItem holds the single item, so
		/// a simple resource needs no collection.
		/// </summary>
		private ResourceItem resItem;
		private bool forceEmpty;
		private object tag;
		private ResourceCollection coll;
		private Color backColor = Color.Empty;
		private bool visible = true;
		/// <summary>
		/// Both indexes stay -1 while the resource has no collection, and detach resets them to -1.
		/// </summary>
		internal int index = -1;
		internal int visibleIndex = -1;
		private string organizer = "";

		public Resource()
		{
		}

		public Resource( string text )
		{
			this.item.Text = text;
		}

		public Resource( string text, Color backColor ) : this( text )
		{
			this.backColor = backColor;
		}

		public Resource( string text, Color backColor, bool forceEmpty ) : this( text, backColor )
		{
			this.forceEmpty = forceEmpty;
		}

		/// <summary>
		/// Once SubItems exists, all column texts are joined with " | ", so items "Room A" and
		/// "North" give "Room A | North". Otherwise Text is returned alone.
		/// </summary>
		public override string ToString()
		{
			if ( subItems != null )
			{
				StringBuilder str = new StringBuilder();
				foreach ( ResourceItem item in SubItems )
				{
					if ( str.Length > 0 )
						str.Append( " | " );
					str.Append( item.Text );
				}
				return str.ToString();
			}
			else
				return Text;
		}

		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		[Description( "Collection of text information displayed in columns for a resource." )]
		[Category( "Appearance" )]
		public ResourceItemCollection SubItems
		{
			get
			{
				// On first access the pending resItem becomes element 0 of the new collection, so
				// text set before SubItems was touched is kept.
				if ( subItems == null )
				{
					subItems = new ResourceItemCollection();
					subItems.resource = this;
					if ( resItem != null )
					{
						subItems.Add( resItem );
						resItem = null;
					}
				}
				return subItems;
			}
		}

		public bool ShouldSerializeSubItems()
		{
			return !simpleItems;
		} 

		/// <summary>
		/// True when there is at most one item. Then Text and ImageIndex are serialized as plain
		/// properties instead of the SubItems collection.
		/// </summary>
		private bool simpleItems
		{
			get { return subItems == null || subItems.Count <= 1; }
		}
		
		/// <summary>
		/// Always yields the first item: the standalone resItem before SubItems exists, or
		/// otherwise SubItems[0], adding an empty item if the collection is empty.
		/// </summary>
		private ResourceItem item
		{
			get
			{
				if ( subItems == null )
				{
					if ( resItem == null )
						resItem = new ResourceItem();
					return resItem;
				}
				if ( SubItems.Count == 0 )
					SubItems.Add( new ResourceItem() );
				return SubItems[ 0 ];
			}
		}

		[Category( "Appearance" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Description( "A resource title displayed in a control." )]
		public string Text
		{
			get
			{
				return item.Text;
			}
			set
			{
				// Null is stored as an empty string, and an unchanged value returns early so that
				// no resync is requested.
				if ( value == null )
					value = "";
				if ( item.Text == value )
					return;
				item.Text = value;
				change();
			}
		}


		[Description( "Background color of a rectangle an resource is displayed in." )]
		[DefaultValue( typeof( Color ), "" )]
		[Category( "Appearance" )]
		public Color BackColor
		{
			get { return backColor; }
			set
			{
				if ( backColor == value )
					return;
				backColor = value;
				change();
			}
		}

		[Description( "Prevent dragging an appointment to a resource area." )]
		[Category( "Behavior" )]
		[DefaultValue( false )]
		public bool ForceEmpty
		{
			get { return forceEmpty; }
			set { forceEmpty = value; }
		}


		[Description( "Determines whether a resource should be visible on a calendar." )]
		[Category( "Behavior" )]
		[DefaultValue( true )]
		public bool Visible
		{
			get { return visible; }
			set
			{
				if ( visible == value )
					return;
				visible = value;
				// Calls SetDirty(true) directly, whereas change goes through resync(false).
				if ( coll != null )
					coll.Visible.SetDirty( true );
			}
		}

		[Category( "Data" )]
		[Description( "Gets or sets the image list index value of the image displayed on an resource rectangle." )]
		[TypeConverter( typeof( PrivoTra.Forms.Design.ImageIndexConverter ) )]
		[Editor( typeof( ImageIndexEditor ), typeof( UITypeEditor ) )]
		public int ImageIndex
		{
			get
			{
				return item.ImageIndex;
			}
			set
			{
				if ( value == item.ImageIndex )
					return;
				item.ImageIndex = value;
				change();
			}
		}

		public bool ShouldSerializeImageIndex()
		{
			return simpleItems && item.ImageIndex != -1;
		}

		/// <summary>
		/// Resolves the image list through the owning collection's parent, trying BaseCalendar and
		/// then ResourceGrid. Returns null when the resource is detached, has no parent, or the
		/// parent is neither type.
		/// </summary>
		internal ImageList GetImageList()
		{
			if ( coll != null && coll.parent != null )
			{
				BaseCalendar c = coll.parent as BaseCalendar;
				if ( c != null )
					return c.ImageList;
				ResourceGrid g = coll.parent as ResourceGrid;
				if ( g != null )
					return g.ImageList;
			}
			return null;
		}

		ImageList IImageListAccessor.GetImageList()
		{
			return this.GetImageList();
		}


		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int Index
		{
			get
			{
				if ( coll != null )
					coll.Visible.Check();
				return index;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int VisibleIndex
		{
			get
			{
				if ( coll != null )
					coll.Visible.Check();
				return visibleIndex;
			}
		}

		[Category( "Behavior" )]
		[Description( "A value sent to an iCalendar file as an ORGANIZER field." )]
		[DefaultValue( "" )]
		public string Organizer
		{
			get { return organizer; }
			set
			{
				if ( value == null )
					value = "";
				organizer = value;
			}
		}
		
		internal void change()
		{
			if ( coll != null )
				coll.resync( false );
		}

		internal void attach( ResourceCollection newColl )
		{
			// A resource can belong to only one collection at a time; a second attach throws until
			// detach clears coll.
			if ( coll != null )
				throw new InvalidOperationException( Resources.ExMultipleCollection );
			coll = newColl;
		}

		internal void detach()
		{
			coll = null;
			visibleIndex = -1;
			index = -1;
		}

		internal class Converter : ExpandableObjectConverter
		{
			private static readonly Type[] constPars0 = new Type[ 0 ];
			private static readonly Type[] constPars1 = new Type[] { typeof( string ) };

			public override bool CanConvertTo( ITypeDescriptorContext ctx, Type t )
			{
				if ( t == typeof( InstanceDescriptor ) )
					return true;
				return base.CanConvertTo( ctx, t );
			}

			/// <summary>
			/// For one item or none, the designer gets the Resource(string) constructor called with
			/// Text. For several items it gets the parameterless constructor, because SubItems is
			/// then serialized as content. Passing false marks the descriptor incomplete, so the
			/// remaining properties are serialized as well.
			/// </summary>
			public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value,
				Type destinationType )
			{
				if ( destinationType == typeof( InstanceDescriptor ) )
				{
					Resource res = (Resource)value;
					Type[] pars;
					object[] values;
					if ( !res.simpleItems )
					{
						pars = constPars0;
						values = new object[ 0 ];
					}
					else
					{
						pars = constPars1;
						values = new object[] { res.Text };
					}

					ConstructorInfo con = typeof( Resource ).GetConstructor( pars );
					return new InstanceDescriptor( con, values, false );
				}
				return base.ConvertTo( context, culture, value, destinationType );
			}
		}

		/// <summary>
		/// Yields at most one image, and only when ImageIndex is non-negative.
		/// </summary>
		internal IEnumerable<ImageInfo> GetImages()
		{
			if ( ImageIndex >= 0 )
				yield return new ImageInfo( GetImageList(), ImageIndex );
		}
	}
}
