/*
 * Wraps the Shell COM interfaces used by the file dialogs and shell items with overloads that
 * accept strings, spans, arrays, in Guids and out values. Each overload pins whatever it passes by
 * address, using fixed on a reference or on a string, and then calls the pointer-based interface
 * method. IFileDialog and IFileOpenDialog get parallel sets of methods because an extension binds
 * to the declared receiver type. No state is kept between calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.SystemServices;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;
using Windows.Win32.UI.Shell.PropertiesSystem;

namespace Windows.Win32
{

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class UI_Shell_IEnumShellItems_Extensions
    {
        /// <summary>
        /// Asks for as many shell items as the array holds, with a count of 0 when rgelt is null.
        /// pceltFetched tells how many leading slots were filled.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void Next(this Windows.Win32.UI.Shell.IEnumShellItems @this, IShellItem[]? rgelt, out uint pceltFetched)
        {
            fixed (uint* __local_pceltFetchedPinned = &pceltFetched)
                @this.Next(rgelt is null ? 0 : (uint)rgelt.Length, rgelt, __local_pceltFetchedPinned);
        }

        /// <summary>
        /// Same request with a null fetched-count pointer.
        /// </summary>
        internal static unsafe void Next(this Windows.Win32.UI.Shell.IEnumShellItems @this, IShellItem[]? rgelt)
        {
            @this.Next(rgelt is null ? 0 : (uint)rgelt.Length, rgelt, null);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class UI_Shell_IFileDialogEvents_Extensions
    {
        /// <summary>
        /// The callback's response value is written into the caller's variable through its pinned
        /// address.
        /// </summary>
        internal static unsafe void OnShareViolation(this Windows.Win32.UI.Shell.IFileDialogEvents @this, Windows.Win32.UI.Shell.IFileDialog pfd, Windows.Win32.UI.Shell.IShellItem psi, out Windows.Win32.UI.Shell.FDE_SHAREVIOLATION_RESPONSE pResponse)
        {
            fixed (Windows.Win32.UI.Shell.FDE_SHAREVIOLATION_RESPONSE* __local_pResponsePinned = &pResponse)
                @this.OnShareViolation(pfd, psi, __local_pResponsePinned);
        }

        /// <summary>
        /// Same pinning pattern as OnShareViolation, but for the overwrite response.
        /// </summary>
        internal static unsafe void OnOverwrite(this Windows.Win32.UI.Shell.IFileDialogEvents @this, Windows.Win32.UI.Shell.IFileDialog pfd, Windows.Win32.UI.Shell.IShellItem psi, out Windows.Win32.UI.Shell.FDE_OVERWRITE_RESPONSE pResponse)
        {
            fixed (Windows.Win32.UI.Shell.FDE_OVERWRITE_RESPONSE* __local_pResponsePinned = &pResponse)
                @this.OnOverwrite(pfd, psi, __local_pResponsePinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class UI_Shell_IFileDialog_Extensions
    {
        /// <summary>
        /// The span length becomes the filter count; for example, two COMDLG_FILTERSPEC entries
        /// give a count of 2 and a pointer to the first one. An empty span yields a null pointer
        /// with a count of 0.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void SetFileTypes(this Windows.Win32.UI.Shell.IFileDialog @this, scoped ReadOnlySpan<COMDLG_FILTERSPEC> rgFilterSpec)
        {
            fixed (COMDLG_FILTERSPEC* __local_rgFilterSpec = &rgFilterSpec.GetPinnableReference())
                @this.SetFileTypes((uint)rgFilterSpec.Length, __local_rgFilterSpec);
        }

        /// <summary>
        /// The dialog's option flags are written directly into pfos.
        /// </summary>
        internal static unsafe void GetOptions(this Windows.Win32.UI.Shell.IFileDialog @this, out Windows.Win32.UI.Shell.FILEOPENDIALOGOPTIONS pfos)
        {
            fixed (Windows.Win32.UI.Shell.FILEOPENDIALOGOPTIONS* __local_pfosPinned = &pfos)
                @this.GetOptions(__local_pfosPinned);
        }

        /// <summary>
        /// Fixed on a string pins its characters and yields a pointer to the first one. .NET
        /// strings end with a null character, so the native side sees a terminated string, and a
        /// null string becomes a null pointer.
        /// </summary>
        internal static unsafe void SetFileName(this Windows.Win32.UI.Shell.IFileDialog @this, string pszName)
        {
            fixed (char* __local_pszNamePinned = pszName)
                @this.SetFileName(__local_pszNamePinned);
        }

        /// <summary>
        /// pszName receives a pointer to a string allocated by the callee, which the caller must
        /// free with CoTaskMemFree.
        /// </summary>
        internal static unsafe void GetFileName(this Windows.Win32.UI.Shell.IFileDialog @this, out Windows.Win32.Foundation.PWSTR pszName)
        {
            fixed (Windows.Win32.Foundation.PWSTR* __local_pszNamePinned = &pszName)
                @this.GetFileName(__local_pszNamePinned);
        }

        /// <summary>
        /// Same string pinning as SetFileName, and the pointer is valid only until the call
        /// returns.
        /// </summary>
        internal static unsafe void SetTitle(this Windows.Win32.UI.Shell.IFileDialog @this, string pszTitle)
        {
            fixed (char* __local_pszTitlePinned = pszTitle)
                @this.SetTitle(__local_pszTitlePinned);
        }

        /// <summary>
        /// Pins the label text the same way as SetFileName.
        /// </summary>
        internal static unsafe void SetOkButtonLabel(this Windows.Win32.UI.Shell.IFileDialog @this, string pszText)
        {
            fixed (char* __local_pszTextPinned = pszText)
                @this.SetOkButtonLabel(__local_pszTextPinned);
        }

        /// <summary>
        /// Pins the label text the same way as SetFileName.
        /// </summary>
        internal static unsafe void SetFileNameLabel(this Windows.Win32.UI.Shell.IFileDialog @this, string pszLabel)
        {
            fixed (char* __local_pszLabelPinned = pszLabel)
                @this.SetFileNameLabel(__local_pszLabelPinned);
        }

        /// <summary>
        /// Pins the extension string the same way as SetFileName.
        /// </summary>
        internal static unsafe void SetDefaultExtension(this Windows.Win32.UI.Shell.IFileDialog @this, string pszDefaultExtension)
        {
            fixed (char* __local_pszDefaultExtensionPinned = pszDefaultExtension)
                @this.SetDefaultExtension(__local_pszDefaultExtensionPinned);
        }

        /// <summary>
        /// The Guid is pinned so that its address can be passed.
        /// </summary>
        internal static unsafe void SetClientGuid(this Windows.Win32.UI.Shell.IFileDialog @this, in Guid guid)
        {
            fixed (Guid* __local_guidPinned = &guid)
                @this.SetClientGuid(__local_guidPinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class UI_Shell_IFileOpenDialog_Extensions
    {
        /// <summary>
        /// Mirrors the IFileDialog overload for receivers typed as IFileOpenDialog.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal static unsafe void SetFileTypes(this Windows.Win32.UI.Shell.IFileOpenDialog @this, scoped ReadOnlySpan<COMDLG_FILTERSPEC> rgFilterSpec)
        {
            fixed (COMDLG_FILTERSPEC* __local_rgFilterSpec = &rgFilterSpec.GetPinnableReference())
                @this.SetFileTypes((uint)rgFilterSpec.Length, __local_rgFilterSpec);
        }

        internal static unsafe void GetOptions(this Windows.Win32.UI.Shell.IFileOpenDialog @this, out Windows.Win32.UI.Shell.FILEOPENDIALOGOPTIONS pfos)
        {
            fixed (Windows.Win32.UI.Shell.FILEOPENDIALOGOPTIONS* __local_pfosPinned = &pfos)
                @this.GetOptions(__local_pfosPinned);
        }

        internal static unsafe void SetFileName(this Windows.Win32.UI.Shell.IFileOpenDialog @this, string pszName)
        {
            fixed (char* __local_pszNamePinned = pszName)
                @this.SetFileName(__local_pszNamePinned);
        }

        /// <summary>
        /// Like the IFileDialog version, the returned string is allocated by the callee and freed
        /// by the caller.
        /// </summary>
        internal static unsafe void GetFileName(this Windows.Win32.UI.Shell.IFileOpenDialog @this, out Windows.Win32.Foundation.PWSTR pszName)
        {
            fixed (Windows.Win32.Foundation.PWSTR* __local_pszNamePinned = &pszName)
                @this.GetFileName(__local_pszNamePinned);
        }

        internal static unsafe void SetTitle(this Windows.Win32.UI.Shell.IFileOpenDialog @this, string pszTitle)
        {
            fixed (char* __local_pszTitlePinned = pszTitle)
                @this.SetTitle(__local_pszTitlePinned);
        }

        internal static unsafe void SetOkButtonLabel(this Windows.Win32.UI.Shell.IFileOpenDialog @this, string pszText)
        {
            fixed (char* __local_pszTextPinned = pszText)
                @this.SetOkButtonLabel(__local_pszTextPinned);
        }

        internal static unsafe void SetFileNameLabel(this Windows.Win32.UI.Shell.IFileOpenDialog @this, string pszLabel)
        {
            fixed (char* __local_pszLabelPinned = pszLabel)
                @this.SetFileNameLabel(__local_pszLabelPinned);
        }

        internal static unsafe void SetDefaultExtension(this Windows.Win32.UI.Shell.IFileOpenDialog @this, string pszDefaultExtension)
        {
            fixed (char* __local_pszDefaultExtensionPinned = pszDefaultExtension)
                @this.SetDefaultExtension(__local_pszDefaultExtensionPinned);
        }

        internal static unsafe void SetClientGuid(this Windows.Win32.UI.Shell.IFileOpenDialog @this, in Guid guid)
        {
            fixed (Guid* __local_guidPinned = &guid)
                @this.SetClientGuid(__local_guidPinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class UI_Shell_IShellItemArray_Extensions
    {
        /// <summary>
        /// bhid and riid are pinned in nested fixed blocks and passed as pointers. The handler
        /// object comes back through the interface method's out parameter.
        /// </summary>
        internal static unsafe void BindToHandler(this Windows.Win32.UI.Shell.IShellItemArray @this, IBindCtx pbc, in Guid bhid, in Guid riid, out object ppvOut)
        {
            fixed (Guid* __local_riidPinned = &riid)
            fixed (Guid* __local_bhidPinned = &bhid)
                @this.BindToHandler(pbc, __local_bhidPinned, __local_riidPinned, out ppvOut);
        }

        /// <summary>
        /// Only riid needs pinning, because flags is passed by value.
        /// </summary>
        internal static unsafe void GetPropertyStore(this Windows.Win32.UI.Shell.IShellItemArray @this, Windows.Win32.UI.Shell.PropertiesSystem.GETPROPERTYSTOREFLAGS flags, in Guid riid, out object ppv)
        {
            fixed (Guid* __local_riidPinned = &riid)
                @this.GetPropertyStore(flags, __local_riidPinned, out ppv);
        }

        /// <summary>
        /// Both the PROPERTYKEY and the interface ID are pinned until the call returns.
        /// </summary>
        internal static unsafe void GetPropertyDescriptionList(this Windows.Win32.UI.Shell.IShellItemArray @this, in PROPERTYKEY keyType, in Guid riid, out object ppv)
        {
            fixed (Guid* __local_riidPinned = &riid)
            fixed (PROPERTYKEY* __local_keyTypePinned = &keyType)
                @this.GetPropertyDescriptionList(__local_keyTypePinned, __local_riidPinned, out ppv);
        }

        /// <summary>
        /// sfgaoMask selects which attribute bits are queried, and AttribFlags selects how the
        /// per-item results are combined across the array. The combined result is written into
        /// psfgaoAttribs.
        /// </summary>
        internal static unsafe void GetAttributes(this Windows.Win32.UI.Shell.IShellItemArray @this, SIATTRIBFLAGS AttribFlags, SFGAO_FLAGS sfgaoMask, out SFGAO_FLAGS psfgaoAttribs)
        {
            fixed (SFGAO_FLAGS* __local_psfgaoAttribsPinned = &psfgaoAttribs)
                @this.GetAttributes(AttribFlags, sfgaoMask, __local_psfgaoAttribsPinned);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.269+368685089b.RR")]
    internal static class UI_Shell_IShellItem_Extensions
    {
        /// <summary>
        /// Same two-Guid pinning as the IShellItemArray overload.
        /// </summary>
        internal static unsafe void BindToHandler(this Windows.Win32.UI.Shell.IShellItem @this, IBindCtx pbc, in Guid bhid, in Guid riid, out object ppv)
        {
            fixed (Guid* __local_riidPinned = &riid)
            fixed (Guid* __local_bhidPinned = &bhid)
                @this.BindToHandler(pbc, __local_bhidPinned, __local_riidPinned, out ppv);
        }

        /// <summary>
        /// ppszName receives a pointer to a string allocated by the callee; the caller frees it
        /// with CoTaskMemFree.
        /// </summary>
        internal static unsafe void GetDisplayName(this Windows.Win32.UI.Shell.IShellItem @this, Windows.Win32.UI.Shell.SIGDN sigdnName, out Windows.Win32.Foundation.PWSTR ppszName)
        {
            fixed (Windows.Win32.Foundation.PWSTR* __local_ppszNamePinned = &ppszName)
                @this.GetDisplayName(sigdnName, __local_ppszNamePinned);
        }

        /// <summary>
        /// Only the bits selected by sfgaoMask are queried, and the result lands in psfgaoAttribs.
        /// </summary>
        internal static unsafe void GetAttributes(this Windows.Win32.UI.Shell.IShellItem @this, SFGAO_FLAGS sfgaoMask, out SFGAO_FLAGS psfgaoAttribs)
        {
            fixed (SFGAO_FLAGS* __local_psfgaoAttribsPinned = &psfgaoAttribs)
                @this.GetAttributes(sfgaoMask, __local_psfgaoAttribsPinned);
        }
    }
}
