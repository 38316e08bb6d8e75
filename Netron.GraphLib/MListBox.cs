using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using Netron.GraphLib;
using Netron.GraphLib.Entitology;
using netron.GraphLib.Shapes;

namespace netron.GraphLib
{
	/// <summary>
	/// Control that mimics a 
	/// listbox
	/// </summary>
	public class MListBox : NetronGraphControl
	{
		#region Variables
		public delegate void ResizeInfo(SizeF newSize);
		private ResizeInfo resizeInfo;
		public event ResizeInfo OnResize
		{
			add{resizeInfo+=value;}
			remove{resizeInfo-=value;}
		}
		/// <summary>
		/// Retrieve the gradient information here (see parent)
		/// </summary>
		public netron.GraphLib.Shapes.GlobalOffice2003 Office2003 = new netron.GraphLib.Shapes.GlobalOffice2003();

		/// <summary>
		/// The gradient color
		/// </summary>
		private Color cl_Gradient = Globals.Window;
		/// <summary>
		/// Gradient color
		/// </summary>
		public Color Gradient
		{
			get{return cl_Gradient;}
			set{cl_Gradient = value;}
		}
		/// <summary>
		/// Get the gradient window color
		/// </summary>
		public Color Window
		{
			get{return Office2003.Window;}
			set{Office2003.Window = value;}
		}
		/// <summary>
		/// Get or set the frame window color
		/// </summary>
		public Color WindowFrame
		{
			get{return Office2003.WindowFrame;}
			set{Office2003.WindowFrame = value;}
		}
		/// <summary>
		/// Get or set the window text color
		/// </summary>
		public Color WindowText
		{
			get{return Office2003.WindowText;}
			set{Office2003.WindowText = value;}
		}
		/// <summary>
		/// Get or set the gradient angle
		/// </summary>
		public float GradientAngle
		{
			get{return Office2003.GradientAngle;}
			set{Office2003.GradientAngle = value;}
		}
		/// <summary>
		/// Get or set the gradient style
		/// </summary>
		public GradientStyleType GradientStyle
		{
			get{return Office2003.GradientStyle;}
			set{Office2003.GradientStyle = value;}
		}
		/// <summary>
		/// The border style
		/// </summary>
		private BorderStyle3D bs_BorderStyle = BorderStyle3D.None;
		/// <summary>
		/// Width of the 3D border
		/// </summary>
		public int i_3D_Work = 2;
		/// <summary>
		/// Determines the 3D border of the control.
		/// </summary>
		public BorderStyle3D BorderStyle
		{
			get{return bs_BorderStyle;}
			set
			{
				bs_BorderStyle = value;
				switch(value)
				{
						//If the argument is NONE then the add needed to cover the
						//border will be none hence i_3D_Work = 0
					case BorderStyle3D.None:
						i_3D_Work = 0;
						break;
						//If the argument if RAISED or SUNKEN then the add needed to 
						//cover the border width will be two pixels hence i_3D_Work
						//= 2
					case BorderStyle3D.Raised:
					case BorderStyle3D.Sunken:
						i_3D_Work = 2;
						break;
					default:
						i_3D_Work = 2;
						break;
				}
				//When we set the BorderStyle property we need to recalculate the
				//sizes to keep to area of the control visible
				b_Recalc = true;
			}//set
		}//BorderStyle
		/// <summary>
		/// Indicates whether the gradient needs to go from bottom to top.
		/// </summary>
		public bool TopToBottom
		{
			get{return Office2003.TopToBottom;}
			set{Office2003.TopToBottom = value;}
		}
		/// <summary>
		/// Indicates whether the gradient needs to go from left to right.
		/// </summary>
		public bool LeftToRight
		{
			get{return Office2003.LeftToRight;}
			set{Office2003.LeftToRight = value;}
		}
		/// <summary>
		/// The index of the item the mouse hovers over
		/// </summary>
		protected int i_Hover_Item = -1;
		/// <summary>
		/// The position of the item the mouse hovers over
		/// </summary>
		protected PointF pt_Hover_Item;
		/// <summary>
		/// The position height of each item
		/// </summary>
		float f_Item_Height = 40; //Start off with some small value
		/// <summary>
		/// Rectangle to hold the vertical scrollbar dimensions
		/// </summary>
		protected RectangleF rt_ScrollV;
		/// <summary>
		/// Rectangle to hold the horizontal scrollbar dimensions
		/// </summary>
		protected RectangleF rt_ScrollH;
		/// <summary>
		/// Is the vertical scrollbar being dragged with the mouse
		/// </summary>
		protected bool b_ScrollV_Drag = false;
		/// <summary>
		/// Avee the point where drag of vertical bar started
		/// </summary>
		protected PointF pt_ScrollV_Drag;
		/// <summary>
		/// Is the horizontal scrollbar being dragged
		/// </summary>
		protected bool b_ScrollH_Drag = false;
		/// <summary>
		/// Save the point where drag of horizontal bar started
		/// </summary>
		protected PointF pt_ScrollH_Drag;
		/// <summary>
		/// Rectangle to hold the dragable portion
		/// </summary>
		protected RectangleF rt_ScrollV_Drag;
		/// <summary>
		/// Rectangle to hold the up clickable portion
		/// </summary>
		protected RectangleF rt_ScrollV_Up;
		/// <summary>
		/// Rectangle to hold the down clickable portion
		/// </summary>
		protected RectangleF rt_ScrollV_Down;
		/// <summary>
		/// Rectangle to hold the dragable portion
		/// </summary>
		protected RectangleF rt_ScrollH_Drag;
		/// <summary>
		/// Rectangle to hold the left clickable portion
		/// </summary>
		protected RectangleF rt_ScrollH_Up;

		/// <summary>
		/// Rectangle to hold the right clickable portion
		/// </summary>
		protected RectangleF rt_ScrollH_Down;
		/// <summary>
		/// If true this item will hold maximum items that fits its body
		/// </summary>
		public bool b_Item_Max = false;//By default false
		/// <summary>
		/// The index of the item to end listing, calculated in Paint method
		/// </summary>
		protected int i_Index_Stop = 0;

		static private StringFormat sf = null;

		/// <summary>
		/// The index of the item to start listing
		/// </summary>
		protected int ip_Index_Start = 0;
		public int i_Index_Start
		{
			get{return ip_Index_Start;}
			set{ip_Index_Start = value; i_Index_Stop = ip_Index_Start + (i_Item_Show - 1);}
		}
		/// <summary>
		/// The maximum numbers of items shown
		/// </summary>
		private int i_Item_Show = 15;
		/// <summary>
		/// Get or set the maximum number of items to show (if ZERO then all items are listed)
		/// </summary>
		public int Item_Show
		{
			get{return i_Item_Show;}
			set
			{
				i_Item_Show = value;
				if(i_Item_Show == 0)
				{
					//Show all items and select the first one in a combo
					b_Item_Max = true;
					if(b_Combo && SelectedIndex < 0)
						SelectedIndex = 0;
				}
				i_Index_Stop = ip_Index_Start + (i_Item_Show - 1);
				b_Recalc = true;
			}
		}
		/// <summary>
		/// Hold whther the listbox should show images as yes or no attached to its items.
		/// </summary>
		public bool bp_ImageList = false;
		/// <summary>
		/// Hold whether images needs to be shown for the list box items
		/// </summary>
		public bool b_ImageList
		{
			get{return bp_ImageList;}
			set{bp_ImageList = value; b_Recalc = true;}
		}
		/// <summary>
		/// Name value for the images assigned to the listbox items.
		/// Store the hash code of the item as the name
		/// and the index of its picture in the image list as the value
		/// </summary>
		public NameValueCollection nvc_PicDetails = new NameValueCollection();
		/// <summary>
		/// Gets or sets the integer value that points to the indexes of the images 
		/// present in the ImageList object that has been set for this listbox.
		/// </summary>
		public int[] ImageListItem
		{
			set
			{
				//For each item of the list create an entry in the nvc_PicDetails
				//which will hold the item hash code as the name and the picture index as the value.
				nvc_PicDetails = new NameValueCollection();
				if(cl_ListItems != null && il_ImageList != null)
				{
					for(int i = 0; i < value.Length; i++)
					{
						if(value[i] >= 0 && i < cl_ListItems.Count && value[i] < il_ImageList.Images.Count)
							nvc_PicDetails.Add(cl_ListItems[i].GetHashCode().ToString(), value[i].ToString());
					}
				}
			}
		}
		//Hold the imagelist that is set for the listbox
		private ImageList il_ImageList;
		/// <summary>
		/// Get or set the Imagelist object that holds the images that will be shown as a part
		/// of the listbox items.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				//If the object has not been initiated just initial it
				if(il_ImageList == null)
				{
					il_ImageList = new ImageList();
				}
				//Return the image list object created.
				return il_ImageList;
			}
			set{il_ImageList = value;}
		}
		/// <summary>
		/// indicates whether to collapse or expand the list
		/// </summary>
		protected bool b_Expanded = true;
		/// <summary>
		/// Get or set whether combobox is expanded or collapsed
		/// </summary>
		public bool Expanded
		{
			get{return b_Expanded;}
			set{b_Expanded = value; b_Recalc = true;}
		}
		/// <summary>
		/// Decides whether box is a common list or a combo
		/// </summary>
		protected bool b_Combo = false;

		public bool Combo
		{
			get{return b_Combo;}
			set
			{
				b_Combo = value;
				if(!b_Combo)
				{
					//If its no longer combo make it always expanded
					//Set the expansion to true and combo button height to zero
					b_Expanded = true;
					i_ComboButton = 0;
				}
				else 
				{
					b_Expanded = false;
					//To avoid change in size of the listbox.
					if(b_Item_Max && SelectedIndex < 0)
						SelectedIndex = 0;
				}
				//with the change size is in terms of the boolean value of b_Combo,
				//whether the listbox is in combined state or just a 
				//normal listbox.
				b_Recalc = true;
			}
		}
		/// <summary>
		/// Height of expanded combo
		/// </summary>
		protected int ip_Expanded_Height = 40;
		public int i_Expanded_Height
		{
			get{return ip_Expanded_Height;}
			set{ip_Expanded_Height = value;}
		}
		/// <summary>
		/// Height of the list as last drawn
		/// </summary>
		protected int ip_True_Height = 0;

		public int i_True_Height
		{
			get{return ip_True_Height;}
			set{ip_True_Height = value;}
		}

		/// <summary>
		/// Width of expanded combo
		/// </summary>
		protected int ip_Expanded_Width = 70;

		public int i_Expanded_Width
		{
			get{return ip_Expanded_Width;}
			set{ip_Expanded_Width = value;}
		}
		/// <summary>
		/// Gets the body height
		/// </summary>
		public int Height
		{
			get{return rt_Body.Height;}
		}

		/// <summary>
		/// List of items shown for the control
		/// </summary>
		internal List<object> cl_ListItems;
		public List<object> ListItems
		{
			get{return cl_ListItems;}set{cl_ListItems = value;}
		}

		/// <summary>
		/// To hold the Text on the top of the combo button that gives an idea about whether we are in
		/// combo mode or in list mode, form the text text shown, we also are able to decide which mode
		/// the listbox is for and accordingly let the button toggle the modes based on b_Combo boolean variables
		/// value.
		/// </summary>
		protected string s_Text_Item = "            ";
		public string Text
		{
			get{return s_Text_Item;}
			set{s_Text_Item = value;b_Recalc = true;}
		}

		#endregion
		
		//Stores the size of the combo button
		private int i_ComboButton;

		/// <summary>
		/// Makes the specified item visible and highlights the item
		/// </summary>
		public int EnsureVisible
		{
			set
			{
				if(value>=0)
				{
					this.SelectedIndex = value;
					if(SelectedIndex == this.ip_SelectedIndex)
					{
						ip_Index_Start = value - (i_Item_Show / 2);
						if(ip_Index_Start < 0)
							ip_Index_Start = value;
						if((ip_Index_Start + (i_Item_Show - 1)) >= cl_ListItems.Count)
							ip_Index_Start = Math.Max(0, cl_ListItems.Count - i_Item_Show);
						i_Index_Stop = ip_Index_Start + (i_Item_Show - 1);
					}
				}
			}
		}
		protected int ip_SelectedIndex = -1;

		public int SelectedIndex
		{
			get{return ip_SelectedIndex;}
			set{if(cl_ListItems.Count >= 0 && value < cl_ListItems.Count && value >=0)ip_SelectedIndex = value;}
		}
		//Hold the scrollbar width
		protected int i_ScrollBar = 10;
		protected bool b_Recalc = true;

		/// <summary>
		/// Rectangle of the combo button
		/// </summary>
		internal RectangleF rt_Combo;
		/// <summary>
		/// The body rectangle of the list
		/// </summary>
		internal Rectangle rt_Body;

		public MListBox(Netron.GraphLib.Shape shape):base(shape)
		{
			//Initialize the stop index from the start index
			this.i_Index_Start = this.i_Index_Start;
			this.Init();
		}

		public MListBox(Netron.GraphLib.Shape shape,int width,int height):base(shape)
		{
			//Initialize the stop index from the start index
			this.i_Index_Start = this.i_Index_Start;
			mWidth = width;
			mHeight = height;
			this.Init();
		}
		private void Init()
		{
			//init the item list
			cl_ListItems = new List<object>();
			//Initialize stringformat
			if(sf == null)
			{
				sf= new StringFormat();
				sf.Trimming = StringTrimming.EllipsisCharacter;
			}
		}

		public int GetItemIndex(string s_String,bool b_toLower)
		{
			int i_Item = -1;
			string item = "";
			s_String = s_String.Trim();
			//Convert to lower if wanted
			if(b_toLower)
				s_String = s_String.ToLower();

			for(int i = 0; i < cl_ListItems.Count; i++)
			{
				//Get item in the proper condition and compare
				item = cl_ListItems[i].ToString().Trim();
				//Convert to lower if wanted
				if(b_toLower)
					item = item.ToLower();
				
				//Compare the item with the searched string
				if(s_String == item)
				{
					i_Item = i;
					break;
				}
			}
			return i_Item;
		}	
		/// <summary>
		/// Returns the picture of that particular item on which the picures are drawn.
		/// </summary>
		/// <param name="li">The item</param>
		/// <returns>The image from the il_ImageLiest of images. Null if no image
		/// was found for the current item.</returns>
		public Bitmap GetItemPicture(object li,int index)
		{
			if(il_ImageList == null)
				return null;
			string[] items = nvc_PicDetails.GetValues(li.GetHashCode().ToString());
			if(items == null)
				return null;

			return (Bitmap)il_ImageList.Images[Convert.ToInt32(items[0])];
		}
		private void RecalcSize(Graphics g)
		{
			System.Text.StringBuilder sb_Builder = new System.Text.StringBuilder();
			//Append all items into the list before making any calcs
			for(int i = 0 ; i < cl_ListItems.Count;i++)
			{
				sb_Builder.Append(cl_ListItems[i]);
				sb_Builder.Append(Environment.NewLine);
			}
			//Get the size of the items
			i_Expanded_Width = (int)g.MeasureString(sb_Builder.ToString(),mFont).Width;

			//Compose string to the portion which is being shown
			sb_Builder = new System.Text.StringBuilder();
			if(i_Index_Stop >= cl_ListItems.Count)
				i_Index_Stop =cl_ListItems.Count - 1;
			for(int i = i_Index_Start ; i <= i_Index_Stop;i++)
			{
				sb_Builder.Append(cl_ListItems[i].ToString());
				sb_Builder.Append(Environment.NewLine);
			}
			//Only the height of the portion whih is shown needs to be included
			//for calculating the height,not of the whole text string
			i_Expanded_Height = (int)g.MeasureString(sb_Builder.ToString(),mFont).Height;
			b_Recalc = false;
		}
		public void CalculateSize(Graphics g)
		{
			CalculateSize(g,false);
		}
		//If forced collapsed is TRUE then expansion will not be considered
		public void CalculateSize(Graphics g,bool pForceCollapsed)
		{
			//Steps followed here are
			//1.If the number of items to show is zero then show all items
			//2.Else show only that many items
			//3.Recalculate combo button height 
			//4.Add item height
			//5.Add scrollbar
			//6.Get out
			if(b_Recalc)
			{
				//Checks if all items are supposed to be shown and makes 
				//necessary modifications to i_iItem_Show and i_Index_Stop
				if(b_Item_Max)
				{
					i_Item_Show = cl_ListItems.Count;
					i_Index_Stop = cl_ListItems.Count - 1; 
				}
				//Item_Show should be less than count of total items if it is not zero.
				if(Item_Show == 0 || Item_Show > cl_ListItems.Count)
				{
					//Check if max or not
					if(i_Item_Show > cl_ListItems.Count)
						b_Item_Max = true;
					i_Item_Show = cl_ListItems.Count;
					i_Index_Stop = cl_ListItems.Count - 1;
				} 
				System.Text.StringBuilder sb_Builder = new System.Text.StringBuilder();
				//Append all items into the list before making any calcs
				for(int i = 0 ; i < cl_ListItems.Count;i++)
				{
					sb_Builder.Append(cl_ListItems[i]);
					sb_Builder.Append(Environment.NewLine);
				}
				//Get the size of the items
				i_Expanded_Width = (int)g.MeasureString(sb_Builder.ToString(),mFont).Width;

				//Compose string to the portion which is being shown
				sb_Builder = new System.Text.StringBuilder();
				if(i_Index_Stop >= cl_ListItems.Count)
					i_Index_Stop = cl_ListItems.Count - 1;
				for(int i = i_Index_Start ; i <= i_Index_Stop;i++)
				{
					sb_Builder.Append(cl_ListItems[i].ToString());
					sb_Builder.Append(Environment.NewLine);
				}
				//Only the height of the portion whih is shown needs to be included
				//for calculating the height,not of the whole text string
				i_Expanded_Height = (int)g.MeasureString(sb_Builder.ToString(),mFont).Height;

				//Calculate the height of one item from the height of the shown portion
				float f_If = (float)g.MeasureString(sb_Builder.ToString(),mFont).Height/(float)Math.Min(cl_ListItems.Count,i_Item_Show);
				//Set the height of the scrollbar
				if(i_Index_Stop - i_Index_Start < cl_ListItems.Count - 1)
				{//Determine height of scrollv approx height as item
					i_ScrollBar = (int)f_If;
				}
				else
				{
					i_ScrollBar = 0;
				}
				//Initiate body
				rt_Body = new Rectangle(mLocation.X,mLocation.Y,i_Expanded_Width + i_ScrollBar,i_Expanded_Height);
					
				SizeF sf_Temp,sf_OnlyComboDim;
				if((!b_Expanded) || pForceCollapsed)
				{
					//If the combo needs to be collapsed
					if(b_Combo)
					{
						sf_Temp = new SizeF(g.MeasureString(s_Text_Item, mFont));
						sf_Temp.Width+=mHeight;
						sf_Temp.Height+=2;
						if(resizeInfo!=null)
							resizeInfo(sf_Temp);
						i_ComboButton = (int)sf_Temp.Height;
						rt_Body.Height = 0;
						rt_Body.Width = 0;
					}
				}
				else
				{
					if(b_Combo)
					{
						sf_OnlyComboDim = new SizeF(g.MeasureString(s_Text_Item,mFont).Width,g.MeasureString(s_Text_Item,mFont).Height);
						sf_OnlyComboDim.Height += 2;
						i_ComboButton = (int)sf_OnlyComboDim.Height;
					}
					if(bp_ImageList)
					{
						//Make room for a square image column
						//as high as one item
						rt_Body.Width += (int)f_If;
					}
				}
				//Set borders with 3D Border Width
				rt_Body.Height += i_3D_Work;//include 3d border width
				if(b_Combo)
				{
					rt_Body.Width += i_3D_Work;
					rt_Body.Width += i_ComboButton;
				}
			
				if(!pForceCollapsed)
					b_Recalc = false;
			}
		}
		#region public Overrides
		public override void Paint(Graphics g)
		{
			//Recompute sizes depending on the which kind of control we have required
			//based on this boolean variable b_Combo
			if(b_Recalc)
			{
				this.RecalcSize(g);
			}
			rt_Body = new Rectangle(rt_Body.X,rt_Body.Y,mWidth,rt_Body.Height);
			if(!b_Combo)
			{
				rt_Body.X = mLocation.X - i_3D_Work;
			}
			else
			{
				rt_Body.X = mLocation.X;
			}
			rt_Body.Y = mLocation.Y;

			int i_ImageOffset = 0;
			float f_ImageWidth = 0;

			Rectangle Temp = rt_Body;
			// Padding
			Temp.Y += i_3D_Work ;
			Temp.X += i_3D_Work ;
				
			//Check if a combo button needs to be drawn and organize 
			//real body accordingly
			if(b_Combo)
			{
				Rectangle r_Combo = new Rectangle(mLocation.X - 2,mLocation.Y + 1,Netron.GraphLib.Entitology.Properties.Resources.minus.ToBitmap().Width,Netron.GraphLib.Entitology.Properties.Resources.minus.ToBitmap().Height);
				rt_Combo = r_Combo;

				if (b_Expanded)
				{
					g.DrawImage(Netron.GraphLib.Entitology.ClassShape.IconMinus,r_Combo);
				}
				else 
				{
					g.DrawImage(Netron.GraphLib.Entitology.ClassShape.IconPlus,r_Combo.X, r_Combo.Y);
				}
				Temp.X = r_Combo.X + i_ComboButton + i_3D_Work;
				Temp.Width -= i_ComboButton + i_3D_Work;
			}
			//Draw text
			g.DrawString(s_Text_Item,mFont,new SolidBrush(Office2003.WindowText),new RectangleF(Temp.Left + 2,Temp.Top + 1,((ClassShape)parent).Rectangle.Width - (Temp.Left + 2 - (((ClassShape)parent).Rectangle.X)) - 5,15),sf);

			//Draw expanded body,if expanded property is set
			if(b_Expanded)
			{
				//Initiate work variables
				if(i_Expanded_Height != 0)
					f_Item_Height = i_Expanded_Height/(float)Math.Min(cl_ListItems.Count,i_Item_Show);
				else
					f_Item_Height = 0;
				Temp.Y += (int)f_Item_Height + 3;
				rt_Body.Y += (int)f_Item_Height + 3;
				//Image column
				Rectangle w = Temp;
				if(bp_ImageList)
				{
					f_ImageWidth = f_Item_Height * 0.9f;
					i_ImageOffset = (int)(f_Item_Height - f_ImageWidth);
					w.Width = (int)f_Item_Height;
					Temp.X += w.Width;
					Temp.Width -= w.Width;
				}
				else
					w.Width = 0;
				//Set height for body
				Temp.Height = i_Expanded_Height;
				w.Height = i_Expanded_Height;

				//Get the text item at this instance
				System.Text.StringBuilder sb_Text_To_Draw = new System.Text.StringBuilder();
				if(i_Index_Stop >= cl_ListItems.Count)
					i_Index_Stop = cl_ListItems.Count - 1;
				int i_Height = 0;
				for(int j = i_Index_Start ; j <= cl_ListItems.Count - 1;j++)
				{
					i_Height += (int)f_Item_Height;
					if(i_Height >((ClassShape)parent).Rectangle.Height - (Temp.Top - ((ClassShape)parent).Rectangle.Y) - f_Item_Height)
						break;
					//Measure the space that each item will occupy for visibility
					//Append method wil not be enough here
					string s_Text = cl_ListItems[j].ToString();
					int linesfilled = 0;
					int charsFitted = 0;

					g.MeasureString(s_Text,
						mFont,
						new SizeF(((ClassShape)parent).Rectangle.Width - (Temp.Left - ((ClassShape)parent).Rectangle.X) - 18,15),
						sf,
						out charsFitted,
						out linesfilled);

					if(charsFitted>0)//Append only if something can be drawn the rectangle
					{
						if(charsFitted == s_Text.Length)
							sb_Text_To_Draw.Append(cl_ListItems[j].ToString());
						else
						{
							sb_Text_To_Draw.Append(s_Text.Substring(0,charsFitted));
							sb_Text_To_Draw.Append("...");
						}
							
					}
					sb_Text_To_Draw.Append(Environment.NewLine);
					i_Index_Stop = j;
				}
				ip_True_Height = i_Expanded_Height;
				if(sb_Text_To_Draw.ToString()!="")
				{
					Rectangle r_Item = Temp;
					r_Item.Height =  (int)f_Item_Height;
					Rectangle r_Temp = rt_Body;
					r_Temp.X = w.X;
					r_Temp.Width -= i_ComboButton;
					//Draw Border
					Office2003.OnDraw3D(g,r_Temp,BorderStyle,Office2003.Control,Office2003.ControlText,null,0);

					//Draw image canvas if present
					if(bp_ImageList)
					{
						//Paint gradient at the image background
						System.Drawing.Drawing2D.LinearGradientBrush b_Bin = new System.Drawing.Drawing2D.LinearGradientBrush(w, LeftToRight ? Office2003.GradientInactiveCaption : Office2003.GradientActiveCaption, LeftToRight ? Office2003.GradientActiveCaption : Office2003.GradientInactiveCaption, 180, false);
						g.FillRectangle(b_Bin, w);
						r_Item.X = w.X;
						r_Item.Width = r_Item.Width + w.Width;
					}
					//Paint normal border if expanded
					if(BorderStyle != BorderStyle3D.None)
					{
						Office2003.OnDrawGradient(g,Temp,Window,Gradient,GradientAngle,GradientStyle,Office2003.WindowFrame,null,null);
					}
					//Highlight the currently selected item
					if((SelectedIndex >= i_Index_Start) && (SelectedIndex <= i_Index_Stop))
					{
						r_Item.Y = Temp.Y + (int)(f_Item_Height*(SelectedIndex - i_Index_Start));
						System.Drawing.Drawing2D.LinearGradientBrush p_Bin = new System.Drawing.Drawing2D.LinearGradientBrush(r_Item, LeftToRight ? Office2003.Window : Office2003.GradientActiveCaption, LeftToRight ? Office2003.GradientActiveCaption : Office2003.Window, 180, false);
						g.FillRectangle(p_Bin,r_Item);
					}
					//Draw item hover indicater
					if((i_Hover_Item >= i_Index_Start) && (i_Hover_Item <= i_Index_Stop) && (i_Hover_Item != SelectedIndex))
					{
						r_Item.Y = Temp.Y + (int)(f_Item_Height*(i_Hover_Item - i_Index_Start));
						System.Drawing.Drawing2D.LinearGradientBrush p_Bin = new System.Drawing.Drawing2D.LinearGradientBrush(r_Item, LeftToRight ? Office2003.Window : Office2003.OfficeSelection, LeftToRight ? Office2003.OfficeSelection : Office2003.Window, 180, false);
						g.FillRectangle(p_Bin,r_Item);
					}

					#region Paint ScrollBar
					rt_ScrollV = new RectangleF(((ClassShape)parent).Rectangle.X + ((ClassShape)parent).Rectangle.Width - 6 - i_ScrollBar ,Temp.Top, i_ScrollBar,i_Expanded_Height);
					if(i_ScrollBar != 0 && i_Index_Stop - i_Index_Start < cl_ListItems.Count - 1)
					{//Request for Vertical scrollbar
						rt_ScrollV_Drag = rt_ScrollV;
						rt_ScrollV_Up = rt_ScrollV;
						rt_ScrollV_Up.Height = i_ScrollBar;//Height of up button
						rt_ScrollV_Down = rt_ScrollV_Up;//same width and height of down button
						rt_ScrollV_Down.Y = rt_ScrollV.Bottom - (i_ScrollBar);

						rt_ScrollV_Drag.Y += i_ScrollBar;
						rt_ScrollV_Drag.Height -= i_ScrollBar;//Recalibrate height to adjust for up button
						rt_ScrollV_Drag.Height -= i_ScrollBar;

						//Height available for the drag area
						float f_Percent = rt_ScrollV_Drag.Height;
						//Total items
						float f_Height = cl_ListItems.Count;
						//Items shown
						float f_Width = i_Item_Show;
						float f_Temp = 0;
						if(i_Item_Show == 0 || cl_ListItems.Count == 0){}
						else
						{
							f_Temp = f_Height/f_Width;
							if(f_Temp!=0 && rt_ScrollV_Drag.Height != 0)
								f_Temp = (f_Percent/f_Temp);
							else
								f_Temp = f_Height/20;
						}
						rt_ScrollV_Drag.Height = f_Temp;
						//Recalculate drag rectangle based on current start index
						f_Width = i_Index_Start;
						f_Temp = 0;
						if(i_Index_Start == 0 || cl_ListItems.Count == 0){}
						else
						{
							f_Temp = f_Height/f_Width;
							if(f_Temp!=0 && rt_ScrollV_Drag.Height != 0)
								f_Temp = (f_Percent/f_Temp);
							else
							{
								f_Temp = 0;
							}
						}
						rt_ScrollV_Drag.Y += f_Temp;
						g.FillRectangle(new SolidBrush(Office2003.ScrollBar),rt_ScrollV);
						g.FillRectangle(new SolidBrush(Office2003.ControlDark),rt_ScrollV_Drag);

						Rectangle r_Down = new Rectangle((int)rt_ScrollV_Down.X,(int)rt_ScrollV_Down.Y,(int)rt_ScrollV_Down.Width,(int)rt_ScrollV_Down.Height);
						Rectangle r_Up = new Rectangle((int)rt_ScrollV_Up.X,(int)rt_ScrollV_Up.Y,(int)rt_ScrollV_Up.Width,(int)rt_ScrollV_Up.Height);
						//Draw both buttons
						ControlPaint.DrawScrollButton(g,r_Down,ScrollButton.Down,ButtonState.Normal);
						ControlPaint.DrawScrollButton(g,r_Up,ScrollButton.Up,ButtonState.Normal);
					}
					#endregion

					//Draw the text item
					g.DrawString(sb_Text_To_Draw.ToString(),mFont,new SolidBrush(Office2003.WindowText),new Point(Temp.Left,Temp.Top));

					//Draw the images
					if(bp_ImageList)
					{
						for(int j = i_Index_Start;j <= i_Index_Stop;j++)
						{
							Bitmap b_Temp = GetItemPicture(cl_ListItems[j],j);
							if(b_Temp != null)
							{
								int i_Image_Drawing_Width = (int)f_ImageWidth;
								int i_Image_Drawing_Height =  r_Item.Height;
								int i_Image_Drawing_X = w.X + i_ImageOffset;
								int i_Image_Drawing_Y = Temp.Y  + (int)(f_Item_Height * (j - i_Index_Start));
								Rectangle ii_Rect = new Rectangle(i_Image_Drawing_X,i_Image_Drawing_Y,i_Image_Drawing_Width,i_Image_Drawing_Height);

								g.DrawImage(b_Temp,ii_Rect);
							}
						}
					}
				}
			}
		}
		public override void OnMouseDown(MouseEventArgs e)
		{
			PointF p_Mouse = new PointF(e.X - ((Entity)parent).Site.AutoScrollPosition.X,e.Y - ((Entity)parent).Site.AutoScrollPosition.Y);
			p_Mouse = ((Entity)parent).Site.UnzoomPoint(Point.Round(p_Mouse));

			//Check if the button has been hit
			if (HitComboButton(p_Mouse) && b_Combo)
			{
				this.Expanded = !this.b_Expanded;
				return;				
			}
			//If mouse click happens in body
			//Hit list item
			if(b_Expanded)
			{
				HitListItem(p_Mouse);
				//If scrollbar
				if(cl_ListItems.Count > i_Item_Show && i_Index_Start + i_Item_Show < cl_ListItems.Count  ||i_Index_Start > 0)
				{
					if(rt_ScrollV_Up.Contains(p_Mouse))
					{
						i_Index_Start -= 1;
						if(i_Index_Start < 0)
							i_Index_Start = 0;
						((Entity)parent).Site.DoTrack = false;
					}
					else if(rt_ScrollV_Drag.Contains(p_Mouse))
					{
						b_ScrollV_Drag = true;
						pt_ScrollV_Drag = p_Mouse;//Is the point where drag started
						((Entity)parent).Site.DoTrack = false;
					}
					else if(rt_ScrollV_Down.Contains(p_Mouse))
					{
						if(i_Index_Start + i_Item_Show < cl_ListItems.Count)
							i_Index_Start += 1;
						((Entity)parent).Site.DoTrack = false;
					}
				}
			}
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			//Map to parent here and now here
			pt_Hover_Item = new PointF(e.X - ((Entity)parent).Site.AutoScrollPosition.X,e.Y - ((Entity)parent).Site.AutoScrollPosition.Y);
			pt_Hover_Item = ((Entity)parent).Site.UnzoomPoint(Point.Round(pt_Hover_Item));

			if(b_ScrollV_Drag)
			{
				//Firt check whether the mouse position is in the
				//rectangle or not
				if(rt_ScrollV_Drag.Contains(pt_Hover_Item) == true)
				{
					//adjust index of start to a moving counterpart
					//to the scrollbar
					if(pt_Hover_Item.Y > pt_ScrollV_Drag.Y)
					{
						if(i_Index_Start + i_Item_Show < cl_ListItems.Count)
							i_Index_Start += 1;
						((Entity)parent).Site.DoTrack = false;
					}
					if(pt_Hover_Item.Y < pt_ScrollV_Drag.Y)
					{
						i_Index_Start -= 1;
						if(i_Index_Start < 0)
							i_Index_Start = 0;
						((Entity)parent).Site.DoTrack = false;

					}
					return;
				}
				else
					b_ScrollV_Drag = false;
			}
			//If mouse over items the show convincing graphics for items
			pt_Hover_Item = HoverListItem(pt_Hover_Item);
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			if(b_ScrollV_Drag == true)
			{
				b_ScrollV_Drag = false;
				((Entity)parent).Site.DoTrack = false;

			}
		}
		#endregion
		#region Utilities
		//Check whether the point hits the combo button or the body
		public override bool Hit(Point p)
		{
			if(HitComboButton(p) && b_Combo)
				return true;
			else
				return this.rt_Body.Contains(p);
		}
		#region Listbox management functions
		/// <summary>
		/// Selects and returns the hit item text
		/// </summary>
		/// <param name="p"></param>
		private string HitListItem(PointF p)
		{
			//Because the items wont be starting from the index 0 in the itemarray
			//hence(i_index_Start to i_Index_Stop only variables to look for)
			int j = i_Index_Start;
			//For the tracking and drawing positions calculation
			int x = 0;
			while(j <= i_Index_Stop)
			{
				if(rt_Body.Y + (x) * f_Item_Height < p.Y && p.Y < rt_Body.Y +(x + 1) * f_Item_Height && p.X > rt_Body.X && p.X < rt_ScrollV.X && rt_Body.X < p.X && p.X < rt_Body.X + rt_Body.Width)
				{
					this.SelectedIndex = j;
					return cl_ListItems[SelectedIndex].ToString();
				}
				j++;
				x++;

			}
			return null;
		}
		private PointF HoverListItem(PointF p)
		{
			i_Hover_Item = -1;
			//Because the items wont be starting from the index 0 in the itemarray
			//hence(i_index_Start to i_Index_Stop only variables to look for)
			int j = i_Index_Start;
			//For the tracking and drawing positions calculation
			int x = 0;
			while(j <= i_Index_Stop)
			{
				if(rt_Body.Y + (x) * f_Item_Height < p.Y && p.Y < rt_Body.Y +(x + 1) * f_Item_Height && rt_Body.X < p.X && p.X < rt_Body.X + rt_Body.Width)
				{
					this.i_Hover_Item = j;
					((Entity)parent).Invalidate();
					return new PointF(rt_Body.X,(int)(rt_Body.Y + (x) * f_Item_Height));
				}
				j++;
				x++;

			}
			return PointF.Empty;
		}
		//Check for hit
		private bool HitComboButton(PointF p)
		{
			return rt_Combo.Contains(p);
		}
		#endregion
		#endregion
		
	}
}
