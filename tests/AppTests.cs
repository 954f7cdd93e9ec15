/*
 * Runs the program against the stub supply, whose identity is chosen through N57XX_IDN, and
 * collects the text of each message box it shows. A Windows Forms timer ticks while the modal
 * boxes pump messages, reading and closing each box so Main can return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class AppTests
{
  // Runs the program with the given supply identity, reading and closing each message box it shows.
  private static List<string> Run(string identity)
  {
    Environment.SetEnvironmentVariable("N57XX_IDN", identity);
    List<string> messages = new List<string>();
    Timer timer = new Timer();
    timer.Interval = 100;
    timer.Tick += delegate
    {
      foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
      {
        if (form.GetType().Name == "MessageBoxForm")
        {
          // Reads a non-public field by name, so this depends on the message box form's internals.
          FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
          messages.Add((string)text.GetValue(form));
          form.Close();
        }
      }
    };
    timer.Start();
    App.Main(new string[0]);
    timer.Stop();
    return messages;
  }

  [Fact]
  public void ConnectsThenSetsUpOutputAndMeasures()
  {
    Assert.Equal(new[] { "You have connected to Volta Labs PS-30 2.1.7", "Voltage Measurement = 3" },
                 Run("Volta Labs,PS-30,SN0042,2.1.7"));
  }

  [Fact]
  public void ClosesSupplyWhenAStepFails()
  {
    // A reply without the firmware field makes reading the identity fail after Initialize.
    Assert.Single(Run("Volta Labs,PS-30"));
    // Passes only if the failed run closed its session, because the stub's static flag rejects a
    // second Initialize.
    Assert.Equal("Voltage Measurement = 3", Run("Volta Labs,PS-30,SN0042,2.1.7").Last());
  }

  [Fact]
  public void ShowsFailureWhenNoSupplyAnswers()
  {
    // With N57XX_IDN unset, Initialize throws, so the failure text is the only message expected.
    string message = Assert.Single(Run(null));
    Assert.Contains("No instrument answers at GPIB0::5::INSTR", message);
  }
}
