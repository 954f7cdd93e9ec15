using System;
using AgilentN57xxLib;
using System.Windows.Forms;
using System.Threading;

    /// <summary>
    /// This example shows how to use the AgilentN57xx driver object to set up a power supply output
    /// and measure its voltage.
    /// 
    /// After the setup function has executed, a message box will appear saying you are connected, showing
    /// the manufacturer, model and firmware revision of the instrument.
    /// </summary>
    /// 
public class App
{
/// <summary>
/// Windows Forms message boxes and the COM driver expect a single-threaded apartment.
/// </summary>
[STAThread]
public static void Main(string[] args)
{
  // TimeSpan provides convenience methods for getting time in desired format
  TimeSpan SpanOfTime = new TimeSpan(0, 0, 1);   // 1 second
    try
    {


      // AgilentN57xx Object 
      AgilentN57xx driver = new AgilentN57xxClass();
      
      //  Initialize the driver object (also queries the instrument ID and resets the instrument)
      driver.Initialize(ResourceName: "GPIB0::5::INSTR", IdQuery: true, Reset: true, OptionsString: String.Empty);
      
      // Once the session is open, it is closed in the finally below, even when a later step fails
      try
      {
      //Calling this method of the driver object is optional-
      //it will reset the instrument to the factory default settings
      driver.Utility.Reset();
      
      String strManufacturer, strModel, strFirmware;
      
      strManufacturer = driver.Identity.InstrumentManufacturer;
      strModel = driver.Identity.InstrumentModel;
      strFirmware = driver.Identity.InstrumentFirmwareRevision;
      

       MessageBox.Show("You have connected to " 
                        + strManufacturer 
                        + " " 
                        + strModel
                        + " "
                        + strFirmware );

      //Basic Example using the IVI measurement commands
      //In this example, the voltage is set to 3V and the power supply output is turned on
      //The voltage measurement is made, and then the connection to the instrument is closed
      //////////////////////////////////////////////////////////////////////////////////
      
      driver.Output.VoltageLevel = 3;
      // Over-voltage protection sits at 10 V, above the 3 V setpoint, so the normal output does
      // not trip it.
      driver.Output.Protection.OVPLimit = 10;
      // Regulate makes the supply hold current at the limit instead of shutting the output off
      // when the load draws more.
      driver.Output.Protection.CurrentLimitBehavior =  AgilentN57xxCurrentLimitBehaviorEnum.AgilentN57xxCurrentLimitBehaviorRegulate;
      // Limits are all set before the output is enabled, so the output never comes on without
      // them.
      driver.Output.CurrentLimit = 1.5;      
       
      //Turns the output on
      driver.Output.Enabled = true;
      
      // Waits one second after enabling so the output can settle at the 3 V setpoint before it is
      // measured.
      Thread.Sleep(SpanOfTime);
      
      double voltage;
      voltage = driver.Output.Measure(AgilentN57xxMeasureTypeEnum.AgilentN57xxMeasureVoltageDC);
      MessageBox.Show("Voltage Measurement = " + voltage);
      }
      finally
      {
      //To be nice and tidy, close the instrument
      driver.Close();
      }

    }

    catch (Exception except)
    {
      // Any driver or connection failure in the steps above ends up here and is shown only as its
      // message.
      System.Windows.Forms.MessageBox.Show(except.Message);
    }
       
}
}
