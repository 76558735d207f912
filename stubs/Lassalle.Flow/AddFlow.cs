// Stand-in for the diagram control that Lassalle.XMLFlow serialises: the control itself. It
// draws nothing but keeps the diagram for real. Only the members that the serialiser calls are
// here.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Lassalle.Flow
{
	/// <summary>Control that holds a diagram of nodes and links</summary>
	public class AddFlow : Control
	{	internal readonly List<Item> items = new List<Item>();

		/// <summary>Settings that new nodes start with</summary>
		public DefNode DefNodeProp { get; set; } = new DefNode();
		/// <summary>Settings that new links start with</summary>
		public DefLink DefLinkProp { get; set; } = new DefLink();
		/// <summary>Pictures that the nodes show by index</summary>
		public List<Image> Images { get; } = new List<Image>();
		/// <summary>Every node and link in Z order</summary>
		public ItemsCollection Items { get { return new ItemsCollection(items); } }
		/// <summary>The selected nodes and links in Z order</summary>
		public ItemsCollection SelectedItems { get { return new ItemsCollection(items.FindAll(item => item.Selected)); } }
		/// <summary>The nodes</summary>
		public NodeCollection Nodes { get { return new NodeCollection(this); } }

		/// <summary>True when any default node value is not the built-in one</summary>
		public bool ShouldSerializeDefNodeProp() { return !Values.Same(DefNodeProp, new DefNode()); }
		/// <summary>True when any default link value is not the built-in one</summary>
		public bool ShouldSerializeDefLinkProp() { return !Values.Same(DefLinkProp, new DefLink()); }

		/// <summary>Starts a batch of changes</summary>
		public void BeginUpdate() { }
		/// <summary>Ends a batch of changes and lays the links out again: each end that is not
		/// adjusted is put back on its node</summary>
		public void EndUpdate()
		{	foreach (Item item in items)
			{	Link link = item as Link;
				if (link == null)
					continue;
				if (!link.AdjustOrg)
					link.Points[0] = link.Org.Center;
				if (!link.AdjustDst)
					link.Points[link.Points.Count - 1] = link.Dst.Center;
			} // foreach
		} // EndUpdate
	} // AddFlow
} // Lassalle.Flow
