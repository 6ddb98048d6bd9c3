/*
 * A fixed dialog that checks a typed user name and password against Windows through LogonUser,
 * first as a local account and then in the current user's domain. OK and Enter in the password box
 * both run one attempt. Each attempt sets IsLogonSuccessful and ErrMsg, counts down the allowed
 * attempts and closes the form once the logon succeeds or the attempts run out. Cancel records
 * "User abort" and closes, so a caller reads the outcome from the properties after the form shows.
 * On load the form focuses the right box, centres itself and lets the translator relabel its
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security.Principal;

using System.Reflection;

namespace Datos.WTNT.Util
{
	public class WinUserLogonForm : System.Windows.Forms.Form
	{
		private const string LOGON_FAILED = "Either username or password is not valid";
		private static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Remaining attempts; ProcessWinLogon lowers it once per attempt and closes the form when
		/// it drops below 1.
		/// </summary>
		private int MaxAttempts;
		private bool ShowWarning;
		private bool _isLogonSuccessful = false;
		private string _errMsg = "";

		#region Windows API functions for Logon
		//Declare the API functions used to logon
		[DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

		#endregion

		#region Logon properties

		/// <summary>
		/// Relabels the controls on load; the parameterless constructor uses DummyFormTranslator.
		/// </summary>
		private IFormTranslator Translator { get; set; }
		public bool IsLogonSuccessful
		{
			private set { _isLogonSuccessful = value; }
			get { return _isLogonSuccessful; }
		}
		public string ErrMsg
		{
			get { return _errMsg; }
		}
		public string UserName
		{
			set { txt_Username.Text = value; }
			get { return txt_Username.Text; }
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btn_OK;
		private System.Windows.Forms.TextBox txt_Username;
		private System.Windows.Forms.TextBox txt_Password;
		private System.Windows.Forms.Label lbl_User;
		private System.Windows.Forms.Label lbl_Password;
		private System.Windows.Forms.Button btn_Cancel;

		public WinUserLogonForm()
		{
			InitializeComponent();
			Initialize();
			this.UserName = "";
			MaxAttempts = 0;
			ShowWarning = false;
			Translator = new DummyFormTranslator();
		}

		/// <summary>
		/// this() runs first and sets defaults, which these assignments then overwrite.
		/// </summary>
		public WinUserLogonForm(string userName, int maxAttempts, bool showWarning, IFormTranslator translator)
			: this()
		{
			this.UserName = userName;
			MaxAttempts = maxAttempts;
			ShowWarning = showWarning;
			Translator = translator;

		}
		
		protected void Initialize()
		{
			this.SetResult(false, "");
		}
		/// <summary>
		/// Sets both outcome values together so a result never carries an error text from an
		/// earlier attempt.
		/// </summary>
		protected void SetResult(bool successfulLogon, string errMsg)
		{
			_isLogonSuccessful = successfulLogon;
			_errMsg = errMsg;
		}

		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			ProcessWinLogon();
		}

		/// <summary>
		/// Even after a successful logon has closed the form, the counter is still lowered and may
		/// call Close again.
		/// </summary>
		private void ProcessWinLogon()
		{
			this.ProcessEnteredData();
			if (this.IsLogonSuccessful)
			{
				this.Close();
			}
			else
			{
				if (ShowWarning)
				{
					System.Windows.Forms.MessageBox.Show(LOGON_FAILED, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				}
			}

			MaxAttempts--;

			// With maxAttempts 3, three failed tries give 2, 1 and 0, and the third closes the
			// form. The default of 0 closes after the first try.
			if (MaxAttempts < 1)
			{
				this.Close();
			}
			else
			{
				// Leaves the password selected so the next try can overwrite it.
				this.txt_Password.Select();
				this.txt_Password.SelectAll();
			}
		}
		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected virtual void ProcessEnteredData()
        {
			IntPtr token = new System.IntPtr(0);
            // Clears any earlier result first, so a failure below cannot leave a previous success
            // standing.
            this.Initialize();
            try
            {
				log.Debug("Username: " + txt_Username.Text);
                token = IntPtr.Zero;
                // "." as the domain tries a local account on this machine first.
                this.IsLogonSuccessful = LogonUser(txt_Username.Text, ".", txt_Password.Text, 2, 0, ref token);
                if (!this.IsLogonSuccessful)
                {
                    int err = Marshal.GetLastWin32Error();
					log.Debug(string.Format("Local user logon({0}) failed with error code : {1}", txt_Username.Text, err));
                    // The same credentials are retried against the current user's domain.
                    this.IsLogonSuccessful = LogonUser(txt_Username.Text, Environment.UserDomainName, txt_Password.Text, 2, 0, ref token);
                    if (!this.IsLogonSuccessful)
                    {
                        err = Marshal.GetLastWin32Error();
						log.Debug(string.Format("Domain user logon({0}@{1}) failed with error code : {2}", txt_Username.Text, Environment.UserDomainName, err));
						// Thrown into the catch below, which turns the Windows error text into
						// ErrMsg.
						throw (new Win32Exception(err));
                    }
                }
				log.Debug("User Logon " + (this.IsLogonSuccessful ? "succeeded" : "FAILED"));
                // Only the success flag is kept, so the logon token is closed straight away.
                if (token != IntPtr.Zero)
                {
                    CloseHandle(token);
                }
            }
            catch (Exception e)
            {
				log.Debug("An exception occurred. ", e);
                this.SetResult(false, e.Message);
			}
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			this.SetResult(false, "User abort");
			this.Close();
		}

		private void txt_Password_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter ('\r') submits just as OK does.
			if (e.KeyChar == '\r')
			{
				e.Handled = true; //Disable other events, thus 'beep' will not sound
				ProcessWinLogon();
			}
		}

		private void WinUserLogonForm_Load(object sender, System.EventArgs e)
		{
			// A prefilled user name puts focus in the password box.
			if (UserName != "")
			{
				txt_Password.Select();
			}
			else
			{
				txt_Username.Select();
			}
			WTForms.CenterOnScreen(this);
			// The translator needs its container set before Translate, which runs through the
			// ITranslator interface.
			this.Translator._containerControl = this;
            ((ITranslator)this.Translator).Translate();
		}

        #region Windows Form Designer generated code
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released, and only when called from Dispose rather than
			// a finaliser.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btn_OK = new System.Windows.Forms.Button();
			this.txt_Username = new System.Windows.Forms.TextBox();
			this.txt_Password = new System.Windows.Forms.TextBox();
			this.lbl_User = new System.Windows.Forms.Label();
			this.lbl_Password = new System.Windows.Forms.Label();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btn_OK
			// 
			this.btn_OK.Location = new System.Drawing.Point(64, 64);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.TabIndex = 4;
			this.btn_OK.Tag = "/T";
			this.btn_OK.Text = "OK";
			this.btn_OK.UseVisualStyleBackColor = true;
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// txt_Username
			// 
			this.txt_Username.Location = new System.Drawing.Point(92, 12);
			this.txt_Username.Name = "txt_Username";
			this.txt_Username.Size = new System.Drawing.Size(128, 20);
			this.txt_Username.TabIndex = 1;
			// 
			// txt_Password
			// 
			this.txt_Password.Location = new System.Drawing.Point(92, 38);
			this.txt_Password.Name = "txt_Password";
			this.txt_Password.PasswordChar = '*';
			this.txt_Password.Size = new System.Drawing.Size(128, 20);
			this.txt_Password.TabIndex = 3;
			this.txt_Password.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_Password_KeyPress);
			// 
			// lbl_User
			// 
			this.lbl_User.Location = new System.Drawing.Point(2, 15);
			this.lbl_User.Name = "lbl_User";
			this.lbl_User.Size = new System.Drawing.Size(90, 13);
			this.lbl_User.TabIndex = 0;
			this.lbl_User.Tag = "/T";
			this.lbl_User.Text = "Username";
			// 
			// lbl_Password
			// 
			this.lbl_Password.Location = new System.Drawing.Point(2, 41);
			this.lbl_Password.Name = "lbl_Password";
			this.lbl_Password.Size = new System.Drawing.Size(90, 13);
			this.lbl_Password.TabIndex = 2;
			this.lbl_Password.Tag = "/T";
			this.lbl_Password.Text = "Password";
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Location = new System.Drawing.Point(145, 64);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 5;
			this.btn_Cancel.Tag = "/T";
			this.btn_Cancel.Text = "Cancel";
			this.btn_Cancel.UseVisualStyleBackColor = true;
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// WinUserLogonForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(227, 94);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.lbl_Password);
			this.Controls.Add(this.lbl_User);
			this.Controls.Add(this.txt_Password);
			this.Controls.Add(this.txt_Username);
			this.Controls.Add(this.btn_OK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WinUserLogonForm";
			this.Tag = "/T";
			this.Text = "Logon";
			this.Load += new System.EventHandler(this.WinUserLogonForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
