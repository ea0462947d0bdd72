using System;
using System.IO;
using System.ServiceModel;
using CentralServerStub;
using Xunit;

namespace Tests
{
  /// <summary>
  /// Starts the central server's stand-in at the configured addresses for the tests that call it.
  /// </summary>
  public sealed class ServerFixture : IDisposable
  {
    private readonly ServiceHost[] hosts = Program.Start();

    public void Dispose()
    {
      foreach (var host in hosts)
        host.Close();
    }

    public static string WriteTemp(string text)
    {
      string path = Path.GetTempFileName();
      File.WriteAllText(path, text);
      return path;
    }
  }

  [CollectionDefinition("Central server")]
  public class ServerCollection : ICollectionFixture<ServerFixture>
  {
  }
}
