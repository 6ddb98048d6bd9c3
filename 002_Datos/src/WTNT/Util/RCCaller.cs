/*
 * Callers receive a result through Update(result) and may keep a parent object. The base Update
 * throws, so usable callers override it: DummyCaller ignores results, NamedDummyCaller adds a
 * name, and ActivateParentCaller brings its parent form to the front.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Datos.WTNT.Util
{
	[ComVisible(false)]
	public class Caller : ICaller
	{
        public object Parent { get; set; }

		public Caller()
		{
            Parent = null;
		}

		public Caller(object parentObject)
		{
            Parent = parentObject;
		}

		/// <summary>
		/// Any Caller used without an override fails on the first Update.
		/// </summary>
		public virtual void Update(object result)
		{
			throw new Exception("The method is not implemented!");
		} //--Update
	}

	[ComVisible(false)]
	public class DummyCaller : Caller
	{
		public DummyCaller()
		{} //--DummyCaller

		public override void Update(object result)
		{} //--Update
	}

	[ComVisible(false)]
	public class NamedDummyCaller : DummyCaller
	{
		public string Name;
		public NamedDummyCaller(string Name)
		{
			this.Name = Name;
		} //--NamedDummyCaller
	}

	[ComVisible(false)]
	public class ActivateParentCaller : Caller
	{
		public ActivateParentCaller()
		{} //--ActivateParentCaller

		public ActivateParentCaller(Form callerForm)
			: base(callerForm)
		{} //--ActivateParentCaller

		public override void Update(object result)
		{
			// Parent stays null with the parameterless constructor, so Update does nothing. A
			// non-Form set through the public setter makes the cast throw.
			if(Parent!=null)
			{
				((Form)Parent).Activate();
			}//--if
		} //--Update
	} //ActivateParentCaller
}
