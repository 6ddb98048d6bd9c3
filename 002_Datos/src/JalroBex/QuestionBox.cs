/*
 * Shows a question with three buttons whose texts come from resource messages. Each click handler
 * stores a code in result (0 overwrite, 1 add, 2 cancel) and then closes the form, so callers read
 * result after it closes.
 */
using System;
using System.Windows.Forms;
using Datos.WTNT.Util;

namespace JalroBex
{
	public partial class QuestionBox
	{
		private int _result;

		public QuestionBox()
		{
			// Left at -1 if the form closes without any of the three buttons being clicked.
			_result = -1;
			this.InitializeComponent();
			TranslateFromResFile();

		}
		public QuestionBox(ref WTLanguage wtlang) : this()
		{
			wtlang.Translate("WTML", this.Name, this);
		}
		private void TranslateFromResFile()
		{
			this.txtQuestion.Text = modmain.GetResMessage("toollistexists");
			this.btnOverwrite.Text = modmain.GetResMessage("overwrite");
			this.btnAdd.Text = modmain.GetResMessage("add");
			this.btnCancel.Text = modmain.GetResMessage("cancel");
		}
		public int result
		{
			get
			{
				return _result;
			}
			set
			{
				_result = value;
			}
		}

		private void OverwriteButton_Click(System.Object sender, System.EventArgs e)
		{
			this.result = 0;
			this.Close();
		}

		private void AbortButton_Click(System.Object sender, System.EventArgs e)
		{
			this.result = 2;
			this.Close();
		}

		private void AddButton_Click(System.Object sender, System.EventArgs e)
		{
			this.result = 1;
			this.Close();
		}
	}
}
