using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Diagnostics;
using Datos.WTNT.Util;

namespace Datos.WTNT.Controls
{
	[Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(IDesigner))]
	[ToolboxBitmap(typeof(ComboBox))]
	[ComVisible(false)]
	public class ROComboBox : ROComboBoxBase
	{
		const int GW_CHILD = 5;
		const int EM_SETREADONLY = 0x00CF;
		const int EM_EMPTYUNDOBUFFER = 0x00CD;
		const int CB_SHOWDROPDOWN = 0x14f;
		const int WM_PAINT = 0x000F;
		const int WM_NC_PAINT = 0x0085;
		const int WM_ERASEBKGND = 0x0014;
		const int WM_PRINTCLIENT = 0x0318;
		const int CB_SETITEMHEIGHT = 0x153;

		BorderStyle borderStyle;
		bool mReadOnly;
		bool mDroppedDown;
		private int mSelectedIndex;
		private ComboBoxStyle mDropDownStyle;
		private BufferedGraphicsContext context;
		private BufferedGraphics grafx;

		#region Required WINAPI methods
		[DllImport("user32.dll")]
		static extern IntPtr GetWindow(IntPtr hwnd, int wCmd);

		[DllImport("user32.dll")]
		static extern int SendMessage(IntPtr hwnd, int wMsg, bool wParam, int lParam);

		[DllImport("user32.dll")]
		static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, int lParam);

		[DllImport("user32.dll")]
		static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32", ExactSpelling = true, CharSet = CharSet.Auto)]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll")]
		static extern bool ValidateRect(IntPtr hWnd, IntPtr lpRect);
		#endregion
		#region Overrides and Properties

		[Category("Appearance"), DefaultValue(BorderStyle.Fixed3D)]
		[Browsable(true)]
		public new BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; Invalidate(); }
		}


		/// <summary>
		/// Returns whether the control is in design mode
		/// </summary>
		public bool DesignMode
		{
			// Unlike Component.DesignMode, this goes by the current process name rather than by a
			// site.
			get { return Process.GetCurrentProcess().ProcessName == "devenv"; }
		}

		[Category("Behavior"), DefaultValue(false)]
		[Browsable(true)]
		public bool ReadOnly
		{
			set
			{
				if (!DesignMode)
				{
					if (value)
					{
						// The style is saved only on the change to read-only. Setting true twice
						// therefore does not overwrite the saved style with DropDown.
						if ((mReadOnly != value))
						{
							// We need to do this because flat comboboxes only accept keyboard input when
							// its dropdownstyle is ComboBoxStyle.DropDown.
							// The dropdown is always empty because we don't want to accept user edits anyway.
							mDropDownStyle = DropDownStyle;
							DropDownStyle = ComboBoxStyle.DropDown;
						}
					}
					else if (mReadOnly)
					{
						// If we were readonly and no longer are, restore dropdownstyle
						DropDownStyle = mDropDownStyle;
					}
				}
				mReadOnly = value;
				// TabStop is cleared whether read-only is turned on or off.
				TabStop = false;
				SelectionLength = 0;
				// The read-only flag and undo buffer belong to the child edit window, which exists
				// with the DropDown style forced above.
				SendMessage(GetWindow(Handle, GW_CHILD), EM_SETREADONLY, value, 0);
				SendMessage(GetWindow(Handle, GW_CHILD), EM_EMPTYUNDOBUFFER, value, 0);
				// Clears the flag so a list opened before the switch does not trigger the
				// close-and-swallow path in WndProc.
				mDroppedDown = false;
			}

			get { return mReadOnly; }
		}
		#endregion
		public ROComboBox()
		{
			borderStyle = BorderStyle.Fixed3D;
			mSelectedIndex = -1;
			mDropDownStyle = ComboBoxStyle.DropDown;
			Height = 21;

			// Background erasing is skipped, so every pixel must come from the buffer.
			SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint, true);
			UpdateStyles();
			Resize += new EventHandler(WTComboBox_Resize);
			TextSelectionChanged += new EventHandler(WTComboBox_TextSelectionChanged);
			DrawItem += new DrawItemEventHandler(WTComboBox_DrawItem);
			// Handlers that draw into grafx assume it is allocated. This creates it at the
			// 21-pixel height set above.
			InitializeGraphics();
		}

		private void WTComboBox_TextSelectionChanged(object sender, EventArgs e)
		{
			DrawToBuffer(grafx.Graphics);
			Invalidate();
		}


		private void WTComboBox_DrawItem(object sender, DrawItemEventArgs e)
		{

			float sizeAdjustment = 0;
			System.Drawing.FontFamily FontFam = null;
			System.Drawing.Brush textColor = Brushes.Black;
			System.Drawing.Color color;
			switch (e.Index)
			{
				case 0:
					sizeAdjustment = 30;
					color = System.Drawing.Color.Gray;
					textColor = Brushes.Gray;
					FontFam = System.Drawing.FontFamily.GenericSansSerif;
					break;
				case 1:
					sizeAdjustment = 10;
					color = System.Drawing.Color.LawnGreen;
					textColor = Brushes.LawnGreen;
					FontFam = System.Drawing.FontFamily.GenericMonospace;
					break;
				case 2:
					sizeAdjustment = 15;
					color = System.Drawing.Color.Maroon;
					textColor = Brushes.Maroon;
					FontFam = System.Drawing.FontFamily.GenericSerif;
					break;
				// Indexes above 2 get an empty-colour swatch and black text.
				default:
					color = System.Drawing.Color.Empty;
					break;
			}

			e.DrawBackground();


			// The swatch is as wide as the item is tall. With a 16-pixel item it is 16x12 at (2,
			// top+2), and the text starts 17 pixels right of Bounds.X.
			Rectangle colorBounds = new Rectangle(2, 2 + e.Bounds.Top, e.Bounds.Height, e.Bounds.Height - 4);
			e.Graphics.FillRectangle(new SolidBrush(color), colorBounds);
			// Requires DataSource to be a List<string> with an entry at e.Index.
			e.Graphics.DrawString((this.DataSource as List<string>)[e.Index],
								 this.Font,
								 textColor,
								 new RectangleF(e.Bounds.X + colorBounds.Width + 1, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height));


			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Draws the image from the buffer.
		/// </summary>
		/// <param name="g"></param>
		private void Render(Graphics g)
		{
			if (grafx != null)
			{
				grafx.Render(g);
			}
		}

		/// <summary>
		/// Initializes the component's graphics buffer.
		/// </summary>
		private void InitializeGraphics()
		{
			context = BufferedGraphicsManager.Current;
			// The limit is one pixel larger than the control, so the Width by Height request below
			// fits, e.g. a 120x21 control gives a 121x22 limit.
			context.MaximumBuffer = new Size(Width + 1, Height + 1);
			grafx = context.Allocate(CreateGraphics(), new Rectangle(0, 0, Width, Height));
			DrawToBuffer(grafx.Graphics);
			Invalidate();
		}


		/// <summary>
		/// Handles updating the buffer when the control is resized
		/// and redraws the control into it.
		/// </summary>
		private void WTComboBox_Resize(object sender, EventArgs e)
		{
			context.MaximumBuffer = new Size(Width + 1, Height + 1);

			if (grafx != null)
			{
				// The old buffer is released before a new one is allocated at the new size.
				grafx.Dispose();
				grafx = null;
			}
			grafx = context.Allocate(CreateGraphics(), new Rectangle(0, 0, Width, Height));

			DrawToBuffer(grafx.Graphics);
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Call the original textchanged event.
			base.OnTextChanged(e);
			DrawToBuffer(grafx.Graphics);
			Invalidate();
		}

		/// <summary>
		/// Draws the control to the paint surface.
		/// </summary>
		/// <param name="g"></param>
		private void DrawToBuffer(Graphics g)
		{
			Console.WriteLine("DrawToBuffer");

			Console.WriteLine("Filling rect: {0}, {1}, {2}, {3}", 0, 0, this.Width, this.Height);
			
			g.FillRectangle(Enabled?Brushes.White:SystemBrushes.ControlDarkDark, 0, 0, Width, Height);

			if (TextBoxRenderer.IsSupported)
			{
				Console.WriteLine("Drawing using TextBoxRenderer");
				// The text area stops at the button, e.g. width 120 gives a 103-wide text box with
				// the 17-wide button at x=103.
				ComboBoxRenderer.DrawTextBox(g, new Rectangle(0, 0, this.Width - DropDownButtonWidth, this.Height),
														 Text,
														 this.Font,
														 ComboBoxState.Normal);
			}


			ControlPaint.DrawComboButton(g, new Rectangle(this.Width - DropDownButtonWidth, 0, DropDownButtonWidth, this.Height), ButtonState.Flat);
			ControlPaint.DrawBorder(g, new Rectangle(0, 0, this.Width, this.Height), SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
		}

		public new int SelectedIndex
		{
			set
			{
				mSelectedIndex = value;
				base.SelectedIndex = value;
				if (value == -1)
				{
					//THIS IS IMPORTANT
					//In a databrowse control, we're typically in the DataGrid column, where the
					//combobox is drawn on paint. When we clear, the combo is repainted with SelectedIndex=-1.
					//This causes DataBrowseControl's OnSelectedIndex changed. The datagrid gets updated 
					//with the invalid -1 setting an error value.
					mSelectedIndex = value;
					base.SelectedIndex = value;
				}
			}
			get
			{
				return mSelectedIndex;
			}
		}
		static int DropDownButtonWidth = 17;


		#region Events

		#region DataLoaded
		protected virtual void OnDataLoaded()
		{
			EventHandler handler = DataLoaded;
			if (handler != null)
			{
				// Handlers receive null, not EventArgs.Empty.
				handler(this, (EventArgs)null);
			}
		}

		public event EventHandler DataLoaded;
		#endregion

		#region DataLoading
		protected virtual void OnDataLoading()
		{
			EventHandler handler = DataLoading;
			if (handler != null)
			{
				handler(this, (EventArgs)null);
			}
		}
		public event EventHandler DataLoading;
		#endregion

		#region DataBound
		protected virtual void OnDataBound()
		{
			EventHandler handler = DataBound;
			if (handler != null)
			{
				handler(this, (EventArgs)null);
			}
		}
		public event EventHandler DataBound;
		#endregion
		#endregion

		#region WndProc
		protected override void WndProc(ref Message m)
		{
			// While read-only with the list open, a message of this code closes the list and is
			// swallowed, so the base combo box never acts on it. OnDropDown sets the flag; this
			// branch and the ReadOnly setter clear it.
			if (mReadOnly && mDroppedDown && m.Msg == 0x0111)
			{
				mDroppedDown = false;
				SendMessage(Handle, CB_SHOWDROPDOWN, false, 0);
				return;
			}
			else if (m.Msg == WM_PAINT)
			{
				IntPtr hdc;

				//Using the Paint event seems to give us a performance boost over painting in the OnPaint event
				hdc = GetWindowDC(Handle);
				Graphics gr = Graphics.FromHdc(hdc);
				if (grafx != null)
				{
					grafx.Render(gr);
				}
				m.Result = (IntPtr)1;
				ReleaseDC(m.HWnd, hdc);
				gr.Dispose();
				ValidateRect(Handle, IntPtr.Zero);

				return;
			}
			else if (m.Msg == WM_NC_PAINT)
			{
				IntPtr hdc;

				//Using the Paint event seems to give us a performance boost over painting in the OnPaint event
				hdc = GetWindowDC(Handle);
				Graphics gr = Graphics.FromHdc(hdc);
				if (grafx != null)
				{
					grafx.Render(gr);
				}
				m.Result = (IntPtr)1;
				ReleaseDC(m.HWnd, hdc);
				gr.Dispose();
				return;
			}

			base.WndProc(ref m);
		}
		private void SendPrintClientMsg()
		{
			Graphics gr = CreateGraphics();
			IntPtr PDC = gr.GetHdc();
			SendMessage(Handle, WM_PRINTCLIENT, PDC, 0);
			gr.ReleaseHdc(PDC);
			gr.Dispose();
		}
		#endregion

		#region Overrides to hook into readonly event system
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// The getter returns the cached index, so changes made through the list must be copied
			// here.
			mSelectedIndex = base.SelectedIndex;
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			mDroppedDown = true;
			base.OnDropDown(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (mReadOnly)
			{
				// Make sure custom readonly behavior is respected, and its handled
				// Don't let the up or down buttons change the value.
				//
				// But still allow for up/down combos in the case that the user pressed down.
				// This is for our directory select user control which should always show the dropdown on 
				// up and down arrow keys.

				if (e.KeyCode == Keys.Up || e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown ||
					(e.KeyCode == Keys.Down && (ModifierKeys & Keys.Alt) != Keys.Alt))
					e.Handled = true;
			}

			base.OnKeyDown(e);
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			// In read-only mode, commit handlers never see a user pick.
			if (mReadOnly)
				return;

			base.OnSelectionChangeCommitted(e);
		}

		protected override void OnSelectedValueChanged(EventArgs e)
		{
			base.OnSelectedValueChanged(e);
			try
			{
				// Pushes the new value to the source at once. Binding failures are ignored so the
				// repaint still happens.
				foreach (Binding b in DataBindings)
				{
					b.BindingManagerBase.EndCurrentEdit();
				}
			}
			catch { }
			Invalidate();
		}
		#endregion

		#region Data Binding Support
		public bool IsBound
		{
			get { return DataBindings.Count > 0; }
		}

		public void UpdateBoundValue()
		{
			if (IsBound)
			{
				object val = GetValueAsObject();
				if (val != null)
					SetBoundValue(val);
			}
		}

		public virtual object GetValueAsObject()
		{
			// Null when the list is empty or nothing is selected. UpdateBoundValue then writes
			// nothing.
			if (Items.Count > 0 && SelectedIndex >= 0)
				return WTDataBound.GetFieldOrPropertyValueByName(Items[SelectedIndex], ValueMember);

			return null;
		}

		public virtual void SetBoundValue(object val)
		{
			// Only the first binding is written, taking its value from the control's bound
			// property.
			if (IsBound)
				DataBindings[0].WriteValue();
		}

		public override void Refresh()
		{
			// Refreshes the list from its source before repainting.
			if (DataSource != null)
				((CurrencyManager)BindingContext[DataSource]).Refresh();

			base.Refresh();
		}

		public void UnbindData()
		{
			DataBindings.Clear();
		}
		#endregion
	}
}
