// Plays the COM host that loads the three parts on Windows: Example.exe <Class> <Method> [args...] calls
// the public static method of that name with the text arguments and prints what it returns.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

using CentralServer.Interop;
using CentralServer.Interop.Logic;
using NorraRa.XML;

namespace Example
{
  public static class Program
  {
    public static void Main(string[] args)
    {
      if (args.Length < 2)
      {
        Console.WriteLine("Example.exe <Class> <Method> [args...]");
        return;
      }
      Type type = new[] { typeof(CentralServereFiling), typeof(eFilingCore), typeof(xmlNorraRa) }
        .SelectMany(t => t.Assembly.GetExportedTypes())
        .First(t => t.Name == args[0]);
      MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
        .First(m => m.Name == args[1] && m.GetParameters().Length == args.Length - 2);
      object[] values = method.GetParameters()
        .Select((p, i) => Convert.ChangeType(args[i + 2], p.ParameterType, CultureInfo.InvariantCulture))
        .ToArray();
      Console.WriteLine(method.Invoke(null, values));
    }
  }
}
