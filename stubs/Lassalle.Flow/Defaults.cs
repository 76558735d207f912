// Stand-in for the diagram control that Lassalle.XMLFlow serialises: the default node and link
// settings, the parts they hold and the enums that the serialiser parses. Only the members that
// the serialiser calls are here.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace Lassalle.Flow
{
	// Enums that the serialiser parses by name: the built-in member first, then one more
	public enum ShapeStyle { Rectangle, Ellipse }
	public enum ShapeOrientation { Normal, Rotated }
	public enum ShadowStyle { None, RightBottom }
	public enum Alignment { Default, LeftTop }
	public enum AutoSize { None, NodeToText }
	public enum ImagePosition { Center, LeftTop }
	public enum BackMode { Normal, Transparent }
	public enum ArrowStyle { None, Arrow }
	public enum ArrowSize { Medium, Large }
	public enum ArrowAngle { Deg30, Deg45 }
	public enum LineStyle { Straight, Routed }
	public enum Jump { None, Arc }

	/// <summary>Base of the objects that only hold values: each value is a public property.</summary>
	public abstract class Values
	{
		/// <summary>True when both hold the same values, part by part</summary>
		internal static bool Same(object a, object b)
		{	if (!(a is Values))
				return Equals(a, b);
			foreach (PropertyInfo p in a.GetType().GetProperties())
				if (!Same(p.GetValue(a), p.GetValue(b)))
					return false;
			return true;
		} // Same

		/// <summary>Gives dst every value of src, with its own copy of each part</summary>
		internal static void Copy(object src, object dst)
		{	foreach (PropertyInfo p in src.GetType().GetProperties())
			{	object value = p.GetValue(src);
				if (value is Values)
					value = ((Values)value).MemberwiseClone();
				dst.GetType().GetProperty(p.Name).SetValue(dst, value);
			} // foreach
		} // Copy

		/// <summary>True when the named value differs from the built-in one</summary>
		protected bool Differs(string name)
		{	PropertyInfo p = GetType().GetProperty(name);
			return !Same(p.GetValue(this), p.GetValue(Activator.CreateInstance(GetType())));
		} // Differs
	} // Values

	/// <summary>Shape of a node</summary>
	public class Shape : Values
	{	/// <summary>Outline</summary>
		public ShapeStyle Style { get; set; }
		/// <summary>Orientation of the outline</summary>
		public ShapeOrientation Orientation { get; set; }
	} // Shape

	/// <summary>Shadow of a node</summary>
	public class Shadow : Values
	{	/// <summary>Where the shadow falls</summary>
		public ShadowStyle Style { get; set; }
		/// <summary>Shadow colour</summary>
		public Color Color { get; set; } = Color.Gray;
		/// <summary>Shadow offset</summary>
		public Size Size { get; set; } = new Size(4, 4);
	} // Shadow

	/// <summary>Line of a link</summary>
	public class Line : Values
	{	/// <summary>How the line runs through its points</summary>
		public LineStyle Style { get; set; }
		/// <summary>Orthogonal segments follow the nodes</summary>
		public bool OrthogonalDynamic { get; set; }
		/// <summary>Corners are rounded</summary>
		public bool RoundedCorner { get; set; }
	} // Line

	/// <summary>Arrow at an end or the middle of a link</summary>
	public class Arrow : Values
	{	/// <summary>Head</summary>
		public ArrowStyle Style { get; set; }
		/// <summary>Size of the head</summary>
		public ArrowSize Size { get; set; }
		/// <summary>Angle of the head</summary>
		public ArrowAngle Angle { get; set; }
		/// <summary>Head is filled</summary>
		public bool Filled { get; set; }
	} // Arrow

	/// <summary>Settings that the default node and the default link share</summary>
	public abstract class DefItem : Values
	{	/// <summary>Text font</summary>
		public Font Font { get; set; } = Control.DefaultFont;
		/// <summary>Outline colour</summary>
		public Color DrawColor { get; set; } = Color.Black;
		/// <summary>Text colour</summary>
		public Color TextColor { get; set; } = Color.Black;
		/// <summary>Outline dashes</summary>
		public DashStyle DashStyle { get; set; }
		/// <summary>Outline width</summary>
		public int DrawWidth { get; set; } = 1;
		/// <summary>Text background</summary>
		public BackMode BackMode { get; set; }
		/// <summary>Not drawn</summary>
		public bool Hidden { get; set; }
		/// <summary>Can be selected</summary>
		public bool Selectable { get; set; } = true;
		/// <summary>Takes part in the diagram's logic</summary>
		public bool Logical { get; set; } = true;
		/// <summary>Drawn by the program</summary>
		public bool OwnerDraw { get; set; }
		/// <summary>Text</summary>
		public string Text { get; set; }
		/// <summary>Tooltip text</summary>
		public string Tooltip { get; set; }
		/// <summary>Link to a document</summary>
		public string Url { get; set; }

		/// <summary>True when Font is not the built-in one</summary>
		public bool ShouldSerializeFont() { return Differs(nameof(Font)); }
		/// <summary>True when DrawColor is not the built-in one</summary>
		public bool ShouldSerializeDrawColor() { return Differs(nameof(DrawColor)); }
		/// <summary>True when TextColor is not the built-in one</summary>
		public bool ShouldSerializeTextColor() { return Differs(nameof(TextColor)); }
	} // DefItem

	/// <summary>Settings that a new node starts with</summary>
	public class DefNode : DefItem
	{	/// <summary>Fill colour</summary>
		public Color FillColor { get; set; } = Color.White;
		/// <summary>Second colour of a gradient fill</summary>
		public Color GradientColor { get; set; } = Color.White;
		/// <summary>Outline</summary>
		public Shape Shape { get; set; } = new Shape();
		/// <summary>Shadow</summary>
		public Shadow Shadow { get; set; } = new Shadow();
		/// <summary>How the size follows the content</summary>
		public AutoSize AutoSize { get; set; }
		/// <summary>Text alignment</summary>
		public Alignment Alignment { get; set; }
		/// <summary>Margin around the text</summary>
		public Size TextMargin { get; set; }
		/// <summary>Text trimming</summary>
		public StringTrimming Trimming { get; set; }
		/// <summary>Direction of a gradient fill</summary>
		public LinearGradientMode GradientMode { get; set; } = LinearGradientMode.ForwardDiagonal;
		/// <summary>Not filled</summary>
		public bool Transparent { get; set; }
		/// <summary>Filled with a gradient</summary>
		public bool Gradient { get; set; }
		/// <summary>Can be moved across</summary>
		public bool XMoveable { get; set; } = true;
		/// <summary>Can be moved up and down</summary>
		public bool YMoveable { get; set; } = true;
		/// <summary>Can be sized across</summary>
		public bool XSizeable { get; set; } = true;
		/// <summary>Can be sized up and down</summary>
		public bool YSizeable { get; set; } = true;
		/// <summary>Links can end here</summary>
		public bool InLinkable { get; set; } = true;
		/// <summary>Links can start here</summary>
		public bool OutLinkable { get; set; } = true;
		/// <summary>Text can be edited in place</summary>
		public bool LabelEdit { get; set; } = true;
		/// <summary>Index in the control's images, -1 for none</summary>
		public int ImageIndex { get; set; } = -1;
		/// <summary>Where the image stands</summary>
		public PointF ImageLocation { get; set; }
		/// <summary>Where the image stands in the node</summary>
		public ImagePosition ImagePosition { get; set; }

		/// <summary>True when FillColor is not the built-in one</summary>
		public bool ShouldSerializeFillColor() { return Differs(nameof(FillColor)); }
		/// <summary>True when GradientColor is not the built-in one</summary>
		public bool ShouldSerializeGradientColor() { return Differs(nameof(GradientColor)); }
		/// <summary>True when Shape is not the built-in one</summary>
		public bool ShouldSerializeShape() { return Differs(nameof(Shape)); }
		/// <summary>True when Shadow is not the built-in one</summary>
		public bool ShouldSerializeShadow() { return Differs(nameof(Shadow)); }
		/// <summary>True when TextMargin is not the built-in one</summary>
		public bool ShouldSerializeTextMargin() { return Differs(nameof(TextMargin)); }
		/// <summary>True when ImageLocation is not the built-in one</summary>
		public bool ShouldSerializeImageLocation() { return Differs(nameof(ImageLocation)); }
	} // DefNode

	/// <summary>Settings that a new link starts with</summary>
	public class DefLink : DefItem
	{	/// <summary>How the link crosses others</summary>
		public Jump Jump { get; set; }
		/// <summary>Cap at the origin</summary>
		public LineCap StartCap { get; set; }
		/// <summary>Cap at the destination</summary>
		public LineCap EndCap { get; set; }
		/// <summary>Line</summary>
		public Line Line { get; set; } = new Line();
		/// <summary>Arrow at the destination</summary>
		public Arrow ArrowDst { get; set; } = new Arrow();
		/// <summary>Arrow at the origin</summary>
		public Arrow ArrowOrg { get; set; } = new Arrow();
		/// <summary>Arrow in the middle</summary>
		public Arrow ArrowMid { get; set; } = new Arrow();
		/// <summary>Text follows the line</summary>
		public bool OrientedText { get; set; }
		/// <summary>Moves whole with its nodes</summary>
		public bool Rigid { get; set; }
		/// <summary>First point is kept where it is set, not put on the origin node</summary>
		public bool AdjustOrg { get; set; }
		/// <summary>Last point is kept where it is set, not put on the destination node</summary>
		public bool AdjustDst { get; set; }
		/// <summary>Points can be added by dragging</summary>
		public bool Stretchable { get; set; } = true;

		/// <summary>True when Line is not the built-in one</summary>
		public bool ShouldSerializeLine() { return Differs(nameof(Line)); }
		/// <summary>True when ArrowDst is not the built-in one</summary>
		public bool ShouldSerializeArrowDst() { return Differs(nameof(ArrowDst)); }
		/// <summary>True when ArrowOrg is not the built-in one</summary>
		public bool ShouldSerializeArrowOrg() { return Differs(nameof(ArrowOrg)); }
		/// <summary>True when ArrowMid is not the built-in one</summary>
		public bool ShouldSerializeArrowMid() { return Differs(nameof(ArrowMid)); }
	} // DefLink
} // Lassalle.Flow
