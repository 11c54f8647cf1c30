// Stand-in for the Fabric crash-reporting module: AddFabric only says it started.
using UnityEngine;

namespace Hive.Fabric
{
    public static class FabricHostExtensions
    {
        public static HiveHostBuilder AddFabric(this HiveHostBuilder host)
        {
            return host.AddExtension(() => Debug.Log("Fabric: started"));
        }
    }
}
