// Stand-in for the diagram control that Lassalle.XMLFlow serialises: the items of a diagram,
// nodes and links. It draws nothing but keeps the diagram for real. Only the members that the
// serialiser calls are here.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Lassalle.Flow
{
	/// <summary>A node or a link of a diagram</summary>
	public abstract class Item
	{	internal AddFlow owner;

		/// <summary>Selected in its control</summary>
		public bool Selected { get; set; }
		/// <summary>Position in its control's Items; setting it moves the item there</summary>
		public int ZOrder
		{	get { return owner.items.IndexOf(this); }
			set { owner.items.Remove(this); owner.items.Insert(value, this); }
		} // ZOrder
		/// <summary>Any object of the program's</summary>
		public object Tag { get; set; }

		/// <summary>Text font</summary>
		public Font Font { get; set; }
		/// <summary>Outline colour</summary>
		public Color DrawColor { get; set; }
		/// <summary>Text colour</summary>
		public Color TextColor { get; set; }
		/// <summary>Outline dashes</summary>
		public DashStyle DashStyle { get; set; }
		/// <summary>Outline width</summary>
		public int DrawWidth { get; set; }
		/// <summary>Text background</summary>
		public BackMode BackMode { get; set; }
		/// <summary>Not drawn</summary>
		public bool Hidden { get; set; }
		/// <summary>Can be selected</summary>
		public bool Selectable { get; set; }
		/// <summary>Takes part in the diagram's logic</summary>
		public bool Logical { get; set; }
		/// <summary>Drawn by the program</summary>
		public bool OwnerDraw { get; set; }
		/// <summary>Text</summary>
		public string Text { get; set; }
		/// <summary>Tooltip text</summary>
		public string Tooltip { get; set; }
		/// <summary>Link to a document</summary>
		public string Url { get; set; }
	} // Item

	/// <summary>A node: a rectangle and the links that leave it</summary>
	public class Node : Item
	{	/// <summary>New node with every value of the default node</summary>
		public Node(DefNode def)
		{	Values.Copy(def, this);
			OutLinks = new LinkCollection(this);
		} // Node

		/// <summary>Position and size</summary>
		public RectangleF Rect { get; set; }
		/// <summary>Position in its control's Items</summary>
		public int Index { get { return ZOrder; } }
		/// <summary>The links that leave this node</summary>
		public LinkCollection OutLinks { get; private set; }
		internal PointF Center { get { return new PointF(Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2); } }

		/// <summary>Fill colour</summary>
		public Color FillColor { get; set; }
		/// <summary>Second colour of a gradient fill</summary>
		public Color GradientColor { get; set; }
		/// <summary>Outline</summary>
		public Shape Shape { get; set; }
		/// <summary>Shadow</summary>
		public Shadow Shadow { get; set; }
		/// <summary>How the size follows the content</summary>
		public AutoSize AutoSize { get; set; }
		/// <summary>Text alignment</summary>
		public Alignment Alignment { get; set; }
		/// <summary>Margin around the text</summary>
		public Size TextMargin { get; set; }
		/// <summary>Text trimming</summary>
		public StringTrimming Trimming { get; set; }
		/// <summary>Direction of a gradient fill</summary>
		public LinearGradientMode GradientMode { get; set; }
		/// <summary>Not filled</summary>
		public bool Transparent { get; set; }
		/// <summary>Filled with a gradient</summary>
		public bool Gradient { get; set; }
		/// <summary>Can be moved across</summary>
		public bool XMoveable { get; set; }
		/// <summary>Can be moved up and down</summary>
		public bool YMoveable { get; set; }
		/// <summary>Can be sized across</summary>
		public bool XSizeable { get; set; }
		/// <summary>Can be sized up and down</summary>
		public bool YSizeable { get; set; }
		/// <summary>Links can end here</summary>
		public bool InLinkable { get; set; }
		/// <summary>Links can start here</summary>
		public bool OutLinkable { get; set; }
		/// <summary>Text can be edited in place</summary>
		public bool LabelEdit { get; set; }
		/// <summary>Index in the control's images, -1 for none</summary>
		public int ImageIndex { get; set; }
		/// <summary>Where the image stands</summary>
		public PointF ImageLocation { get; set; }
		/// <summary>Where the image stands in the node</summary>
		public ImagePosition ImagePosition { get; set; }
	} // Node

	/// <summary>A link from its origin node to its destination node through its points</summary>
	public class Link : Item
	{	/// <summary>For subclasses</summary>
		protected Link()
		{ Points = new List<PointF>(); }
		/// <summary>New link with every value of the default link</summary>
		public Link(DefLink def) : this()
		{ Values.Copy(def, this); }

		/// <summary>Origin node</summary>
		public Node Org { get; internal set; }
		/// <summary>Destination node</summary>
		public Node Dst { get; internal set; }
		/// <summary>The points, from the origin to the destination</summary>
		public List<PointF> Points { get; private set; }

		/// <summary>How the link crosses others</summary>
		public Jump Jump { get; set; }
		/// <summary>Cap at the origin</summary>
		public LineCap StartCap { get; set; }
		/// <summary>Cap at the destination</summary>
		public LineCap EndCap { get; set; }
		/// <summary>Line</summary>
		public Line Line { get; set; }
		/// <summary>Arrow at the destination</summary>
		public Arrow ArrowDst { get; set; }
		/// <summary>Arrow at the origin</summary>
		public Arrow ArrowOrg { get; set; }
		/// <summary>Arrow in the middle</summary>
		public Arrow ArrowMid { get; set; }
		/// <summary>Text follows the line</summary>
		public bool OrientedText { get; set; }
		/// <summary>Moves whole with its nodes</summary>
		public bool Rigid { get; set; }
		/// <summary>First point is kept where it is set, not put on the origin node</summary>
		public bool AdjustOrg { get; set; }
		/// <summary>Last point is kept where it is set, not put on the destination node</summary>
		public bool AdjustDst { get; set; }
		/// <summary>Points can be added by dragging</summary>
		public bool Stretchable { get; set; }
	} // Link

	/// <summary>The links that leave a node</summary>
	public class LinkCollection
	{	readonly Node node;
		readonly List<Link> links = new List<Link>();
		internal LinkCollection(Node node) { this.node = node; }

		/// <summary>Number of links</summary>
		public int Count { get { return links.Count; } }

		/// <summary>Attaches the link from this node to dst and puts it into the diagram. A link
		/// from a node to itself gets two more points around the node.</summary>
		public void Add(Link link, Node dst)
		{	link.Org = node;
			link.Dst = dst;
			link.Points.Clear();
			link.Points.Add(node.Center);
			if (dst == node)
			{	RectangleF r = node.Rect;
				link.Points.Add(new PointF(r.Right + r.Width / 2, node.Center.Y));
				link.Points.Add(new PointF(r.Right + r.Width / 2, r.Bottom + r.Height / 2));
			} // if
			link.Points.Add(dst.Center);
			link.owner = node.owner;
			node.owner.items.Add(link);
			links.Add(link);
		} // Add
	} // LinkCollection

	/// <summary>Items of a diagram in Z order</summary>
	public class ItemsCollection : IEnumerable
	{	readonly List<Item> items;
		internal ItemsCollection(List<Item> items) { this.items = items; }

		/// <summary>Position of the item, -1 when it is not here</summary>
		public int IndexOf(Item item) { return items.IndexOf(item); }
		/// <summary>Enumerates the items in Z order</summary>
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	} // ItemsCollection

	/// <summary>The nodes of a diagram</summary>
	public class NodeCollection : IEnumerable
	{	readonly AddFlow owner;
		internal NodeCollection(AddFlow owner) { this.owner = owner; }

		/// <summary>Number of nodes</summary>
		public int Count { get { return owner.items.FindAll(item => item is Node).Count; } }
		/// <summary>Puts the node into the diagram</summary>
		public void Add(Node node)
		{	node.owner = owner;
			owner.items.Add(node);
		} // Add
		/// <summary>Enumerates the nodes in Z order</summary>
		public IEnumerator GetEnumerator() { return owner.items.FindAll(item => item is Node).GetEnumerator(); }
	} // NodeCollection
} // Lassalle.Flow
