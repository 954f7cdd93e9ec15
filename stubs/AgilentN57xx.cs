// Stand-in for the power supply's driver library and the supply itself, a device this machine lacks.
// The supply that answers at the resource is set by the environment variable N57XX_IDN, its identity
// reply "maker,model,serial,firmware"; when it is unset, no instrument answers. Like a locked
// resource, the supply answers one session at a time, until that session is closed.
using System;

namespace AgilentN57xxLib
{
public enum AgilentN57xxCurrentLimitBehaviorEnum
{
  AgilentN57xxCurrentLimitBehaviorRegulate
}

public enum AgilentN57xxMeasureTypeEnum
{
  AgilentN57xxMeasureVoltageDC
}

public interface AgilentN57xx
{
  void Initialize(string ResourceName, bool IdQuery, bool Reset, string OptionsString);
  Utility Utility { get; }
  Identity Identity { get; }
  Output Output { get; }
  void Close();
}

public class AgilentN57xxClass : AgilentN57xx
{
  public Output Output { get; } = new Output();
  public Identity Identity { get; private set; }
  private static bool sessionOpen;

  public Utility Utility
  {
    get { return new Utility(Output); }
  }

  public void Initialize(string ResourceName, bool IdQuery, bool Reset, string OptionsString)
  {
    string reply = Environment.GetEnvironmentVariable("N57XX_IDN");
    if (reply == null)
    {
      throw new InvalidOperationException("No instrument answers at " + ResourceName);
    }
    if (sessionOpen)
    {
      throw new InvalidOperationException(ResourceName + " is held by a session that was not closed");
    }
    sessionOpen = true;
    Identity = new Identity(reply.Split(','));
    if (Reset)
    {
      Output.Reset();
    }
  }

  public void Close()
  {
    sessionOpen = false;
  }
}

public class Utility
{
  private Output output;

  internal Utility(Output output)
  {
    this.output = output;
  }

  public void Reset()
  {
    output.Reset();
  }
}

public class Identity
{
  private string[] fields;

  internal Identity(string[] fields)
  {
    this.fields = fields;
  }

  public string InstrumentManufacturer
  {
    get { return fields[0]; }
  }

  public string InstrumentModel
  {
    get { return fields[1]; }
  }

  public string InstrumentFirmwareRevision
  {
    get { return fields[3]; }
  }
}

public class Output
{
  public double VoltageLevel { get; set; }
  public double CurrentLimit { get; set; }
  public bool Enabled { get; set; }
  public Protection Protection { get; } = new Protection();

  // The voltage the output holds: the setpoint while on, nothing while off.
  public double Measure(AgilentN57xxMeasureTypeEnum type)
  {
    return Enabled ? VoltageLevel : 0;
  }

  internal void Reset()
  {
    Enabled = false;
    VoltageLevel = 0;
  }
}

public class Protection
{
  public double OVPLimit { get; set; }
  public AgilentN57xxCurrentLimitBehaviorEnum CurrentLimitBehavior { get; set; }
}
}
