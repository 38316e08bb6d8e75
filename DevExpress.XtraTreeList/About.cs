// The About box and the licence nag of the suite (DevExpress.Utils.About), written from TreeList's callers.
// No licence is made here: DXLicense has no concrete class and TreeList has no licence provider, so
// LicenseManager.Validate gives no DXLicense and the nag shows on the first use of TreeList, as the code says.
// Both windows are modeless: they show and the program goes on.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.About {
	public enum ProductKind { DXperienceWin }
	public enum ProductInfoStage { Registered }
	public enum DXLicenseType { Distribution }

	public abstract class DXLicense : License {
		public abstract DXLicenseType LicType { get; }
	}

	public class AboutForm : Form {
		public AboutForm(string caption, string text) {
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(360, 130);
			Label label = new Label();
			label.Text = text;
			label.SetBounds(12, 12, 336, 76);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(273, 96, 75, 23);
			ok.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { label, ok });
			AcceptButton = CancelButton = ok;
		}
		public static void Show(Type type, ProductKind kind, ProductInfoStage stage) {
			string product = type.Assembly.GetName().Name;
			new AboutForm("About " + product, string.Format("{0}\n{1} {2}\nProduct: {3}, {4}",
				type.FullName, product, type.Assembly.GetName().Version, kind, stage)).Show();
		}
	}

	public class AboutProductsEx {
		public static void ShowStatic() {
			new AboutForm("DXperience", "No licence was found for this product.\nThis copy is not registered; " +
				"it runs with this notice.").Show();
		}
	}
}
