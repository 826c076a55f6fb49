/*
 * Holds an instrument's connection capabilities and its list of connection parameters, copies them
 * deeply, and reads or writes them through BlurSerializer. Older files are read according to their
 * schema. The capability flags are fixed at construction, while RunSimulator, UseLevelComp and
 * Parameters can change. LoadCustomSettings replaces only Parameters from a per-instrument file
 * that SaveCustomSettings wrote. Schema below 2 stored a legacy string key instead of a
 * PluginAndInst, so reading maps that key to a plugin id string and builds the PluginAndInst from
 * both. Selection helpers pick the active parameter among the SelectableConnectionParameter
 * entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments
{
  [BlurAttribute("ConnectionAttributes", 2)]
  public class ConnectionAttributes : IBlurSerializable
  {
    /// <summary>
    /// Public and mutable. The main constructor starts it empty and the copy constructor fills it
    /// with copies. Reading schema 0 data leaves it null when the stored count is -1, and
    /// LoadCustomSettings swaps in the loaded list.
    /// </summary>
    public List<ConnectionParameter> Parameters;



    /// <summary>
    /// RunSimulator starts false and UseLevelComp starts true whatever the capability flags say,
    /// and Parameters starts empty for the caller to fill.
    /// </summary>
    public ConnectionAttributes(
      PluginAndInst pAndI,
      bool hasConnectionParams, bool canDiscoverParams,
      bool canAcceptReinitialize, bool okToConnectMultiple,
      bool hasSim, bool hasLevelCompensation)
    {
      PluginAndInstrument = pAndI;
      HasConnectionParameters = hasConnectionParams;
      CanDiscoverParameters = canDiscoverParams;
      CanAcceptReinitializeCommand = canAcceptReinitialize;
      OkToConnectMultipleInstruments = okToConnectMultiple;
      HasSimulator = hasSim;
      RunSimulator = false;
      HasLevelComp = hasLevelCompensation;
      UseLevelComp = true;

      Parameters = new List<ConnectionParameter>(); // base version will need to add specific ones
    }

    /// <summary>
    /// Makes a deep copy: the PluginAndInst is rebuilt through its copy constructor and each
    /// parameter through MakeCopy, so editing the copy's parameters does not touch other's. The two
    /// settable flags are copied after chaining because the main constructor resets them.
    /// </summary>
    public ConnectionAttributes(ConnectionAttributes other) :
      this(new PluginAndInst(other.PluginAndInstrument),
        other.HasConnectionParameters,
        other.CanDiscoverParameters,
        other.CanAcceptReinitializeCommand,
        other.OkToConnectMultipleInstruments,
        other.HasSimulator,
        other.HasLevelComp)
    {
      RunSimulator = other.RunSimulator;
      UseLevelComp = other.UseLevelComp;

      foreach (var p in other.Parameters)
      {
        Parameters.Add(p.MakeCopy());
      }
    }

    /// <summary>
    /// This instrument key is also the token used to identify the instrument when passing commands.
    /// </summary>
    public PluginAndInst PluginAndInstrument { get; }
    public bool HasConnectionParameters { get; }
    public bool CanDiscoverParameters { get; }
    public bool CanAcceptReinitializeCommand { get; }
    public bool OkToConnectMultipleInstruments { get; }
    public bool HasSimulator { get; }
    public bool HasLevelComp { get; }

    public bool RunSimulator { get; set; }
    public bool UseLevelComp { get; set; }

    // For converting datafiles that only serialize legacy instrument ID
    // Undefined should be used if an option with no corresponding entry is ever loaded.
    // Not using Guid because all of the Plugin and instrument ids are hard coded. As a constant,
    // they can be literal in switch statements that are attributes. Guid.parse can't be used in
    // attribute values.
    private static string GetPluginIdGuidStringFromLegacyTokenInstrumentKey(string key)
    {
      // Several legacy keys map to the same id string, which is why the caller also keeps the key
      // next to the Guid it builds. Any key not listed, including null, falls to default and gets
      // Guid.Empty's string form, so the caller's new Guid call still succeeds.
      switch (key)
      {
      case "Aicon_White":
        return "0FB1F5D6-1B4B-4280-9623-0538EB12240E";
      case "API_OTII":
        return "8CAB041B-E0F3-441C-AA1B-A6F342520E1E";
      case "API_Radian":
      case "API_T3":
        return "F6F8A12E-746C-4D72-B49F-DE5D4FC2749E";
      case "Fake_Tracker":
        return "F9C4541C-A038-4D4F-8C3D-0254DA9F704F";
      case "Velnonor_Fusion":
      case "Velnonor_Quantum":
      case "Velnonor_QuantumSM_7dof":
      case "Velnonor_QuantumSM_6dof":
      case "Velnonor_Edge":
      case "Velnonor_Platinum_8":
      case "Velnonor_Platinum_6":
      case "Velnonor_Edge_6ft":
        return "7E9C7153-25B1-4224-8B10-27A6D73E332F";
      case "Velnonor_Ion":
      case "Velnonor_X":
      case "Velnonor_Vantage":
        return "8E0BB284-9C4B-42C0-95EF-AE5F4FD649D1";
      case "Romer_Absolute_8x25_6Axis":
      case "Romer_Absolute_8x25_7Axis":
      case "Romer_Absolute_7525_7Axis":
      case "Romer_Absolute_Compact":
      case "Romer_Absolute_Generic_6Axis":
        return "04AEF415-F293-48EC-B929-A1DD60903767";
      case "Kreon_720":
      case "Kreon_725":
      case "Kreon_730":
      case "Kreon_735":
      case "Kreon_620":
      case "Kreon_625":
      case "Kreon_630":
      case "Kreon_635":
        return "8485F7F1-DB61-48FE-B234-7E4FA0F8A0A7";
      case "Alrinor_AT500":
        return "68A0130F-0266-4764-8437-CE0BECCDCC0B";
      case "Alrinor_ATS600":
        return "D00633A2-B28F-44FE-A6AD-71F851469E73";
      case "Alrinor_MS50":
        return "FDEAB1AB-B993-4ADA-9277-FA906CB561DE";
      case "Alrinor_AT930":
      case "Alrinor_AT960":
      case "Alrinor_AT401":
      case "Alrinor_AT402":
      case "Alrinor_AT403":
        return "0E59AADB-55A9-4D2F-8474-818238693EB3";
      case "ZG_Scanner":
        return "1D67C66C-1D02-442C-AD82-7C6801449BA0";
      default:
        return Guid.Empty.ToString();
      }
    }



    #region serialization methods

    /// <summary>
    /// Reads fields in the order Serialize writes them, with extra steps for older schemas. Each
    /// branch must consume exactly what its schema stored, or every later read is misaligned.
    /// </summary>
    protected ConnectionAttributes(BlurSerializer s)
    {
      // This is the schema recorded in the file for this type, from 0 up to the 2 declared in the
      // BlurAttribute.
      int schema = s.GetSavedSchema(typeof(ConnectionAttributes));
      if (schema < 2)
      {
        // Between v1 and v2, module type was legacy instrument key and part of config and check-out structures.
        string legacyInstrumentTypeTokenInstrumentKey = s.ReadString();
        // A listed key returns its case's id string. The key itself is then passed with the Guid,
        // so two keys that share one id still give different PluginAndInst values.
        string pluginIdString = GetPluginIdGuidStringFromLegacyTokenInstrumentKey(legacyInstrumentTypeTokenInstrumentKey);
        var pluginGuid = new Guid(pluginIdString);

        PluginAndInstrument = new PluginAndInst(pluginGuid, legacyInstrumentTypeTokenInstrumentKey);
      }
      else
      {
        PluginAndInstrument= (PluginAndInst) s.ReadObject();
      }

      HasConnectionParameters = s.ReadBool();
      // Between v1 and v2, module type was legacy instrument key and part of config and check-out structures.
      if (schema < 2)
      {
        // Schemas 0 and 1 stored another string at this point. It is read and thrown away only to
        // move the stream forward.
        s.ReadString();
      }
      CanDiscoverParameters = s.ReadBool();
      CanAcceptReinitializeCommand = s.ReadBool();
      OkToConnectMultipleInstruments = s.ReadBool();

      // Schema 0 wrote a count, with -1 meaning no list, followed by parameters in their older
      // layouts, which ReadConnectionParameterFromLegacyFile turns into current types.
      if (schema < 1)
      {
        int count = s.ReadInt();
        if (count == -1)
        {
          Parameters = null;
        }
        else
        {
          Parameters = new List<ConnectionParameter>(count);

          for (int i = 0; i < count; i++)
          {
            Parameters.Add(ReadConnectionParameterFromLegacyFile(s));
          }
        }
      }
      else
      {
        // This is null-safe. If connection parameters are not there, it will be an empty list, not a null reference.
        Parameters = s.ReadObjectList<ConnectionParameter>();
      }

      // These four flags are read the same way for every schema.
      HasSimulator = s.ReadBool();
      RunSimulator = s.ReadBool();
      HasLevelComp = s.ReadBool();
      UseLevelComp = s.ReadBool();
    }

    /// <summary>
    /// Reads one parameter stored in the schema 0 layout and maps each old class to its current
    /// one. CommPort becomes IntConnectionParameter and IDString becomes StringConnectionParameter.
    /// WiFi becomes IpConnectionParameter with the Wireless protocol and its InUse flag, and a
    /// stored Ip gets TCPIP. A selectable entry recurses to read the parameter it wraps. A null
    /// type returns null without reading further, while a type that matches no branch reads the
    /// header and label and then returns null.
    /// </summary>
    [Obsolete]
    private static ConnectionParameter ReadConnectionParameterFromLegacyFile(BlurSerializer s)
    {
      Type type = s.PeekNextType();

      if (type == null)
      {
        return null;
      }

      // The schema and version header has to be consumed before the fields, although neither value
      // is used afterwards.
      int currentSchema = s.ReadInt();
      int version = s.ReadInt();

      string connectionLabel = s.ReadString();

      ConnectionParameter p = null;

      if (type == typeof(CommPortConnectionParameter))
      {
        int defaultPort = s.ReadInt();
        p = new IntConnectionParameter(connectionLabel, defaultPort);
      }
      else if (type == typeof(IDStringConnectionParameter))
      {
        string defaultValue = s.ReadString();
        p = new StringConnectionParameter(connectionLabel, defaultValue);
      }
      else if (type == typeof(WiFiConnectionParameter))
      {
        string defaultIp = s.ReadString();
        bool useIp = s.ReadBool();
        p = new IpConnectionParameter(connectionLabel, defaultIp, ConnectionProtocol.Wireless) { InUse = useIp };
      }
      else if (type == typeof(IpConnectionParameter))
      {
        string defaultIp = s.ReadString();
        p = new IpConnectionParameter(connectionLabel, defaultIp, ConnectionProtocol.TCPIP);
      }
      else if (type == typeof(SelectableConnectionParameter))
      {
        bool selected = s.ReadBool();
        p = new SelectableConnectionParameter(ReadConnectionParameterFromLegacyFile(s), selected);
      }

      // Registers the result, which may be null, with the serializer's loaded types.
      s.AddToLoadedTypes(p);
      return p;
    }

    /// <summary>
    /// Writes the schema 2 layout: the PluginAndInst object takes the place of the legacy key, and
    /// the discarded string is not written, so the deserializer's schema branches apply only to
    /// older files.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
      s.Write(PluginAndInstrument);
      s.Write(HasConnectionParameters);
      s.Write(CanDiscoverParameters);
      s.Write(CanAcceptReinitializeCommand);
      s.Write(OkToConnectMultipleInstruments);
      s.WriteObjects(Parameters);  // this is null safe. If there are not parameters, it writes an empty list.
      s.Write(HasSimulator);
      s.Write(RunSimulator);
      s.Write(HasLevelComp);
      s.Write(UseLevelComp);
    }

    #endregion  // serialization methods


    #region overridden methods

    /// <summary>
    /// The header goes into the StringBuilder constructor without a newline, so the plugin id line
    /// follows it on the same line.
    /// </summary>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder("Connection Parameters:");

      sb.AppendLine($"  Plugin ID: {PluginAndInstrument.PluginId}");
      sb.AppendLine($"  Inst ID: {PluginAndInstrument.InstId}");
      sb.AppendLine("  HasConnectionParameters = " + HasConnectionParameters);
      sb.AppendLine("  CanDiscoverParameters = " + CanDiscoverParameters);
      foreach (ConnectionParameter p in Parameters)
      {
        sb.AppendLine(p.ToString());
      }

      sb.AppendLine("  HasSimulator: " + HasSimulator);
      sb.AppendLine("  RunSimulator: " + RunSimulator);
      sb.AppendLine("  HasLevelComp: " + HasLevelComp);
      sb.AppendLine("  UseLevelComp: " + UseLevelComp);
      return sb.ToString();
    }

    #endregion  // overridden methods


    #region public methods

    private static string Filename(PluginAndInst pAndI)
    {
      return Path.Combine(Globals.SettingsFilePath, pAndI.PluginId + "-" + pAndI.InstId + "_Settings.dat");
    }

    /// <summary>
    /// FileMode.Create overwrites any earlier file, and the whole object is written, flags
    /// included.
    /// </summary>
    public void SaveCustomSettings()
    {
      using (var fs = new FileStream(Filename(PluginAndInstrument), FileMode.Create))
      {
        BlurSerializer.Serialize(fs, this);
      }
    }

    /// <summary>
    /// Returns false when no file exists or when opening or deserializing throws, and Parameters is
    /// left unchanged in that case. On success only Parameters is taken from the file, and every
    /// flag keeps its current value.
    /// </summary>
    public bool LoadCustomSettings()
    {
      string filename = Filename(PluginAndInstrument);
      if (!File.Exists(filename))
      {
        return false;
      }
      try
      {
        using (var fs = new FileStream(filename, FileMode.Open))
        {
          // If the file holds a different type, the cast throws and the catch turns that into
          // false.
          var ca = (ConnectionAttributes)BlurSerializer.Deserialize(fs, blurTypeCheck: false, cer:null, loadedTypes: null, useBinder: true);
          Parameters = ca.Parameters;
        }
      }
      catch
      {
        return false;
      }

      return true;
    }

    #endregion  // public methods


    #region Connection Parameter (basic) Support ********************* 

    /// <summary>
    /// The first selectable parameter whose Selected is true, or null when none is selected or none
    /// is selectable.
    /// </summary>
    public SelectableConnectionParameter Selected =>
      Parameters.OfType<SelectableConnectionParameter>().FirstOrDefault(p => p.Selected);

    public ConnectionParameter SelectedConnectionParameter => Selected?.ConnectionParameter;

    /// <summary>
    /// Selects every selectable entry whose wrapped protocol matches, which can be more than one,
    /// and clears the rest. With no match, all of them end up cleared.
    /// </summary>
    public void SetSelected(ConnectionProtocol protocol)
    {
      foreach (var p in Parameters.OfType<SelectableConnectionParameter>())
      {
        p.Selected = p.ConnectionParameter.Protocol == protocol;
      }
    }

    /// <summary>
    /// Clears every selectable entry, then selects the first one whose wrapped parameter Equals the
    /// wrapped parameter of toSelect.
    /// </summary>
    public void SetSelected(SelectableConnectionParameter toSelect)
    {
      List<SelectableConnectionParameter> selParams = Parameters.OfType<SelectableConnectionParameter>().ToList();
      selParams.ForEach(s => s.Selected = false);
      selParams.FirstOrDefault(s => s.ConnectionParameter.Equals(toSelect.ConnectionParameter)).Selected = true;
    }

    /// <summary>
    /// Prefers the wrapped parameter of the selected entry when that is an IpConnectionParameter.
    /// Otherwise it falls back to the first top-level IpConnectionParameter with InUse set, or
    /// null.
    /// </summary>
    public IpConnectionParameter IpConnectionParameter =>
      Parameters.OfType<SelectableConnectionParameter>().FirstOrDefault(selParam => selParam.Selected)?.
        ConnectionParameter as IpConnectionParameter ??
      Parameters.OfType<IpConnectionParameter>().FirstOrDefault(ipParam => ipParam.InUse);
    #endregion // Connection Parameter (basic) Support ************
  }
}
