/*
 * Tests that Serial writes an AddFlow diagram to XML and reads it back into a control. The Save
 * and Load helpers run FlowToXML and XMLToFlow on in-memory strings, and AddNode and AddLink build
 * small diagrams. Each test either inspects the saved XML directly or loads it and compares the
 * result with the source. The areas covered are selection-only saves, embedded images, default
 * properties, and input with bad link ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Lassalle.Flow;
using Lassalle.XMLFlow;
using Xunit;

public class SerialTests
{
	/// <summary>
	/// Returns the XML as text. With selected set, only selected items are written, and with images
	/// set the image list is written too.
	/// </summary>
	static string Save(AddFlow af, bool selected = false, bool images = false)
	{	StringWriter sw = new StringWriter();
		Serial.FlowToXML(new XmlTextWriter(sw), af, selected, images);
		return sw.ToString();
	}

	/// <summary>
	/// Fills the given control, or a new one when af is null. The flags are passed through in the
	/// order selected, images, defaults.
	/// </summary>
	static AddFlow Load(string xml, AddFlow af = null, bool selected = false, bool images = false, bool defaults = true)
	{	af = af ?? new AddFlow();
		Serial.XMLToFlow(new XmlTextReader(new StringReader(xml)), af, selected, images, defaults);
		return af;
	}

	static Node AddNode(AddFlow af, string text, float left)
	{	Node node = new Node(af.DefNodeProp) { Rect = new RectangleF(left, 10, 40, 20), Text = text };
		af.Nodes.Add(node);
		return node;
	}

	static Link AddLink(AddFlow af, Node org, Node dst)
	{	Link link = new Link(af.DefLinkProp);
		// Adding through the origin's OutLinks gives the link a point list with both ends, so
		// later code can insert bend points at index 1.
		org.OutLinks.Add(link, dst);
		return link;
	}

	static Image Png(int width, int height)
	{	Bitmap bitmap = new Bitmap(width, height);
		for (int x = 0; x < width; x++)
			bitmap.SetPixel(x, height - 1, Color.FromArgb(255, 10 * x, 200, 30));
		MemoryStream mem = new MemoryStream();
		bitmap.Save(mem, ImageFormat.Png);
		// The stream stays open because GDI+ reads the image from it later.
		return Image.FromStream(mem);
	}

	/// <summary>
	/// Items lists nodes and links interleaved in the order they were added, which the order checks
	/// rely on.
	/// </summary>
	static List<Item> Items(AddFlow af) { return af.Items.Cast<Item>().ToList(); }

	[Fact]
	public void SaveWritesCountsDifferingDefaultsNodesAndLinks()
	{	AddFlow af = new AddFlow();
		af.DefNodeProp.FillColor = Color.Yellow;
		Node a = AddNode(af, "A", 0), b = AddNode(af, "B", 100);
		b.DrawWidth = 3;
		Link link = AddLink(af, a, b);
		link.Points.Insert(1, new PointF(60, 80));
		link.Tag = "t";

		XElement root = XDocument.Parse(Save(af)).Root;
		Assert.Equal("2", (string)root.Attribute("Nodes"));
		Assert.Equal("1", (string)root.Attribute("Links"));
		Assert.Equal(af.ProductVersion, (string)root.Element("Version"));
		// Only the changed FillColor appears under DefaultNode, and DefaultLink is left out
		// entirely because nothing in it was changed.
		Assert.Equal(new[] { "FillColor" }, root.Element("DefaultNode").Elements().Select(e => e.Name.LocalName));
		Assert.Null(root.Element("DefaultLink"));
		XElement[] nodes = root.Elements("Node").ToArray();
		Assert.Equal("100", (string)nodes[1].Attribute("Left"));
		// Node B writes only DrawWidth and Text, the values that differ from the defaults.
		Assert.Equal(new[] { "DrawWidth", "Text" }, nodes[1].Elements().Select(e => e.Name.LocalName));
		XElement xlink = root.Element("Link");
		// Org and Dst are the indexes of the end nodes in saved node order, here A = 0 and B = 1.
		Assert.Equal(new[] { "0", "1" }, new[] { (string)xlink.Attribute("Org"), (string)xlink.Attribute("Dst") });
		Assert.Equal("80", (string)xlink.Element("Point").Attribute("Y"));
		Assert.Equal("t", (string)xlink.Element("Tag"));
	}

	[Fact]
	public void SelectedSaveKeepsLinksBetweenSelectedNodes()
	{	AddFlow af = new AddFlow();
		Node a = AddNode(af, "A", 0), b = AddNode(af, "B", 100), c = AddNode(af, "C", 200);
		AddLink(af, a, c);
		Node d = AddNode(af, "D", 300), e = AddNode(af, "E", 400), f = AddNode(af, "F", 500);
		AddLink(af, b, e);
		// Every item except C is selected, so link A→C loses an end and is dropped, while B→E
		// survives.
		foreach (Item item in Items(af))
			item.Selected = item != c;

		AddFlow loaded = Load(Save(af, true));
		Assert.Equal("A B D E F", string.Join(" ", loaded.Nodes.Cast<Node>().Select(n => n.Text)));
		Link link = Assert.Single(Items(loaded).OfType<Link>());
		Assert.Equal("B", link.Org.Text);
		Assert.Equal("E", link.Dst.Text);
	}

	[Fact]
	public void SaveWithImagesWritesEachImageInBase64()
	{	AddFlow af = new AddFlow();
		af.Images.Add(Png(3, 2));
		af.Images.Add(Png(5, 4));

		XElement[] images = XDocument.Parse(Save(af, false, true)).Root.Elements("Image").ToArray();
		Assert.Equal(2, images.Length);
		// Each Image element holds the encoded image in base64.
		Image second = Image.FromStream(new MemoryStream(Convert.FromBase64String(images[1].Value)));
		Assert.Equal(new Size(5, 4), second.Size);
		Assert.Empty(XDocument.Parse(Save(af)).Root.Elements("Image"));
	}

	[Fact]
	public void LoadRebuildsDiagramAndSavesTheSameDocument()
	{	AddFlow af = new AddFlow();
		af.DefNodeProp.Shape.Style = ShapeStyle.Ellipse;
		af.DefLinkProp.ArrowDst.Style = ArrowStyle.Arrow;
		Node a = AddNode(af, "A", 0), b = AddNode(af, "B", 100);
		a.Shadow.Style = ShadowStyle.RightBottom;
		a.Tag = "first";
		Link bent = AddLink(af, a, b);
		bent.Line.Style = LineStyle.Routed;
		bent.Points.Insert(1, new PointF(50, 70));
		bent.Points.Insert(2, new PointF(90, 70));
		Node c = AddNode(af, "C", 200);
		Link adjusted = AddLink(af, b, c);
		adjusted.AdjustOrg = adjusted.AdjustDst = true;
		// The end points are moved off the node edges, and the test checks they come back
		// unchanged.
		adjusted.Points[0] = new PointF(141, 12);
		adjusted.Points[1] = new PointF(199, 29);
		Link loop = AddLink(af, c, c);
		// This link starts and ends on node C.
		loop.Points[1] = new PointF(300, 5);
		string xml = Save(af);

		AddFlow loaded = Load(xml);
		List<Item> items = Items(loaded);
		Assert.Equal(new[] { "A", "B", "Link", "C", "Link", "Link" },
			items.Select(item => item is Node ? ((Node)item).Text : "Link"));
		Node la = (Node)items[0];
		Assert.Equal(ShapeStyle.Ellipse, la.Shape.Style);
		Assert.Equal(ShadowStyle.RightBottom, la.Shadow.Style);
		Assert.Equal("first", la.Tag);
		Assert.Equal(a.Rect, la.Rect);
		Link lbent = (Link)items[2], ladjusted = (Link)items[4], lloop = (Link)items[5];
		Assert.Same(la, lbent.Org);
		Assert.Same(items[1], lbent.Dst);
		Assert.Equal(ArrowStyle.Arrow, lbent.ArrowDst.Style);
		Assert.Equal(bent.Points, lbent.Points);
		Assert.Equal(adjusted.Points, ladjusted.Points);
		Assert.Same(items[3], lloop.Org);
		Assert.Equal(loop.Points, lloop.Points);
		Assert.Equal(ShapeStyle.Ellipse, loaded.DefNodeProp.Shape.Style);
		// Saving the loaded diagram must give exactly the same text as the first save.
		Assert.Equal(xml, Save(loaded));
	}

	[Fact]
	public void LoadSelectsItemsAndReplacesImages()
	{	AddFlow af = new AddFlow();
		af.Images.Add(Png(3, 2));
		AddLink(af, AddNode(af, "A", 0), AddNode(af, "B", 100));
		AddFlow target = new AddFlow();
		target.Images.Add(Png(7, 7));
		target.Images.Add(Png(8, 8));

		string xml = Save(af, false, true);
		// Without the images flag, the target keeps its own two images. With it, they are replaced
		// by the single saved image.
		Assert.Equal(2, Load(xml, target).Images.Count);
		Load(xml, target, true, true);
		Assert.Equal(new Size(3, 2), Assert.Single(target.Images).Size);
		// With selected set, the loaded items (two nodes and one link) come in selected.
		Assert.Equal(3, Items(target).Count(item => item.Selected));
	}

	[Fact]
	public void LoadCanKeepTheControlsOwnDefaults()
	{	AddFlow af = new AddFlow();
		af.DefNodeProp.FillColor = Color.Red;
		af.DefLinkProp.DrawWidth = 4;
		AddLink(af, AddNode(af, "A", 0), AddNode(af, "B", 100));
		AddFlow target = new AddFlow();
		DefNode ownNode = target.DefNodeProp;
		DefLink ownLink = target.DefLinkProp;

		Load(Save(af), target, false, false, false);
		Assert.Same(ownNode, target.DefNodeProp);
		Assert.Same(ownLink, target.DefLinkProp);
		// Colours are compared by ARGB because a named colour and the same colour read back are
		// not Equal.
		Assert.Equal(Color.Red.ToArgb(), target.Nodes.Cast<Node>().First().FillColor.ToArgb());
		Assert.Equal(4, Items(target).OfType<Link>().Single().DrawWidth);
	}

	[Fact]
	public void ImageComesBackWithItsSizeAndPixels()
	{	Bitmap image = (Bitmap)Png(4, 3);
		StringWriter sw = new StringWriter();
		Serial.ImageToXML(new XmlTextWriter(sw), image);
		XmlTextReader tr = new XmlTextReader(new StringReader(sw.ToString()));
		// XMLToImage expects the reader to be positioned on the image element.
		tr.MoveToContent();

		Bitmap back = (Bitmap)Serial.XMLToImage(tr);
		Assert.Equal(image.Size, back.Size);
		for (int x = 0; x < 4; x++)
			for (int y = 0; y < 3; y++)
				Assert.Equal(image.GetPixel(x, y), back.GetPixel(x, y));
	}

	[Fact]
	public void LoadDropsLinksWithBadEndsAndPassesOverUnknownElements()
	{	string xml = "<AddFlow Nodes='2' Links='3'><Unknown><Text>x</Text></Unknown>" +
			"<Node Left='0' Top='0' Width='10' Height='10' /><Node Left='20' Top='0' Width='10' Height='10' />" +
			"<Link Org='0' Dst='5' /><Link Org='2' Dst='1' /><Link Org='1' Dst='0'><Text>kept</Text></Link></AddFlow>";

		AddFlow loaded = Load(xml);
		Assert.Equal(2, loaded.Nodes.Count);
		Link link = Assert.Single(Items(loaded).OfType<Link>());
		Assert.Equal("kept", link.Text);
		Assert.Equal(20, link.Org.Rect.Left);
	}

	[Fact]
	public void ImageValuesSurviveSaveAndLoad()
	{	AddFlow af = new AddFlow();
		// The defaults set image index 0, so plain's -1 differs from the default and must be
		// written. Placed keeps the default index but sets its own location.
		af.DefNodeProp.ImageIndex = 0;
		af.DefNodeProp.ImagePosition = ImagePosition.LeftTop;
		Node plain = AddNode(af, "plain", 0);
		plain.ImageIndex = -1;
		Node placed = AddNode(af, "placed", 100);
		placed.ImageLocation = new PointF(2.5f, 4);

		List<Node> nodes = Load(Save(af)).Nodes.Cast<Node>().ToList();
		Assert.Equal(-1, nodes[0].ImageIndex);
		Assert.Equal(ImagePosition.LeftTop, nodes[0].ImagePosition);
		Assert.Equal(new PointF(2.5f, 4), nodes[1].ImageLocation);
	}
}
