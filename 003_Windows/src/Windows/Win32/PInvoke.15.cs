/*
 * Wraps Windows locale, language, calendar and string functions so callers can pass spans, strings
 * and ref, in or out values instead of raw pointers. Each method pins its managed arguments in
 * nested fixed blocks, hands the pointers and lengths to the pointer-based overload of the same
 * name, and returns that overload's result unchanged. Span buffers supply their own Length as the
 * capacity argument. An empty span or a null string pins to a null pointer, which lets callers use
 * the Win32 pattern of asking for the needed size first. Only GetFileMUIPath and lstrcat also
 * check for a null terminator before the call and shrink a ref span afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Globalization;

namespace Windows.Win32;

internal static unsafe partial class PInvoke
{
	/// <summary>
	/// geoData.Length is passed as the buffer size in chars. With an empty span the pointer is null
	/// and the size 0, so the int result can be used to size a buffer for a second call.
	/// </summary>
	[SupportedOSPlatform("windows10.0.16299")]
	internal static int GetGeoInfoEx(PWSTR location, SYSGEOTYPE geoType, [Optional] Span<char> geoData)
	{
		// The pointer from fixed is valid only inside this block, so the native call must not keep
		// it after returning.
		fixed (char* pgeoData = &geoData.GetPinnableReference())
		{
			return GetGeoInfoEx(location, geoType, pgeoData, geoData.Length);
		}
	}

	/// <summary>
	/// The capacity comes from geoName.Length. The span is not resized, so the returned int tells
	/// how much of it was written.
	/// </summary>
	[SupportedOSPlatform("windows10.0.16299")]
	internal static int GetUserDefaultGeoName(Span<char> geoName)
	{
		fixed (char* pgeoName = &geoName.GetPinnableReference())
		{
			return GetUserDefaultGeoName(pgeoName, geoName.Length);
		}
	}

	/// <summary>
	/// OverloadResolutionPriority(1) makes the compiler prefer this ref/out overload over the
	/// pointer one when a call fits both. pcchLanguagesBuffer goes both ways: it carries the buffer
	/// size in and the needed or used size out, so a default PZZWSTR with a zero count asks only
	/// for the size.
	/// </summary>
	[SupportedOSPlatform("windows6.1"), OverloadResolutionPriority(1)]
	internal static BOOL GetProcessPreferredUILanguages(uint dwFlags, out uint pulNumLanguages, [Optional] PZZWSTR pwszLanguagesBuffer, ref uint pcchLanguagesBuffer)
	{
		// Both counts are pinned by address, so the native call writes straight into the caller's
		// variables.
		fixed (uint* ppcchLanguagesBuffer = &pcchLanguagesBuffer)
		{
			fixed (uint* ppulNumLanguages = &pulNumLanguages)
			{
				return GetProcessPreferredUILanguages(dwFlags, ppulNumLanguages, pwszLanguagesBuffer, ppcchLanguagesBuffer);
			}
		}
	}

	/// <summary>
	/// The number of languages the call accepted comes back through pulNumLanguages.
	/// </summary>
	[SupportedOSPlatform("windows6.1"), OverloadResolutionPriority(1)]
	internal static BOOL SetProcessPreferredUILanguages(uint dwFlags, [Optional] PCZZWSTR pwszLanguagesBuffer, out uint pulNumLanguages)
	{
		fixed (uint* ppulNumLanguages = &pulNumLanguages)
		{
			return SetProcessPreferredUILanguages(dwFlags, pwszLanguagesBuffer, ppulNumLanguages);
		}
	}

	/// <summary>
	/// For callers that don't need the count, the null uint* tells the native function not to write
	/// one back.
	/// </summary>
	[SupportedOSPlatform("windows6.1")]
	internal static BOOL SetProcessPreferredUILanguages(uint dwFlags, [Optional] PCZZWSTR pwszLanguagesBuffer)
	{
		return SetProcessPreferredUILanguages(dwFlags, pwszLanguagesBuffer, (uint*)null);
	}

	/// <summary>
	/// Same shape as GetProcessPreferredUILanguages: pulNumLanguages is written by the call, and
	/// pcchLanguagesBuffer carries the size both in and out.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetUserPreferredUILanguages(uint dwFlags, out uint pulNumLanguages, [Optional] PZZWSTR pwszLanguagesBuffer, ref uint pcchLanguagesBuffer)
	{
		fixed (uint* ppcchLanguagesBuffer = &pcchLanguagesBuffer)
		{
			fixed (uint* ppulNumLanguages = &pulNumLanguages)
			{
				return GetUserPreferredUILanguages(dwFlags, ppulNumLanguages, pwszLanguagesBuffer, ppcchLanguagesBuffer);
			}
		}
	}

	/// <summary>
	/// Follows the same size-in, size-out contract as the other preferred-language getters.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetSystemPreferredUILanguages(uint dwFlags, out uint pulNumLanguages, [Optional] PZZWSTR pwszLanguagesBuffer, ref uint pcchLanguagesBuffer)
	{
		fixed (uint* ppcchLanguagesBuffer = &pcchLanguagesBuffer)
		{
			fixed (uint* ppulNumLanguages = &pulNumLanguages)
			{
				return GetSystemPreferredUILanguages(dwFlags, ppulNumLanguages, pwszLanguagesBuffer, ppcchLanguagesBuffer);
			}
		}
	}

	/// <summary>
	/// Follows the same size-in, size-out contract as the other preferred-language getters.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetThreadPreferredUILanguages(uint dwFlags, out uint pulNumLanguages, [Optional] PZZWSTR pwszLanguagesBuffer, ref uint pcchLanguagesBuffer)
	{
		fixed (uint* ppcchLanguagesBuffer = &pcchLanguagesBuffer)
		{
			fixed (uint* ppulNumLanguages = &pulNumLanguages)
			{
				return GetThreadPreferredUILanguages(dwFlags, ppulNumLanguages, pwszLanguagesBuffer, ppcchLanguagesBuffer);
			}
		}
	}

	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL SetThreadPreferredUILanguages(uint dwFlags, [Optional] PCZZWSTR pwszLanguagesBuffer, out uint pulNumLanguages)
	{
		fixed (uint* ppulNumLanguages = &pulNumLanguages)
		{
			return SetThreadPreferredUILanguages(dwFlags, pwszLanguagesBuffer, ppulNumLanguages);
		}
	}

	/// <summary>
	/// Passes a null count pointer, so the number of languages set is not reported.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static BOOL SetThreadPreferredUILanguages(uint dwFlags, [Optional] PCZZWSTR pwszLanguagesBuffer)
	{
		return SetThreadPreferredUILanguages(dwFlags, pwszLanguagesBuffer, (uint*)null);
	}

	/// <summary>
	/// pcbFileMUIInfo counts bytes, not FILEMUIINFO elements. It is passed as given rather than
	/// taken from the span's Length, so the caller must keep it in step with the buffer. An empty
	/// span pins to null.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetFileMUIInfo(uint dwFlags, string pcwszFilePath, [Optional] Span<FILEMUIINFO> pFileMUIInfo, ref uint pcbFileMUIInfo)
	{
		fixed (uint* ppcbFileMUIInfo = &pcbFileMUIInfo)
		{
			fixed (FILEMUIINFO* ppFileMUIInfo = &pFileMUIInfo.GetPinnableReference())
			{
				fixed (char* ppcwszFilePath = pcwszFilePath)
				{
					return GetFileMUIInfo(dwFlags, ppcwszFilePath, ppFileMUIInfo, ppcbFileMUIInfo);
				}
			}
		}
	}

	// This is a safe wrapper around 'GetFileMUIPath'. The method has been supplemented
	// with post-invoke logic to correct the length of the string.
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetFileMUIPath(uint dwFlags, string pcwszFilePath, ref Span<char> pwszLanguage, ref uint pcchLanguage, [Optional] Span<char> pwszFileMUIPath, ref uint pcchFileMUIPath, ref ulong pululEnumerator)
	{
		// A span equal to null (no reference, zero length) skips the check. Any other span must
		// contain a '\0', or an ArgumentException is thrown before anything is pinned.
		if (pwszLanguage != null && pwszLanguage.LastIndexOf('\0') == -1)
		{
			throw new ArgumentException(@"Required null terminator missing.", nameof(pwszLanguage));
		}
		
		fixed (ulong* ppululEnumerator = &pululEnumerator)
		{
			fixed (uint* ppcchFileMUIPath = &pcchFileMUIPath)
			{
				fixed (char* ppwszFileMUIPath = &pwszFileMUIPath.GetPinnableReference())
				{
					fixed (uint* ppcchLanguage = &pcchLanguage)
					{
						fixed (char* ppwszLanguage = &pwszLanguage.GetPinnableReference())
						{
							fixed (char* ppcwszFilePath = pcwszFilePath)
							{
								// Copied into a local PWSTR so its Length can be read after the
								// native call has filled the buffer.
								PWSTR __local_ppwszLanguage = ppwszLanguage;
								BOOL __result = GetFileMUIPath(dwFlags, ppcwszFilePath, __local_ppwszLanguage, ppcchLanguage, ppwszFileMUIPath, ppcchFileMUIPath, ppululEnumerator);
								// For example, if Length reports 5 for a 16-char buffer, the
								// caller's span comes back as its first 5 chars. A Length larger
								// than the span would make Slice throw.
								pwszLanguage = pwszLanguage.Slice(0, __local_ppwszLanguage.Length);
								return __result;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// pcchFallbackLanguages carries the fallback buffer size in and the needed size out.
	/// pAttributes is written through its pinned address.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetUILanguageInfo(uint dwFlags, PCZZWSTR pwmszLanguage, [Optional] PZZWSTR pwszFallbackLanguages, ref uint pcchFallbackLanguages, out uint pAttributes)
	{
		fixed (uint* ppcchFallbackLanguages = &pcchFallbackLanguages)
		{
			fixed (uint* ppAttributes = &pAttributes)
			{
				return GetUILanguageInfo(dwFlags, pwmszLanguage, pwszFallbackLanguages, ppcchFallbackLanguages, ppAttributes);
			}
		}
	}

	/// <summary>
	/// Passes null for the count pointer, so the size of the fallback buffer is neither given nor
	/// reported.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static BOOL GetUILanguageInfo(uint dwFlags, PCZZWSTR pwmszLanguage, [Optional] PZZWSTR pwszFallbackLanguages, out uint pAttributes)
	{
		fixed (uint* ppAttributes = &pAttributes)
		{
			return GetUILanguageInfo(dwFlags, pwmszLanguage, pwszFallbackLanguages, null, ppAttributes);
		}
	}

	/// <summary>
	/// Both out values are pinned in place, so the native call writes the count and the
	/// HSAVEDUILANGUAGES handle directly into the caller's variables.
	/// </summary>
	[OverloadResolutionPriority(1)]
	internal static BOOL SetThreadPreferredUILanguages2(uint flags, [Optional] PCZZWSTR languages, out uint numLanguagesSet, out HSAVEDUILANGUAGES snapshot)
	{
		fixed (HSAVEDUILANGUAGES* psnapshot = &snapshot)
		{
			fixed (uint* pnumLanguagesSet = &numLanguagesSet)
			{
				return SetThreadPreferredUILanguages2(flags, languages, pnumLanguagesSet, psnapshot);
			}
		}
	}

	/// <summary>
	/// Passes null for both the count and the snapshot pointers, so neither comes back to the
	/// caller.
	/// </summary>
	internal static BOOL SetThreadPreferredUILanguages2(uint flags, [Optional] PCZZWSTR languages)
	{
		return SetThreadPreferredUILanguages2(flags, languages, null, null);
	}

	/// <summary>
	/// A null string for either language pins to a null pointer. The fourth argument is always 0
	/// here, and pdwStatusRtrn receives the status value.
	/// </summary>
	[SupportedOSPlatform("windows6.1")]
	internal static BOOL NotifyUILanguageChange(uint dwFlags, [Optional] string pcwstrNewLanguage, [Optional] string pcwstrPreviousLanguage, out uint pdwStatusRtrn)
	{
		fixed (uint* ppdwStatusRtrn = &pdwStatusRtrn)
		{
			fixed (char* ppcwstrPreviousLanguage = pcwstrPreviousLanguage)
			{
				fixed (char* ppcwstrNewLanguage = pcwstrNewLanguage)
				{
					return NotifyUILanguageChange(dwFlags, ppcwstrNewLanguage, ppcwstrPreviousLanguage, 0, ppdwStatusRtrn);
				}
			}
		}
	}

	/// <summary>
	/// The same call with a null status pointer, so no status is returned.
	/// </summary>
	[SupportedOSPlatform("windows6.1")]
	internal static BOOL NotifyUILanguageChange(uint dwFlags, [Optional] string pcwstrNewLanguage, [Optional] string pcwstrPreviousLanguage)
	{
		fixed (char* ppcwstrPreviousLanguage = pcwstrPreviousLanguage)
		{
			fixed (char* ppcwstrNewLanguage = pcwstrNewLanguage)
			{
				return NotifyUILanguageChange(dwFlags, ppcwstrNewLanguage, ppcwstrPreviousLanguage, 0, null);
			}
		}
	}

	/// <summary>
	/// cchUnicodeChar is passed as given, not taken from the string. The output capacity is
	/// lpNameprepCharStr.Length, and an empty span gives a null buffer of size 0, so the int result
	/// is the needed length.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int IdnToNameprepUnicode(uint dwFlags, string lpUnicodeCharStr, int cchUnicodeChar, [Optional] Span<char> lpNameprepCharStr)
	{
		fixed (char* plpNameprepCharStr = &lpNameprepCharStr.GetPinnableReference())
		{
			fixed (char* plpUnicodeCharStr = lpUnicodeCharStr)
			{
				return IdnToNameprepUnicode(dwFlags, plpUnicodeCharStr, cchUnicodeChar, plpNameprepCharStr, lpNameprepCharStr.Length);
			}
		}
	}

	/// <summary>
	/// A .NET string pinned by fixed is followed by a '\0', so cwSrcLength may be -1 to let the
	/// native side find the end. The destination size comes from lpDstString.Length.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int NormalizeString(NORM_FORM NormForm, string lpSrcString, int cwSrcLength, [Optional] Span<char> lpDstString)
	{
		fixed (char* plpDstString = &lpDstString.GetPinnableReference())
		{
			fixed (char* plpSrcString = lpSrcString)
			{
				return NormalizeString(NormForm, plpSrcString, cwSrcLength, plpDstString, lpDstString.Length);
			}
		}
	}

	/// <summary>
	/// cwLength is forwarded unchanged. The pinned string ends in '\0', so a length of -1 can mean
	/// the whole string.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL IsNormalizedString(NORM_FORM NormForm, string lpString, int cwLength)
	{
		fixed (char* plpString = lpString)
		{
			return IsNormalizedString(NormForm, plpString, cwLength);
		}
	}

	/// <summary>
	/// Both lengths are forwarded as given and are not checked against the strings' actual lengths.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL VerifyScripts(uint dwFlags, string lpLocaleScripts, int cchLocaleScripts, string lpTestScripts, int cchTestScripts)
	{
		fixed (char* plpTestScripts = lpTestScripts)
		{
			fixed (char* plpLocaleScripts = lpLocaleScripts)
			{
				return VerifyScripts(dwFlags, plpLocaleScripts, cchLocaleScripts, plpTestScripts, cchTestScripts);
			}
		}
	}

	/// <summary>
	/// The result buffer size is lpScripts.Length. An empty span pins to null, so the return value
	/// can size a later call.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int GetStringScripts(uint dwFlags, string lpString, int cchString, [Optional] Span<char> lpScripts)
	{
		fixed (char* plpScripts = &lpScripts.GetPinnableReference())
		{
			fixed (char* plpString = lpString)
			{
				return GetStringScripts(dwFlags, plpString, cchString, plpScripts, lpScripts.Length);
			}
		}
	}

	/// <summary>
	/// A null lpLocaleName pins to a null pointer, which the native function treats as the user
	/// default locale. The returned int is the char count written or needed.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int GetLocaleInfoEx([Optional] string lpLocaleName, uint LCType, [Optional] Span<char> lpLCData)
	{
		fixed (char* plpLCData = &lpLCData.GetPinnableReference())
		{
			fixed (char* plpLocaleName = lpLocaleName)
			{
				return GetLocaleInfoEx(plpLocaleName, LCType, plpLCData, lpLCData.Length);
			}
		}
	}

	/// <summary>
	/// The reserved string argument is always a typed null PCWSTR. lpValue receives a number for
	/// CalType values that return one instead of text.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int GetCalendarInfoEx([Optional] string lpLocaleName, uint Calendar, uint CalType, [Optional] Span<char> lpCalData, out uint lpValue)
	{
		fixed (uint* plpValue = &lpValue)
		{
			fixed (char* plpCalData = &lpCalData.GetPinnableReference())
			{
				fixed (char* plpLocaleName = lpLocaleName)
				{
					return GetCalendarInfoEx(plpLocaleName, Calendar, (PCWSTR)null, CalType, plpCalData, lpCalData.Length, plpValue);
				}
			}
		}
	}

	/// <summary>
	/// Passes null for the number pointer, so only the string result in lpCalData comes back.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int GetCalendarInfoEx([Optional] string lpLocaleName, uint Calendar, uint CalType, [Optional] Span<char> lpCalData)
	{
		fixed (char* plpCalData = &lpCalData.GetPinnableReference())
		{
			fixed (char* plpLocaleName = lpLocaleName)
			{
				return GetCalendarInfoEx(plpLocaleName, Calendar, (PCWSTR)null, CalType, plpCalData, lpCalData.Length, null);
			}
		}
	}

	/// <summary>
	/// The capacity comes from lpLocaleName.Length. The return value is the char count, including
	/// the terminator, or 0 on failure.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int GetUserDefaultLocaleName(Span<char> lpLocaleName)
	{
		fixed (char* plpLocaleName = &lpLocaleName.GetPinnableReference())
		{
			return GetUserDefaultLocaleName(plpLocaleName, lpLocaleName.Length);
		}
	}

	/// <summary>
	/// Works the same as GetUserDefaultLocaleName, but for the system default.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static int GetSystemDefaultLocaleName(Span<char> lpLocaleName)
	{
		fixed (char* plpLocaleName = &lpLocaleName.GetPinnableReference())
		{
			return GetSystemDefaultLocaleName(plpLocaleName, lpLocaleName.Length);
		}
	}

	/// <summary>
	/// Because lpVersionInformation is an in parameter, its address is pinned and passed, so the
	/// native side reads the struct through that address.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL IsNLSDefinedString(uint Function, uint dwFlags, in NLSVERSIONINFO lpVersionInformation, string lpString, int cchStr)
	{
		fixed (NLSVERSIONINFO* plpVersionInformation = &lpVersionInformation)
		{
			fixed (char* plpString = lpString)
			{
				return IsNLSDefinedString(Function, dwFlags, plpVersionInformation, plpString, cchStr);
			}
		}
	}

	/// <summary>
	/// The struct is both read and written through the pinned ref, so any size field it carries
	/// must be set before the call.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL GetNLSVersionEx(uint function, [Optional] string lpLocaleName, ref NLSVERSIONINFOEX lpVersionInformation)
	{
		fixed (NLSVERSIONINFOEX* plpVersionInformation = &lpVersionInformation)
		{
			fixed (char* plpLocaleName = lpLocaleName)
			{
				return GetNLSVersionEx(function, plpLocaleName, plpVersionInformation);
			}
		}
	}

	/// <summary>
	/// Unlike most wrappers here, it returns a uint, not a BOOL, straight from the native call.
	/// </summary>
	[SupportedOSPlatform("windows8.0"), OverloadResolutionPriority(1)]
	internal static uint IsValidNLSVersion(uint function, [Optional] string lpLocaleName, in NLSVERSIONINFOEX lpVersionInformation)
	{
		fixed (NLSVERSIONINFOEX* plpVersionInformation = &lpVersionInformation)
		{
			fixed (char* plpLocaleName = lpLocaleName)
			{
				return IsValidNLSVersion(function, plpLocaleName, plpVersionInformation);
			}
		}
	}

	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL IsValidLocaleName(string lpLocaleName)
	{
		fixed (char* plpLocaleName = lpLocaleName)
		{
			return IsValidLocaleName(plpLocaleName);
		}
	}

	/// <summary>
	/// A typed null PCWSTR fills the reserved string argument. lParam goes unchanged to each
	/// callback invocation.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static BOOL EnumCalendarInfoExEx(CALINFO_ENUMPROCEXEX pCalInfoEnumProcExEx, [Optional] string lpLocaleName, uint Calendar, uint CalType, LPARAM lParam)
	{
		fixed (char* plpLocaleName = lpLocaleName)
		{
			return EnumCalendarInfoExEx(pCalInfoEnumProcExEx, plpLocaleName, Calendar, (PCWSTR)null, CalType, lParam);
		}
	}

	/// <summary>
	/// A null lpLocaleName pins to a null pointer. The enumeration runs entirely within this call,
	/// while the name stays pinned.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL EnumDateFormatsExEx(DATEFMT_ENUMPROCEXEX lpDateFmtEnumProcExEx, [Optional] string lpLocaleName, ENUM_DATE_FORMATS_FLAGS dwFlags, LPARAM lParam)
	{
		fixed (char* plpLocaleName = lpLocaleName)
		{
			return EnumDateFormatsExEx(lpDateFmtEnumProcExEx, plpLocaleName, dwFlags, lParam);
		}
	}

	[SupportedOSPlatform("windows6.0.6000"), OverloadResolutionPriority(1)]
	internal static BOOL EnumTimeFormatsEx(TIMEFMT_ENUMPROCEX lpTimeFmtEnumProcEx, [Optional] string lpLocaleName, uint dwFlags, LPARAM lParam)
	{
		fixed (char* plpLocaleName = lpLocaleName)
		{
			return EnumTimeFormatsEx(lpTimeFmtEnumProcEx, plpLocaleName, dwFlags, lParam);
		}
	}

	/// <summary>
	/// The last native argument is always a null void*, so callers never supply it.
	/// </summary>
	[SupportedOSPlatform("windows6.0.6000")]
	internal static BOOL EnumSystemLocalesEx(LOCALE_ENUMPROCEX lpLocaleEnumProcEx, uint dwFlags, LPARAM lParam)
	{
		return EnumSystemLocalesEx(lpLocaleEnumProcEx, dwFlags, lParam, (void*)null);
	}

	/// <summary>
	/// The output capacity is lpLocaleName.Length. A null lpNameToResolve pins to a null pointer.
	/// </summary>
	[SupportedOSPlatform("windows6.1")]
	internal static int ResolveLocaleName([Optional] string lpNameToResolve, [Optional] Span<char> lpLocaleName)
	{
		fixed (char* plpLocaleName = &lpLocaleName.GetPinnableReference())
		{
			fixed (char* plpNameToResolve = lpNameToResolve)
			{
				return ResolveLocaleName(plpNameToResolve, plpLocaleName, lpLocaleName.Length);
			}
		}
	}

	/// <summary>
	/// Both out structs are pinned, so the native call fills the caller's variables directly.
	/// </summary>
	[OverloadResolutionPriority(1)]
	internal static BOOL GetCalendarSupportedDateRange(uint Calendar, out CALDATETIME lpCalMinDateTime, out CALDATETIME lpCalMaxDateTime)
	{
		fixed (CALDATETIME* plpCalMinDateTime = &lpCalMinDateTime)
		{
			fixed (CALDATETIME* plpCalMaxDateTime = &lpCalMaxDateTime)
			{
				return GetCalendarSupportedDateRange(Calendar, plpCalMinDateTime, plpCalMaxDateTime);
			}
		}
	}

	/// <summary>
	/// cchDate is passed as given, not taken from lpDateStr.Length, so the caller must keep the two
	/// consistent.
	/// </summary>
	[OverloadResolutionPriority(1)]
	internal static BOOL GetCalendarDateFormatEx(string lpszLocale, uint dwFlags, in CALDATETIME lpCalDateTime, string lpFormat, Span<char> lpDateStr, int cchDate)
	{
		fixed (char* plpDateStr = &lpDateStr.GetPinnableReference())
		{
			fixed (char* plpFormat = lpFormat)
			{
				fixed (CALDATETIME* plpCalDateTime = &lpCalDateTime)
				{
					fixed (char* plpszLocale = lpszLocale)
					{
						return GetCalendarDateFormatEx(plpszLocale, dwFlags, plpCalDateTime, plpFormat, plpDateStr, cchDate);
					}
				}
			}
		}
	}

	[OverloadResolutionPriority(1)]
	internal static BOOL ConvertSystemTimeToCalDateTime(in SYSTEMTIME lpSysTime, uint calId, out CALDATETIME lpCalDateTime)
	{
		fixed (SYSTEMTIME* plpSysTime = &lpSysTime)
		{
			fixed (CALDATETIME* plpCalDateTime = &lpCalDateTime)
			{
				return ConvertSystemTimeToCalDateTime(plpSysTime, calId, plpCalDateTime);
			}
		}
	}

	/// <summary>
	/// The native call reads and rewrites the caller's struct in place through the pinned ref.
	/// </summary>
	[OverloadResolutionPriority(1)]
	internal static BOOL UpdateCalendarDayOfWeek(ref CALDATETIME lpCalDateTime)
	{
		fixed (CALDATETIME* plpCalDateTime = &lpCalDateTime)
		{
			return UpdateCalendarDayOfWeek(plpCalDateTime);
		}
	}

	/// <summary>
	/// The date is adjusted in place in the caller's struct. calUnit selects the field that amount
	/// applies to.
	/// </summary>
	[OverloadResolutionPriority(1)]
	internal static BOOL AdjustCalendarDate(ref CALDATETIME lpCalDateTime, CALDATETIME_DATEUNIT calUnit, int amount)
	{
		fixed (CALDATETIME* plpCalDateTime = &lpCalDateTime)
		{
			return AdjustCalendarDate(plpCalDateTime, calUnit, amount);
		}
	}

	/// <summary>
	/// lpCalDateTime is read through its address, and lpSysTime is filled in the caller's variable.
	/// </summary>
	[OverloadResolutionPriority(1)]
	internal static BOOL ConvertCalDateTimeToSystemTime(in CALDATETIME lpCalDateTime, out SYSTEMTIME lpSysTime)
	{
		fixed (SYSTEMTIME* plpSysTime = &lpSysTime)
		{
			fixed (CALDATETIME* plpCalDateTime = &lpCalDateTime)
			{
				return ConvertCalDateTimeToSystemTime(plpCalDateTime, plpSysTime);
			}
		}
	}

	/// <summary>
	/// Both counts are forwarded unchanged. The result is a zero-based index into lpStringSource,
	/// or -1 when lpStringValue is not found.
	/// </summary>
	[SupportedOSPlatform("windows6.1"), OverloadResolutionPriority(1)]
	internal static int FindStringOrdinal(uint dwFindStringOrdinalFlags, string lpStringSource, int cchSource, string lpStringValue, int cchValue, BOOL bIgnoreCase)
	{
		fixed (char* plpStringValue = lpStringValue)
		{
			fixed (char* plpStringSource = lpStringSource)
			{
				return FindStringOrdinal(dwFindStringOrdinalFlags, plpStringSource, cchSource, plpStringValue, cchValue, bIgnoreCase);
			}
		}
	}

	/// <summary>
	/// Each string is pinned, and its terminating '\0' marks its end for the native comparison.
	/// </summary>
	[SupportedOSPlatform("windows5.0"), OverloadResolutionPriority(1)]
	internal static int lstrcmp(string lpString1, string lpString2)
	{
		fixed (char* plpString2 = lpString2)
		{
			fixed (char* plpString1 = lpString1)
			{
				return lstrcmp(plpString1, plpString2);
			}
		}
	}

	[SupportedOSPlatform("windows5.0"), OverloadResolutionPriority(1)]
	internal static int lstrcmpi(string lpString1, string lpString2)
	{
		fixed (char* plpString2 = lpString2)
		{
			fixed (char* plpString1 = lpString1)
			{
				return lstrcmpi(plpString1, plpString2);
			}
		}
	}

	/// <summary>
	/// The maximum count is lpString1.Length. For example, an 8-char span lets at most 7 chars of
	/// lpString2 be copied, plus the terminator.
	/// </summary>
	[SupportedOSPlatform("windows5.0")]
	internal static PWSTR lstrcpyn(Span<char> lpString1, string lpString2)
	{
		fixed (char* plpString2 = lpString2)
		{
			fixed (char* plpString1 = &lpString1.GetPinnableReference())
			{
				return lstrcpyn(plpString1, plpString2, lpString1.Length);
			}
		}
	}

	/// <summary>
	/// No length is passed, so lpString1 must be long enough for lpString2 plus its '\0'.
	/// </summary>
	[SupportedOSPlatform("windows5.0"), OverloadResolutionPriority(1)]
	internal static PWSTR lstrcpy(Span<char> lpString1, string lpString2)
	{
		fixed (char* plpString2 = lpString2)
		{
			fixed (char* plpString1 = &lpString1.GetPinnableReference())
			{
				return lstrcpy(plpString1, plpString2);
			}
		}
	}

	[SupportedOSPlatform("windows5.0"), OverloadResolutionPriority(1)]
	internal static PWSTR lstrcat(ref Span<char> lpString1, string lpString2)
	{
		// The existing text in lpString1 must end in '\0', since the native append starts where
		// that terminator is. A null-equal span skips the check.
		if (lpString1 != null && lpString1.LastIndexOf('\0') == -1)
		{
			throw new ArgumentException(@"Required null terminator missing.", nameof(lpString1));
		}
		
		fixed (char* plpString2 = lpString2)
		{
			fixed (char* plpString1 = &lpString1.GetPinnableReference())
			{
				PWSTR __local_lpString1 = plpString1;
				PWSTR __result = lstrcat(__local_lpString1, plpString2);
				// Shrinks the caller's span to the Length the PWSTR reports after appending. For
				// example, a 32-char buffer holding "ab" with "cd" appended comes back 4 chars
				// long, if Length counts up to the terminator.
				lpString1 = lpString1.Slice(0, __local_lpString1.Length);
				return __result;
			}
		}
	}
}
