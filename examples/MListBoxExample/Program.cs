using System;
using System.Drawing;
using System.Windows.Forms;
using Netron.GraphLib;
using Netron.GraphLib.Entitology;

namespace MListBoxExample
{
	/// <summary>
	/// A graph control holding one class shape with its members in drop-down lists:
	/// click [+] to drop a list down, click a member to select it, use the scroll buttons, drag the title to move the shape
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Form form = new Form();
			form.Text = "MListBox on a class shape";
			form.ClientSize = new Size(420, 320);
			GraphControl graph = new GraphControl();
			graph.Dock = DockStyle.Fill;
			form.Controls.Add(graph);

			ClassShape customer = new ClassShape("Customer", new Point(40, 30), 220);
			graph.AddShape(customer);
			ClassShapeContainers containers = new ClassShapeContainers(customer);
			ClassShapeContainer properties = containers.Add("Properties");
			properties.ListItems.AddRange(new object[] { "Id : int", "Name : string", "Street : string", "City : string", "Country : string", "Phone : string", "Email : string", "Orders : IList" });
			properties.Item_Show = 5;
			properties.BorderStyle = netron.GraphLib.Shapes.BorderStyle3D.Sunken;
			properties.Expanded = true;
			properties.SelectedIndex = 1;
			ClassShapeContainer methods = containers.Add("Methods");
			methods.ListItems.AddRange(new object[] { "Save()", "Delete()", "Load(int)" });

			Application.Run(form);
		}
	}
}
