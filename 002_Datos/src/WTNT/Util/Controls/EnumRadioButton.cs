using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Datos.WTNT.Util.Controls
{
    [System.Obsolete("Making a Control of generic type is not a good idea. VS stops recognizing it, so Designer becomes unusable. Please use IntEnumRadioButton instead. See relevant NCObjectType implementation for reference.")]
    [DefaultBindingProperty("CheckedValue")]
	[ComVisible(false)]
	public abstract class EnumRadioButton<T> : RadioButton
	{
		public T DefaultCheckedValue;
		private T _CheckedValue;
		public T CheckedValue
		{
			get
			{
				return _CheckedValue;
			}
			set
			{
				if (! object.Equals(value, _CheckedValue))
				{
					_CheckedValue = value;
				}
				// object.Equals also handles null T values on either side.
				if (Checked != object.Equals(value, DefaultCheckedValue))
				{
					Checked = object.Equals(value, DefaultCheckedValue);
				}

			}
		}
		public EnumRadioButton()
		{
			CheckedChanged += EnumRadioButton_CheckedChanged;
			this.Text = "";
		}

		private void EnumRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (Checked)
			{
				_CheckedValue = DefaultCheckedValue;
			}
		}
	}

#if LEFT_OUT_COPY
    [DefaultBindingProperty("CheckedValue")]
    [ComVisible(false)]
    public class IntEnumRadioButton : RadioButton
    {
        public int DefaultCheckedValue;
        private int _CheckedValue;
        public int CheckedValue
        {
            get
            {
                return _CheckedValue;
            }
            set
            {
                if (!value.Equals(_CheckedValue))
                {
                    _CheckedValue = value;
                }
                // Checked is set only when it must change, so CheckedChanged fires only on a real
                // change. With DefaultCheckedValue 2, setting 2 checks the button, while setting 3
                // unchecks it and CheckedValue keeps 3.
                if (Checked != value.Equals(DefaultCheckedValue))
                {
                    Checked = value.Equals(DefaultCheckedValue);
                }

            }
        }
        public IntEnumRadioButton()
        {
            CheckedChanged += IntEnumRadioButton_CheckedChanged;
            this.Text = "";
        }

        private void IntEnumRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // When the user checks this button, CheckedValue takes its DefaultCheckedValue, and
            // unchecking leaves it unchanged.
            if (Checked)
            {
                _CheckedValue = DefaultCheckedValue;
            }
        }
    }
#endif
}
