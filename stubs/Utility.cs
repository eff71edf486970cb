// Stand-in for the DirectX SDK sample framework's timer (Utility.Timer with DirectXTimer),
// which no package registry serves. Only the absolute time that buttonas.Klikas reads is
// kept: seconds from a steady clock started when the class is first used.
using System.Diagnostics;

namespace Lanritra
{
  public enum DirectXTimer { GetAbsoluteTime }

  public static class Utility
  {
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public static float Timer(DirectXTimer command) {
      return (float)clock.Elapsed.TotalSeconds;
    }
  }
}
