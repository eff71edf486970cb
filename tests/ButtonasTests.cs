/*
 * Puts a buttonas subclass on a real, shown form and checks how it looks by copying its pixels
 * from the screen. Show builds and displays the button. Pump lets queued messages and repaints run
 * for a set time. Capture grabs the control's area on screen. Near and Count match colours within
 * a tolerance. Each test uses its own form. The last test reads a private field to see the state a
 * click leaves after its form is gone.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Lanritra
{
  public class ButtonasTests
  {
    static readonly Color Blue = ColorTranslator.FromHtml("#0060aa");
    static readonly Color Yellow = ColorTranslator.FromHtml("#fdca00");
    static readonly Color Red = ColorTranslator.FromHtml("#e60003");

    /// <summary>
    /// Makes the protected mouse handlers public so tests can fake hover and clicks without a real
    /// mouse.
    /// </summary>
    class Probe : buttonas
    {
      public void MouseIn() { OnMouseEnter(EventArgs.Empty); }
      public void MouseOut() { OnMouseLeave(EventArgs.Empty); }
      /// <summary>
      /// A single left click at (30, 10), inside the default 74 by 23 size.
      /// </summary>
      public void Press() { OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, 30, 10, 0)); }
    }

    static Probe Show(Form form) {
      Probe button = new Probe();
      button.Text = "Spausk";
      form.Controls.Add(button);
      button.Size = new Size(74, 23);
      form.Show();
      // Gives the form time to appear and paint before anything is captured.
      Pump(300);
      return button;
    }

    static void Pump(int ms) {
      // The 5 ms sleep keeps the loop from spinning. The loop runs at least ms and may overrun by
      // one sleep plus message handling.
      Stopwatch watch = Stopwatch.StartNew();
      while (watch.ElapsedMilliseconds < ms) {
        Application.DoEvents();
        Thread.Sleep(5);
      }
    }

    static Bitmap Capture(Control control) {
      Bitmap bitmap = new Bitmap(control.Width, control.Height);
      // Copies what is on screen, so a window over the button would appear in the shot.
      // PointToScreen(Point.Empty) finds the control's client top-left corner.
      using (Graphics g = Graphics.FromImage(bitmap))
        g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, bitmap.Size);
      return bitmap;
    }

    static bool Near(Color a, Color b) {
      // Each channel must differ by less than 40. For example, (0,96,170) matches (20,110,150).
      // Alpha is ignored.
      return Math.Abs(a.R - b.R) < 40 && Math.Abs(a.G - b.G) < 40 && Math.Abs(a.B - b.B) < 40;
    }

    static int Count(Bitmap bitmap, Color color) {
      int n = 0;
      for (int x = 0; x < bitmap.Width; x++)
        for (int y = 0; y < bitmap.Height; y++)
          if (Near(bitmap.GetPixel(x, y), color)) n++;
      return n;
    }

    [Fact]
    public void ShowsBlueShapeOnYellowWithWhiteText() {
      using (Form form = new Form()) {
        Probe button = Show(form);
        // Then resized after Load, larger and back, as docking or anchoring does.
        foreach (Size size in new[] { button.Size, new Size(148, 46), new Size(74, 23) }) {
          button.Size = size;
          Pump(200);
          Bitmap shot = Capture(button);
          int w = shot.Width, h = shot.Height;
          // Blue four pixels in from each side while every corner stays yellow means the shape
          // sits inset from the rectangle.
          Assert.True(Near(shot.GetPixel(4, h / 2), Blue));
          Assert.True(Near(shot.GetPixel(w - 4, h / 2), Blue));
          foreach (Point corner in new[] { new Point(0, 0), new Point(w - 1, 0), new Point(0, h - 1), new Point(w - 1, h - 1) })
            Assert.True(Near(shot.GetPixel(corner.X, corner.Y), Yellow));
          Assert.True(Count(shot, Color.White) > 0);
        }
        bool changed = false;
        // Sets changed only when the event fires with the text already empty.
        button.TextChanged += delegate { changed = button.Text == ""; };
        button.Text = "";
        Pump(200);
        Assert.True(changed);
        Assert.Equal(0, Count(Capture(button), Color.White));
      }
    }

    [Fact]
    public void HoverTurnsTextRedAndBackToWhite() {
      using (Form form = new Form()) {
        Probe button = Show(form);
        button.MouseIn();
        Pump(200);
        Bitmap shot = Capture(button);
        Assert.True(Count(shot, Red) > 0);
        Assert.Equal(0, Count(shot, Color.White));
        // Hovering on and off while a click's animation runs repaints from the UI thread meanwhile.
        button.Press();
        // A hundred leave and enter pairs, each with at least 5 ms of pumping, overlap the click's
        // animation for at least half a second.
        for (int n = 0; n < 100; n++) { button.MouseOut(); button.MouseIn(); Pump(5); }
        button.MouseOut();
        Pump(200);
        shot = Capture(button);
        Assert.True(Count(shot, Color.White) > 0);
        Assert.Equal(0, Count(shot, Red));
      }
    }

    [Fact]
    public void ClickShrinksShapeAboutItsCentreAndGrowsItBack() {
      using (Form form = new Form()) {
        Probe button = Show(form);
        bool shrunk = false;
        // A second click while the first click's animation runs: the second animation follows
        // the first, so the shape is still shrunk after 0.7 s.
        button.Press();
        button.Press();
        Stopwatch watch = Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < 3000) {
          Bitmap shot = Capture(button);
          int row = shot.Height / 2, left = -1, right = -1;
          for (int x = 0; x < shot.Width; x++)
            if (Near(shot.GetPixel(x, row), Blue)) {
              if (left < 0) left = x;
              right = x;
            }
          // A row counts as shrunk only if its blue span is under half the width. At width 74 that
          // means under 37 pixels.
          if (left >= 0 && right - left + 1 < shot.Width / 2) {
            // The left margin minus the right margin must be within two pixels. For example, left
            // 20 and right 53 at width 74 gives 20 − 20 = 0.
            Assert.InRange(left - (shot.Width - 1 - right), -2, 2);
            // Only a shrunk frame seen after 700 ms sets the flag.
            shrunk |= watch.ElapsedMilliseconds > 700;
          }
          Application.DoEvents();
        }
        Assert.True(shrunk);
        Bitmap end = Capture(button);
        Assert.True(Near(end.GetPixel(4, end.Height / 2), Blue));
        Assert.True(Near(end.GetPixel(end.Width - 4, end.Height / 2), Blue));
      }
    }

    [Fact]
    public void ClosingFormDuringAnimationLetsWorkerFinish() {
      // The test host swallows exceptions on worker threads that would end a plain process,
      // so the worker is seen to live on by the scale it leaves: full size only at its end.
      Form form = new Form();
      Probe button = Show(form);
      button.Press();
      form.Close();
      form.Dispose();
      Thread.Sleep(2000);
      // Reads the private scale field, which must be exactly 1 two seconds after the form closed.
      FieldInfo scale = typeof(buttonas).GetField("scale", BindingFlags.NonPublic | BindingFlags.Instance);
      Assert.Equal(1f, (float)scale.GetValue(button));
    }
  }
}
