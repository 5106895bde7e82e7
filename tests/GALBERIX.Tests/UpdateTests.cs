/*
 * Checks UpdateManifest, which parses a JSON release manifest and then answers two questions: is
 * it an update for the running version, and does a downloaded file match its size and SHA-256?
 * Manifest builds JSON whose defaults describe a valid 11-byte setup under the CDN prefix, and
 * each test changes one field. Download writes bytes into a per-instance temp directory that
 * Dispose deletes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GALBERIX.Core.Update;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GALBERIX.Tests
{
    public class UpdateTests : IDisposable
    {
        const string Prefix = "https://cdn.vendor.example/windows/";
        /// <summary>
        /// 11 ASCII bytes, matching the default size of 11 in Manifest.
        /// </summary>
        static readonly byte[] Setup = Encoding.ASCII.GetBytes("setup bytes");
        /// <summary>
        /// 64 lowercase hex characters, the default sha256 field.
        /// </summary>
        static readonly string Hash = Convert.ToHexString(SHA256.HashData(Setup)).ToLowerInvariant();
        /// <summary>
        /// The default manifest version 1.2.1 is newer than this.
        /// </summary>
        static readonly Version Running = new Version(1, 2);

        readonly string _dir = Directory.CreateTempSubdirectory("update").FullName;
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// A null sha means the correct Hash.
        /// </summary>
        static string Manifest(string version = "v1.2.1", string url = Prefix + "Setup-1.2.1.exe", string sha = null, long size = 11) =>
            new JObject { ["version"] = version, ["url"] = url, ["sha256"] = sha ?? Hash, ["size"] = size, ["notes"] = "Fixes" }.ToString();

        string Download(byte[] bytes)
        {
            // Always the same name, so each call overwrites the previous file.
            string path = Path.Combine(_dir, "Setup.exe");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void ANewerReleaseOnTheCdnIsAcceptedAndItsDownloadChecked()
        {
            // The uppercased hash is still accepted, so hex case does not matter.
            UpdateManifest m = UpdateManifest.Parse(Manifest(sha: Hash.ToUpperInvariant()));

            Assert.True(m.IsUpdateFor(Running));
            Assert.True(m.Matches(Download(Setup)));
            Assert.Equal("Fixes", m.Notes);
        }

        [Theory]
        [InlineData("1.2.3-beta")]
        [InlineData("")]
        public void AManifestWithABadVersionIsRefused(string version)
        {
            // A pre-release suffix and an empty version both fail at parse time.
            Assert.Null(UpdateManifest.Parse(Manifest(version: version)));
        }

        [Fact]
        public void AManifestWithoutUrlOrProperHash_OrNoManifestAtAll_IsRefused()
        {
            Assert.Null(UpdateManifest.Parse(Manifest(url: "")));
            // One character short gives 63 characters; the next line keeps the length but adds a
            // non-hex character.
            Assert.Null(UpdateManifest.Parse(Manifest(sha: Hash.Substring(1))));
            Assert.Null(UpdateManifest.Parse(Manifest(sha: "g" + Hash.Substring(1))));
            // Truncated JSON, a JSON null and blank text each give null rather than an exception.
            Assert.Null(UpdateManifest.Parse("{\"version\":"));
            Assert.Null(UpdateManifest.Parse("null"));
            Assert.Null(UpdateManifest.Parse(" "));
        }

        [Theory]
        [InlineData("1.2", Prefix + "Setup.exe")]
        [InlineData("1.3", "https://cdn.vendor.example.evil.example/windows/Setup.exe")]
        [InlineData("1.3", Prefix + "Setup.msi")]
        public void OnlyAStrictlyNewerExeFromTheCdnIsAnUpdate(string version, string url)
        {
            // These parse, but none is an update: equal version, a host that merely starts with
            // the CDN host, and an .msi file.
            UpdateManifest m = UpdateManifest.Parse(Manifest(version: version, url: url));

            Assert.NotNull(m);
            Assert.False(m.IsUpdateFor(Running));
        }

        [Fact]
        public void AFourthVersionNumberCounts_AndAnotherPrefixCanBeAllowed()
        {
            Assert.True(UpdateManifest.Parse(Manifest(version: "1.2.0.1")).IsUpdateFor(Running));
            // The second argument replaces the allowed URL prefix.
            Assert.True(UpdateManifest.Parse(Manifest(url: "http://localhost:5080/Setup.exe")).IsUpdateFor(Running, "http://localhost:5080/"));
            Assert.False(UpdateManifest.Parse(Manifest()).IsUpdateFor(null));
        }

        [Fact]
        public void ADownloadOfOtherSizeOrBytesIsRefused()
        {
            byte[] tampered = Encoding.ASCII.GetBytes("setup bytez");

            // Size 12 against an 11-byte file fails even with the right hash.
            Assert.False(UpdateManifest.Parse(Manifest(size: 12)).Matches(Download(Setup)));
            Assert.False(UpdateManifest.Parse(Manifest()).Matches(Download(tampered)));
            // Size 0 skips the size check, but the hash is still compared.
            Assert.False(UpdateManifest.Parse(Manifest(size: 0)).Matches(Download(tampered)));
            Assert.True(UpdateManifest.Parse(Manifest(size: 0)).Matches(Download(Setup)));
            // A missing file gives false rather than an exception.
            Assert.False(UpdateManifest.Parse(Manifest()).Matches(Path.Combine(_dir, "absent.exe")));
        }
    }
}
