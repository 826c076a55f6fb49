namespace GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
