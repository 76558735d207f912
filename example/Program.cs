// The library's example: builds a small diagram, saves it to the XML file named on the command
// line, loads that file into a new control and prints what it loaded.
using System;
using System.Drawing;
using System.Xml;
using Lassalle.Flow;
using Lassalle.XMLFlow;

class Program
{
	static int Main(string[] args)
	{	if (args.Length != 1)
		{	Console.Error.WriteLine("usage: example.exe FILE.xml");
			return 2;
		} // if

		AddFlow af = new AddFlow();
		Node start = new Node(af.DefNodeProp) { Rect = new RectangleF(10, 10, 80, 40), Text = "Start" };
		Node end = new Node(af.DefNodeProp) { Rect = new RectangleF(200, 120, 80, 40), Text = "End" };
		af.Nodes.Add(start);
		af.Nodes.Add(end);
		Link link = new Link(af.DefLinkProp);
		start.OutLinks.Add(link, end);
		link.Points.Insert(1, new PointF(50, 140)); // bend point

		using (XmlTextWriter tw = new XmlTextWriter(args[0], null))
			Serial.FlowToXML(tw, af);

		AddFlow loaded = new AddFlow();
		using (XmlTextReader tr = new XmlTextReader(args[0]))
			Serial.XMLToFlow(tr, loaded);

		foreach (Item item in loaded.Items)
			if (item is Node)
				Console.WriteLine("Node {0} {1}", ((Node)item).Text, ((Node)item).Rect);
			else
			{	Link l = (Link)item;
				Console.WriteLine("Link {0} -> {1}: {2}", l.Org.Text, l.Dst.Text, string.Join(" ", l.Points));
			} // if
		return 0;
	} // Main
} // Program
