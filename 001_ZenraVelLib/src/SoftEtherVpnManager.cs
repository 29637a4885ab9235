/*
 * Declares COM interop for the Windows Network List Manager, used to detect network and IP
 * changes. The connection-point interfaces are used to find the event source and register an
 * INetworkEvents sink on it. The enums carry the connectivity and property-change values that the
 * sink callbacks receive.
 */
using System.Runtime.InteropServices;
using System.ServiceProcess;
using ZenraVel.Shared;

namespace ZenraVel.Lib;

// ── NetworkListManager COM interop (IP-Change detection) ──────────────────────

[ComImport, Guid("B196B284-BAB4-101A-B69C-00AA00341D07"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IConnectionPoint
{
    /// <summary>
    /// COM calls methods by vtable slot, so member order must match the native interface.
    /// Reordering or removing a method breaks every call after it.
    /// </summary>
    void GetConnectionInterface(out Guid iid);
    void GetConnectionPointContainer(
        [MarshalAs(UnmanagedType.Interface)] out IConnectionPointContainer pCPC);
    /// <summary>
    /// Registers a sink object. The returned cookie is the value Unadvise needs to remove that sink
    /// later.
    /// </summary>
    void Advise(
        [MarshalAs(UnmanagedType.Interface)] object pUnkSink,
        out int pdwCookie);
    void Unadvise(int dwCookie);
    void EnumConnections(out object ppEnum);
}

[ComImport, Guid("B196B286-BAB4-101A-B69C-00AA00341D07"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IConnectionPointContainer
{
    void EnumConnectionPoints(out object ppEnum);
    /// <summary>
    /// Looks up the connection point for the given interface ID, such as that of INetworkEvents.
    /// </summary>
    void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP);
}

/// <summary>NLM connectivity flags — maps directly to NLM_CONNECTIVITY.</summary>
public enum NLM_CONNECTIVITY : uint
{
    /// <summary>
    /// Each value is a separate bit, so one reported connectivity can combine several, for example
    /// 0x40 | 0x400 for IPv4 and IPv6 internet access.
    /// </summary>
    NLM_CONNECTIVITY_DISCONNECTED = 0x00,
    NLM_CONNECTIVITY_IPV4_NOTRAFFIC = 0x01,
    NLM_CONNECTIVITY_IPV4_SUBNET = 0x10,
    NLM_CONNECTIVITY_IPV4_LOCALNETWORK = 0x20,
    NLM_CONNECTIVITY_IPV4_INTERNET = 0x40,
    NLM_CONNECTIVITY_IPV6_SUBNET = 0x100,
    NLM_CONNECTIVITY_IPV6_LOCALNETWORK = 0x200,
    NLM_CONNECTIVITY_IPV6_INTERNET = 0x400,
}

[ComImport, Guid("DCB00008-570F-4A9B-8D69-199FDBA5723B"),
 InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface INetworkEvents
{
    /// <summary>
    /// These are the callbacks invoked on a registered sink, and each one names the affected
    /// network by its GUID.
    /// </summary>
    void NetworkAdded([In] ref Guid networkId);
    void NetworkDeleted([In] ref Guid networkId);
    void NetworkConnectivityChanged([In] ref Guid networkId, NLM_CONNECTIVITY newConnectivity);
    void NetworkPropertyChanged([In] ref Guid networkId, NLM_NETWORK_PROPERTY_CHANGE flags);
}

/// <summary>NLM property change flags — maps directly to NLM_NETWORK_PROPERTY_CHANGE.</summary>
[Flags]
public enum NLM_NETWORK_PROPERTY_CHANGE : uint
{
    /// <summary>
    /// These are bit flags, so one change notification can report several properties, for example 1
    /// | 4 for both connection and name.
    /// </summary>
    CONNECTION = 1,
    DESCRIPTION = 2,
    NAME = 4,
    ICON = 8,
    CATEGORY_VALUE = 16,
}
