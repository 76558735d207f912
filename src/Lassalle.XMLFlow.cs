/*
 * Converts an AddFlow diagram to an indented XML document and builds diagram items back from such
 * a document. Saving writes a root element with node and link counts, then the default node and
 * link settings when they differ from their own defaults, then optional base64 images, then each
 * node and link with only the properties that differ from those defaults. Links name their end
 * nodes by position in the saved item sequence, which mixes nodes and links. Loading reads the
 * whole document into a list of new nodes and index-carrying links first, guided by a static
 * name-to-case table and a state that tracks the current owner element. Only then does it add the
 * nodes, attach valid links, restore link points and set z-order and selection.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Drawing.Drawing2D;
using Lassalle.Flow;

namespace Lassalle.XMLFlow
{
	/// <summary>
	/// Serialization, convert AddFlow.Net diagram data to XML Format.
	/// Conversion, save ItemCollection and AddFlow member value to stream.
	/// You can save and load diagrams from XML format.
	/// </summary>
	public class Serial
	{
		// /////////////////////////////////////////////////////////////////////
		// Class _private fields_
		// /////////////////////////////////////////////////////////////////////
		static Hashtable htInstruction; 
		
		// /////////////////////////////////////////////////////////////////////
		// Constructors - Disposers
		// /////////////////////////////////////////////////////////////////////

		private Serial()
		{} // block instanciator, only static methods used


		// /////////////////////////////////////////////////////////////////////
		// Static methods
		// /////////////////////////////////////////////////////////////////////

		/// <summary>Save AddFlow diagram to XML format file</summary>
		/// <param name='tw'>XML formatted text stream writer</param>
		/// <param name='addflow'>Source diagram with nodes and links</param>
		public static void FlowToXML(XmlTextWriter tw, AddFlow addflow)
		{ FlowToXML2(tw, addflow, false, false); } // FlowToXML
		
		/// <summary>Save AddFlow diagram to XML format file.
		/// Selected true, serialize only selected items.
		/// SaveImages true, serialize AddFlow images colection.</summary>
		/// <param name='tw'>XML formatted text stream writer</param>
		/// <param name='addflow'>Source diagram with nodes and links</param>
		/// <param name='selected'>Save only selected, or save all</param>
		/// <param name='saveImages'>Save AddFlow image collection</param>
		public static void FlowToXML(XmlTextWriter tw, AddFlow addflow, bool selected, bool saveImages)
        { FlowToXML2(tw, addflow, selected, saveImages); } // FlowToXML
				
		/// <summary>Load AddFlow diagram from XML format file</summary>
		/// <param name='tr'>XML formatted text stream reader</param>
		/// <param name='addflow'>Target destination diagram with nodes and links</param>
		public static void XMLToFlow(XmlTextReader tr, AddFlow addflow)
		{ XMLToFlow2(tr, addflow, false, false, true); } // XMLToFlow
		
		/// <summary>Load AddFlow diagram from XML format file. Selected true, select loaded items.
		/// LoadImages true, clear images collection AND load images to AddFlow.
		/// Load AddFlow diagram from XML format file</summary>
		/// <param name='tr'>XML formatted text stream reader</param>
		/// <param name='addflow'>Target destination diagram with nodes and links</param>
		/// <param name='selected'>True, select linkedsNodes and loaded Links</param>
		/// <param name='loadImages'>Load AddFlow image collection, and images</param>
		public static void XMLToFlow(XmlTextReader tr, AddFlow addflow, bool selected, bool loadImages)
		{ XMLToFlow2(tr, addflow, selected, loadImages, true); } // XMLToFlow
		
		/// <summary>Load AddFlow diagram from XML format file. Selected true, select loaded items.
		/// LoadImages true, clear images collection AND load images to AddFlow.
		/// Load AddFlow diagram from XML format file</summary>
		/// <param name='tr'>XML formatted text stream reader</param>
		/// <param name='addflow'>Target destination diagram with nodes and links</param>
		/// <param name='selected'>True, select linkedsNodes and loaded Links</param>
		/// <param name='loadImages'>Load AddFlow image collection, and images</param>
		/// <param name='acceptDefaultValues'>Accept loaded Default* values into AddFlow</param>
        public static void XMLToFlow(XmlTextReader tr, AddFlow addflow, bool selected, bool loadImages, bool acceptDefaultValues)
        { XMLToFlow2(tr, addflow, selected, loadImages, acceptDefaultValues); } // XMLToFlow


		// /////////////////////////////////////////////////////////////////////
		// Class _private methods_
		// /////////////////////////////////////////////////////////////////////

		//=== save from AddFlow ===

		static private void FlowToXML2(XmlTextWriter tw, AddFlow af, bool selected, bool saveImages)
		{ 	// set formatting
			// Indented formatting must be set before anything is written. It also places
			// whitespace nodes between elements, and the loader relies on them when it steps past
			// values read with ReadElementString.
			tw.Formatting = System.Xml.Formatting.Indented;

			// document start
			tw.WriteStartDocument();
			tw.WriteComment("AddFlow.net diagram");

			// root element
			tw.WriteStartElement("AddFlow");
			// FillHeader has to run while the root start tag is still open, because it adds
			// attributes to AddFlow. Once any child element has been written, XmlWriter throws on
			// further attribute writes to the root.
			FillHeader(tw, af, selected);

			// right after root element
			tw.WriteElementString("Version", af.ProductVersion);
			// The defaults are written before any Node or Link because the loader builds each node
			// and link from the defaults it has read so far. Defaults appearing later would not
			// reach items created before them.
			if (af.ShouldSerializeDefNodeProp())
                DefaultNodeToXML(tw, af.DefNodeProp);
			if (af.ShouldSerializeDefLinkProp())
                DefaultLinkToXML(tw, af.DefLinkProp);
			// Images go out before the items, one base64 Image element each, in the order of
			// af.Images.
			if (saveImages)
				foreach(Image image in af.Images)
					ImageToXML(tw, image);

			// process all nodes and links
			ItemsCollection coll;
			// The chosen collection also defines the numbering for link ends: an item's position
			// in coll is what the Org and Dst attributes refer to. In a selected save those
			// positions count within SelectedItems, not within the whole diagram.
			if (selected) 
				coll = af.SelectedItems;
			else 
                coll = af.Items;

			// Items are written in collection order with nodes and links interleaved, and the
			// loader keeps them in one list in the same order. An index such as Org=2 therefore
			// points at the third element of either kind. Example: items [Node A, Link A->B, Node
			// B] save the link with Org=0 and Dst=2.
			foreach(Item item in coll)
				if (item is Node) 
					NodeToXML(tw, af.DefNodeProp, (Node)item, coll.IndexOf(item));
				else if (item is Link)
				{	Link link = (Link) item;
					// IndexOf returns -1 when an end node is outside the collection, for example
					// an unselected node in a selected-only save. Such a link is still written, so
					// that every later item keeps its position; the loader drops it for that -1.
					int idOrg = coll.IndexOf(link.Org);
					int idDst = coll.IndexOf(link.Dst);
					LinkToXML(tw, af.DefLinkProp, link, idOrg, idDst);
				} // if
					
			// document end
			tw.WriteEndElement();
			// The writer is flushed but not closed, so the caller keeps ownership of the writer
			// and its underlying stream.
			tw.WriteEndDocument();

			// flush buffer
			tw.Flush();
		} // FlowToXML2
		
		/// <summary>
		/// Counts written as the Nodes and Links attributes of the root. In a selected save every
		/// selected node counts, but a link counts only when both of its ends are selected. In a
		/// full save each link is counted once, through the OutLinks of its origin node. Example:
		/// three nodes with 2, 0 and 1 outgoing links give Links="3".
		/// </summary>
		static private void FillHeader(XmlTextWriter tw, AddFlow af, bool selected)
		{ int nNodes = 0, nLinks = 0;

			if (selected)
			{	foreach(Item item in af.SelectedItems)
					if (item is Node)
						nNodes++;
					else if (item is Link)
					{	Link link = (Link) item;
						if (link.Org.Selected  && link.Dst.Selected)
							nLinks++;
					} // if
			}
			else // All items
			{	nNodes = af.Nodes.Count;
				foreach( Node nd in af.Nodes )
					nLinks += nd.OutLinks.Count;
			} // if

			// XmlConvert produces culture-independent text. The loader reads these two attributes
			// by position, 0 and 1, so their order must stay Nodes then Links.
			tw.WriteAttributeString("Nodes", XmlConvert.ToString(nNodes));
			tw.WriteAttributeString("Links", XmlConvert.ToString(nLinks));
		} // FillHeader
		
		/// <summary>
		/// Writes the diagram-wide node defaults and skips each property that still holds its
		/// default. Some properties are checked by the DefNode's own ShouldSerialize methods and
		/// others against fixed values compared here, such as DrawWidth 1, Solid dash,
		/// ForwardDiagonal gradient and Center image position. The loader starts from a fresh
		/// DefNode, so anything omitted takes whatever that constructor sets.
		/// </summary>
		static private void DefaultNodeToXML(XmlTextWriter tw, DefNode dnp)
		{ // begin default node element
			tw.WriteStartElement("DefaultNode");

			if (dnp.ShouldSerializeFont())
				FontToXML(tw, dnp.Font);
			if (dnp.ShouldSerializeFillColor())
				tw.WriteElementString("FillColor", dnp.FillColor.ToArgb().ToString());
			if (dnp.ShouldSerializeDrawColor())
				tw.WriteElementString("DrawColor", dnp.DrawColor.ToArgb().ToString());
			if (dnp.ShouldSerializeTextColor())
				tw.WriteElementString("TextColor", dnp.TextColor.ToArgb().ToString());
			if (dnp.ShouldSerializeGradientColor())
				tw.WriteElementString("GradientColor", dnp.GradientColor.ToArgb().ToString());

			// The loader reads the Shape attributes by position, style first and orientation
			// second. Their names do not matter to it, but their order does.
			if (dnp.ShouldSerializeShape())
			{	tw.WriteStartElement("Shape");
				tw.WriteAttributeString("Type", dnp.Shape.Style.ToString());
				tw.WriteAttributeString("Orientation", dnp.Shape.Orientation.ToString());
				tw.WriteEndElement();
			} // if
			// Shadow attributes are read back by position as style, ARGB color, width and height.
			// Reordering them would break loading of existing documents.
			if (dnp.ShouldSerializeShadow())
			{	tw.WriteStartElement("Shadow");
				tw.WriteAttributeString("Style", dnp.Shadow.Style.ToString());
				tw.WriteAttributeString("Color", dnp.Shadow.Color.ToArgb().ToString());
				tw.WriteAttributeString("Width", dnp.Shadow.Size.Width.ToString());
				tw.WriteAttributeString("Height", dnp.Shadow.Size.Height.ToString());
				tw.WriteEndElement();
			} // if

			if (dnp.AutoSize != AutoSize.None)
				tw.WriteElementString("AutoSize", dnp.AutoSize.ToString());
			if (dnp.Alignment != Alignment.Default)
				tw.WriteElementString("Alignment", dnp.Alignment.ToString());
			if (dnp.DrawWidth != 1)
				tw.WriteElementString("DrawWidth", dnp.DrawWidth.ToString());
			if (dnp.DashStyle != DashStyle.Solid)
				tw.WriteElementString("DashStyle", dnp.DashStyle.ToString());
			
			if (dnp.ShouldSerializeTextMargin())
			{	tw.WriteStartElement("TextMargin");
				tw.WriteAttributeString("Width", dnp.TextMargin.Width.ToString());
				tw.WriteAttributeString("Height", dnp.TextMargin.Height.ToString());
				tw.WriteEndElement();
			} // if
			
			if (dnp.BackMode != BackMode.Normal)
				tw.WriteElementString("BackMode", dnp.BackMode.ToString());
			if (dnp.Trimming != StringTrimming.None)
				tw.WriteElementString("Trimming", dnp.Trimming.ToString());
			if (dnp.GradientMode != LinearGradientMode.ForwardDiagonal)
				tw.WriteElementString("GradientMode", dnp.GradientMode.ToString());
			if (dnp.ImagePosition != ImagePosition.Center)
				tw.WriteElementString("ImagePosition", dnp.ImagePosition.ToString());

			// Booleans are written only on their non-default side, Hidden as "True" and Logical as
			// "False" for example. On load, any text other than exactly "True" reads as false.
			if(dnp.Hidden)
				tw.WriteElementString("Hidden", "True");
			if(dnp.Transparent)
                tw.WriteElementString("Transparent", "True");
			if(dnp.Gradient)
                tw.WriteElementString("Gradient", "True");
			if(!dnp.Logical)
                tw.WriteElementString("Logical", "False");
			if(!dnp.Selectable)
                tw.WriteElementString("Selectable", "False");
			if(dnp.OwnerDraw)
                tw.WriteElementString("OwnerDraw", "True");
			if(!dnp.XMoveable)
                tw.WriteElementString("XMoveable", "False");
			if(!dnp.YMoveable)
                tw.WriteElementString("YMoveable", "False");
			if(!dnp.XSizeable)
                tw.WriteElementString("XSizeable", "False");
			if(!dnp.YSizeable)
                tw.WriteElementString("YSizeable", "False");
			if(!dnp.InLinkable)
                tw.WriteElementString("InLinkable", "False");
			if(!dnp.OutLinkable)
                tw.WriteElementString("OutLinkable", "False");
			if(!dnp.LabelEdit)
                tw.WriteElementString("LabelEdit", "False");
			// ImageIndex -1 is the value treated as unset and is therefore omitted.
			if(dnp.ImageIndex != -1)
                tw.WriteElementString("ImageIndex", dnp.ImageIndex.ToString());
			// ImageLocation goes through XmlConvert, so a coordinate such as 1.5 is always written
			// "1.5", whatever the current culture.
			if (dnp.ShouldSerializeImageLocation())
			{	tw.WriteStartElement("ImageLocation");
				tw.WriteAttributeString("X", XmlConvert.ToString(dnp.ImageLocation.X));
				tw.WriteAttributeString("Y", XmlConvert.ToString(dnp.ImageLocation.Y));
				tw.WriteEndElement();
			} // if
			// Null and empty strings are both omitted, so on load these stay at whatever a new
			// DefNode holds.
			if (dnp.Tooltip != null && dnp.Tooltip.Length > 0) 
				tw.WriteElementString("Tooltip", dnp.Tooltip);
			if (dnp.Text != null && dnp.Text.Length > 0) 
				tw.WriteElementString("Text", dnp.Text);
			if (dnp.Url != null && dnp.Url.Length > 0) 
				tw.WriteElementString("Url", dnp.Url);
			if (dnp.Url != null && dnp.Url.Length > 0) 
				tw.WriteElementString("Url", dnp.Url);

			// default node, end element
			tw.WriteEndElement();
		} // DefaultNodeToXML(...
		
		/// <summary>
		/// Writes the diagram-wide link defaults in the same omit-when-default style as the node
		/// defaults. Jump None, BackMode Normal, DrawWidth 1, Solid dash and Flat caps are left
		/// out. The Line and arrow sub-elements depend on the DefLink's ShouldSerialize checks.
		/// </summary>
		static private void DefaultLinkToXML(XmlTextWriter tw, DefLink dlp)
		{	tw.WriteStartElement("DefaultLink");

			if (dlp.ShouldSerializeFont())
				FontToXML(tw, dlp.Font);
			if (dlp.ShouldSerializeDrawColor())
				tw.WriteElementString("DrawColor", dlp.DrawColor.ToArgb().ToString());
			if (dlp.ShouldSerializeTextColor())
				  tw.WriteElementString("TextColor", dlp.TextColor.ToArgb().ToString());

			if (dlp.Jump !=  Jump.None)
				tw.WriteElementString("Jump", dlp.Jump.ToString());
			
			if (dlp.BackMode !=  BackMode.Normal)
				tw.WriteElementString("BackMode", dlp.BackMode.ToString());

			if (dlp.DrawWidth != 1)
				tw.WriteElementString("DrawWidth", dlp.DrawWidth.ToString());
			
			if (dlp.DashStyle !=  DashStyle.Solid)
				tw.WriteElementString("DashStyle", dlp.DashStyle.ToString());
			if (dlp.StartCap != LineCap.Flat)
				tw.WriteElementString("StartCap", dlp.StartCap.ToString());
			if (dlp.EndCap != LineCap.Flat)
				tw.WriteElementString("EndCap", dlp.EndCap.ToString());
			
			// The loader reads the Line attributes by position: style, then OrthogonalDynamic,
			// then RoundedCorner.
			if (dlp.ShouldSerializeLine())
			{	tw.WriteStartElement("Line");
				tw.WriteAttributeString("Style", dlp.Line.Style.ToString());
				tw.WriteAttributeString("OrthogonalDynamic", dlp.Line.OrthogonalDynamic ? "True" : "False");
				tw.WriteAttributeString("RoundedCorner", dlp.Line.RoundedCorner ? "True" : "False");
				tw.WriteEndElement();
			} // if
			
			// Each arrow element carries head style, size, angle and filled flag, in that order.
			// The loader parses the first three as enum names with exact case and compares the
			// fourth with "True".
			if (dlp.ShouldSerializeArrowDst())
			{	tw.WriteStartElement("ArrowDst");
				tw.WriteAttributeString("Head", dlp.ArrowDst.Style.ToString());
				tw.WriteAttributeString("Size", dlp.ArrowDst.Size.ToString());
				tw.WriteAttributeString("Angle", dlp.ArrowDst.Angle.ToString());
				tw.WriteAttributeString("Filled", dlp.ArrowDst.Filled ? "True" : "False");
				tw.WriteEndElement();
			} // if
			
			if (dlp.ShouldSerializeArrowOrg())
			{	tw.WriteStartElement("ArrowOrg");
				tw.WriteAttributeString("Head", dlp.ArrowOrg.Style.ToString());
				tw.WriteAttributeString("Size", dlp.ArrowOrg.Size.ToString());
				tw.WriteAttributeString("Angle", dlp.ArrowOrg.Angle.ToString());
				tw.WriteAttributeString("Filled", dlp.ArrowOrg.Filled ? "True" : "False");
				tw.WriteEndElement();
			} // if
			
			if (dlp.ShouldSerializeArrowMid())
			{	tw.WriteStartElement("ArrowMid");
				tw.WriteAttributeString("Head", dlp.ArrowMid.Style.ToString());
				tw.WriteAttributeString("Size", dlp.ArrowMid.Size.ToString());
				tw.WriteAttributeString("Angle", dlp.ArrowMid.Angle.ToString());
				tw.WriteAttributeString("Filled", dlp.ArrowMid.Filled ? "True" : "False");
				tw.WriteEndElement();
			} // if

			if(dlp.Hidden)
				tw.WriteElementString("Hidden", "True");
			if(!dlp.Logical)
				tw.WriteElementString("Logical", "False");
			if(!dlp.Selectable)
                tw.WriteElementString("Selectable", "False");
			if(dlp.OwnerDraw)
                tw.WriteElementString("OwnerDraw", "True");
			if(dlp.OrientedText)
                tw.WriteElementString("OrientedText", "True");
			if(dlp.Line.OrthogonalDynamic)
                tw.WriteElementString("OrthogonalDynamic", "True");
			if(dlp.Line.RoundedCorner)
                tw.WriteElementString("RoundedCorner", "True");
			if(dlp.Rigid)
                tw.WriteElementString("Rigid", "True");
			if(dlp.AdjustOrg)
                tw.WriteElementString("AdjustOrg", "True");
			if(dlp.AdjustDst)
                tw.WriteElementString("AdjustDst", "True");
			if(!dlp.Stretchable)
                tw.WriteElementString("Stretchable", "False");
			if (dlp.Tooltip != null && dlp.Tooltip.Length > 0) 
				tw.WriteElementString("Tooltip", dlp.Tooltip);
			if (dlp.Text != null && dlp.Text.Length > 0) 
				tw.WriteElementString("Text", dlp.Text);
			if (dlp.Url != null && dlp.Url.Length > 0) 
				tw.WriteElementString("Url", dlp.Url);

			// default link, end element
			tw.WriteEndElement();
		} // DefaultLinkToXML

		/// <summary>
		/// Writes one node: its rectangle always, then only the properties that differ from the
		/// diagram's default node. A node that equals the defaults in every compared property
		/// becomes a bare Node element with four attributes.
		/// </summary>
		static private void NodeToXML(XmlTextWriter tw, DefNode dnp, Node node, int index)
		{	tw.WriteStartElement("Node");
			
			RectangleF rect = node.Rect;

			// The loader reads the rectangle by attribute position as left, top, width and height.
			// XmlConvert keeps the floats culture-independent, so 10.5 is always "10.5".
			tw.WriteAttributeString("Left", XmlConvert.ToString(rect.Left));
			tw.WriteAttributeString("Top", XmlConvert.ToString(rect.Top));
			tw.WriteAttributeString("Width", XmlConvert.ToString(rect.Width));
			tw.WriteAttributeString("Height", XmlConvert.ToString(rect.Height));

			// Conditional output
			if (node.Hidden != dnp.Hidden)
				tw.WriteElementString("Hidden", node.Hidden ? "True" : "False");
	
			if (node.Selectable != dnp.Selectable)
                tw.WriteElementString("Selectable", node.Selectable ? "True" : "False");
			if (node.Logical != dnp.Logical)
                tw.WriteElementString("Logical", node.Logical ? "True" : "False");
			if (node.OwnerDraw != dnp.OwnerDraw)
                tw.WriteElementString("OwnerDraw", node.OwnerDraw ? "True" : "False");
			if (node.Transparent != dnp.Transparent)
                tw.WriteElementString("Transparent", node.Transparent ? "True" : "False");
			if (node.Gradient != dnp.Gradient)
                tw.WriteElementString("Gradient", node.Gradient ? "True" : "False");
			if (node.XMoveable != dnp.XMoveable)
                tw.WriteElementString("XMoveable", node.XMoveable ? "True" : "False");
			if (node.YMoveable != dnp.YMoveable)
                tw.WriteElementString("YMoveable", node.YMoveable ? "True" : "False");
			if (node.XSizeable != dnp.XSizeable)
                tw.WriteElementString("XSizeable", node.XSizeable ? "True" : "False");
			if (node.YSizeable != dnp.YSizeable)
                tw.WriteElementString("YSizeable", node.YSizeable ? "True" : "False");
			if (node.InLinkable != dnp.InLinkable)
                tw.WriteElementString("InLinkable", node.InLinkable ? "True" : "False");
			if (node.OutLinkable != dnp.OutLinkable)
                tw.WriteElementString("OutLinkable", node.OutLinkable ? "True" : "False");
			if (node.LabelEdit != dnp.LabelEdit)
                tw.WriteElementString("LabelEdit", node.LabelEdit ? "True" : "False");
			if (node.BackMode != dnp.BackMode)
				tw.WriteElementString("BackMode", node.BackMode.ToString());
			// The shadow is written as a whole when any of its four parts differs, because the
			// loader sets style, color and size together from one element.
			if (node.Shadow.Style != dnp.Shadow.Style ||
				node.Shadow.Color != dnp.Shadow.Color ||
                node.Shadow.Size.Width  != dnp.Shadow.Size.Width ||
				node.Shadow.Size.Height != dnp.Shadow.Size.Height)
			{	tw.WriteStartElement("Shadow");
				tw.WriteAttributeString("Style", node.Shadow.Style.ToString());
				tw.WriteAttributeString("Color", node.Shadow.Color.ToArgb().ToString());
				tw.WriteAttributeString("Width", node.Shadow.Size.Width.ToString());
				tw.WriteAttributeString("Height", node.Shadow.Size.Height.ToString());
				tw.WriteEndElement();
			} // if
			// Shape is written whole when either part differs, for the same reason: the loader
			// assigns style and orientation from one element.
			if (node.Shape.Style != dnp.Shape.Style ||
				node.Shape.Orientation != dnp.Shape.Orientation)
			{	tw.WriteStartElement("Shape");
				tw.WriteAttributeString("Style", node.Shape.Style.ToString());
				tw.WriteAttributeString("Orientation", node.Shape.Orientation.ToString());
				tw.WriteEndElement();
			} // if

			if (node.AutoSize != dnp.AutoSize)
				tw.WriteElementString("AutoSize", node.AutoSize.ToString());
			if (node.Alignment != dnp.Alignment)
				tw.WriteElementString("Alignment", node.Alignment.ToString());
			if (node.ImagePosition != dnp.ImagePosition)
				tw.WriteElementString("ImagePosition", node.ImagePosition.ToString());
			if (node.Trimming != dnp.Trimming)
				tw.WriteElementString("Trimming", node.Trimming.ToString());
			if (node.GradientMode != dnp.GradientMode)
				tw.WriteElementString("GradientMode", node.GradientMode.ToString());
	
			if (node.DashStyle != dnp.DashStyle)
                tw.WriteElementString("DashStyle", node.DashStyle.ToString());
			if (node.DrawWidth != dnp.DrawWidth)
                tw.WriteElementString("DrawWidth", node.DrawWidth.ToString());
			// Both margin values are written when either one differs, and they are read back by
			// position as width then height.
			if (node.TextMargin.Width != dnp.TextMargin.Width || node.TextMargin.Height != dnp.TextMargin.Height)
			{	tw.WriteStartElement("TextMargin");
				tw.WriteAttributeString("Width", node.TextMargin.Width.ToString());
				tw.WriteAttributeString("Height", node.TextMargin.Height.ToString());
				tw.WriteEndElement();
			} // if

			// System.Drawing color equality also compares whether a color is named. A named color
			// and an unnamed one with the same ARGB value therefore count as different, and the
			// node's color is written.
			if (node.FillColor != dnp.FillColor)
                tw.WriteElementString("FillColor", node.FillColor.ToArgb().ToString());
			if (node.DrawColor != dnp.DrawColor)
                tw.WriteElementString("DrawColor", node.DrawColor.ToArgb().ToString());
			if (node.TextColor != dnp.TextColor)
                tw.WriteElementString("TextColor", node.TextColor.ToArgb().ToString());
			if (node.GradientColor != dnp.GradientColor)
                tw.WriteElementString("GradientColor", node.GradientColor.ToArgb().ToString());	

			// Text, Tooltip and Url are tested for emptiness, not compared with the defaults. Any
			// non-empty value is written even when it equals the default, and an empty node value
			// is not written at all. Example: default Text "A" and node Text "" write nothing, so
			// the reloaded node starts with whatever new Node(dnp) gives it.
			if (node.Text != null && node.Text.Length > 0)
                tw.WriteElementString("Text", node.Text);
			if (node.Tooltip != null && node.Tooltip.Length > 0)
                tw.WriteElementString("Tooltip", node.Tooltip);
			if (node.Url != null && node.Url.Length > 0)
                tw.WriteElementString("Url", node.Url);
			// no FontToXML call if (node.Font == dnp.Font)
            if (!node.Font.Equals(dnp.Font))
			    FontToXML(tw, node.Font);

			if (node.ImageIndex != dnp.ImageIndex)
                tw.WriteElementString("ImageIndex", node.ImageIndex.ToString());
			if (node.ImageLocation.X != dnp.ImageLocation.X || node.ImageLocation.Y != dnp.ImageLocation.Y)
			{	tw.WriteStartElement("ImageLocation");
				tw.WriteAttributeString("X", XmlConvert.ToString(node.ImageLocation.X));
				tw.WriteAttributeString("Y", XmlConvert.ToString(node.ImageLocation.Y));
				tw.WriteEndElement();
			} // if
			// Tag is stored through ToString, so any object reloads as its string form. A null Tag
			// is omitted.
			if (node.Tag != null) 
				tw.WriteElementString("Tag", node.Tag.ToString());
			// Conditional output
			
			// end node element
			tw.WriteEndElement();
		} // NodeToXML

		/// <summary>
		/// Writes one link: the positions of its end nodes as Org and Dst, then the properties that
		/// differ from the diagram's default link, then its points. The loader reads Org and Dst by
		/// attribute position 0 and 1, so they must stay first and in this order.
		/// </summary>
		static private void LinkToXML(XmlTextWriter tw, DefLink dlp, Link link, int idOrg, int idDst)
		{	tw.WriteStartElement("Link");
			tw.WriteAttributeString("Org", idOrg.ToString());
			tw.WriteAttributeString("Dst", idDst.ToString());

			// Conditional output
			if (link.Hidden != dlp.Hidden)
				tw.WriteElementString("Hidden", link.Hidden ? "True" : "False");
	
			if (link.Selectable != dlp.Selectable)
                tw.WriteElementString("Selectable", link.Selectable ? "True" : "False");
			if (link.Logical != dlp.Logical)
                tw.WriteElementString("Logical", link.Logical ? "True" : "False");
			if (link.OwnerDraw != dlp.OwnerDraw)
                tw.WriteElementString("OwnerDraw", link.OwnerDraw ? "True" : "False");
			if (link.OrientedText != dlp.OrientedText)
                tw.WriteElementString("OrientedText", link.OrientedText ? "True" : "False");
			if (link.Rigid != dlp.Rigid)
                tw.WriteElementString("Rigid", link.Rigid ? "True" : "False");
			if (link.AdjustOrg != dlp.AdjustOrg)
                tw.WriteElementString("AdjustOrg", link.AdjustOrg ? "True" : "False");
			if (link.AdjustDst != dlp.AdjustDst)
                tw.WriteElementString("AdjustDst", link.AdjustDst ? "True" : "False");
			if (link.Stretchable != dlp.Stretchable)
                tw.WriteElementString("Stretchable", link.Stretchable ? "True" : "False");
			// The Line element and each arrow element are written whole when any one of their
			// parts differs, because the loader assigns all parts of a group from a single
			// element.
			if (link.Line.Style != dlp.Line.Style ||
				link.Line.OrthogonalDynamic != dlp.Line.OrthogonalDynamic ||
				link.Line.RoundedCorner != dlp.Line.RoundedCorner)
			{	tw.WriteStartElement("Line");
				tw.WriteAttributeString("Style", link.Line.Style.ToString());
				tw.WriteAttributeString("OrthogonalDynamic", link.Line.OrthogonalDynamic ? "True" : "False");
				tw.WriteAttributeString("RoundedCorner", link.Line.RoundedCorner ? "True" : "False");
				tw.WriteEndElement();
			} // if
			if (link.ArrowDst.Style != dlp.ArrowDst.Style ||
				link.ArrowDst.Size != dlp.ArrowDst.Size ||
				link.ArrowDst.Angle != dlp.ArrowDst.Angle ||
				link.ArrowDst.Filled != dlp.ArrowDst.Filled)
			{	tw.WriteStartElement("ArrowDst");
				tw.WriteAttributeString("Head", link.ArrowDst.Style.ToString());
				tw.WriteAttributeString("Size", link.ArrowDst.Size.ToString());
				tw.WriteAttributeString("Angle", link.ArrowDst.Angle.ToString());
				tw.WriteAttributeString("Filled", link.ArrowDst.Filled ? "True" : "False");
				tw.WriteEndElement();
			} // if
			if (link.ArrowOrg.Style != dlp.ArrowOrg.Style ||
				link.ArrowOrg.Size != dlp.ArrowOrg.Size ||
				link.ArrowOrg.Angle != dlp.ArrowOrg.Angle ||
				link.ArrowOrg.Filled != dlp.ArrowOrg.Filled)
			{	tw.WriteStartElement("ArrowOrg");
				tw.WriteAttributeString("Head", link.ArrowOrg.Style.ToString());
				tw.WriteAttributeString("Size", link.ArrowOrg.Size.ToString());
				tw.WriteAttributeString("Angle", link.ArrowOrg.Angle.ToString());
				tw.WriteAttributeString("Filled", link.ArrowOrg.Filled ? "True" : "False");
				tw.WriteEndElement();
			} // if
			if (link.ArrowMid.Style != dlp.ArrowMid.Style ||
				link.ArrowMid.Size != dlp.ArrowMid.Size ||
				link.ArrowMid.Angle != dlp.ArrowMid.Angle ||
				link.ArrowMid.Filled != dlp.ArrowMid.Filled)
			{	tw.WriteStartElement("ArrowMid");
				tw.WriteAttributeString("Head", link.ArrowMid.Style.ToString());
				tw.WriteAttributeString("Size", link.ArrowMid.Size.ToString());
				tw.WriteAttributeString("Angle", link.ArrowMid.Angle.ToString());
				tw.WriteAttributeString("Filled", link.ArrowMid.Filled ? "True" : "False");
				tw.WriteEndElement();
			} // if
			if (link.StartCap != dlp.StartCap)
                tw.WriteElementString("StartCap", link.StartCap.ToString());
			if (link.EndCap != dlp.EndCap)
				tw.WriteElementString("EndCap", link.EndCap.ToString());

			if (link.Jump != dlp.Jump)
                tw.WriteElementString("Jump", link.Jump.ToString());
			
			if (link.BackMode != dlp.BackMode)
				tw.WriteElementString("BackMode", link.BackMode.ToString());
	
			if (link.DashStyle != dlp.DashStyle)
                tw.WriteElementString("DashStyle", link.DashStyle.ToString());
			if (link.DrawWidth != dlp.DrawWidth)
				tw.WriteElementString("DrawWidth", link.DrawWidth.ToString());
	
			if (link.DrawColor != dlp.DrawColor)
                tw.WriteElementString("DrawColor", link.DrawColor.ToArgb().ToString());
			if (link.TextColor != dlp.TextColor)
                tw.WriteElementString("TextColor", link.TextColor.ToArgb().ToString());
			
			if (link.Text != null && link.Text.Length > 0)
                tw.WriteElementString("Text", link.Text);
			if (link.Tooltip != null && link.Tooltip.Length > 0)
                tw.WriteElementString("Tooltip", link.Tooltip);
			if (link.Url != null && link.Url.Length > 0)
                tw.WriteElementString("Url", link.Url);

			// no FontToXML call if (link.Font == dlp.Font)
            if (!link.Font.Equals(dlp.Font))
                FontToXML(tw, link.Font);

			// Point elements appear only for a link with interior points or an adjusted end.
			// Otherwise the loader leaves the points as OutLinks.Add creates them.
			if (link.Points.Count > 2 || link.AdjustOrg || link.AdjustDst)
				PointsToXML(tw, link);

			if (link.Tag != null) 
				tw.WriteElementString("Tag", link.Tag.ToString());
			// Conditional output
			
			// end link element
			tw.WriteEndElement();
		} // LinkToXML
		
		/// <summary>
		/// Writes the first point only when AdjustOrg is set, then every interior point, then the
		/// last point only when AdjustDst is set. Example: points P0 to P3 with AdjustOrg true and
		/// AdjustDst false give P0, P1, P2. The loader places points using the same two flags, and
		/// it has read those flags by then because it parses the whole document before attaching
		/// links.
		/// </summary>
		static private void PointsToXML(XmlTextWriter tw, Link link)
		{ if (link.AdjustOrg)
			{	tw.WriteStartElement("Point");
				PointF ptf = link.Points[0];
				tw.WriteAttributeString("X", XmlConvert.ToString(ptf.X));
				tw.WriteAttributeString("Y", XmlConvert.ToString(ptf.Y));
				tw.WriteEndElement();
			} // if
			// The bound Count - 1 skips both endpoints, so a two-point link writes nothing here.
			for (int n = 1; n < (link.Points.Count - 1); n++)
			{	tw.WriteStartElement("Point");
				PointF ptf = link.Points[n];
				tw.WriteAttributeString("X", XmlConvert.ToString(ptf.X));
				tw.WriteAttributeString("Y", XmlConvert.ToString(ptf.Y));
				tw.WriteEndElement();
			} // for
			if (link.AdjustDst)
			{	tw.WriteStartElement("Point");
				PointF ptf = link.Points[link.Points.Count-1]; // last
				tw.WriteAttributeString("X", XmlConvert.ToString(ptf.X));
				tw.WriteAttributeString("Y", XmlConvert.ToString(ptf.Y));
				tw.WriteEndElement();
			} // if
		} // PointsToXML
		
		//=== load to AddFlow ===

		static private void XMLToFlow2(XmlTextReader tr, AddFlow af, bool selected, 
            bool loadImages, bool acceptDefaultValues)
		
		{	if (htInstruction == null)
			{	// build hash from instruction to property
				// The table is built once, on the first load, and is kept in the static field for
				// every later call. Each key is an element name and each value is its case number
				// in the switch below. Adding a new element means adding both a key and a matching
				// case.
				htInstruction = new Hashtable(108, 0.50f);
				htInstruction.Add("AddFlow",           0);
				htInstruction.Add("DefaultNode",       1);
				htInstruction.Add("DefaultLink",       2);
				htInstruction.Add("Node",              3);
				htInstruction.Add("Link",              4);
				htInstruction.Add("Image",             5);
				htInstruction.Add("Tag",               6);

				htInstruction.Add("Font",              7);
				htInstruction.Add("DrawColor",         8);
				htInstruction.Add("TextColor",         9);
				htInstruction.Add("FillColor",         10);
				htInstruction.Add("GradientColor",     11);
				htInstruction.Add("Point",             12);
				htInstruction.Add("DashStyle",         13);
				htInstruction.Add("DrawWidth",         14);
				htInstruction.Add("TextMargin",        15);
				htInstruction.Add("BackMode",          16);
				htInstruction.Add("Shape",             17);
				htInstruction.Add("Shadow",            18);
				htInstruction.Add("Alignment",         19);
				htInstruction.Add("AutoSize",          20);
				htInstruction.Add("ImagePosition",     21);
				htInstruction.Add("Trimming",          22);
				htInstruction.Add("GradientMode",      23);
				htInstruction.Add("StartCap",          24);
				htInstruction.Add("EndCap",            25);
				htInstruction.Add("ArrowDst",          26);
				htInstruction.Add("ArrowOrg",          27);
				htInstruction.Add("ArrowMid",          28);
				htInstruction.Add("Line",              29);
				htInstruction.Add("Jump",              30);

				htInstruction.Add("LabelEdit",         31);
				htInstruction.Add("Hidden",            32);
				htInstruction.Add("Selectable",        33);
				htInstruction.Add("Logical",           34);
				htInstruction.Add("OwnerDraw",         35);
				htInstruction.Add("Transparent",       36);
				htInstruction.Add("Gradient",          37);
				htInstruction.Add("XMoveable",         38);
				htInstruction.Add("YMoveable",         39);
				htInstruction.Add("XSizeable",         40);
				htInstruction.Add("YSizeable",         41);
				htInstruction.Add("InLinkable",        42);
				htInstruction.Add("OutLinkable",       43);
				htInstruction.Add("AdjustDst",         44);
				htInstruction.Add("AdjustOrg",         45);
				htInstruction.Add("OrientedText",      46);
				htInstruction.Add("Rigid",             47);
				htInstruction.Add("Stretchable",       48);
				htInstruction.Add("ImageIndex",        49);
				htInstruction.Add("ImageLocation",     50);

				htInstruction.Add("Text",              51);
				htInstruction.Add("Tooltip",           52);
				htInstruction.Add("Url",               53);
			} // if
			
			// Defaults are read into fresh objects, not into af's own. They reach af only at the
			// end, and only when acceptDefaultValues is true. Nodes and links, however, are
			// created from these objects as soon as their element appears.
			DefNode dnp = new DefNode();
			DefLink dlp = new DefLink();
			// node and link always hold the item most recently started. Property elements are
			// applied to one of them, or to the defaults, according to load.
			Node node = null;
			MyLink link = null;
			// nodelinks keeps every Node and MyLink in document order, which is the order the
			// writer used. A link's Org and Dst values therefore index straight into it.
			ArrayList nodelinks = new ArrayList();

			XmlNodeType nt;
			String tagName, strVal;

			bool boolVal;
			int intVal;
			Color colorVal;
			Size sizeVal;
			DashStyle dsVal;
			float fltVal1, fltVal2;
			BackMode bkmVal;
			ShapeStyle shsVal;
			ShapeOrientation shoVal;
			ShadowStyle shwVal;
			Alignment alnVal;
			AutoSize ausVal;
			ImagePosition iposVal;
			StringTrimming trimVal;
			LinearGradientMode lgmVal;
			LineCap lcapVal;
			ArrowStyle arsVal;
			ArrowSize arzVal;
			ArrowAngle angVal;
            LineStyle lnsVal;
			Jump jumpVal;
			PointF poiVal;
			
			// load records which owner the next property elements belong to. It changes only when
			// an owner element starts (AddFlow, DefaultNode, DefaultLink, Node, Link or Image);
			// end elements are not tracked, so properties keep going to the last owner until
			// another one begins. A property met in Initial, AddFlow or Image state has no effect.
			LoadState load = LoadState.Initial;
			// Clearing happens before parsing, so the diagram's images are replaced even when the
			// document holds no Image element.
			if (loadImages)
				af.Images.Clear();

			while (tr.Read()) 
			{	nt = tr.NodeType;
				// Only element starts are handled; text, whitespace, comments and end tags fall
				// through to the next Read. Element names missing from htInstruction, such as
				// Version, are ignored.
				if (nt == XmlNodeType.Element)
				{	tagName = tr.Name;
					object tag = htInstruction[tagName];
					if (tag != null)
						switch( (int)tag )
						{	case  0: // AddFlow
							    load = LoadState.AddFlow;
							    // The root counts are read by attribute position.
							    // XmlConvert.ToInt32 throws FormatException on non-integer text,
							    // and GetAttribute throws when the index is out of range.
							    int nNodes = XmlConvert.ToInt32(tr.GetAttribute(0));
							    int nLinks = XmlConvert.ToInt32(tr.GetAttribute(1));
							    break;
						    case  1: // DefaultNode
							    load = LoadState.DefNode;
							    break;
						    case  2: // DefaultLink
							    load = LoadState.DefLink;
							    break;
						    case  3: // Node
							    load = LoadState.Node;
							    // The node is built from the defaults read so far, so a
							    // DefaultNode element must come before the nodes it should affect.
							    // The rectangle is read by attribute position, not by name.
							    node = new Node(dnp);
							    node.Rect = new RectangleF(
								    XmlConvert.ToSingle(tr.GetAttribute(0)),
								    XmlConvert.ToSingle(tr.GetAttribute(1)),
								    XmlConvert.ToSingle(tr.GetAttribute(2)),
								    XmlConvert.ToSingle(tr.GetAttribute(3)));
                            // Nodes go into nodelinks at once, but into the diagram only after the
                            // whole document has been read.
                            nodelinks.Add(node);
							break;
						    case  4: // Link
							    load = LoadState.Link;
    						    // A MyLink keeps the raw Org and Dst positions and collects its
    						    // Point elements until all nodes exist and the link can be
    						    // attached.
    						    link = new MyLink(dlp);
							    link.orgIndex  = XmlConvert.ToInt32(tr.GetAttribute(0));
							    link.dstIndex =  XmlConvert.ToInt32(tr.GetAttribute(1));
							    nodelinks.Add(link);
							break;
						    case  5: // Image
							    load = LoadState.Image;
							    // XMLToImage consumes the base64 content and leaves the reader on
							    // the Image end tag. When loadImages is false, the loop simply
							    // steps through the element's content.
							    if (loadImages) 
								    af.Images.Add(XMLToImage(tr));
							    break;
						    case  6: // Tag
							    // ReadElementString consumes the text and end tag and leaves the
							    // reader on the following node, which the loop's next Read moves
							    // past. The next element therefore needs another node before it,
							    // as the writer's indentation whitespace provides.
							    strVal = tr.ReadElementString();
							    switch( load )
							    {	case LoadState.Node: 
									    node.Tag = strVal;
							            break;
							        case LoadState.Link: 
									    link.Tag = strVal;
							            break;
							    } // switch
							    break;
						    case  7: // Font
							    // XMLToFont reads only attributes, so the reader stays on the Font
							    // start tag and the loop carries on normally.
							    Font font = XMLToFont(tr);
							    switch( load )
							    {	case LoadState.DefNode: dnp.Font = font; break;
							        case LoadState.DefLink: dlp.Font = font; break;
							        case LoadState.Node: node.Font = font; break;
							        case LoadState.Link: link.Font = font; break;
							    } // switch
							    break;
						    case  8: // DrawColor
							    // Color values are signed ARGB integers. For example, "-16777216"
							    // is 0xFF000000, which gives opaque black.
							    colorVal = Color.FromArgb(XmlConvert.ToInt32(tr.ReadElementString()));
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.DrawColor = colorVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.DrawColor = colorVal; 
							            break;
							        case LoadState.Node: 
									    node.DrawColor = colorVal; 
							            break;
							        case LoadState.Link: 
									    link.DrawColor = colorVal; 
							            break;
							    } // switch
							    break;
						    case  9: // TextColor
							    colorVal = Color.FromArgb(XmlConvert.ToInt32(tr.ReadElementString()));
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.TextColor = colorVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.TextColor = colorVal; 
							            break;
							        case LoadState.Node: 
									    node.TextColor = colorVal; 
							            break;
							        case LoadState.Link: 
									    link.TextColor = colorVal; 
							            break;
							    } // switch
							    break;
						    case  10: // FillColor
							    colorVal = Color.FromArgb(XmlConvert.ToInt32(tr.ReadElementString()));
							    // FillColor has only node owners; in any other state it is read
							    // and dropped.
							    if (load == LoadState.DefNode) dnp.FillColor = colorVal;
							    else if (load == LoadState.Node) node.FillColor = colorVal;
							    break;
						    case  11: // GradientColor
							    colorVal = Color.FromArgb(XmlConvert.ToInt32(tr.ReadElementString()));
							    if (load == LoadState.DefNode) dnp.GradientColor = colorVal;
							    else if (load == LoadState.Node) node.GradientColor = colorVal;
							    break;
						    case  12: // Point
							    // Points outside a Link state are skipped without parsing. aptf
							    // collects them in document order, which matches the order
							    // PointsToXML wrote them.
							    if (load == LoadState.Link)
							    {	fltVal1 = XmlConvert.ToSingle(tr.GetAttribute(0));
								    fltVal2 = XmlConvert.ToSingle(tr.GetAttribute(1));
								    link.aptf.Add(new PointF(fltVal1, fltVal2));
							    } // if
							    break;
						    case  13: // DashStyle
							    // Enum names must match exactly, case included, because ignoreCase
							    // is false. An unknown name makes Enum.Parse throw
							    // ArgumentException, which ends the load before any node or link
							    // reaches the diagram.
							    dsVal = (DashStyle)Enum.Parse(typeof(DashStyle),tr.ReadElementString(),false);
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.DashStyle = dsVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.DashStyle = dsVal; 
							            break;
							        case LoadState.Node: 
									    node.DashStyle = dsVal; 
							            break;
							        case LoadState.Link: 
									    link.DashStyle = dsVal; 
							            break;
							    } // switch
							    break;
						    case  14: // DrawWidth
							    intVal = XmlConvert.ToInt32(tr.ReadElementString());
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.DrawWidth = intVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.DrawWidth = intVal; 
							            break;
							        case LoadState.Node: 
									    node.DrawWidth = intVal; 
							            break;
							        case LoadState.Link: 
									    link.DrawWidth = intVal; 
							            break;
							    } // switch
							    break;
						    case  15: // TextMargin
							    // Both margin values are parsed as integers, read by position as
							    // width then height; text that is not a whole number throws.
							    sizeVal = new Size(XmlConvert.ToInt32(tr.GetAttribute(0)),
								    XmlConvert.ToInt32(tr.GetAttribute(1)));
							    if (load == LoadState.DefNode) dnp.TextMargin = sizeVal;
							    else if (load == LoadState.Node) node.TextMargin = sizeVal;
							    break;
						    case  16: // BackMode
							    bkmVal = (BackMode)Enum.Parse(typeof(BackMode),tr.ReadElementString(),false);
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.BackMode = bkmVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.BackMode = bkmVal; 
							            break;
							        case LoadState.Node: 
									    node.BackMode = bkmVal; 
							            break;
							        case LoadState.Link: 
									    link.BackMode = bkmVal; 
							            break;
							    } // switch
							    break;
						    case  17: // Shape
							    // Shape attribute 0 is the style and attribute 1 the orientation,
							    // matching what both writers emit.
							    shsVal = (ShapeStyle)Enum.Parse(typeof(ShapeStyle), tr.GetAttribute(0), false);
							    shoVal = (ShapeOrientation)Enum.Parse(typeof(ShapeOrientation), tr.GetAttribute(1), false);
							    if (load == LoadState.DefNode)
							    {	dnp.Shape.Style = shsVal; 
								    dnp.Shape.Orientation = shoVal; 
							    } 
                                else if (load == LoadState.Node)
							    {	node.Shape.Style = shsVal; 
								    node.Shape.Orientation = shoVal; 
							    } // if
							    break;
						    case  18: // Shadow
							    shwVal = (ShadowStyle)Enum.Parse(typeof(ShadowStyle), tr.GetAttribute(0), false);
							    // For Shadow, attribute 1 is the ARGB integer, and attributes 2
							    // and 3 are the width and height.
							    colorVal = Color.FromArgb(XmlConvert.ToInt32(tr.GetAttribute(1)));
							    sizeVal = new Size(XmlConvert.ToInt32(tr.GetAttribute(2)),
								    XmlConvert.ToInt32(tr.GetAttribute(3)));
							    if (load == LoadState.DefNode)
							    {	dnp.Shadow.Style = shwVal; 
								    dnp.Shadow.Color = colorVal; 
								    dnp.Shadow.Size  = sizeVal; 
							    }
							    else if (load == LoadState.Node) 
							    {	node.Shadow.Style = shwVal;
								    node.Shadow.Color = colorVal;
								    node.Shadow.Size  = sizeVal;
							    } // if
							    break;
						    case  19: // Alignment
							    alnVal = (Alignment)Enum.Parse(typeof(Alignment),tr.ReadElementString(),false);
							    if (load == LoadState.DefNode) dnp.Alignment = alnVal;
							    else if (load == LoadState.Node) node.Alignment = alnVal;
							    break;
						    case  20: // AutoSize
							    ausVal = (AutoSize)Enum.Parse(typeof(AutoSize),tr.ReadElementString(),false);
							    if (load == LoadState.DefNode) dnp.AutoSize = ausVal;
							    else if (load == LoadState.Node) node.AutoSize = ausVal;
							    break;
						    case  21: // ImagePosition
							    iposVal = (ImagePosition)Enum.Parse(typeof(ImagePosition),tr.ReadElementString(),false);
							    if (load == LoadState.DefNode) dnp.ImagePosition = iposVal;
							    else if (load == LoadState.Node) node.ImagePosition = iposVal;
							    break;
						    case  22: // Trimming
							    trimVal = (StringTrimming)Enum.Parse(typeof(StringTrimming),tr.ReadElementString(),false);
							    if (load == LoadState.DefNode) dnp.Trimming = trimVal;
							    else if (load == LoadState.Node) node.Trimming = trimVal;
							    break;
						    case  23: // GradientMode
							    lgmVal = (LinearGradientMode)Enum.Parse(typeof(LinearGradientMode),tr.ReadElementString(),false);
							    if (load == LoadState.DefNode) dnp.GradientMode = lgmVal;
							    else if (load == LoadState.Node) node.GradientMode = lgmVal;
							    break;
						    case  24: // StartCap
							    lcapVal = (LineCap)Enum.Parse(typeof(LineCap),tr.ReadElementString(),false);
							    if (load == LoadState.DefLink) dlp.StartCap = lcapVal;
							    else if (load == LoadState.Link) link.StartCap = lcapVal;
							    break;
						    case  25: // EndCap
							    lcapVal = (LineCap)Enum.Parse(typeof(LineCap),tr.ReadElementString(),false);
							    if (load == LoadState.DefLink) dlp.EndCap = lcapVal;
							    else if (load == LoadState.Link) link.EndCap = lcapVal;
							    break;
						    case  26: // ArrowDst
							    arsVal = (ArrowStyle)Enum.Parse(typeof(ArrowStyle),tr.GetAttribute(0),false);
							    arzVal = (ArrowSize)Enum.Parse(typeof(ArrowSize),tr.GetAttribute(1),false);
							    angVal = (ArrowAngle)Enum.Parse(typeof(ArrowAngle),tr.GetAttribute(2),false);
							    // The filled flag is true only for the exact string "True".
							    boolVal = tr.GetAttribute(3) == "True";
							    if (load == LoadState.DefLink)
							    {	dlp.ArrowDst.Style  = arsVal;
								    dlp.ArrowDst.Size   = arzVal;
								    dlp.ArrowDst.Angle  = angVal;
								    dlp.ArrowDst.Filled = boolVal;
							    }
							    else if (load == LoadState.Link)
							    {	link.ArrowDst.Style  = arsVal;
								    link.ArrowDst.Size   = arzVal;
								    link.ArrowDst.Angle  = angVal;
								    link.ArrowDst.Filled = boolVal;
							    } // if
							    break;
						    case  27: // ArrowOrg
							    arsVal = (ArrowStyle)Enum.Parse(typeof(ArrowStyle),tr.GetAttribute(0),false);
							    arzVal = (ArrowSize)Enum.Parse(typeof(ArrowSize),tr.GetAttribute(1),false);
							    angVal = (ArrowAngle)Enum.Parse(typeof(ArrowAngle),tr.GetAttribute(2),false);
							    boolVal = tr.GetAttribute(3) == "True";
							    if (load == LoadState.DefLink)
							    {	dlp.ArrowOrg.Style  = arsVal;
								    dlp.ArrowOrg.Size   = arzVal;
								    dlp.ArrowOrg.Angle  = angVal;
								    dlp.ArrowOrg.Filled = boolVal;
							    }
							    else if (load == LoadState.Link)
							    {	link.ArrowOrg.Style  = arsVal;
								    link.ArrowOrg.Size   = arzVal;
								    link.ArrowOrg.Angle  = angVal;
								    link.ArrowOrg.Filled = boolVal;
							} // if
							break;
						    case  28: // ArrowMid
							    arsVal = (ArrowStyle)Enum.Parse(typeof(ArrowStyle),tr.GetAttribute(0),false);
							    arzVal = (ArrowSize)Enum.Parse(typeof(ArrowSize),tr.GetAttribute(1),false);
							    angVal = (ArrowAngle)Enum.Parse(typeof(ArrowAngle),tr.GetAttribute(2),false);
							    boolVal = tr.GetAttribute(3) == "True";
							    if (load == LoadState.DefLink)
							    {	dlp.ArrowMid.Style  = arsVal;
								    dlp.ArrowMid.Size   = arzVal;
								    dlp.ArrowMid.Angle  = angVal;
								    dlp.ArrowMid.Filled = boolVal;
							    }
							    else if (load == LoadState.Link)
							    {	link.ArrowMid.Style  = arsVal;
								    link.ArrowMid.Size   = arzVal;
								    link.ArrowMid.Angle  = angVal;
								    link.ArrowMid.Filled = boolVal;
							    } // if
							    break;
						    case  29: // Line
							    lnsVal = (LineStyle)Enum.Parse(typeof(LineStyle),tr.GetAttribute(0),false);
							    // OrthogonalDynamic and RoundedCorner come from the second and
							    // third attributes of the Line element.
							    bool odVal  = tr.GetAttribute(1) == "True";
							    bool rndVal = tr.GetAttribute(2) == "True";
							    if (load == LoadState.DefLink)
							    {	dlp.Line.Style             = lnsVal;
								    dlp.Line.OrthogonalDynamic = odVal;
								    dlp.Line.RoundedCorner    = rndVal;
							    }
							    else if (load == LoadState.Link)
							    {	link.Line.Style             = lnsVal;
								    link.Line.OrthogonalDynamic = odVal;
								    link.Line.RoundedCorner    = rndVal;
							    } // if
							    break;
						    case  30: // Jump style
							    jumpVal = (Jump)Enum.Parse(typeof(Jump),tr.ReadElementString(),false);
							    if (load == LoadState.Link) link.Jump = jumpVal;
							    else if (load == LoadState.DefLink) dlp.Jump = jumpVal;
							    break;
						    case  31: // LabelEdit
							    // Every boolean element below is true only for the exact text
							    // "True"; anything else, including an empty element, gives false.
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.DefNode) dnp.LabelEdit = boolVal;
							    else if (load == LoadState.Node) node.LabelEdit = boolVal;
							    break;
						    case  32: // Hidden
							    boolVal = tr.ReadElementString() == "True";
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.Hidden = boolVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.Hidden = boolVal; 
							            break;
							        case LoadState.Node: 
							            node.Hidden = boolVal; 
							            break;
							        case LoadState.Link: 
									    link.Hidden = boolVal; 
							            break;
							    } // switch
							    break;
						    case  33: // Selectable
							    boolVal = tr.ReadElementString() == "True";
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.Selectable = boolVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.Selectable = boolVal; 
							            break;
							        case LoadState.Node: 
									    node.Selectable = boolVal; 
							            break;
							        case LoadState.Link: 
									    link.Selectable = boolVal; 
							            break;
							    } // switch
							    break;
						    case  34: // Logical
							    boolVal = tr.ReadElementString() == "True";
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.Logical = boolVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.Logical = boolVal; 
							            break;
							        case LoadState.Node: 
									    node.Logical = boolVal; 
							            break;
							        case LoadState.Link: 
									    link.Logical = boolVal; 
							            break;
							    } // switch
							    break;
						    case  35: // OwnerDraw
							    boolVal = tr.ReadElementString() == "True";
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.OwnerDraw = boolVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.OwnerDraw = boolVal; 
							            break;
							        case LoadState.Node: 
									    node.OwnerDraw = boolVal; 
							            break;
							        case LoadState.Link: 
									    link.OwnerDraw = boolVal; 
							            break;
							    } // switch
							    break;
						    case  36: // Transparent
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.Transparent = boolVal;
							    else if (load == LoadState.DefNode) dnp.Transparent = boolVal;
							    break;
						    case  37: // Gradient
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.Gradient = boolVal;
							    else if (load == LoadState.DefNode) dnp.Gradient = boolVal;
							    break;
						    case  38: // XMoveable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.XMoveable = boolVal;
							    else if (load == LoadState.DefNode) dnp.XMoveable = boolVal;
							    break;
						    case  39: // YMoveable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.YMoveable = boolVal;
							    else if (load == LoadState.DefNode) dnp.YMoveable = boolVal;
							    break;
						    case  40: // XSizeable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.XSizeable = boolVal;
							    else if (load == LoadState.DefNode) dnp.XSizeable = boolVal;
							    break;
						    case  41: // YSizeable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.YSizeable = boolVal;
							    else if (load == LoadState.DefNode) dnp.YSizeable = boolVal;
							    break;
						    case  42: // InLinkable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.InLinkable = boolVal;
							    else if (load == LoadState.DefNode) dnp.InLinkable = boolVal;
							    break;
						    case  43: // OutLinkable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Node) node.OutLinkable = boolVal;
							    else if (load == LoadState.DefNode) dnp.OutLinkable = boolVal;
							    break;
						    case  44: // AdjustDst
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Link) link.AdjustDst = boolVal;
							    else if (load == LoadState.DefLink) dlp.AdjustDst = boolVal;
							    break;
						    case  45: // AdjustOrg
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Link) link.AdjustOrg = boolVal;
							    else if (load == LoadState.DefLink) dlp.AdjustOrg = boolVal;
							    break;
						    case  46: // OrientedText
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Link) link.OrientedText = boolVal;
							    else if (load == LoadState.DefLink) dlp.OrientedText = boolVal;
							    break;
						    case  47: // Rigid
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Link) link.Rigid = boolVal;
							    else if (load == LoadState.DefLink) dlp.Rigid = boolVal;
							    break;
						    case  48: // Stretchable
							    boolVal = tr.ReadElementString() == "True";
							    if (load == LoadState.Link) link.Stretchable = boolVal;
							    else if (load == LoadState.DefLink) dlp.Stretchable = boolVal;
							    break;
						    case  49: // ImageIndex
							    // ImageIndex is parsed only in node or default-node state. In any
							    // other state the element is not read here, and the loop steps
							    // over its text.
							    if (load == LoadState.Node) node.ImageIndex = XmlConvert.ToInt32(tr.ReadElementString());
                                else if (load == LoadState.DefNode) dnp.ImageIndex = XmlConvert.ToInt32(tr.ReadElementString());
							    break;
						    case  50: // ImageLocation
							    // ImageLocation is read by attribute position as X then Y, using
							    // XmlConvert's invariant float format.
							    poiVal = new PointF(XmlConvert.ToSingle(tr.GetAttribute(0)), 
								    XmlConvert.ToSingle(tr.GetAttribute(1)));
							    if (load == LoadState.DefNode) dnp.ImageLocation = poiVal;
							    else if (load == LoadState.Node) node.ImageLocation = poiVal;
							    break;
						    case  51: // Text
							    // An empty Text element reads as an empty string, which replaces
							    // the owner's text.
							    strVal = tr.ReadElementString();
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.Text = strVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.Text = strVal; 
							            break;
							        case LoadState.Node: 
									    node.Text = strVal; 
							            break;
							        case LoadState.Link: 
									    link.Text = strVal; 
							            break;
							    } // switch
							    break;
						    case  52: // Tooltip
							    strVal = tr.ReadElementString();
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.Tooltip = strVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.Tooltip = strVal; 
							            break;
							        case LoadState.Node: 
									    node.Tooltip = strVal; 
							            break;
							        case LoadState.Link: 
									    link.Tooltip = strVal; 
							            break;
							    } // switch
							    break;
						    case  53: // Url
						        strVal = tr.ReadElementString();
							    switch( load )
							    {	case LoadState.DefNode: 
									    dnp.Url = strVal; 
							            break;
							        case LoadState.DefLink: 
									    dlp.Url = strVal; 
							            break;
							        case LoadState.Node: 
									    node.Url = strVal; 
							            break;
							        case LoadState.Link: 
									    link.Url = strVal; 
							            break;
							    } // switch
							    break;
						} // switch
				} // if
			} // while

			// parse complete, add to AddFlow
			af.BeginUpdate();
				// Every node is added before any link is attached, so a link may refer to a node
				// that appears after it in the document.
				foreach(object o in nodelinks)
				if (o is Node)
				{	node = (Node)o;
					af.Nodes.Add(node);
				} // if
			
				ArrayList unlinked = new ArrayList();
				foreach(object o in nodelinks)
				if (o is MyLink)
				{	link = (MyLink)o;
					// A link is attached only when both positions fall inside nodelinks and point
					// at Node entries. Example: with [Node, Node, Link], Org=0 and Dst=1 attach,
					// while Org=-1 (an end left out of a selected save) or Org=2 (the link itself)
					// does not.
					if (link.orgIndex < 0 || link.orgIndex >= nodelinks.Count ||
						link.dstIndex < 0 || link.dstIndex >= nodelinks.Count ||
						!(nodelinks[link.orgIndex] is Node) || !(nodelinks[link.dstIndex] is Node))
					{	// link without valid origin and destination nodes is skipped
						unlinked.Add(link);
						continue;
					} // if
					Node orgNode = (Node)nodelinks[link.orgIndex];
					Node dstNode = (Node)nodelinks[link.dstIndex];
					// Adding through the origin node's OutLinks is the only way a loaded link
					// enters the diagram, so skipped links never become part of it.
					orgNode.OutLinks.Add(link, dstNode);

					// Retrieve PointF's and append to link.Points if PointF[] missing
					if (link.aptf.Count > 0)
					{	// Retrieved only AdjustOrg and ptDst points
						// nPoints removes the adjusted endpoints from the count, leaving the
						// number of interior points the document held. Example: three Point
						// elements with AdjustOrg set and AdjustDst clear give nPoints 2.
						int nPoints = link.aptf.Count;
						if (link.AdjustOrg) nPoints--;
						if (link.AdjustDst) nPoints--;
						// Append Points
						if (link.Line.Style == LineStyle.Routed ||
							link.Line.Style == LineStyle.Straight)
						{	// Inefficient link.Points.Add-append might reallocate memory
                            // For a link whose two ends are the same node, two fewer placeholders
                            // are added. If nPoints drops to zero or below, the loop adds none.
                            if (link.Org.Index == link.Dst.Index) // self linked nodes
                                nPoints -= 2; 
							// Placeholders are appended only for Routed and Straight styles. Other
							// styles keep the points the link already has, and values are copied
							// into those.
							for (int n = 0; n < nPoints; n++)
								link.Points.Add(new PointF(0, 0)); // fill points
						} // if
						// Assign values to link.Points
						int ni1 = (link.AdjustOrg ? 0 : 1);
						// ni1 and ni2 choose which positions take values from the document. Index
						// 0 is filled only with AdjustOrg, the last index only with AdjustDst, and
						// everything in between always. Example: with four points, AdjustOrg true
						// and AdjustDst false, positions 0 to 2 take aptf[0] to aptf[2] and the
						// last point stays as it is.
						int ni2 = (link.AdjustDst ? link.Points.Count : link.Points.Count - 1);
						int nAP = 0;
						// The nAP bound stops the copy when the document held fewer points than
						// there are positions, so any remaining positions keep their current
						// values.
						for (int n = ni1; n < ni2 && nAP < link.aptf.Count; n++)
							link.Points[n] = (PointF)link.aptf[nAP++];
					} // if
				} // if

				// Skipped links are removed only after every link has been resolved, because Org
				// and Dst refer to positions in the list before any removal.
				foreach(object o in unlinked)
					nodelinks.Remove(o);

			// ZOrder follows the list after removal, so it has no gaps. Example: [Node, Node,
			// skipped Link, Node] gives the last node ZOrder 2, not 3.
			for (int i = 0; i < nodelinks.Count; i++)
			{	// second iterate to keep IDs
				object o = nodelinks[i];
				if (o is Node)
				{	node = (Node)o;
					node.ZOrder = i;
				}
				else if (o is MyLink)
				{	((Link)o).ZOrder = i;
				} // if
			} // for
			
			// Only items that reached the diagram are selected here, since skipped links were
			// already removed from nodelinks.
			if( selected) 
			{	for (int i=0; i<nodelinks.Count; i++ )
				{	((Item)nodelinks[i]).Selected = true;
				} // for
			} // if
			
			af.EndUpdate();
			
			// Defaults replace af's own only now, after every item was built from them. Passing
			// false keeps af's defaults, although the loaded items still used the document's
			// defaults.
			if(acceptDefaultValues)
			{	// finish - set flow properties
				af.DefNodeProp = dnp;
				af.DefLinkProp = dlp;
			} // if
		} // XMLToFlow2
		
		// /////////////////////////////////////////////////////////////////////
		// Load and Save Font
		// /////////////////////////////////////////////////////////////////////
		static private void FontToXML(XmlTextWriter tw, Font font)
		{	// begin font element
			// write attributes
			tw.WriteStartElement("Font");
			// XMLToFont reads these six attributes by position, so the order Name, Size, Bold,
			// Italic, Strikeout, Underline must not change. Size goes through XmlConvert so that
			// it stays culture-independent.
			tw.WriteAttributeString("Name", font.Name);
			tw.WriteAttributeString("Size", XmlConvert.ToString(font.Size));
			tw.WriteAttributeString("Bold", font.Bold ? "True" : "False");
			tw.WriteAttributeString("Italic", font.Italic ? "True" : "False");
			tw.WriteAttributeString("Strikeout", font.Strikeout ? "True" : "False");
			tw.WriteAttributeString("Underline", font.Underline ? "True" : "False");
			// end font element
			tw.WriteEndElement();
		} // FontToXML

		/// <summary>Load font from the attributes of the current Font element.
		/// Leave position on the Font element</summary>
		/// <param name='tr'>XMLTextReader, on Font startelement</param>
		static private Font XMLToFont(XmlTextReader tr)
		{ string name = tr.GetAttribute(0);
			// The style flags are ORed onto Regular. Example: Bold "True" and Underline "True"
			// with the others "False" give Bold | Underline.
			float size = XmlConvert.ToSingle(tr.GetAttribute(1));
			FontStyle fontstyle = FontStyle.Regular;
			if (tr.GetAttribute(2) == "True") fontstyle |= FontStyle.Bold;
			if (tr.GetAttribute(3) == "True") fontstyle |= FontStyle.Italic;
			if (tr.GetAttribute(4) == "True") fontstyle |= FontStyle.Strikeout;
			if (tr.GetAttribute(5) == "True") fontstyle |= FontStyle.Underline;
			return new Font(name, size, fontstyle);
		} // XMLToFont

		// /////////////////////////////////////////////////////////////////////
		// Load and Save Image
		// /////////////////////////////////////////////////////////////////////

        /// <summary>Saves Image to XML format in TextWriter</summary>
        /// <param name='tw'>XML formatted text stream writer</param>
        /// <param name='image'>Source Image</param>
		static public void ImageToXML(XmlTextWriter tw, Image image)
		{	// begin image element
			tw.WriteStartElement("Image");

            // The image is saved into a memory stream in its own RawFormat and then copied out in
            // 1000-byte chunks as base64. Example: 2500 bytes are read as 1000, 1000 and 500, and
            // the loop ends after the 500 because that is under 1000. With exactly 2000 bytes, a
            // third read returns 0, writes nothing, and ends the loop.
            MemoryStream mem = new MemoryStream();
			image.Save(mem, image.RawFormat); // save as native format
			mem.Position = 0;
			byte[] bytes = new byte[1000];
			int nBytes = 0;
			BinaryReader br = new BinaryReader(mem);
			do
			{	nBytes = br.Read(bytes, 0, 1000);
				tw.WriteBase64(bytes, 0, nBytes); // most efficient method for raw data
			} while (1000 <= nBytes);
			mem.Flush();
			mem.Close();
			
			// end image element
			tw.WriteEndElement();
		} // ImageToXML

		/// <summary>Load member Image from current XMLTextReader position.
		/// Leave position on End Image element</summary>
		/// <param name='tr'>XMLTextReader, after Image startelement</param>
		static public Image XMLToImage(XmlTextReader tr)
		{	// read the base64 content in chunks
			// ReadBase64 decodes the current element's content into the buffer and returns 0 once
			// the content is used up. Every chunk is appended to mem. An Image element with no
			// content leaves mem empty, and Image.FromStream throws ArgumentException on it.
			MemoryStream mem = new MemoryStream();
			byte[] bytes = new byte[1000];
			int nBytes = tr.ReadBase64(bytes, 0, 1000);
			while (nBytes != 0)
			{	mem.Write(bytes,0,nBytes);
				nBytes = tr.ReadBase64(bytes, 0, 1000);
			} // while
						
			// The stream is rewound before decoding and is not closed, since the returned
			// image may still read from it.
			mem.Position = 0;
			return Image.FromStream(mem);
		} // XMLToImage

        /// <summary>
        /// Owner states for XMLToFlow2: Initial before the root, then whichever owner element was
        /// entered last.
        /// </summary>
        private enum LoadState { Initial, AddFlow, DefNode, DefLink, Node, Link, Image }

        // /////////////////////////////////////////////////////////////////////
        /// <summary>Internal use, extends Link to link indices, adjust points</summary>
        class MyLink : Link
        {
            /// <summary>
            /// Position of the origin node in the combined node-and-link list, taken from the Org
            /// attribute. It may be -1 or out of range, in which case the link is skipped.
            /// </summary>
            internal int orgIndex;
            /// <summary>
            /// Position of the destination node, taken from the Dst attribute, under the same rules
            /// as orgIndex.
            /// </summary>
            internal int dstIndex;
            /// <summary>
            /// Point elements of the link in document order, held as boxed PointF values until they
            /// are copied into Points after attachment.
            /// </summary>
            internal ArrayList aptf;

            /// <summary>
            /// Keeps every MyLink built from a DefLink, so it starts from the loaded link defaults.
            /// </summary>
            private MyLink() { } // block
            /// <summary>
            /// Starts with both indexes at 0 and an empty point list; XMLToFlow2 sets the indexes
            /// from the Link attributes right after construction.
            /// </summary>
            internal MyLink(DefLink dl) : base(dl)
            { orgIndex = 0; dstIndex = 0; aptf = new ArrayList(); }
        } // MyLink
        // /////////////////////////////////////////////////////////////////////
    } // Serial
 
} // Lassalle.XMLFlow
