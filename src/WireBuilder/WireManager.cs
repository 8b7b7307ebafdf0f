/*
 * Keeps the list of enabled wire connectors, each once.
 */
using System.Collections.Generic;

namespace WireBuilder
{
    /// <summary>
    /// The list is static, so it outlives scene loads. Adding a connector that is already listed
    /// does nothing, and neither does removing one that is absent.
    /// </summary>
    public static class WireManager
    {
        public static List<WireConnector> connectors = new List<WireConnector>();

        public static void AddConnector(WireConnector connector)
        {
            if (!connectors.Contains(connector))
            {
                connectors.Add(connector);
            }
        }

        public static void RemoveConnector(WireConnector connector)
        {
            connectors.Remove(connector);
        }
    }
}
