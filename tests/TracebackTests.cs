/*
 * Finds the HyprMX Traceback integration the same way Soomla Traceback does: the single subclass
 * of NativeTracebackIntegration in the game assembly, reached through its non-public static
 * Instance property. The test then checks its reported metadata.
 */
using System;
using System.Linq;
using System.Reflection;
using Soomla.Traceback;
using Xunit;

public class TracebackTests
{
    /// <summary>
    /// Job 1: found as Soomla Traceback finds it, through its base type and private Instance.
    /// </summary>
    [Fact]
    public void HyprMXIntegrationDescribesItself()
    {
        Type type = Assert.Single(typeof(AnalyticsManager).Assembly.GetTypes(), type => type.IsSubclassOf(typeof(NativeTracebackIntegration)));
        var integration = (NativeTracebackIntegration)type.GetProperty("Instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Equal("hyprmx", integration.GetIntegrationName());
        Assert.Equal("HyprMX", integration.GetIntegrationDisplayName());
        Assert.Equal("3.2.2", integration.GetIntegrationVersion());
        // Only the extension after the last dot of each dependency path is compared, in order.
        Assert.Equal(new[] { ".a", ".jar" }, integration.GetDependencies().Select(path => path.Substring(path.LastIndexOf('.'))));
        Assert.Equal("", integration.GetiOSClassName());
        Assert.Equal("", integration.GetAndroidClassName());
    }
}
