/*
 * Decides whether the running program's own binaries pass Windows trust verification and,
 * optionally, whether the leaf signer's certificate names a required organization.
 * IsCurrentProcessTrusted caches a tri-state result. VerifyProcessBinaries gathers the executable,
 * the entry assembly and this type's assembly, and calls VerifyFile for each. VerifyFile runs
 * WinVerifyTrust on one file and hands the resulting state handle to MatchesVerifiedSignerOrg,
 * which reads the signer certificate. VerifyFile closes that handle in its finally block after the
 * read. On non-Windows systems every check returns false.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace GameTrainer.Core;

/// <summary>
/// Verifies the Authenticode signature of the binaries that make up the running process and,
/// optionally, the organization named in the signing certificate's subject.
/// </summary>
public static class AuthenticodeGuard
{
    /// <summary>Expected organization (O) of the signing certificate's subject.</summary>
    public const string ExpectedPublisherO = "LanlaTia France";

    /// <summary>X.501 organization attribute (O). OID filtering avoids localized attribute labels.</summary>
    private const string OrganizationOid = "2.5.4.10";

    private const uint WtdUiNone = 2;
    private const uint WtdRevokeNone = 0;
    private const uint WtdChoiceFile = 1;
    private const uint WtdStateActionVerify = 1;
    private const uint WtdStateActionClose = 2;
    private const uint WtdRevocationCheckNone = 0x10;
    private const uint WtdCacheOnlyUrlRetrieval = 0x1000;
    private const uint WtdDisableMd2Md4 = 0x2000;
    /// <summary>
    /// The combined provider flags keep verification offline: revocation is not checked, URL
    /// retrieval comes from cache only, and MD2/MD4 hashes are refused.
    /// </summary>
    private const uint WtdProvFlagsOffline = WtdDisableMd2Md4 | WtdCacheOnlyUrlRetrieval | WtdRevocationCheckNone;
    private static readonly Guid ActionGenericVerifyV2 = new("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
    private static readonly IntPtr InvalidHandleValue = new(-1);
    /// <summary>
    /// Tri-state cache: -1 means not yet computed, 0 untrusted, 1 trusted; concurrent first callers
    /// may each run the verification before one of them writes the value.
    /// </summary>
    private static int _cachedProcessIntegrity = -1;

    /// <summary>
    /// Managed mirror of the native file-info struct; field order must match the native layout,
    /// since StructSize is taken from Marshal.SizeOf and passed to WinTrust.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WinTrustFileInfo
    {
        public uint StructSize;
        public IntPtr FilePath;
        public IntPtr FileHandle;
        public IntPtr KnownSubject;
    }

    /// <summary>
    /// Mirror of the native trust-data struct; its union member is carried as the single pointer
    /// FileInfoPtr, which is used here only with the file choice.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct WinTrustData
    {
        public uint StructSize;
        public IntPtr PolicyCallbackData;
        public IntPtr SipClientData;
        public uint UIChoice;
        public uint RevocationChecks;
        public uint UnionChoice;
        public IntPtr FileInfoPtr;
        public uint StateAction;
        public IntPtr StateData;
        public IntPtr UrlReference;
        public uint ProvFlags;
        public uint UIContext;
        public IntPtr SignatureSettings;
    }

    /// <summary>
    /// Only the leading size and certificate-context fields of the native provider certificate are
    /// declared, because PtrToStructure needs nothing past them.
    /// </summary>
    private struct CryptProviderCert
    {
        public uint StructSize;
        public IntPtr CertContext;
    }

    [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern uint WinVerifyTrust(
        IntPtr hwnd,
        ref Guid pgActionID,
        ref WinTrustData pWVTData);

    [DllImport("wintrust.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern IntPtr WTHelperProvDataFromStateData(IntPtr hStateData);

    [DllImport("wintrust.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern IntPtr WTHelperGetProvSignerFromChain(
        IntPtr pProvData,
        uint idxSigner,
        [MarshalAs(UnmanagedType.Bool)] bool fCounterSigner,
        uint idxCounterSigner);

    [DllImport("wintrust.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern IntPtr WTHelperGetProvCertFromChain(IntPtr pSgnr, uint idxCert);

    /// <summary>
    /// Verifies the process binaries against <see cref="ExpectedPublisherO"/>. The outcome is
    /// computed once and cached for the lifetime of the process.
    /// </summary>
    public static bool IsCurrentProcessTrusted()
    {
        // The volatile read lets a value cached by another thread be seen, so later calls skip the
        // native verification entirely.
        int cached = Volatile.Read(ref _cachedProcessIntegrity);
        if (cached >= 0)
            return cached == 1;

        bool result = VerifyProcessBinaries(ExpectedPublisherO);
        Volatile.Write(ref _cachedProcessIntegrity, result ? 1 : 0);
        return result;
    }

    /// <summary>
    /// Every collected path must verify, so one failure makes the whole result false; the set
    /// ignores case, so the same file listed twice with different casing is checked only once.
    /// </summary>
    internal static bool VerifyProcessBinaries(string requiredOrganization)
    {
        string? processPath = Environment.ProcessPath;
        if (string.IsNullOrWhiteSpace(processPath))
            return false;

        HashSet<string> paths = new(StringComparer.OrdinalIgnoreCase) { processPath };
        string? assemblyPath = System.Reflection.Assembly.GetEntryAssembly()?.Location;
        if (!string.IsNullOrWhiteSpace(assemblyPath))
            paths.Add(assemblyPath);

        // In a single-file app the assembly locations are empty and only ProcessPath is checked.
        string typeAssemblyPath = typeof(AuthenticodeGuard).Assembly.Location;
        if (!string.IsNullOrWhiteSpace(typeAssemblyPath))
            paths.Add(typeAssemblyPath);

        foreach (string filePath in paths)
        {
            if (!VerifyFile(filePath, requiredOrganization))
                return false;
        }
        return true;
    }

    /// <summary>Verifies a Windows Authenticode/catalog chain for a local regular file.</summary>
    public static bool VerifyFile(string filePath, string? requiredOrganization = null)
    {
        // File.Exists rejects missing files and directories before any unmanaged memory is
        // allocated.
        if (!OperatingSystem.IsWindows() || string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath))
            return false;

        IntPtr fileNamePtr = IntPtr.Zero;
        IntPtr fileInfoPtr = IntPtr.Zero;
        WinTrustData data = default;
        bool hasStateData = false;

        try
        {
            // The path and file info go to unmanaged CoTaskMem because the trust-data struct holds
            // raw pointers to them; both blocks are freed in finally.
            fileNamePtr = Marshal.StringToCoTaskMemUni(filePath);
            WinTrustFileInfo fileInfo = new()
            {
                StructSize = (uint)Marshal.SizeOf<WinTrustFileInfo>(),
                FilePath = fileNamePtr
            };

            fileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf<WinTrustFileInfo>());
            // fDeleteOld is false because the block is freshly allocated and holds no earlier
            // structure to release.
            Marshal.StructureToPtr(fileInfo, fileInfoPtr, fDeleteOld: false);

            data.StructSize = (uint)Marshal.SizeOf<WinTrustData>();
            data.UIChoice = WtdUiNone;
            data.RevocationChecks = WtdRevokeNone;
            data.UnionChoice = WtdChoiceFile;
            data.FileInfoPtr = fileInfoPtr;
            data.StateAction = WtdStateActionVerify;
            data.ProvFlags = WtdProvFlagsOffline;

            Guid actionId = ActionGenericVerifyV2;
            uint result = WinVerifyTrust(InvalidHandleValue, ref actionId, ref data);
            // This is recorded before the result is checked, because WinVerifyTrust can return a
            // state handle even when verification fails, and the close call in finally needs it.
            hasStateData = data.StateData != IntPtr.Zero;
            // Any nonzero status, such as an unsigned file or a failed chain, counts as untrusted.
            if (result != 0)
                return false;

            // With no organization required, a valid signature from any publisher is enough.
            if (string.IsNullOrWhiteSpace(requiredOrganization))
                return true;

            // Only the leaf signer's subject organization decides the publisher.
            return MatchesVerifiedSignerOrg(data.StateData, requiredOrganization);
        }
        catch
        {
            // Any exception, for example from marshaling, becomes an untrusted result instead of
            // propagating to the caller.
            return false;
        }
        finally
        {
            if (hasStateData)
            {
                try
                {
                    Guid actionId = ActionGenericVerifyV2;
                    // The same data is reused with the close action so that WinTrust releases the
                    // state it allocated during verification; without this call that state would
                    // leak.
                    data.StateAction = WtdStateActionClose;
                    _ = WinVerifyTrust(InvalidHandleValue, ref actionId, ref data);
                }
                catch
                {
                }
            }
            // These buffers are freed only after the close call, which still passes data pointing
            // at fileInfoPtr.
            if (fileInfoPtr != IntPtr.Zero) Marshal.FreeCoTaskMem(fileInfoPtr);
            if (fileNamePtr != IntPtr.Zero) Marshal.FreeCoTaskMem(fileNamePtr);
        }
    }

    /// <summary>
    /// Reads the signer certificate from the already-verified WinTrust state handle and compares
    /// its subject organization (O) with <paramref name="requiredOrganization"/>.
    /// The state handle is closed by the caller after this read.
    /// </summary>
    private static bool MatchesVerifiedSignerOrg(IntPtr stateData, string requiredOrganization)
    {
        if (stateData == IntPtr.Zero)
            return false;

        // The walk goes from provider data to the first primary signer (index 0, not a
        // countersigner) and then to that signer's first certificate, the leaf; a null at any step
        // gives false.
        IntPtr providerData = WTHelperProvDataFromStateData(stateData);
        if (providerData == IntPtr.Zero)
            return false;

        IntPtr signer = WTHelperGetProvSignerFromChain(providerData, 0, fCounterSigner: false, 0);
        if (signer == IntPtr.Zero)
            return false;

        IntPtr certificatePtr = WTHelperGetProvCertFromChain(signer, 0);
        if (certificatePtr == IntPtr.Zero)
            return false;

        CryptProviderCert providerCertificate = Marshal.PtrToStructure<CryptProviderCert>(certificatePtr);
        if (providerCertificate.CertContext == IntPtr.Zero)
            return false;

        using X509Certificate2 certificate = new(providerCertificate.CertContext);
        // Multi-valued RDNs are skipped, so an O value combined with another attribute in one RDN
        // never matches. Both sides are trimmed and compared ignoring case, so " Org " matches
        // "ORG".
        foreach (X500RelativeDistinguishedName relativeName in certificate.SubjectName.EnumerateRelativeDistinguishedNames())
        {
            if (relativeName.HasMultipleElements)
                continue;

            if (string.Equals(relativeName.GetSingleElementType().Value, OrganizationOid, StringComparison.Ordinal)
                && string.Equals(relativeName.GetSingleElementValue()?.Trim(), requiredOrganization.Trim(), StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }
}
