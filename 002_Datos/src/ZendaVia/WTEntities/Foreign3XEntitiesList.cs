using Datos.WTNT.Util;
using Datos.WTNT.WTDefineEnums;

namespace Datos.ZendaVia.WTEntities
{
    /// <summary>
    /// Representa una lista de entidades con foreign key dependientes de un padre con tres foreign keys
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class Foreign3XEntitiesList<T> : Foreign2XEntitiesList<T>
        where T : WTEntity, new()
    {
        /// <summary>
        /// Third parent key; the base class keeps the first two.
        /// </summary>
        protected int ParentId3;

        public Foreign3XEntitiesList(
            WTDataProvider wtdp,
            int parentId,
            int parentId2,
            int parentId3) :
            base(wtdp, parentId, parentId2) 
        {
            this.ParentId3 = parentId3;
        }


        /// <summary>
        /// Carga los datos del padre segun el valor de las 
        /// claves extranjeras de que dependen 
        /// </summary>
        /// <param name="pId1">Valor de la primera clave extranjera</param>
        /// <param name="pId2">Valor de la segunda clave extranjera</param>
        /// <param name="pId3">Valor de la tercera clave extranjera</param>
        public virtual void Load (int pId1, int pId2, int pId3)
        {
            // Set before the base Load, so any loading it triggers already sees the new third key
            // and not the previous one.
            this.ParentId3 = pId3;
            
            base.Load(pId1, pId2); 
        }
    }

}
