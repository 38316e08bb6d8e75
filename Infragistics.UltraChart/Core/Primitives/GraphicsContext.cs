/*
 * Holds a clip rectangle or clip path and a smoothing mode as a primitive, read back through
 * getters. SetClipBounds or a non-null ClipPath clears the reset flag, while ResetClip or a null
 * ClipPath sets it. The smoothing mode counts only once SetRenderingMode has run, which
 * ApplyRenderingMode reports.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class GraphicsContext : Primitive
	{
		#region Members
		private Rectangle clipBounds;
		private bool resetClip;
		private bool setRenderingMode;
		private SmoothingMode renderingMode;
		private System.Drawing.Drawing2D.GraphicsPath _ClipPath;
		#endregion Members

		#region API
		public void SetClipBounds(Rectangle rect)
		{
			this.clipBounds=rect;
			resetClip=false;
		}

        public GraphicsPath ClipPath
        {
            get
            {
                return _ClipPath;
            }
            set
            {
                _ClipPath = value;
                if (_ClipPath == null)
                    resetClip = true;
                else
                    resetClip = false;
            }
        }

		public void ResetClip()
		{
			resetClip=true;
		}

		public Rectangle GetClipBounds()
		{
			return clipBounds;
		}

		public bool GetResetClip()
		{
			return resetClip;
		}

		/// <summary>
		/// Stays false until SetRenderingMode is called, and nothing here turns it back off.
		/// </summary>
		public bool ApplyRenderingMode()
		{
			return setRenderingMode;
		}

		public SmoothingMode GetRenderingMode()
		{
			return renderingMode;
		}

		public void SetRenderingMode(SmoothingMode renderingMode)
		{
			this.renderingMode = renderingMode;
			setRenderingMode=true;
		}
		#endregion API
	}
}
