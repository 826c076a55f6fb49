/*
 * Defines connection parameter types that BlurSerializer can save and reload. A base class holds a
 * label, a protocol and an in-use flag, and subclasses add a string, an int, a list of options, an
 * IPv4 address, or a selectable wrapper around another parameter. Each type writes its base fields
 * first and then its own, and its protected reading constructor reads them in the same order.
 * SetEqual copies state between instances, and the copy constructors call it again after the base
 * constructor so subclass fields get filled in. The three obsolete classes only read old data and
 * throw if asked to serialize.
 */
using System;
using static System.Int32;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
  [BlurAttribute("ConnectionParameter", 1)]
  public class ConnectionParameter : IBlurSerializable
  {
    /// <summary>
    /// A public field that the base reading constructor fills only for schema 1 or later, so older
    /// data keeps the default of true.
    /// </summary>
    public bool InUse = true;

    #region constructors

    public ConnectionParameter(string connectionLabel, ConnectionProtocol protocol = ConnectionProtocol.NA)
    {
      Label = connectionLabel;
      Protocol = protocol;
    }

    /// <summary>
    /// SetEqual is virtual, so the subclass override already runs here: after the subclass field
    /// initializers, but before the subclass constructor body. The subclass copy constructors then
    /// call it a second time.
    /// </summary>
    public ConnectionParameter(ConnectionParameter source)
    {
      SetEqual(source);
    }

    #endregion  constructors

    #region public methods

    public string Label { get; private set; }
    public ConnectionProtocol Protocol { get; private set; }

    /// <summary>
    /// Base parameters are always valid, and subclasses narrow this.
    /// </summary>
    public virtual bool IsValid()
    {
      return true;
    }

    public virtual void SetEqual(ConnectionParameter input)
    {
      Label = input.Label;
      InUse = input.InUse;
      Protocol = input.Protocol;
    }

    public virtual string GetDisplayString()
    {
      return Label;
    }

    #endregion  // public methods


    #region IBlurSerializable methods

    /// <summary>
    /// Writes label, then InUse, then protocol, which is the order the reading constructor expects
    /// for schema 1.
    /// </summary>
    public virtual void Serialize(BlurSerializer s)
    {
      s.Write(Label);
      s.Write(InUse);
      s.Write(Protocol);
    }

    /// <summary>
    /// Schema 0 data held only the label, so InUse stays true and Protocol keeps its default value.
    /// </summary>
    protected ConnectionParameter(BlurSerializer s)
    {
      this.Label = s.ReadString();
      if (s.GetSavedSchema(this) > 0)
      {
        InUse = s.ReadBool();
        Protocol = s.Read<ConnectionProtocol>();
      }
    }
    #endregion
  }

  /// <summary>
  /// A text-valued parameter that is valid only when Value is non-empty.
  /// </summary>
  [BlurAttribute("StringConnectionParameter", 0)]
  public class StringConnectionParameter : ConnectionParameter
  {

    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);
      s.Write(Value);
    }

    #region constructors

    /// <summary>
    /// Starts empty, so a parameter built without a value is invalid until one is set.
    /// </summary>
    public string Value = "";

    protected StringConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
      this.Value = s.ReadString();
    }

    public StringConnectionParameter(StringConnectionParameter source) : base(source)
    {
      SetEqual(source);
    }

    public StringConnectionParameter(string connectionLabel, string defaultValue = "", ConnectionProtocol protocol = ConnectionProtocol.NA)
      :
        base(connectionLabel, protocol)
    {
      this.Value = defaultValue;
    }

    #endregion  // constructors

    #region public methods

    /// <summary>
    /// Determines whether the connection parameter is valid.
    /// Valid connection parameters must have text on the string.
    /// Generally can be used along with SetEqual to determine if an instrument is connectable to
    /// or not. i.e. GyroDrillingSystem doesn't require an IP address to connect to the instrument
    /// </summary>
    /// <returns>False if string is empty, or True if not</returns>
    public override bool IsValid()
    {
      return !string.IsNullOrEmpty(Value);
    }

    /// <summary>
    /// Compares and set the contents of the type to another instance
    /// Primarily used for panel UI user interaction.
    /// </summary>
    /// <param name="input">Another instance of same type</param>
    public override void SetEqual(ConnectionParameter input)
    {
      // When input is another type, only the base fields are copied and Value keeps its current
      // text.
      base.SetEqual(input);
      StringConnectionParameter other = input as StringConnectionParameter;
      if (other != null)
      {
        this.Value = other.Value;
      }
    }

    /// <summary>
    /// A value made only of spaces shows as "none set", even though IsValid accepts it, because
    /// IsValid rejects only null or empty.
    /// </summary>
    public override string GetDisplayString()
    {
      if (!string.IsNullOrWhiteSpace(this.Value))
      {
        return this.Value;
      }
      return "none set";
    }
    #endregion  // methods
  }

  /// <summary>
  /// An integer parameter whose public constructor always uses the COM protocol. Value defaults to
  /// 1.
  /// </summary>
  [BlurAttribute("IntConnectionParameter", 0)]
  public class IntConnectionParameter : ConnectionParameter
  {
    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);
      s.Write(Value);
    }

    #region constructors

    public int Value = 1;

    protected IntConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
      this.Value = s.ReadInt();
    }

    /// <summary>
    /// Constructor for int connection parameter
    /// </summary>
    /// <param name="label">Label of the parameter</param>
    /// <param name="defaultPort">Initial port number</param>
    public IntConnectionParameter(string label, int defaultPort)
      :
      base(label, ConnectionProtocol.COM)
    {
      this.Value = defaultPort;
    }

    public IntConnectionParameter(IntConnectionParameter source) : base(source)
    {
      SetEqual(source);
    }
    #endregion

    #region public methods

    /// <summary>
    /// Compares and set the contents of the type to another instance
    /// Primarily used for panel UI user interaction.
    /// </summary>
    /// <param name="input">Another instance of same type</param>
    public override void SetEqual(ConnectionParameter input)
    {
      base.SetEqual(input);
      IntConnectionParameter other = input as IntConnectionParameter;
      if (other != null)
      {
        this.Value = other.Value;
      }
    }

    public override string GetDisplayString()
    {
      return this.Value.ToString();
    }

    #endregion
  }

  /// <summary>
  /// Wraps another parameter with a selection flag that is the wrapper's own InUse, and every set
  /// copies it into the wrapped parameter's InUse.
  /// </summary>
  [BlurAttribute("SelectableConnectionParameter", 1)]
  public class SelectableConnectionParameter : ConnectionParameter
  {
    #region constructors

    /// <summary>
    /// The base constructor copies label, InUse and protocol from the wrapped parameter. The
    /// wrapper then keeps a reference to that parameter, not a copy, so setting Selected changes
    /// the caller's object.
    /// </summary>
    public SelectableConnectionParameter(ConnectionParameter connectionParam, bool selected)
      : base(connectionParam)
    {
      ConnectionParameter = connectionParam;
      Selected = selected;
    }

    /// <summary>
    /// The copy shares the wrapped parameter object with source instead of copying it.
    /// </summary>
    public SelectableConnectionParameter(SelectableConnectionParameter source)
      : base(source)
    {
      SetEqual(source);
    }

    public ConnectionParameter ConnectionParameter { get; private set; }

    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);
      // The wrapped parameter is written as a full object after the base fields.
      s.Write(ConnectionParameter);
    }

    protected SelectableConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
      // Schema 0 of this type stored its own InUse flag before the wrapped object. Reading it
      // keeps the stream aligned and sets InUse from it.
      if(s.GetSavedSchema(this) < 1)
      {
        InUse = s.ReadBool();
      }
      ConnectionParameter = (ConnectionParameter)s.ReadObject();
    }
    #endregion  constructors

    /// <summary>
    /// Validity depends entirely on the wrapped parameter.
    /// </summary>
    public override bool IsValid()
    {
      return ConnectionParameter.IsValid();
    }

    /// <summary>
    /// Compares and set the contents of the type to another instance
    /// Primarily used for panel UI user interaction.
    /// </summary>
    /// <param name="input">Another instance of same type</param>
    public override void SetEqual(ConnectionParameter input)
    {
      base.SetEqual(input);
      var other = input as SelectableConnectionParameter;
      if (other != null)
      {
        this.ConnectionParameter = other.ConnectionParameter;
        this.Selected = other.Selected;
      }
    }

    /// <summary>
    /// Reading returns the wrapper's InUse, and setting also writes the wrapped parameter's InUse.
    /// The two stay equal only while they are changed through this property.
    /// </summary>
    public bool Selected
    {
      get => InUse;
      set
      {
        InUse = value;
        ConnectionParameter.InUse = value;
      }
    }
  }

  /// <summary>
  /// A choice among string options that is valid only when CurrentSelection is one of Options, so a
  /// null selection is invalid unless Options contains null.
  /// </summary>
  [BlurAttribute("StringCollectionConnectionParameter", 0)]
  public class  StringCollectionConnectionParameter : ConnectionParameter
  {
    #region constructors

    public List<string> Options = new List<string>();
    public string CurrentSelection;

    public StringCollectionConnectionParameter(string connectionLabel)
      : base(connectionLabel, ConnectionProtocol.NA)
    { }

    public StringCollectionConnectionParameter(StringCollectionConnectionParameter source) : base(source)
    {
      SetEqual(source);
    }

    protected StringCollectionConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
      // Reads the selection before the options, matching the order Serialize writes them.
      CurrentSelection = s.ReadString();
      Options = s.ReadObjectList<string>();
    }

    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);
      s.Write(CurrentSelection);
      s.WriteObjects(Options);
    }
    #endregion

    #region public methods

    public override bool IsValid()
    {
      return Options.Contains(CurrentSelection);
    }

    /// <summary>
    /// Compares and set the contents of the type to another instance
    /// Primarily used for panel UI user interaction.
    /// </summary>
    /// <param name="input">Another instance of same type</param>
    public override void SetEqual(ConnectionParameter input)
    {
      // Clears first, so an input of another type leaves no options and no selection instead of
      // stale ones.
      base.SetEqual(input);
      Options.Clear();
      CurrentSelection = null;
      var other = input as StringCollectionConnectionParameter;
      if (other != null)
      {
        Options.AddRange(other.Options);
        CurrentSelection = other.CurrentSelection;
      }
    }

    #endregion
  }

  /// <summary>
  /// A string parameter holding an IPv4 address, with an async reachability check that raises
  /// PropertyChanged for CheckingIp while it runs.
  /// </summary>
  [BlurAttribute("IPAddressConnectionParameter", 0)]
  public class IpConnectionParameter : StringConnectionParameter, INotifyPropertyChanged
  {
    public bool _checkingIp = false;

    public Ping _ping = new Ping();
    /// <summary>
    /// Lets only one IsCurrentConnectable run at a time on an instance, and later calls wait their
    /// turn.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

    #region constructors/destructors

    protected IpConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
    }

    /// <summary>
    /// The label is fixed as "IP".
    /// </summary>
    public IpConnectionParameter(string defaultIp, ConnectionProtocol protocol = ConnectionProtocol.TCPIP) 
      : base("IP",defaultIp, protocol)
    {
    }

    public IpConnectionParameter(string label, string defaultIp, ConnectionProtocol protocol) 
      : base(label, defaultIp, protocol)
    {}

    public IpConnectionParameter(IpConnectionParameter source) : base(source)
    {
    }
    #endregion  // constructors

    /// <summary>
    /// Determines whether the connection parameter is valid.
    /// Valid connection parameters must hold an IPv4 address in dotted form.
    /// </summary>
    /// <returns>True if the value is such an address, otherwise False</returns>
    public override bool IsValid()
    {
      return ValidCheck(Value);
    }

    public static bool ValidCheck(string ip)
    {
      IPAddress address;
      if (IPAddress.TryParse(ip, out address))
      {
        return ip.Count(c => c == '.') == 3;
      }
      return false;
    }

    #region public properties

    /// <summary>
    /// Raises PropertyChanged only when the value actually changes, and is set only inside
    /// IsCurrentConnectable.
    /// </summary>
    public bool CheckingIp
    {
      get => _checkingIp;
      private set
      {
        if (_checkingIp == value) return;
        _checkingIp = value;
        RaisePropertyChanged();
      }
    }

    #endregion  // public properties

    #region public methods

    /// <summary>
    /// Pings newAddress on a worker thread with a 300 ms timeout and returns true only for a
    /// Success reply. An invalid address returns false without pinging or raising CheckingIp.
    /// Exceptions from the ping are swallowed and give false.
    /// </summary>
    public async Task<bool> IsCurrentConnectable(string newAddress)
    {
      bool result = false;
      await _semaphore.WaitAsync();
      await Task.Run(() =>
      {
        try
        {
          if (!ValidCheck(newAddress))
          {
            return;
          }

          CheckingIp = true;
          try
          {
            // Keeps the instance seen before sending. If _ping has been replaced by the time the
            // reply arrives, the reply is dropped and the result stays false.
            var ping = _ping;
            PingReply pingResult = _ping.Send(newAddress, 300);
            if (ping != _ping)
            {
              return;
            }
            result = (pingResult != null && pingResult.Status == IPStatus.Success);
          }
          catch
          {
            // ignored
          }
        }
        catch
        {
          result = false;
        }
        finally
        {
          CheckingIp = false;
        }
      });
      _semaphore.Release();
      return result;
    }
    #endregion  // public methods

    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// CallerMemberName fills in the calling property's name, for example CheckingIp.
    /// </summary>
    protected virtual void RaisePropertyChanged(
      [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion  // INotifyPropertyChanged implementation
  }
  #region deprecated import classes

  /// <summary>
  /// A legacy type that reading supports: it adds a trailing InUse flag after the string fields,
  /// and Serialize throws, so data is never written in this form.
  /// </summary>
  [Obsolete]
  [BlurAttribute("WiFiConnectionParameter", 0)]
  public class WiFiConnectionParameter : IpConnectionParameter
  {
    protected WiFiConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
      InUse = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
      throw  new InvalidOperationException();
    }
  }

  
  /// <summary>
  /// A legacy integer parameter that is read with the IntConnectionParameter layout, and writing it
  /// throws.
  /// </summary>
  [Obsolete]
  [BlurAttribute("CommPortConnectionParameter", 0)]
  public class CommPortConnectionParameter : IntConnectionParameter
  {
    protected CommPortConnectionParameter(BlurSerializer s)
      :
      base(s)
    {
    }

    public override void Serialize(BlurSerializer s)
    {
      throw new InvalidOperationException();
    }
  }


  /// <summary>
  /// A legacy string parameter that is read with the StringConnectionParameter layout, and writing
  /// it throws.
  /// </summary>
  [Obsolete]
  [BlurAttribute("IDStringConnectionParameter", 0)]
  public class IDStringConnectionParameter : StringConnectionParameter
  {
    protected IDStringConnectionParameter(BlurSerializer s)
      :
        base(s)
    {
    }
    public override void Serialize(BlurSerializer s)
    {
      throw new InvalidOperationException();
    }
  }
  #endregion  // deprecated legacy classes
}
