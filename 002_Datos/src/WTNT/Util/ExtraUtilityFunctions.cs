namespace Datos.WTNT.Util
{
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;

	/// <summary>
	/// Implementation of the IFomTranslator interface which does nothing.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DummyFormTranslator : IFormTranslator
	{
		/// <summary>
		/// Stored but never read by this translator.
		/// </summary>
		public ContainerControl _containerControl { get; set; }

		/// <summary>
		/// All Translate overloads leave controls unchanged.
		/// </summary>
		public void Translate()
		{
		}

		public void Translate(Control ctrl)
		{
		}

		public void Translate(Control ctrl, bool translateChildren)
		{
		}
	} // eof DummyFormTranslator

	/// <summary>
	/// The WTLanguageFactory class.
	/// Used to hold the created WTLanguage instances.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class WTLanguageFactory : Dictionary<string, WTLanguage>
	{
		/// <summary>Initializes a new instance of the WTLanguageFactory class.</summary>
		public WTLanguageFactory()
		{
		} // eof WTLanguageFactory

		/// <summary>Get a WTLanguage specific for a certain application.</summary>
		/// <param name="appName">The desire application name.</param>
		public WTLanguage GetWTLang(string appName)
		{
			// Each application name gets one WTLanguage, created on first request and reused
			// afterwards. A null appName makes the dictionary throw ArgumentNullException.
			if (!this.ContainsKey(appName))
			{
				// Every instance is built from the same WTDataProvider.GetInstance() result; only
				// the application name differs between entries.
				this[appName] = WTLanguage.GetInstance(WTDataProvider.GetDefaultInstance(), appName);
			}

			return this[appName];
		} // eof GetWTLang(...)

		public override string ToString()
		{
			string result;
			// This is always empty, so the text never lists the cached application names.
			string applications = string.Empty;
			result = "Available WTLanguage subsets: " + applications;
			return result;
		}
	} // eof WTLanguageFactory

	/// <summary>
	/// The UserLoginData class.
	/// Is base class for the ConnectionData class.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class UserLoginData
	{
		public virtual string UserId { get; set; }

		public virtual string Password { get; set; }

		/// <summary>Initializes a new instance of the UserLoginData class.</summary>
		public UserLoginData()
		{
			this.UserId = string.Empty;
			this.Password = string.Empty;
		} // eof UserLoginData

		/// <summary>
		/// Initializes a new instance of the UserLoginData class.
		/// </summary>
		/// <param name="userId">User name to login.</param>
		/// <param name="password">Password to login.</param>
		public UserLoginData(string userId, string password)
		{
			// The values are stored as given, so null may be kept here, unlike the parameterless
			// constructor and Clear, which use empty strings.
			this.UserId = userId;
			this.Password = password;
		} // eof UserLoginData

		/// <summary>
		/// Virtual so derived classes can reset their own fields too; an override should call
		/// base.Clear to keep the credentials reset.
		/// </summary>
		public virtual void Clear()
		{
			this.UserId = string.Empty;
			this.Password = string.Empty;
		} // eof Clear
	} // eof UserLoginData

	/// <summary>
	/// JalroBex ConnectionData class.
	/// Holds all relevant infos to connect to a database, esp.
	/// logon user and password to do a connection to a database.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ConnectionData : UserLoginData
	{
		/// <summary>Gets or sets data source.</summary>
		public virtual string Datasource { get; set; }

		/// <summary>Gets or sets a value indicating whether use integrated security.</summary>
		public virtual bool UseIntegratedSecurity { get; set; }

		/// <summary>Initializes a new instance of the ConnectionData class.</summary>
		public ConnectionData()
		{
			// Clear is virtual, so when this runs from a subclass constructor the override
			// executes before the subclass constructor body. Defaults are empty strings with
			// integrated security switched on.
			this.Clear();
		} // eof ConnectionData

		/// <summary>
		/// Initializes a new instance of the ConnectionData class.
		/// </summary>
		/// <param name="datasource">Datasource of connection.</param>
		/// <param name="userId">Connected database user.</param>
		/// <param name="password">Password of connected user.</param>
		/// <param name="useIntegratedSecurity">Wether to use integrated security.</param>
		public ConnectionData(string datasource, string userId, string password, bool useIntegratedSecurity) : base(userId, password)
		{
			this.Datasource = datasource;
			this.UseIntegratedSecurity = useIntegratedSecurity;
		} // eof ConnectionData

		/// <summary>Initializes a new instance of the ConnectionData class.</summary>
		/// <param name="sourceConnectionData">
		/// The source connection data.
		/// </param>
		public ConnectionData(ConnectionData sourceConnectionData)
		{
			// Copy reads every property of the source, so a null source throws
			// NullReferenceException. Only the four ConnectionData values are copied; a DSType on
			// a ConnectionDataUserInput source is not carried over.
			this.Copy(sourceConnectionData);
		} // eof ConnectionData

		/// <summary>Clears the ConnectionData properties.</summary>
		public override void Clear()
		{
			base.Clear();

			this.Datasource = string.Empty;
			// After clearing, integrated security is on, so a cleared instance carries no user
			// credentials.
			this.UseIntegratedSecurity = true;
		} // eof Clear

		/// <summary>
		/// Copies the properties of another ConnectionData instance
		/// into this instance.
		/// </summary>
		/// <param name="sourceConnectionData">
		/// Another instance providing properties for this instance.
		/// </param>
		public virtual void Copy(ConnectionData sourceConnectionData)
		{
			this.Datasource = sourceConnectionData.Datasource;
			this.UserId = sourceConnectionData.UserId;
			this.Password = sourceConnectionData.Password;
			this.UseIntegratedSecurity = sourceConnectionData.UseIntegratedSecurity;
		} // eof Copy
	} // eof ConnectionData

	/// <summary>
	/// JalroBex ConnectionDataUserInput class.
	/// Just extends ConnectionData by DSType property.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ConnectionDataUserInput : ConnectionData
	{
		/// <summary>Gets or sets DataSourceType.</summary>
		public virtual DataSourceTypes DSType { get; set; }

		/// <summary>Initializes a new instance of the <see cref="ConnectionDataUserInput"/> class.</summary>
		public ConnectionDataUserInput()
		{
			// The base constructor has already called Clear, so DSType is set after the connection
			// defaults and is not reset by ConnectionData.Clear.
			this.DSType = DataSourceTypes.Unknown;
		} // eof ConnectionDataUserInput
	} // eof ConnectionDataUserInput
} // eof Datos.WTNT.Util
