/*
 * Holds the poly-lines to scan along with three ranged distances (point to point, line to line,
 * line width), a line scan mode kept as a selectable string list, and a getsScanned flag. Lines
 * are added as copies through AddPolyLine, or built fresh from a perimeter or from raw points.
 * Scale changes only the three distances to new units, while TransformAndScale moves only the
 * points of the lines. The scan mode list is created on first use with PtToPt and Power, and the
 * lineScanMode property turns its selected string to and from eLineScanMode.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;



[BlurAttribute("PolyLinesActionParam")]
[DebuggerDisplay("{name}, lines: {_lines.Count}, lineWidth: {_lineWidth.value}, ptToPt: {_ptToPt.value}, lineScanMode: {_lineScanModes.Selected.value}, lineToLine: {_lineToLine.value}, getsScanned: {_getsScanned.value}")]
public class PolyLinesActionParam : InstrumentActionParameter, IScanLinesParameter
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");
    
    private List<IPolyLineParameter> _lines = new List<IPolyLineParameter>();
    private IRangedDoubleWithUnits _lineWidth;
    private IRangedDoubleWithUnits _ptToPt;
    private IActionParamStringList? _lineScanModes;
    private IRangedDoubleWithUnits _lineToLine;
    private IActionParamBool _getsScanned;

    public override void Serialize(BlurSerializer s)
    {
        // Order must match the deserializing constructor: base data, ptToPt, lineToLine, scan
        // modes, lineWidth, lines, getsScanned.
        base.Serialize(s);
        s.Write(_ptToPt);
        s.Write(_lineToLine);
        s.Write(_lineScanModes);
        s.Write(_lineWidth);
        s.WriteObjects(_lines);
        s.Write(_getsScanned);
    }

    protected PolyLinesActionParam(BlurSerializer s) : base(s)
    {
        _ptToPt = (IRangedDoubleWithUnits)s.ReadObject();
        _lineToLine = (IRangedDoubleWithUnits)s.ReadObject();
        // Scan modes are stored as a string list object, not as an enum value.
        _lineScanModes = (IActionParamStringList)s.ReadObject();
        _lineWidth = (IRangedDoubleWithUnits)s.ReadObject();
        _lines = s.ReadObjectList<IPolyLineParameter>();
        _getsScanned = (IActionParamBool)s.ReadObject();
    }

    
    /// <summary>
    /// The ranged distances and the flag are left unset here; they must be assigned through their
    /// properties before the Set methods, Scale, Equals or TraceOut touch them.
    /// </summary>
    public PolyLinesActionParam(string name) : base(name)
    {
    }

    public PolyLinesActionParam(PolyLinesActionParam source) : base(source)
    {
        SetEqualTo(source);
    }

    public void AddPolyLine(ActionParamPolyLine polyLine)
    {
        // The caller's line is not stored; a new unnamed line takes a copy of its values.
        ActionParamPolyLine po = new ActionParamPolyLine("");
        po.SetEqualTo(polyLine);
        _lines.Add(po);
    }

    public void SetPtToPtDist(ActionParamDoubleWithRange ptToPtIn)
    {
        // Copies values into the existing distance object instead of replacing the reference.
        _ptToPt.SetEqualTo(ptToPtIn);
    }

    public void SetLineToLineDist(ActionParamDoubleWithRange lineToLineIn)
    {
        _lineToLine.SetEqualTo(lineToLineIn);
    }

    public void SetLineScanMode(eLineScanMode lineModeIn)
    {
        // Selects by the enum name and creates the default mode list first if none exists yet.
        lineScanModes.SelectParam(lineModeIn.ToString());
    }

    /// <summary>
    /// Sets the actionParam of the polyLineObj in the value of the lineWidth in.
    /// </summary>
    /// <param name="lineWidthIn">
    /// A <see cref="ActionParamDoubleWithRange"/> 
    /// </param>
    public void SetLineWidth(ActionParamDoubleWithRange lineWidthIn)
    {
        _lineWidth.SetEqualTo(lineWidthIn);
    }

    public void Set(IScanPerimeterSettings s)
    {
        // Only the point-to-point spacing is taken from the settings; nothing else changes.
        _ptToPt.value = s.PointToPointSpacing;
    }


    public override bool Equals(object? obj)
    {
        if(base.Equals(obj) == false) { return false; }
        if (obj is not PolyLinesActionParam o) { return false; }
        if (_ptToPt.Equals(o._ptToPt) == false) { return false; }
        if (_lineToLine.Equals(o._lineToLine) == false) { return false; }
        // object.Equals treats two null scan mode lists as equal, since that field may not have
        // been created yet.
        if (object.Equals(_lineScanModes, o._lineScanModes) == false) { return false; }
        if (_lineWidth.Equals(o._lineWidth) == false) { return false; }
        if (_getsScanned.Equals(o._getsScanned) == false) { return false; }
        // Lines are compared pairwise in order, so a reordered list is unequal.
        return AreLinesEqual(o);
    }

    private bool AreLinesEqual(PolyLinesActionParam o)
    {
        List<IPolyLineParameter> pline = _lines;
        List<IPolyLineParameter> opline = o._lines;
        if (pline.Count != opline.Count) { return false; }
        for(int i = 0; i < pline.Count; i++) 
        {
            IPolyLineParameter p = pline[i];
            IPolyLineParameter op = opline[i];
            if (p.Equals(op) == false) { return false; }
        }
        return true;
    }

    public override int GetHashCode()
    {
        // Only the base hash is used, so lines and settings do not affect it.
        return base.GetHashCode();
    }
    
    public void Scale(UnitsProfile toUnits)
    {
        // Only the three distances carry units to convert; line points are left alone here.
        List<IScalableParameter> scalables = new List<IScalableParameter>();
        scalables.Add(_ptToPt);
        scalables.Add(_lineToLine);
        scalables.Add(_lineWidth);
        foreach (IScalableParameter s in scalables)
        {
            s.Scale(toUnits);
        }
    }
    
    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        // Points are mapped in place; the distances are not touched by the transform.
        foreach (IPolyLineParameter polyLine in _lines)
        {
            polyLine.TransformAndScale(transformAndScale);
        }
    }

    public override void SetEqualTo(IActionParameter input)
    {  
        // Null or another type leaves this object unchanged.
        if(input as PolyLinesActionParam is not PolyLinesActionParam polyLines) { return; }
        base.SetEqualTo(polyLines);
        // Each setting is replaced by a copy, so later changes to the source do not reach this
        // object.
        _ptToPt = polyLines._ptToPt.MakeCopy();
        _lineToLine = polyLines._lineToLine.MakeCopy();
        _lineScanModes = polyLines._lineScanModes.MakeCopy();
        _lineWidth = polyLines._lineWidth.MakeCopy();
        _getsScanned = polyLines._getsScanned.MakeCopy();
        _lines.Clear();
        foreach(IPolyLineParameter p in polyLines._lines)
        {
            _lines.Add(p.MakeCopy());
        }
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("ptToPt Dist = " + _ptToPt.value.ToString());
        logger.Debug("lineToLine Dist = " + _lineToLine.value.ToString());
        // The null-conditionals log an empty mode when no scan mode list exists yet.
        logger.Debug("Scan Mode = " + _lineScanModes?.Selected?.ToString());
        logger.Debug("line Width = " + _lineWidth.value.ToString());
        logger.Debug("getsScanned = " + _getsScanned.value.ToString());
        // Each line is cast to ActionParamPolyLine; any other IPolyLineParameter throws
        // InvalidCastException.
        foreach(ActionParamPolyLine o in _lines)
        {
            o.TraceOut();
        }
    }

    public IRangedDoubleWithUnits ptToPt { get => _ptToPt; set => _ptToPt = value; }
    public IRangedDoubleWithUnits lineToLine { get => _lineToLine; set => _lineToLine = value; }
    public IActionParamBool getsScanned { get => _getsScanned; set => _getsScanned = value; }
    /// <summary>
    /// False for no lines or when every line is empty; true once any line has at least one point.
    /// </summary>
    public bool hasPtsToScan => lines.Any(l => l.pts.Any());

    /// <summary>
    /// Always reports a spiral fill, whatever the line scan mode.
    /// </summary>
    public ScanType scanType => ScanType.SpiralFill;

    public IHavePtsParameter AddPerimeterToScan(Perimeter perim)
    {
        ActionParamPolyLine polyLine = new ActionParamPolyLine("");
        // Points come from the perimeter's own GetPointsClosingIfNecessary, so the perimeter
        // decides whether a closing point is added.
        foreach (NVector3 pt in perim.GetPointsClosingIfNecessary())
        {
            polyLine.AddPt(pt);
        }
        // The new line is stored by reference and also returned, so the caller's later edits to it
        // change this parameter.
        _lines.Add(polyLine);
        return polyLine;
    }

    public IHavePtsParameter AddPointsToScan(List<NVector3> pts)
    {
        ActionParamPolyLine polyLine = new ActionParamPolyLine("");
        foreach (var pt in pts)
        {
            polyLine.AddPt(pt);
        }
        
        _lines.Add(polyLine);
        return polyLine;
    }

    /// <summary>
    /// The setter swaps in the caller's list itself; it does not copy it.
    /// </summary>
    public List<IPolyLineParameter> lines { get => _lines; set => _lines = value; }
    public IRangedDoubleWithUnits lineWidth { get => _lineWidth; set => _lineWidth = value; }

    public eLineScanMode lineScanMode
    { 
        get
        {
            // If the selected string is not an eLineScanMode name, TryParse fails and the enum's
            // default value is returned.
            Enum.TryParse(lineScanModes.Selected.value, out eLineScanMode lineScanMode);
            return lineScanMode;
        }
        set
        {
            // Goes through lineScanModes, so setting a mode creates the default list first if
            // needed.
            lineScanModes.SelectParam(value.ToString());
        }
    }
    /// <summary>
    /// Created on first use, so objects built by the name constructor or loaded without a list
    /// still get the two default modes.
    /// </summary>
    public IActionParamStringList lineScanModes => _lineScanModes ??= CreateNewLineScanMode();

    private ActionParamStringList CreateNewLineScanMode()
    {
        // The list is named "Modes", with PtToPt given as its initial value; PtToPt is added
        // flagged true and Power flagged false.
        ActionParamStringList pm = new ActionParamStringList("Modes", eLineScanMode.PtToPt.ToString());
        pm.AddMode(eLineScanMode.PtToPt.ToString(), true);
        pm.AddMode(eLineScanMode.Power.ToString(), false);
        return pm;
    }

    
    
}
