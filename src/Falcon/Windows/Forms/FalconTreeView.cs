using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Windows.Forms.Design;

namespace Falcon.Windows.Forms
{
	/// <summary>
	/// FalconTreeView
	/// An extended form of TreeView that draws lines and images for TreeNodes
	/// that do not have images set but should behave like ones that do through
	/// the normal TreeView properties: StateImageList, ImageList, ShowRootLines, ShowLines, CheckBoxes
	/// </summary>
	public class FalconTreeView: TreeView
	{
		/// <summary>
		/// Constructs the FalconTreeView control, setting a few initial defaults.
		/// </summary>
		public FalconTreeView() : base()
		{
			// OwnerDrawAll makes OnDrawNode run for every node. DrawDefault below still lets the
			// base control paint the standard parts.
			this.LineColor = SystemColors.GrayText;
			this.DrawMode = TreeViewDrawMode.OwnerDrawAll;
		}

		/// <summary>
		/// This is used in the drawing of the lines on nodes without images and with more complicated checks for the existence and use of a checkbox (if CheckBoxes is true).
		/// </summary>
		public const int NOIMAGE = -1;

		/// <summary>
		/// Overrides.TreeView::OnDrawNode, the easiest method to add on for displaying new graphics to the OwnerDraw treeview control
		/// </summary>
		/// <param name="e">Event args of the event handler</param>
		protected override void OnDrawNode(DrawTreeNodeEventArgs e) 
		{
			e.DrawDefault = true;
			base.OnDrawNode(e);
			// Lines are added only for nodes without an image (index -1) while an ImageList
			// reserves room for one.
			if (this.ShowLines && ImageList != null && e.Node.ImageIndex == NOIMAGE)
			{
				Size imgSize = ImageList.ImageSize;
				int imgWidth = imgSize.Width, imgHeight = ImageList.ImageSize.Height;
				// This centres on the empty image slot. For example, with 16-pixel images and
				// Bounds.Left at 40, x is 30 and dest spans 22 to 38.
				int x = e.Node.Bounds.Left - 2 - imgWidth/2;
				int y = (e.Node.Bounds.Top + e.Node.Bounds.Bottom)/2;
				Rectangle dest = new Rectangle(x, y, 0, 0);
				dest.Inflate(imgWidth / 2, imgHeight / 2);
				using (Pen pen = new Pen(LineColor))
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					// DashOffset is 0 or 1, taken from the parity of Indent.
					pen.DashOffset = this.Indent % 2;
					int lineY = y + ((ItemHeight - dest.Height) / 2) % 2; // don't dash at the boundaries of the dest rectangle, so that the lines connect, then center.
					// A root node with root lines hidden starts at the slot centre instead of its
					// left edge.
					e.Graphics.DrawLine(pen, (ShowRootLines || e.Node.Level > 0) ? dest.Left : x - (int)pen.DashOffset, lineY, dest.Right, lineY);
					if (!this.CheckBoxes && e.Node.IsExpanded)
					{
						// A short vertical stub runs from the line to the node bottom, toward the
						// expanded children.
						int middleOfChidren = lineY + (int)pen.DashOffset;
						e.Graphics.DrawLine(pen, x, middleOfChidren, x, e.Node.Bounds.Bottom);
					}
				}
			}
		}

		/// <summary>
		/// Overrides.TreeView::OnAfterCollapse, checks to make sure we don't have any artifacts left behind for nodes without images
		/// </summary>
		/// <param name="e">Event args of the event handler</param>
		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			// Invalidating the node erases the vertical stub that was drawn while it was expanded.
			if (!this.CheckBoxes && ImageList != null && e.Node.ImageIndex == NOIMAGE)
				this.Invalidate(e.Node.Bounds);	// remove the down indicator
		}
	}
}
