namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Container of entities NCMachine
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NCMachinesAll : EntitiesList<NCMachine>
    {
        /// <summary>Creates instance with entities loaded from database</summary>
        public NCMachinesAll(WTNT.Util.WTDataProvider wtdp) : base(wtdp)
        {
        }
    }
}
