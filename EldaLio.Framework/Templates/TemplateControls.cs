using System;
using System.Windows.Forms;

namespace EldaLio.Framework.Templates
{
	/// <summary>
	/// The base of the designers of templates.
	/// </summary>
	public class BaseTemplateUC : UserControl
	{
		private BaseTemplate _template;

		public BaseTemplateUC()
		{
		}

		public BaseTemplateUC(BaseTemplate pTemplate)
		{
			_template = pTemplate;
		}

		public BaseTemplate Template
		{
			get { return _template; }
		}
	}

	/// <summary>
	/// A text box that edits the value of a symbol.
	/// </summary>
	public class SymbolTextBox : TextBox
	{
		private Symbol _symbol;

		public void Init(Symbol pSymbol)
		{
			_symbol = pSymbol;
			Text = pSymbol == null ? string.Empty : pSymbol.Value;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (_symbol != null && _symbol.Value != Text)
			{
				_symbol.Value = Text;
				_symbol.IsAutoCalculated = false;
			}
		}
	}
}
