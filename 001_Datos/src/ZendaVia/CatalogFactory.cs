/*
 * Chooses the catalog class from the provider's runtime type and passes the owner number and batch
 * mode through unchanged.
 */
using System;
using Datos.WTNT.Util;
namespace Datos.ZendaVia
{
  public static class CatalogFactory
  {
    public static Catalog GetCatalog(WTDataProvider mainDataProvider,
        Int32 _selectedOwnerNr = 0, Boolean batchMode = false)
    {
      // Any provider that is not an OLE DB provider goes to the CatalogMSSQLTarget branch below.
      if (mainDataProvider is WTOleDbDataProvider)
      {
        return new Catalog(mainDataProvider, new ProgressFormIndicator(null),
            new DummyProgressIndicator(), _selectedOwnerNr, batchMode);
      }
      else
      {
        // A single detailed indicator fills both progress slots; the second one comes from this
        // same instance.
        DetailedProgressFormIndicator prog1 = new DetailedProgressFormIndicator(null);
        return new CatalogMSSQLTarget(mainDataProvider, prog1, prog1.GetSecondProgressIndicator(),
            _selectedOwnerNr, batchMode);
      }
    }
  }
}
