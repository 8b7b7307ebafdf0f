/*
 * Connector that registers with WireManager while enabled, also in edit mode, and holds its group,
 * the wires connected to it and the wire type used for wires pulled out of it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WireBuilder
{
    [ExecuteInEditMode]
    [AddComponentMenu("Wire Network/Connector"), HelpURLAttribute("http://staggart.xyz/unity/wire-builder/wb-docs/?section=components")]
    public class WireConnector : MonoBehaviour
    {
        [Tooltip("The group the connector is attached part of")]
        public WireConnectorGroup group;
        [Tooltip("All the wires currently connected to the connector")]
        public List<Wire> wires = new List<Wire>();
        [Tooltip("Wires pulled out from this connector will be created using this type.")]
        public WireType wireType;

        /// <summary>
        /// Each OnEnable registration is matched by a RemoveConnector call in OnDisable, so
        /// registration follows the enabled state.
        /// </summary>
        public void OnEnable()
        {
            WireManager.AddConnector(this);
        }

        public void OnDisable()
        {
            WireManager.RemoveConnector(this);
        }

        void OnDrawGizmosSelected()
        {
        }
    }
}
