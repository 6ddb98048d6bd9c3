/*
 * Entities for Materials rows. MaterialBase maps description, quality, a standard number and a
 * material class number. Material extends it with one text column per national or regional
 * standard code plus a user column. Both classes expose a factory that returns an unloaded
 * instance bound to a provider.
 */
using System;
using Datos.WTNT.Util;

namespace Datos.ZendaVia.WTEntities
{
    [DBTable("Materials", KeyName = "Nr")]
    public class MaterialBase : WTEntity
    {
        private string _Description;
        private string _Quality;
        private string _StNr;
        private long _MatClassNr;

        [DBFieldString]
        public string Description { get { return _Description; } set { _Description = value; } }
        [DBFieldString]
        public string Quality { get { return _Quality; } set { _Quality = value; } }
        [DBFieldString]
        public string StNr { get { return _StNr; } set { _StNr = value; } }
        [DBFieldLong]
        public long MatClassNr { get { return _MatClassNr; } set { _MatClassNr = value; } }
        /// <summary>
        /// Convert.ToInt32 throws OverflowException when the stored value is outside the int range;
        /// setting widens the int back to long.
        /// </summary>
        public int MatClassNrAsInt { get => Convert.ToInt32(MatClassNr); set => MatClassNr = value; }
        public MaterialBase() : base() { }
        public MaterialBase(WTDataProvider _wtdp) : base(_wtdp) { }
        public MaterialBase(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        /// <summary>
        /// Returns an instance with only the provider set; callers load data separately.
        /// </summary>
        public static MaterialBase GetInstance(WTDataProvider wtdp)
        {
            return new MaterialBase(wtdp);
        }
        public override string ToString()
        {
            return (String.Format("{0} instance: Nr={1}, MatClassNr={2}, Quality='{3}', StNr={4}, Decsription='{5}'",
                GetType().Name, this.Nr, this.MatClassNr, this.Quality, this.StNr, this.Description));
        }
    }

    /// <summary>
    /// Each added column maps straight to a string property with no checks.
    /// </summary>
    public class Material : MaterialBase
    {
        private string _DIN;
        private string _AFNOR;
        private string _BS;
        private string _UNI;
        private string _JIS;
        private string _SS;
        private string _GOST;
        private string _UNS;
        private string _USA;
        private string _User;

        [DBFieldString]
        public string DIN { get { return _DIN; } set { _DIN = value; } }
        [DBFieldString]
        public string AFNOR { get { return _AFNOR; } set { _AFNOR = value; } }
        [DBFieldString]
        public string BS { get { return _BS; } set { _BS = value; } }
        [DBFieldString]
        public string UNI { get { return _UNI; } set { _UNI = value; } }
        [DBFieldString]
        public string JIS { get { return _JIS; } set { _JIS = value; } }
        [DBFieldString]
        public string SS { get { return _SS; } set { _SS = value; } }
        [DBFieldString]
        public string GOST { get { return _GOST; } set { _GOST = value; } }
        [DBFieldString]
        public string UNS { get { return _UNS; } set { _UNS = value; } }
        [DBFieldString]
        public string USA { get { return _USA; } set { _USA = value; } }
        /// <summary>
        /// The column name is bracketed because USER is a reserved word in SQL Server queries.
        /// </summary>
        [DBFieldString(DBFieldName = "[User]")]
        public string User { get { return _User; } set { _User = value; } }

        public Material() : base() { }
        public Material(WTDataProvider _wtdp) : base(_wtdp) { }
        public Material(WTDataProvider _wtdp, long _activeNr) : base(_wtdp, _activeNr) { }
        /// <summary>
        /// Declared new, so it hides the base factory: calling through Material gives a Material,
        /// through MaterialBase a MaterialBase.
        /// </summary>
        public static new Material GetInstance(WTDataProvider wtdp)
        {
            return new Material(wtdp);
        }
        public override string ToString()
        {
            // Of the standard columns, only AFNOR is appended to the base description.
            return base.ToString() + $", AFNOR='{AFNOR}'";
        }
    }
}
