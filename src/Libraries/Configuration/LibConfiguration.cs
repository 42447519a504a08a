/*
 * Writes the bundled default APDU and HCP library files into the library directory when they are
 * absent, using one lazily created instance that maps each target path to its embedded bytes.
 * Existing files are never overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using LanraRa.Properties;
using MPModel.Resources;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
namespace LanraRa.Libraries.Configuration
{
    public sealed class LibConfiguration
    {
        /// <summary>
        /// Lazy creates the instance once, on first use and thread-safely by default, so the paths
        /// are built at the first CreateResources call.
        /// </summary>
        private static readonly Lazy<LibConfiguration> Lazy = new Lazy<LibConfiguration>(() => new LibConfiguration());

        private static LibConfiguration Instance { get { return Lazy.Value; } }

        public LibConfiguration()
        {
            _libraries = new Dictionary<string, byte[]>()
            {
                { Path.Combine(CPersistentContext.LibraryDirectory,"Default.apdu"),Properties.Resources.DefaultApdu},
                {  Path.Combine(CPersistentContext.LibraryDirectory, "Default.Hcp"),Properties.Resources.DefaultHcp},
            };
        }

        private Dictionary<string, byte[]> _libraries;

        public static void CreateResources()
        {
            foreach (var library in Instance._libraries)
            {
                if (!File.Exists(library.Key))
                {
                    File.WriteAllBytes(library.Key,library.Value);
                }
            }
        }
    }
}
