/*
 * Writes an export bundle to a CAD file through Operations. Before that, each CAD item backed by
 * an HPS model is replaced by an ExportItemCADHOOPS that carries the model's Exchange entity
 * pointer. Items that are not CAD items, have no HPS implementation, or give a zero pointer are
 * passed through unchanged.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using Exchange = HPS.Exchange;
using JalriLor;
using GARSALIA.Logging;
using System.Composition;




namespace GARSALIA.CAD.HOOPSExchange;

[Export(typeof(ICADExporter))]
[Shared]
internal class HOOPSCADExporter :ICADExporter
{
    

  
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("HOOPSCADExporter");


    public List<ExportFormatType> GetSupportedCADExportFormats()
    {
        return Operations.GetSupportedCADExportFormats();
    }

    public bool ExportToCADFile(
        string filePath, 
        UnitsProfile sourceUnits,
        ExportBundle exportBundle, 
        UnitsProfile exportUnits, 
        NTransform exportFrame)
    {
        // A null or empty bundle returns false without calling Operations.
        if (exportBundle is null || !exportBundle.Items.HasElements())
        {
            return false;
        }

        // Items are replaced in place, so the caller's bundle holds the converted items after this
        // call.
        for (int i = 0; i < exportBundle.Items.Count; i++)
        {
            ExportItem curItem = exportBundle.Items[i];
            ExportItemCAD exportItemCAD = curItem as ExportItemCAD;
            if (exportItemCAD is not null)
            {
                HPS.CADModel hPS_CADModel = exportItemCAD.Model.CADModelImpl as HPS.CADModel;
                if (hPS_CADModel is not null)
                {
                    Exchange.CADModel exch_CADModel = new(hPS_CADModel);
                    nint exchCADModelPtr = exch_CADModel.GetExchangeEntity();
                    if (!exchCADModelPtr.Equals(nint.Zero))
                    {
                        // The replacement copies only Name and Model from the original item and
                        // adds the pointer.
                        ExportItemCADHOOPS hoopCADItem = new()
                        {
                            Name = curItem.Name,
                            Model = exportItemCAD.Model,
                            ModelPtr = exchCADModelPtr
                        };
                        exportBundle.Items[i] = hoopCADItem;
                    }
                }
            }
        }

        return Operations.ExportToCADFile(filePath, sourceUnits, exportBundle, exportUnits, exportFrame);
    }
}
