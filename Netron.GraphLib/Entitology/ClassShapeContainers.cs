/*
 * Builds named, collapsible list sections for a class shape. The collection's Add creates each
 * section on the shape, which puts it in the shape's Controls, and also keeps it in this list in
 * creation order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Netron.GraphLib.Attributes;

namespace Netron.GraphLib.Entitology
{
	public class ClassShapeContainer : netron.GraphLib.MListBox
	{
		public Shape OwnerShape;
		public ClassShapeContainer(Shape pOwnerShape, string pName) : base(pOwnerShape)
		{
			OwnerShape =pOwnerShape;
			this.Text = pName;
			// Turning Combo on also sets the box collapsed, so each new section starts folded
			// until its plus button is clicked.
			this.Combo = true;

			OwnerShape.Controls.Add(this);
		}
	}
	public class ClassShapeContainers : System.Collections.Generic.List<ClassShapeContainer>
	{
		public ClassShape classShape;
		public ClassShapeContainers(ClassShape pClassShape)
		{
			classShape = pClassShape;
		}
		public ClassShapeContainer Add(string pName)
		{
			ClassShapeContainer ClassShapeContainer = new ClassShapeContainer(classShape,pName);
			base.Add(ClassShapeContainer);
			return ClassShapeContainer;
		}
	}
}
