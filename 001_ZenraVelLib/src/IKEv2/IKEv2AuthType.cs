/*
 * Lists the authentication methods an IKEv2 connection can use, each with a fixed numeric value.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using ZenraVel.Shared;

namespace ZenraVel.Lib.IKEv2;

public enum IKEv2AuthType
{
    EAP = 0,
    Certificate = 1,
    PreSharedKey = 2,
    UsernamePassword = 3,
    MSChapv2 = 4
}
