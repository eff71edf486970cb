/*
 * Opens a window holding one buttonas labelled with text; each click writes the button's current
 * text to the console.
 */
using System;
using System.Windows.Forms;

namespace Lanritra
{
  static class Program
  {
    [STAThread]
    static void Main() {
      Form form = new Form();
      buttonas button = new buttonas();
      button.Text = "Spausk";
      button.Click += delegate { Console.WriteLine("Clicked: " + button.Text); };
      form.Controls.Add(button);
      Application.Run(form);
    }
  }
}
